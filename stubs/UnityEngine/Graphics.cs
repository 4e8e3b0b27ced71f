// Stand-in for Unity's rendering objects: Sprite, Shader, Material and Renderer. Nothing is drawn;
// they hold the values the scripts set so that the example can show them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Art is a blank placeholder: a sprite is its name.</summary>
    public class Sprite : Object
    {
        /// <summary>
        /// Unity's Sprite has no public constructor; sprites come from assets or Sprite.Create.
        /// </summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        /// <summary>The example registers the shaders the build would include.</summary>
        public static Shader Register(string name)
        {
            var s = new Shader { name = name };
            shaders[name] = s;
            return s;
        }

        public static Shader Find(string name)
        {
            Shader s;
            return shaders.TryGetValue(name, out s) ? s : null;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<int, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { colors[Shader.PropertyToID(name)] = value; }
        Color GetColor(string name)
        {
            Color c;
            return colors.TryGetValue(Shader.PropertyToID(name), out c) ? c : Color.white;
        }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID)
        {
            float f;
            return floats.TryGetValue(nameID, out f) ? f : 0f;
        }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        [System.NonSerialized] bool instanced;

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        /// <summary>The first access gives this renderer its own copies of its materials.</summary>
        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    // The copies keep the source material's name here, unlike Unity, which appends
                    // " (Instance)" to the name of each material it instances for a renderer.
                    sharedMaterials = sharedMaterials.Select(m => m == null ? null : new Material(m)).ToArray();
                    instanced = true;
                }
                return (Material[])sharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = (Material[])value.Clone();
                instanced = true;
            }
        }

        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }
    }
}
