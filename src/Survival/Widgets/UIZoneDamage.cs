/*
 * Flashes one of four directional damage indicators according to where a hit came from relative to
 * the player's facing. The facing and the direction to the damage point are both flattened onto
 * the horizontal plane, so Vector3.Angle gives an unsigned angle from 0 to 180 degrees.
 */
using UnityEngine;
using Zenject;

namespace Survival.Widgets
{
    public class UIZoneDamage : MonoBehaviour
    {
        [Inject] private Views.Movement _player;
        [SerializeField] private UIAlphaDecaying _zoneFront;
        [SerializeField] private UIAlphaDecaying _zoneBack;
        [SerializeField] private UIAlphaDecaying _zoneRight;
        [SerializeField] private UIAlphaDecaying _zoneLeft;

        private float _angle;
        private Vector3 _forward;
        private Vector3 _direction;

        public void Act(float amount, Vector3 damage)
        {
            _forward = new Vector3(_player.transform.forward.x, 0, _player.transform.forward.z);
            _direction = (damage - _player.transform.position).normalized;
            _direction.Set(_direction.x, 0, _direction.z);
            _angle = Vector3.Angle(_forward, _direction);

            // Up to 45 degrees counts as front and anything over 135 as back. The side band in
            // between is split by the sign of LeftOrRight.
            if (_angle <= 45)
            {
                _zoneFront.Act(amount);
            }
            else if (_angle <= 135)
            {
                if (LeftOrRight(_direction, _forward) > 0)
                {
                    _zoneRight.Act(amount);
                }
                else
                {
                    _zoneLeft.Act(amount);
                }
            }
            else
            {
                _zoneBack.Act(amount);
            }
        }

        /// <summary>
        /// Y component of the cross product in the XZ plane. For a direction of (1,0,0) and a
        /// forward of (0,0,1) this gives 1·1 − 0·0 = 1, which selects the right zone.
        /// </summary>
        private static float LeftOrRight(Vector3 a, Vector3 b)
        {
            return a.x * b.z - a.z * b.x;
        }
    }
}
