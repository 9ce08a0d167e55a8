/*
 * Fades _image's alpha from 0 to 1 over _duration, calls onShaded while the screen is fully dark,
 * then fades it back to 0 over the same time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View
{
    /// <summary>
    /// Darkens the screen, runs what has to happen unseen, and lightens it again.
    /// </summary>
    public class Shading : MonoBehaviour
    {
        [SerializeField] private Image _image;
        [SerializeField] private float _duration = 0.5f;

        public void ShowShading(Action onShaded)
        {
            // StartCoroutine needs an active GameObject, so the object is shown first.
            gameObject.SetActive(true);
            StartCoroutine(Shade(onShaded));
        }

        private IEnumerator Shade(Action onShaded)
        {
            yield return Fade(0f, 1f);
            onShaded?.Invoke();
            yield return Fade(1f, 0f);
        }

        private IEnumerator Fade(float from, float to)
        {
            var start = Time.time;
            while (Time.time - start < _duration)
            {
                // For example, with _duration 0.5 the alpha is 0.5 at 0.25 s on the way in. A
                // _duration of 0 skips the loop.
                SetAlpha(Mathf.Lerp(from, to, (Time.time - start) / _duration));
                yield return null;
            }
            // The last frame ends short of the target, so the exact end value is set here.
            SetAlpha(to);
        }

        private void SetAlpha(float alpha)
        {
            var color = _image.color;
            color.a = alpha;
            _image.color = color;
        }
    }
}
