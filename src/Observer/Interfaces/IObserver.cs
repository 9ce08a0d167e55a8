namespace Observer.Interfaces
{
    /// <summary>
    /// Read side of a named value kept by ObserverManager.
    /// </summary>
    public interface IObserver<T>
    {
        string Name { get; }
        T Value { get; }
    }
}
