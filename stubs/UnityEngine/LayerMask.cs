// Stand-in for the engine's LayerMask: layer bits and the names of the built-in and the game's layers.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "effect" };

        public int value;

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(s_names, layerName);
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }
}
