// Stand-in for the Unity engine: LayerMask and layer names (Unity's built-in names plus the ones scenes declare).
namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] _names = new string[32];
        private int _mask;

        static LayerMask() { ResetNames(); }

        public int value
        {
            get { return _mask; }
            set { _mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask._mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { _mask = intVal }; }

        public static int NameToLayer(string layerName) { return System.Array.IndexOf(_names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                mask |= layer < 0 ? 0 : 1 << layer;
            }
            return mask;
        }

        internal static void ResetNames()
        {
            System.Array.Clear(_names);
            _names[0] = "Default";
            _names[1] = "TransparentFX";
            _names[2] = "Ignore Raycast";
            _names[4] = "Water";
            _names[5] = "UI";
        }

        internal static void SetName(int layer, string name) { _names[layer] = name; }
    }
}
