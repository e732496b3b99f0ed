// Stands in for the Unity engine: UnityEngine.Events.UnityEvent and its generic forms.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Only listeners added from code are held here; Unity's events also carry persistent
        /// listeners set in the Inspector, which this stub has none of.
        /// </summary>
        readonly List<Delegate> m_calls = new List<Delegate>();

        internal void Add(Delegate call) { m_calls.Add(call); }

        internal void Remove(Delegate call) { m_calls.RemoveAll(c => c.Equals(call)); }

        // a copy, so a listener may add or remove listeners while it is called
        internal Delegate[] Calls => m_calls.ToArray();
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) { Add(call); }
        public void Invoke() { foreach (Action call in Calls) call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(Action<T0> call) { Add(call); }
        public void RemoveListener(Action<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Action<T0> call in Calls) call(arg0); }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(Action<T0, T1> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Action<T0, T1> call in Calls) call(arg0, arg1); }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(Action<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(Action<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (Action<T0, T1, T2> call in Calls) call(arg0, arg1, arg2); }
    }

    public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(Action<T0, T1, T2, T3> call) { Add(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3) { foreach (Action<T0, T1, T2, T3> call in Calls) call(arg0, arg1, arg2, arg3); }
    }
}
