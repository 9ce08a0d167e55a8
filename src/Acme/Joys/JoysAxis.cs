using System;

namespace Acme.Joys
{
    /// <summary>
    /// One input axis, -1..1, written by a joystick or touchpad and read by the controllers.
    /// </summary>
    [Serializable]
    public class JoysAxis
    {
        public float Value;
    }
}
