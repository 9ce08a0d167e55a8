using System;

namespace Acme.Joys
{
    /// <summary>
    /// The player's input: the movement joystick writes Sideways and Straight, the look touchpad
    /// Yaw and Pitch. Sensitivity scales looking.
    /// </summary>
    [Serializable]
    public class JoysPlayer
    {
        public JoysAxis Pitch = new JoysAxis();
        public JoysAxis Yaw = new JoysAxis();
        public JoysAxis Sideways = new JoysAxis();
        public JoysAxis Straight = new JoysAxis();
        public float Sensitivity = 1f;
    }
}
