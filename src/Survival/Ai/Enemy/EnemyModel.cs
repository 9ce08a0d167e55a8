using System;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// An enemy's kind: its uid and icon, its speed, reach, attacks per second, damage per hit,
    /// health, and the loot container it leaves.
    /// </summary>
    [Serializable]
    public class EnemyModel
    {
        public string Uid;
        public string Icon;
        public float MovementSpeed;
        public float AttackRange;
        public float AttackSpeed;
        public int Damage;
        public int Health;
        public string Loot;
    }
}
