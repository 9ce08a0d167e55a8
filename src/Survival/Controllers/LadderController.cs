/*
 * Trigger volume that tells the player's Movement view when it enters or leaves this ladder
 * object. Only colliders tagged Player count. The last such Movement is remembered, so OnDestroy
 * can call ExitLadder and the player is not left on a ladder that no longer exists.
 */
using Acme.Joys;
using Survival.Signals;
using Survival.Views;
using UnityEngine;

namespace Survival.Controllers
{
    public class LadderController : MonoBehaviour
    {
        private Movement _player;

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            _player = other.GetComponent<Movement>();
            _player.EnterLadder(gameObject);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            _player = other.GetComponent<Movement>();
            _player.ExitLadder(gameObject);
        }

        private void OnDestroy()
        {
            if (_player)
            {
                _player.ExitLadder(gameObject);
            }
        }
    }
}
