using System.Collections.Generic;
using Observer.Interfaces;
using Observer.Models;

namespace Observer
{
    /// <summary>
    /// Named values shared across the scene: owners register an Observable, readers ask for the
    /// observer by name. A reader that asks first gets a shared observable that the owner joins
    /// when it registers, so the order of construction does not matter.
    /// </summary>
    public class ObserverManager
    {
        private readonly Dictionary<string, object> _observables = new Dictionary<string, object>();

        public void RegisterObservable<T>(ref Observable<T> observable)
        {
            object existing;
            if (observable.Shared && _observables.TryGetValue(observable.Name, out existing) &&
                existing is Observable<T>)
            {
                observable = (Observable<T>)existing;
                return;
            }

            _observables[observable.Name] = observable;
        }

        public IObserver<T> GetObserver<T>(string name)
        {
            object existing;
            if (_observables.TryGetValue(name, out existing) && existing is Observable<T>)
            {
                return (Observable<T>)existing;
            }

            var observable = new Observable<T>(name, true);
            _observables[name] = observable;
            return observable;
        }
    }
}
