using System;
using UnityEngine;

namespace PelbeLor.Library
{
    /// <summary>
    /// Calls back once its time has run out, counted by UpdateManager each frame in game time,
    /// or in real time when ignoreTimeScale is set. A repeating timer starts over after each call.
    /// </summary>
    public class UpdateTimer
    {
        private double m_time;
        private double m_remainTime;
        private Action m_callback;
        private bool m_ignoreTimeScale;
        private bool m_repeat;
        private bool m_isRun;

        public bool IsRun
        {
            get { return m_isRun; }
        }

        public double RemainTime
        {
            get { return m_isRun ? m_remainTime : 0; }
        }

        public void Start(double time, Action callback, bool ignoreTimeScale = false, bool repeat = false)
        {
            m_time = time;
            m_remainTime = time;
            m_callback = callback;
            m_ignoreTimeScale = ignoreTimeScale;
            m_repeat = repeat;

            if (!m_isRun)
            {
                m_isRun = true;
                TMonoSingleton<UpdateManager>.Instance.Add(this);
            }
        }

        public void Stop()
        {
            if (m_isRun)
            {
                m_isRun = false;
                TMonoSingleton<UpdateManager>.Instance.Remove(this);
            }
        }

        /// <summary>
        /// Ends the timer now and calls back as if its time had run out.
        /// </summary>
        public void ForceFinish()
        {
            if (m_isRun)
            {
                Stop();
                if (m_callback != null)
                    m_callback();
            }
        }

        internal void Update()
        {
            m_remainTime -= m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_remainTime > 0)
                return;

            if (m_repeat)
                m_remainTime += m_time;
            else
                Stop();

            if (m_callback != null)
                m_callback();
        }
    }
}
