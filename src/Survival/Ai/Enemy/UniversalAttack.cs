using UnityEngine;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// An enemy's attack part; each kind of enemy overrides the attack it makes.
    /// </summary>
    public abstract class UniversalAttack : UniversalPart
    {
        public virtual void MeleeAttack(params string[] parameters)
        {
        }

        /// <summary>
        /// An attack that paces its hits restarts its wait here.
        /// </summary>
        public virtual void StartTimerForNextAttack()
        {
        }

        /// <summary>
        /// The attack stops reporting to the manager.
        /// </summary>
        public void Unlisten()
        {
            Stop();
        }

        protected void PlaySound(AudioClip clip)
        {
            // No audio output here; the clip is only named by the attack.
        }
    }
}
