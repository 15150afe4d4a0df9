using UnityEngine;

namespace SPASUnity.Library
{
    /// <summary>
    /// One instance of T on an object of its own, kept across scenes. Create makes it and runs
    /// Initialize; Instance creates it on first use; Destroy runs when the object goes.
    /// </summary>
    public abstract class TMonoSingleton<T> : MonoBehaviour where T : TMonoSingleton<T>
    {
        private static T ms_instance = null;

        public static T Instance
        {
            get
            {
                if (ms_instance == null)
                {
                    Create();
                }
                return ms_instance;
            }
        }

        public static T Create()
        {
            if (ms_instance == null)
            {
                GameObject go = new GameObject(typeof(T).Name);
                DontDestroyOnLoad(go);
                ms_instance = go.AddComponent<T>();
                ms_instance.Initialize();
            }
            return ms_instance;
        }

        public abstract void Initialize();

        public abstract void Destroy();

        protected virtual void OnDestroy()
        {
            if (ms_instance == this)
            {
                Destroy();
                ms_instance = null;
            }
        }
    }
}
