// Stand-in for the engine's UnityEvent<T>: a list of listeners invoked in order with a value.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        readonly List<Action<T>> m_listeners = new List<Action<T>>();

        public void AddListener(Action<T> call)
        {
            m_listeners.Add(call);
        }

        public void RemoveListener(Action<T> call)
        {
            m_listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        public void Invoke(T value)
        {
            foreach (var call in m_listeners.ToArray())
            {
                call(value);
            }
        }
    }
}
