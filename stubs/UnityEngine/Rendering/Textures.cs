// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and Sprite: sizes and pixels in memory; nothing reaches a GPU.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Default = 7
    }

    public enum FilterMode
    {
        Bilinear = 1
    }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private static Texture2D _blackTexture;

        private readonly Color[] _pixels;

        // A blank texture: 4x4, opaque white.
        public Texture2D() : this(4, 4)
        {
        }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
            for (int i = 0; i < _pixels.Length; i++)
            {
                _pixels[i] = Color.white;
            }
        }

        public static Texture2D blackTexture
        {
            get
            {
                if (_blackTexture == null)
                {
                    _blackTexture = new Texture2D(4, 4) { name = "UnityBlack" };
                    for (int i = 0; i < _blackTexture._pixels.Length; i++)
                    {
                        _blackTexture._pixels[i] = Color.black;
                    }
                }
                return _blackTexture;
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            // Unlike Unity, which clamps or repeats coordinates by wrap mode, nothing is wrapped
            // here. An x past the row spills into the next row, and an index beyond the array
            // throws.
            _pixels[y * width + x] = color;
        }

        // Uploads to the GPU in the engine; the pixels here are already current.
        public void Apply()
        {
        }

        // Bilinear sample at normalized coordinates, texel centres at (i + 0.5) / size, repeating at the edges.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f;
            float y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x);
            int y0 = (int)Math.Floor(y);
            float tx = x - x0;
            float ty = y - y0;
            Color bottom = Color.Lerp(Texel(x0, y0), Texel(x0 + 1, y0), tx);
            Color top = Color.Lerp(Texel(x0, y0 + 1), Texel(x0 + 1, y0 + 1), tx);
            return Color.Lerp(bottom, top, ty);
        }

        private Color Texel(int x, int y)
        {
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return _pixels[y * width + x];
        }
    }

    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> _releasedTemporaries = new List<RenderTexture>();

        private readonly int _depth;
        private readonly RenderTextureFormat _format;

        public RenderTexture() : this(256, 256, 0, RenderTextureFormat.Default)
        {
        }

        private RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            _depth = depth;
            _format = format;
        }

        // Reuses a released temporary of the same size, depth and format, else makes a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
        {
            int index = _releasedTemporaries.FindIndex(t => t != null && t.width == width && t.height == height && t._depth == depthBuffer && t._format == format);
            if (index < 0)
            {
                return new RenderTexture(width, height, depthBuffer, format);
            }
            RenderTexture texture = _releasedTemporaries[index];
            _releasedTemporaries.RemoveAt(index);
            return texture;
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !_releasedTemporaries.Contains(temp))
            {
                // Released temporaries stay in the pool for good. Unity frees ones left unused for
                // a few frames.
                _releasedTemporaries.Add(temp);
            }
        }
    }

    public class Sprite : Object
    {
        // A blank sprite has no pixels, so its rect is empty.
        public Rect rect { get; }
    }
}
