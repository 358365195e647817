// Stand-in for the Unity engine (UnityEngine): LayerMask, only the members this game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        // Unity's built-in layers; a project's own layers would come from its settings, which the
        // stand-in does not have.
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>(StringComparer.Ordinal)
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        /// <summary>The index of the layer with this name, or -1 when there is none.</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            return layerName != null && Layers.TryGetValue(layerName, out layer) ? layer : -1;
        }
    }
}
