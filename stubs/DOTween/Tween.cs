// Stand-in for DOTween's Tween/Tweener: a value change over a duration, advanced by the engine's
// frames (DOTween.Step from the hidden runner); at the end it sets the end value and calls OnComplete.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float ElapsedTime;
        internal Ease EaseType = Ease.OutQuad;
        internal bool Killed;
        internal TweenCallback OnCompleteCallback;

        public object target;

        public abstract float Duration();

        /// <summary>Applies the value for the given time (0..Duration).</summary>
        internal abstract void Apply(float time);

        /// <summary>Advances by dt seconds; returns true when the tween has finished.</summary>
        internal bool Advance(float dt)
        {
            if (Killed)
                return true;

            var duration = Duration();
            ElapsedTime += dt;
            if (ElapsedTime < duration)
            {
                Apply(ElapsedTime);
                return false;
            }

            Apply(duration);
            return true;
        }

        internal void Finish()
        {
            Killed = true;
            OnCompleteCallback?.Invoke();
        }

        public void Kill(bool complete = false)
        {
            if (Killed)
                return;
            if (complete)
            {
                Apply(Duration());
                Finish();
            }
            else
            {
                Killed = true;
            }
            DOTween.Remove(this);
        }

        internal float Evaluate(float time)
        {
            var duration = Duration();
            if (duration <= 0f)
                return 1f;
            return EaseFunctions.Evaluate(EaseType, Math.Min(1f, Math.Max(0f, time / duration)));
        }
    }

    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Func<Action<float>> _setup;
        private Action<float> _apply;

        /// <param name="setup">Called when the tween starts (start values are read then); returns
        /// what applies the eased progress 0..1.</param>
        internal Tweener(float duration, Func<Action<float>> setup)
        {
            _duration = duration;
            _setup = setup;
        }

        public override float Duration() => _duration;

        internal override void Apply(float time)
        {
            _apply ??= _setup();
            _apply(Evaluate(time));
        }
    }
}
