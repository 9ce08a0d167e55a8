// Stand-in for Zenject's old signal API: a signal is a class deriving from Signal<...>, declared
// with DeclareSignal<T>() (one instance per container); Fire calls every listener in order.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase
    {
        protected readonly List<Delegate> Listeners = new List<Delegate>();

        public int NumListeners => Listeners.Count;

        protected void Add(Delegate listener)
        {
            if (!Listeners.Contains(listener))
                Listeners.Add(listener);
        }

        protected void Remove(Delegate listener)
        {
            Listeners.Remove(listener);
        }

        protected List<Delegate> Snapshot()
        {
            return new List<Delegate>(Listeners);
        }
    }

    public abstract class Signal<TDerived> : SignalBase
    {
        public void Listen(Action listener) => Add(listener);

        public void Unlisten(Action listener) => Remove(listener);

        public void Fire()
        {
            foreach (var listener in Snapshot())
                ((Action)listener)();
        }
    }

    public abstract class Signal<TParam1, TDerived> : SignalBase
    {
        public void Listen(Action<TParam1> listener) => Add(listener);

        public void Unlisten(Action<TParam1> listener) => Remove(listener);

        public void Fire(TParam1 p1)
        {
            foreach (var listener in Snapshot())
                ((Action<TParam1>)listener)(p1);
        }
    }

    /// <summary>
    /// The three-argument form as the project writes it (RestoreOnVideoSignal, StatisticsAdd,
    /// PlayerLookAt): the signal's own class first, then the two values it carries.
    /// </summary>
    public abstract class Signal<TDerived, TParam1, TParam2> : SignalBase
    {
        public void Listen(Action<TParam1, TParam2> listener) => Add(listener);

        public void Unlisten(Action<TParam1, TParam2> listener) => Remove(listener);

        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (var listener in Snapshot())
                ((Action<TParam1, TParam2>)listener)(p1, p2);
        }
    }

    /// <summary>The four-argument form (DamageWithPosition): the signal's own class, then three values.</summary>
    public abstract class Signal<TDerived, TParam1, TParam2, TParam3> : SignalBase
    {
        public void Listen(Action<TParam1, TParam2, TParam3> listener) => Add(listener);

        public void Fire(TParam1 p1, TParam2 p2, TParam3 p3)
        {
            foreach (var listener in Snapshot())
                ((Action<TParam1, TParam2, TParam3>)listener)(p1, p2, p3);
        }
    }
}
