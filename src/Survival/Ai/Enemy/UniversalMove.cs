using System;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// An enemy's movement part; each kind of enemy overrides the moves it makes.
    /// </summary>
    public abstract class UniversalMove : UniversalPart
    {
        public virtual void Idle(params string[] parameters)
        {
        }

        public virtual void MoveTo(float acceleration, Action startAttack = null)
        {
        }

        public virtual void MoveToNearObject(float acceleration, Action endMove)
        {
        }
    }
}
