/*
 * Tracks whether the player is inside this trigger and where. Every physics step that a
 * "Player"-tagged collider stays inside refreshes the PlayerPosition, and its exit clears the flag
 * but leaves the last coordinates in place.
 */
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier

{
    public class ZombieVision : MonoBehaviour
    {
        public PlayerPosition PlayerPos = new PlayerPosition();
        
        private void OnTriggerExit(Collider other)
        {
            if (other.tag == "Player")
            {
                PlayerPos.IsPlayerFound = false;
            }
            
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.tag == "Player")
            {
                PlayerPos.IsPlayerFound = true;
                PlayerPos.Coords = other.transform.position;
            }
        }

        public class PlayerPosition
        {
            public bool IsPlayerFound;
            public Vector3 Coords;
        }
    }
}
