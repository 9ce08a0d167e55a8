// Stand-in for UnityEngine.Playables.PlayableDirector: only a field type here (IslandsManager never plays it).
namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
    }
}
