using Zenject;

namespace Quests
{
    /// <summary>
    /// The current tutorial step was done; carries the step's uid.
    /// </summary>
    public class TutorialStepDone : Signal<string, TutorialStepDone> { }
}
