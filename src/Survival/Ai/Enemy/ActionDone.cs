using Zenject;

namespace Survival.Ai.Enemy
{
    /// <summary>
    /// An enemy (by its uid) ended its current step.
    /// </summary>
    public class ActionDone : Signal<ActionDone, string, TypeEndAction> { }
}
