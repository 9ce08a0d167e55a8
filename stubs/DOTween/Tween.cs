// Stand-in for DOTween's Tween/Tweener: a value change over a duration, advanced by the engine's
// frames (DOTween.Step from the hidden runner); at the end it sets the end value and calls OnComplete.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate void TweenCallback<in T>(T value);

    public abstract class Tween
    {
        internal float Delay;
        internal float ElapsedTime;
        internal int Loops = 1;
        internal int CompletedLoops;
        internal Ease EaseType = Ease.OutQuad;
        internal bool Playing = true;
        internal bool Started;
        internal bool Killed;
        internal bool InSequence;
        internal TweenCallback OnCompleteCallback;
        internal TweenCallback OnUpdateCallback;
        internal TweenCallback OnKillCallback;
        internal TweenCallback OnStartCallback;

        public object target;

        public abstract float Duration();

        /// <summary>Applies the value for the given time inside one loop (0..Duration).</summary>
        internal abstract void Apply(float time);

        /// <summary>Advances by dt seconds; returns true when the tween has finished.</summary>
        internal bool Advance(float dt)
        {
            if (Killed)
                return true;
            if (!Playing)
                return false;

            if (Delay > 0f)
            {
                Delay -= dt;
                if (Delay > 0f)
                    return false;
                dt = -Delay;
                Delay = 0f;
            }

            if (!Started)
            {
                Started = true;
                OnStartCallback?.Invoke();
            }

            var duration = Duration();
            ElapsedTime += dt;
            while (true)
            {
                if (ElapsedTime < duration)
                {
                    Apply(ElapsedTime);
                    OnUpdateCallback?.Invoke();
                    return false;
                }

                Apply(duration);
                CompletedLoops++;
                if (Loops >= 0 && CompletedLoops >= Loops)
                {
                    OnUpdateCallback?.Invoke();
                    return true;
                }

                ElapsedTime -= duration;
                if (duration <= 0f)
                    ElapsedTime = 0f;
                Restart();
            }
        }

        internal virtual void Restart()
        {
        }

        internal void Finish()
        {
            Killed = true;
            OnCompleteCallback?.Invoke();
            OnKillCallback?.Invoke();
        }

        public void Kill(bool complete = false)
        {
            if (Killed)
                return;
            if (complete)
            {
                Delay = 0f;
                Apply(Duration());
                CompletedLoops = Loops < 0 ? 1 : Loops;
                Finish();
            }
            else
            {
                Killed = true;
                OnKillCallback?.Invoke();
            }
            DOTween.Remove(this);
        }

        public void Complete()
        {
            Kill(true);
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
