using Zenject;

namespace Quests
{
    /// <summary>
    /// The last tutorial step was done.
    /// </summary>
    public class TutorialDone : Signal<TutorialDone> { }
}
