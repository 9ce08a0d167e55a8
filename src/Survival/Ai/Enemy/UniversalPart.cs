using System;
using Installers;
using UnityEngine;
using Zenject;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// What the move and attack parts of an enemy share: the animation whose end reports back to
    /// the manager, stopping for good, and pausing with the game.
    /// </summary>
    public abstract class UniversalPart : MonoBehaviour
    {
        private Pause _pause;

        protected bool _isStop;
        protected bool _isPause;

        private Action _onAnimationEnd;

        public string CurrentAnimation { get; private set; }

        [Inject]
        private void Construct(Pause pause)
        {
            _pause = pause;
            _pause.Listen(OnPause);
        }

        private void OnDestroy()
        {
            _pause?.Unlisten(OnPause);
        }

        private void OnPause(bool paused)
        {
            _isPause = paused;
        }

        /// <summary>
        /// Plays the named animation; onEnd runs once, when EndAnimation ends it.
        /// </summary>
        public void StartAnimation(string animation, Action onEnd)
        {
            CurrentAnimation = animation;
            _onAnimationEnd = onEnd;
        }

        /// <summary>
        /// The animation by its index in the enemy's animation list.
        /// </summary>
        public void StartAnimation(int animation, Action onEnd)
        {
            StartAnimation(animation.ToString(), onEnd);
        }

        protected void EndAnimation()
        {
            var onEnd = _onAnimationEnd;
            _onAnimationEnd = null;
            onEnd?.Invoke();
        }

        public void Stop()
        {
            _isStop = true;
            _onAnimationEnd = null;
        }
    }
}
