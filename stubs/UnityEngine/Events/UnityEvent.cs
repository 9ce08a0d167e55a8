// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent (runtime listeners only).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> _listeners = new List<UnityAction>();
        private List<UnityAction> Listeners => _listeners ?? (_listeners = new List<UnityAction>());

        public void AddListener(UnityAction call) => Listeners.Add(call);
        public override void RemoveAllListeners() => Listeners.Clear();

        /// <summary>
        /// Only listeners added with AddListener are called; unlike Unity, this stub has no
        /// persistent listeners set up in the Inspector.
        /// </summary>
        public void Invoke()
        {
            foreach (var listener in Listeners.ToArray()) listener();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
        private List<UnityAction<T0>> Listeners => _listeners ?? (_listeners = new List<UnityAction<T0>>());

        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public override void RemoveAllListeners() => Listeners.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var listener in Listeners.ToArray()) listener(arg0);
        }
    }
}
