// Stand-in for the engine's MonoBehaviour: messages called by name, coroutines and Invoke.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Lifecycle.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError(string.Format("Coroutine '{0}' couldn't be started on {1}", methodName, GetType().Name));
                return null;
            }
            var args = method.GetParameters().Length == 0 ? null : new[] { value };
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, args), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Coroutine.Stop(this, c => c.m_methodName == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.m_root == routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        public void StopAllCoroutines()
        {
            Coroutine.Stop(this, c => true);
        }

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.ScheduleInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.CancelInvoke(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
