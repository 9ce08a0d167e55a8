namespace Survival.Map
{
    /// <summary>
    /// The camera shot the map is showing.
    /// </summary>
    public class CameraShot
    {
    }
}
