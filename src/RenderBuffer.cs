/*
 * Holds one temporary render texture sized as a fraction of a given width and height, with format
 * and depth set at construction. Callers call RefreshRT whenever the size may have changed. It
 * reallocates only when the size does not match and reports whether it did.
 */
using UnityEngine;

public class RenderBuffer
{
    public virtual bool RequireDepth
    {
        get;
        private set;
    }
    public virtual RenderTextureFormat Format
    {
        get;
        private set;
    }
    public virtual float Downsample
    {
        get;
        set;
    }
    public RenderTexture RenderTexture
    {
        get
        {
            return _RenderTexture;
        }
    }

    public RenderBuffer()
    {
        RequireDepth = false;
        Format = RenderTextureFormat.Default;
        Downsample = 1;
    }
    public RenderBuffer(bool requireDepth, RenderTextureFormat format, float downsample)
    {
        RequireDepth = requireDepth;
        Format = format;
        Downsample = downsample;
    }
    public virtual bool RefreshRT(int width, int height)
    {
        // Sizes are truncated toward zero. For example, width 1920 and height 1080 with Downsample
        // 0.5 give 960×540, and a 0.15 factor on 1001 gives 150.
        if (_RenderTexture == null || _RenderTexture.width != (int)(width * Downsample) || _RenderTexture.height != (int)(height * Downsample))
        {
            var cachedRT = _RenderTexture;
            // The depth buffer is 16 bits when RequireDepth is set and is omitted otherwise.
            _RenderTexture = RenderTexture.GetTemporary((int)(width * Downsample), (int)(height * Downsample), RequireDepth ? 16 : 0, Format);
            _RenderTexture.filterMode = FilterMode.Bilinear;
            // The old texture is released only after the new one exists, so _RenderTexture never
            // refers to a released texture.
            if (cachedRT != null)
                RenderTexture.ReleaseTemporary(cachedRT);
            return true;
        }
        return false;
    }
    private RenderTexture _RenderTexture;
}
