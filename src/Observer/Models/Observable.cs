using Observer.Interfaces;

namespace Observer.Models
{
    /// <summary>
    /// A named value that its owner writes and others read through ObserverManager. A shared
    /// observable joins one already registered under its name, so every owner of that name
    /// writes the same value; an unshared one takes the name over.
    /// </summary>
    public class Observable<T> : IObserver<T>
    {
        public Observable(string name, bool shared)
        {
            Name = name;
            Shared = shared;
        }

        public string Name { get; private set; }
        public bool Shared { get; private set; }
        public T Value { get; private set; }

        public void SetValue(T value)
        {
            Value = value;
        }
    }
}
