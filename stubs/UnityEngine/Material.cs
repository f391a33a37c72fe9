// Stand-in for UnityEngine.Material: keeps the shader, properties and render queue the game sets (Unity is absent).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private static readonly int colorId = Shader.PropertyToID("_Color"), mainTexId = Shader.PropertyToID("_MainTex");
        private Dictionary<int, object> properties = new Dictionary<int, object>();
        private int queue = -1;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            CopyPropertiesFromMaterial(source);
        }

        // An unset colour reads white, as a shader's main colour starts.
        public Color color
        {
            get
            {
                object c;
                return properties.TryGetValue(colorId, out c) ? (Color)c : Color.white;
            }
            set { properties[colorId] = value; }
        }

        /// <summary>
        /// Always _MainTex here, as color is always _Color; Unity uses the shader's marked main
        /// texture and colour, which default to these names.
        /// </summary>
        public Texture mainTexture
        {
            get { return GetTexture(mainTexId); }
            set { SetTexture(mainTexId, value); }
        }

        // -1 is the shader's own queue, 2000 for the placeholders.
        public int renderQueue
        {
            get { return queue < 0 ? 2000 : queue; }
            set { queue = value; }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            properties = new Dictionary<int, object>(mat.properties);
            queue = mat.queue;
        }

        public void SetFloat(int nameID, float value)
        {
            properties[nameID] = value;
        }

        public void SetInt(string name, int value)
        {
            properties[Shader.PropertyToID(name)] = (float)value;
        }

        public void SetVector(string name, Vector4 value)
        {
            properties[Shader.PropertyToID(name)] = value;
        }

        public void SetTexture(int nameID, Texture value)
        {
            properties[nameID] = value;
        }

        public Texture GetTexture(int nameID)
        {
            object t;
            return properties.TryGetValue(nameID, out t) ? t as Texture : null;
        }
    }
}
