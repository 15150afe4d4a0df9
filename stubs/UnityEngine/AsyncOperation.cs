// Stand-in for the engine's AsyncOperation: work that finishes on a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action m_work;
        bool m_isDone;

        public bool allowSceneActivation = true;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        internal void complete()
        {
            if (m_isDone)
            {
                return;
            }
            m_work?.Invoke();
            m_isDone = true;
        }
    }
}
