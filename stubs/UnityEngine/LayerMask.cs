// Stand-in for UnityEngine.LayerMask, the engine's 32-bit layer set and layer name table (Unity is absent).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = CreateDefaultNames();

        private int mask;

        private static string[] CreateDefaultNames()
        {
            string[] defaults = new string[32];
            for (int i = 0; i < defaults.Length; i++)
            {
                defaults[i] = "";
            }
            defaults[0] = "Default";
            defaults[1] = "TransparentFX";
            defaults[2] = "Ignore Raycast";
            defaults[4] = "Water";
            defaults[5] = "UI";
            return defaults;
        }

        /// <summary>
        /// Unity reads layer names from project settings; here the host sets them, ignoring layers
        /// outside 0 to 31 and storing null as empty.
        /// </summary>
        internal static void SetLayerName(int layer, string name)
        {
            if (layer >= 0 && layer < names.Length)
            {
                names[layer] = name ?? "";
            }
        }

        public static string LayerToName(int layer)
        {
            if (layer < 0 || layer >= names.Length)
            {
                return "";
            }
            return names[layer];
        }

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == layerName)
                {
                    return i;
                }
            }
            return -1;
        }

        public static int GetMask(params string[] layerNames)
        {
            int result = 0;
            // A null array gives 0 here; Unity throws ArgumentNullException.
            if (layerNames == null)
            {
                return result;
            }
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1)
                {
                    result |= 1 << layer;
                }
            }
            return result;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask result = new LayerMask();
            result.mask = intVal;
            return result;
        }
    }
}
