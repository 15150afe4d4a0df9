// Stand-in for the engine's coroutines: enumerators resumed each frame by what they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_waitFor;
        int m_yieldFrame;
        float m_waitUntil;
        internal bool m_done;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
            if (routine == null)
            {
                c.m_done = true;
                return c;
            }
            c.m_stack.Push(routine);
            s_running.Add(c);
            c.step();
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var c in s_running.ToArray())
            {
                if (c.m_owner == (object)owner && match(c))
                {
                    c.finish();
                }
            }
        }

        internal static void Tick()
        {
            foreach (var c in s_running.ToArray())
            {
                if (!c.m_done && c.ready())
                {
                    c.step();
                }
            }
        }

        bool ready()
        {
            switch (m_waitFor)
            {
                case WaitForSeconds _:
                    return Time.time >= m_waitUntil;
                case Coroutine other:
                    return other.m_done;
                case AsyncOperation operation:
                    return operation.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    // Any other yield value, such as a WaitForEndOfFrame, resumes on a later
                    // frame, while Unity resumes WaitForEndOfFrame at the end of the same frame.
                    return Time.frameCount > m_yieldFrame;
            }
        }

        void step()
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    finish();
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0)
                    {
                        finish();
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_waitFor = current;
                m_yieldFrame = Time.frameCount;
                if (current is WaitForSeconds wait)
                {
                    m_waitUntil = Time.time + wait.m_seconds;
                }
                return;
            }
        }

        void finish()
        {
            m_done = true;
            s_running.Remove(this);
        }
    }
}
