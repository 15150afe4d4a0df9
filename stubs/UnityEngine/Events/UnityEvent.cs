// Stand-in for the engine's UnityEvent: a list of listeners invoked in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> m_listeners = new List<Action>();

        public void AddListener(Action call)
        {
            m_listeners.Add(call);
        }

        public void RemoveListener(Action call)
        {
            m_listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            m_listeners.Clear();
        }

        public void Invoke()
        {
            foreach (var call in m_listeners.ToArray())
            {
                call();
            }
        }
    }
}
