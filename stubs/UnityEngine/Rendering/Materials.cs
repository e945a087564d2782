// Stand-in for UnityEngine.Material and Shader: a shader name and a property table; nothing is compiled or drawn.
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Material : Object
    {
        // What a material reports when it uses its shader's queue: the Geometry queue.
        private const int ShaderRenderQueue = 2000;

        // Immutable, so a copy (including the engine's field-by-field Instantiate) never shares later changes.
        private ImmutableDictionary<string, object> _properties = ImmutableDictionary<string, object>.Empty;
        private int _renderQueue = -1;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            _renderQueue = source._renderQueue;
            _properties = source._properties;
        }

        public Shader shader { get; set; }

        // -1 goes back to the shader's own queue.
        public int renderQueue
        {
            get { return _renderQueue >= 0 ? _renderQueue : ShaderRenderQueue; }
            set { _renderQueue = value; }
        }

        public void SetTexture(string name, Texture value)
        {
            _properties = _properties.SetItem(name, value);
        }

        public Texture GetTexture(string name)
        {
            object value;
            return _properties.TryGetValue(name, out value) ? value as Texture : null;
        }

        public void SetFloat(string name, float value)
        {
            _properties = _properties.SetItem(name, value);
        }

        public void SetColor(string name, Color value)
        {
            _properties = _properties.SetItem(name, value);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();

        // The same shader object for the same name; null for a null name.
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (!_shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader { name = name };
                _shaders[name] = shader;
            }
            return shader;
        }

        public static void SetGlobalTexture(string name, Texture value)
        {
            _globals[name] = value;
        }

        public static Texture GetGlobalTexture(string name)
        {
            object value;
            return _globals.TryGetValue(name, out value) ? value as Texture : null;
        }

        public static void SetGlobalVector(string name, Vector4 value)
        {
            _globals[name] = value;
        }
    }
}
