using System;
using System.Collections.Generic;
using Things.Models;
using UnityEngine;

namespace Save.Models
{
    /// <summary>
    /// The player's saved record, kept under "Player.Data": statuses and their run-down timers,
    /// world time, position, progress, dublons and the death state.
    /// </summary>
    [Serializable]
    public class PlayerJson
    {
        public int Health;
        public int Hunger;
        public int Thirst;
        public int HealthStep;
        public int HungerStep;
        public int ThirstStep;
        public float HungerTimer;
        public float ThirstTimer;

        public float CurrentWorldTime;
        public float TotalPlayerTime;
        public Vector3 Position;

        public int Level;
        public float CurrentExpirience;
        public int Points;
        public int Dublon;

        public bool IsDie;
        /// <summary>
        /// Uid of what killed the player ("Hunger", "Thirst", or the attacker's uid).
        /// </summary>
        public string Death;
        public RespawnType RespawnType;

        public List<Ingredient> SavedItems = new List<Ingredient>();
    }
}
