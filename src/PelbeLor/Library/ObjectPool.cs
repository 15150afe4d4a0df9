using System;
using System.Collections.Generic;

namespace PelbeLor.Library
{
    /// <summary>
    /// Keeps created objects for reuse: PopObject hands out the first one the reuse test accepts,
    /// creating a new one when none is free, and runs the initializer on it.
    /// </summary>
    public class ObjectPool<T>
    {
        private List<T> m_objects = new List<T>();
        private Func<T, bool> m_reusable;
        private Func<T> m_create;
        private Action<T> m_initialize;

        public ObjectPool(int defaultCount, Func<T, bool> reusable, Func<T> create, Action<T> initialize, Action<T> destroy)
        {
            m_reusable = reusable;
            m_create = create;
            m_initialize = initialize;

            for (int i = 0; i < defaultCount; ++i)
                m_objects.Add(m_create());
        }

        public T PopObject()
        {
            T obj = m_objects.Find(x => m_reusable(x));
            if (obj == null)
            {
                obj = m_create();
                m_objects.Add(obj);
            }

            m_initialize(obj);
            return obj;
        }
    }
}
