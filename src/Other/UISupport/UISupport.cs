using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Other.UISupport
{
    /// <summary>
    /// Sprites by name from Resources, and a fade for canvas groups.
    /// </summary>
    public static class UISupport
    {
        public static Sprite GetSprite(string name)
        {
            return Resources.Load<Sprite>(name);
        }

        /// <summary>
        /// Shows the named sprite; no name leaves the image empty.
        /// </summary>
        public static void SetSprite(this Image image, string name)
        {
            image.sprite = string.IsNullOrEmpty(name) ? null : GetSprite(name);
        }

        /// <summary>
        /// Fades the group's alpha to alpha over duration seconds; the tween's target is the
        /// group, so DOKill on it stops the fade.
        /// </summary>
        public static Tween DoAlpha(this CanvasGroup group, float alpha, float duration)
        {
            return DOTween.To(() => group.alpha, value => group.alpha = value, alpha, duration).SetTarget(group);
        }
    }
}
