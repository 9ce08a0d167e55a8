using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Turns the rewarded-video offers of the loot and station windows on (true) or off (false).
    /// </summary>
    public class TestAdvSwitch : Signal<bool, TestAdvSwitch> { }
}
