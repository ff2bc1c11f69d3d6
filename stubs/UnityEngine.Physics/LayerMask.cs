// Stand-in for Unity's LayerMask: layer names to numbers. Built-in names keep Unity's numbers
// (Default 0, TransparentFX 1, Ignore Raycast 2, Water 4, UI 5); any other name gets the next free
// number from 8 up the first time it is used.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            { "Default", 0 },
            { "TransparentFX", 1 },
            { "Ignore Raycast", 2 },
            { "Water", 4 },
            { "UI", 5 },
        };

        private static int nextLayer = 8;

        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask layerMask)
        {
            return layerMask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask layerMask = default;
            layerMask.mask = intVal;
            return layerMask;
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }

            lock (Layers)
            {
                // Unity returns -1 for a name the project has not defined; here an unknown name is
                // given a layer, so a misspelt name still gets a bit.
                if (!Layers.TryGetValue(layerName, out int layer))
                {
                    if (nextLayer > 31)
                    {
                        return -1;
                    }

                    layer = nextLayer++;
                    Layers.Add(layerName, layer);
                }

                return layer;
            }
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            if (layerNames == null)
            {
                return result;
            }

            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    result |= 1 << layer;
                }
            }

            return result;
        }
    }
}
