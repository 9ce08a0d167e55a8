// Stand-in for DOTween's static manager: keeps the running tweens and advances them once a frame
// through a hidden MonoBehaviour ("[DOTween]", kept across scenes) that the engine updates.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> Running = new List<Tween>();
        private static DOTweenComponent _runner;

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(new Tweener(duration, () =>
            {
                var from = getter();
                return t => setter(from + (endValue - from) * t);
            }));
        }

        /// <summary>Kills every tween whose target is the given object; returns how many.</summary>
        public static int Kill(object target, bool complete = false)
        {
            var killed = Running.Where(t => Equals(t.target, target)).ToList();
            foreach (var tween in killed)
                tween.Kill(complete);
            return killed.Count;
        }

        /// <summary>Advances every running tween by dt seconds (the runner calls it each frame).</summary>
        public static void Step(float dt)
        {
            foreach (var tween in Running.ToList())
            {
                if (tween.Killed)
                {
                    Running.Remove(tween);
                    continue;
                }

                if (tween.Advance(dt))
                {
                    Running.Remove(tween);
                    tween.Finish();
                }
            }
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Running.Add(tween);
            EnsureRunner();
            return tween;
        }

        internal static void Remove(Tween tween)
        {
            Running.Remove(tween);
        }

        private static void EnsureRunner()
        {
            if (_runner != null)
                return;
            var gameObject = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            _runner = gameObject.AddComponent<DOTweenComponent>();
        }
    }

    /// <summary>The hidden object whose Update advances the tweens by the frame's deltaTime.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }
}
