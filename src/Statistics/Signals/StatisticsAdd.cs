using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Adds an amount to a statistic (swim distance, game time, collected dublons ...).
    /// </summary>
    public class StatisticsAdd : Signal<StatisticsAdd, string, float> { }
}
