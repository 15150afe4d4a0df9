// Stand-in for the engine's Camera: an orthographic view whose viewport maps to world units around its position.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float orthographicSize = 5f;

        public static Camera[] allCameras
        {
            get { return GameObject.AllActive().SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray(); }
        }

        float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        /// <summary>
        /// Treats the camera as orthographic and unrotated in this stub, unlike Unity, which also
        /// handles perspective projection and the camera's rotation.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var local = position - transform.position;
            return new Vector3(0.5f + local.x / (2f * orthographicSize * aspect), 0.5f + local.y / (2f * orthographicSize), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
        }
    }
}
