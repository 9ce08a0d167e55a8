using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Counts one more occurrence of a statistic (a launch, a craft, a kill ...).
    /// </summary>
    public class StatisticsInc : Signal<string, StatisticsInc> { }
}
