using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// A game event by key, e.g. ("BackpackNotEnoughSpace", Timer) or ("Swimming", Increase).
    /// </summary>
    public class EventMessage : Signal<EventMessage, string, EventMessageType> { }

    /// <summary>
    /// Increase and Decrease start and end a lasting state, Timer is shown for a while, Status
    /// reports a status change, Finish completes a tutorial step.
    /// </summary>
    public enum EventMessageType
    {
        Increase,
        Decrease,
        Status,
        Timer,
        Finish
    }
}
