// Stand-in for UnityEngine.Timeline.TimelineAsset: a playable asset with a fixed duration (seconds).
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        public float durationSeconds = 1f;
        public override double duration => durationSeconds;
    }
}
