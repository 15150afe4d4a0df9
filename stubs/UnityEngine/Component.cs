// Stand-in for the engine's Component: a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public new string name
        {
            get { return m_gameObject.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return m_gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null)
        {
            m_gameObject.SendMessage(methodName, value);
        }

        internal override void destroyNow()
        {
            if (m_destroyed)
            {
                return;
            }
            // Destroying a Transform destroys its whole GameObject in this stub, unlike Unity,
            // which refuses to destroy a Transform and logs an error.
            if (this is Transform)
            {
                m_gameObject.destroyNow();
                return;
            }
            Lifecycle.Deactivate(this as MonoBehaviour);
            Lifecycle.Destroyed(this);
            m_destroyed = true;
            m_gameObject.m_components.Remove(this);
        }
    }
}
