// Stand-in for DOTween's shortcut extensions on engine objects (DOLocalMoveY, DOKill by target).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                target.localPosition = new Vector3(p.x, y, p.z);
            }, endValue, duration).SetTarget(target);
        }

        /// <summary>Kills the tweens whose target is this component (and completes them if asked).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
