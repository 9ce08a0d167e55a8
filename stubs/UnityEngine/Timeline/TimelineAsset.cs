// Stand-in for UnityEngine.Timeline.TimelineAsset: only a field type here.
namespace UnityEngine.Timeline
{
    public class TimelineAsset : ScriptableObject
    {
    }
}
