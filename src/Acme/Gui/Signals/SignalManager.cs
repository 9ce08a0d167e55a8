using System;
using System.Collections.Generic;

namespace Acme.Gui.Signals
{
    /// <summary>
    /// Keeps one open signal of each kind for the scene, so every caller of a window gets the same
    /// signal.
    /// </summary>
    public class SignalManager
    {
        private readonly Dictionary<Type, object> _signals = new Dictionary<Type, object>();

        public TSignal Get<TSignal>(Func<TSignal> create) where TSignal : class
        {
            if (!_signals.TryGetValue(typeof(TSignal), out var signal))
            {
                signal = create();
                _signals.Add(typeof(TSignal), signal);
            }

            return (TSignal)signal;
        }
    }
}
