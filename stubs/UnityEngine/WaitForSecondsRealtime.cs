// Stand-in for the engine's WaitForSecondsRealtime: waits in unscaled time.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            m_waitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_waitUntil; }
        }
    }
}
