/*
 * Creates and parents GameObjects in one call, keeping the prefab's name and resetting the local
 * transform. A null prefab or object passes through as null at each step, so the chained overloads
 * return null, or default(T), rather than throwing.
 */
using UnityEngine;

namespace PelbeLor.Library
{
	public class InstantiationHelper
	{
		public static GameObject Instantiate(GameObject prefab)
		{
			if (null == prefab)
			{
				return null;
			}

			GameObject go = GameObject.Instantiate(prefab);
			// Copies the prefab name so the instance does not carry Unity's "(Clone)" suffix.
			go.name = prefab.name;

			return go;
		}

		public static GameObject Instantiate(GameObject prefab, Transform parent, bool applyChildrenLayer = false)
		{
			return SetParent(Instantiate(prefab), parent, applyChildrenLayer);
		}

		public static T Instantiate<T>(GameObject prefab, Transform parent, bool applyChildrenLayer = false)
		{
			GameObject go = SetParent(Instantiate(prefab), parent, applyChildrenLayer);
			return null == go ? default(T) : go.GetComponent<T>();
		}

		public static GameObject SetParent(GameObject go, Transform parent, bool applyChildrenLayer = false)
		{
			if (null == go)
			{
				return null;
			}

			// worldPositionStays is false, and scale, position and rotation are then reset to
			// identity under the new parent.
			go.transform.SetParent(parent, false);
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = Vector3.zero;

			if (parent != null)
			{
				// Takes the parent's layer, either for the whole subtree or only the root object.
				if (applyChildrenLayer)
				{
					SetLayerRecursively(go, parent.gameObject.layer);
				}
				else
				{
					go.layer = parent.gameObject.layer;
				}
			}

			return go;
		}

        public static void SetLayerRecursively(GameObject go, int newLayer)
        {
            if (null == go)
            {
                return;
            }

            go.layer = newLayer;

            foreach (Transform child in go.transform)
            {
                if (null == child)
                {
                    continue;
                }

                SetLayerRecursively(child.gameObject, newLayer);
            }
        }
	}
}
