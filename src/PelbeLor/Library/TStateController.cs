using System;
using System.Collections.Generic;

namespace PelbeLor.Library
{
    /// <summary>
    /// Runs one processor per state: changing state ends the current one and begins the next.
    /// </summary>
    public class TStateController<T> : IDisposable
    {
        private Dictionary<T, IStateProcessor> m_processors = new Dictionary<T, IStateProcessor>();
        private IStateProcessor m_currentProcessor;
        private T m_currentState;

        public T CurrentState
        {
            get { return m_currentState; }
        }

        public void AddState(T state, IStateProcessor processor)
        {
            m_processors[state] = processor;
        }

        /// <summary>
        /// A processor that is not interruptable keeps its state unless isForce is set; the
        /// processor in charge afterwards is returned.
        /// </summary>
        public IStateProcessor ChangeState(T state, bool isForce = false)
        {
            if (m_currentProcessor != null && !isForce && !m_currentProcessor.IsInterruptable())
                return m_currentProcessor;

            if (m_currentProcessor != null)
                m_currentProcessor.End();

            m_currentState = state;
            m_processors.TryGetValue(state, out m_currentProcessor);

            if (m_currentProcessor != null)
                m_currentProcessor.Begin();

            return m_currentProcessor;
        }

        public void Update(float dt)
        {
            if (m_currentProcessor != null)
                m_currentProcessor.Update(dt);
        }

        public void Dispose()
        {
            if (m_currentProcessor != null)
                m_currentProcessor.End();
            m_currentProcessor = null;
            m_processors.Clear();
        }
    }
}
