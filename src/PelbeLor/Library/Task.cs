/*
 * Runs an enumerator as a coroutine on one hidden runner object that is kept across scenes. The
 * wrapper steps the routine until it ends or Stop sets the stopped flag, and then clears Running.
 */
using System.Collections;
using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Runs a routine as a coroutine of its own, outside any scene object, until it ends or is
    /// stopped.
    /// </summary>
    public class Task
    {
        private class Runner : MonoBehaviour
        {
        }

        /// <summary>
        /// Created by the first Start and shared by every task.
        /// </summary>
        private static Runner ms_runner;

        private IEnumerator m_routine;
        private bool m_running;
        private bool m_stopped;

        public bool Running
        {
            get { return m_running; }
        }

        public Task(IEnumerator routine, bool autoStart = true)
        {
            m_routine = routine;
            if (autoStart)
                Start();
        }

        public void Start()
        {
            if (ms_runner == null)
            {
                var go = new GameObject("TaskRunner");
                Object.DontDestroyOnLoad(go);
                ms_runner = go.AddComponent<Runner>();
            }

            m_running = true;
            ms_runner.StartCoroutine(wrapper());
        }

        public void Stop()
        {
            // The wrapper checks this before each step, so the routine ends at its next resume,
            // not at once.
            m_stopped = true;
            m_running = false;
        }

        /// <summary>
        /// Each yielded value passes to Unity unchanged, so waits inside the routine still work.
        /// </summary>
        private IEnumerator wrapper()
        {
            while (!m_stopped && m_routine.MoveNext())
                yield return m_routine.Current;
            m_running = false;
        }
    }
}
