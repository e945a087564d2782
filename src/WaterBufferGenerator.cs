/*
 * Publishes a full-resolution ARGB32 water render with bilinear filtering as the global shader
 * texture _WaterBuffer. The class also runs in edit mode, but its own code subscribes to the
 * graphics setting and applies the texture only while playing. Unlike the foam and reflection
 * generators, it sets the texture globally and not on the target material. Its disabled fallback
 * is a lazily built 1×1 texture.
 */
using UnityEngine;
using System.Collections;

using Tools.GameSettings;

[ExecuteInEditMode]
public class WaterBufferGenerator : BufferGenerator<WaterBufferGenerator>
{
    public static bool WaterBufferEnabled
    {
        // Constant true, so ApplySettings always takes the camera-target branch and enables the
        // camera.
        get { return true; }
    }

    public override string ShaderMapName
    {
        get
        {
            return "_WaterBuffer";
        }
    }
    public override RenderTextureFormat Format
    {
        get
        {
            return RenderTextureFormat.ARGB32;
        }
    }
    public override FilterMode FilterMode
    {
        get
        {
            return FilterMode.Bilinear;
        }
    }
    public override float Downsample
    {
        get
        {
            return 1f;
        }
    }

    protected override IEnumerator Start()
    {
        AssignTarget();

        if (Application.isPlaying)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
            ApplySettings();
        }
        yield return base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // This repeats Start's isPlaying condition, so edit-mode teardown never touches the
        // setting it never subscribed to.
        if (Application.isPlaying && GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }

    void ApplySettings()
    {
        if (WaterBufferEnabled == false)
            Shader.SetGlobalTexture(ShaderMapName, GreenTexture);
        else
            Shader.SetGlobalTexture(ShaderMapName, Camera.targetTexture);
        Camera.enabled = WaterBufferEnabled;
    }

    Texture2D GreenTexture
    {
        get
        {
            // The texture is created on first access only and then reused. Its single pixel is
            // (0.5, 1, 0.5).
            if (_GreenTexture == null)
            {
                _GreenTexture = new Texture2D(1, 1);
                _GreenTexture.SetPixel(0, 0, new Color(.5f, 1, .5f));
                _GreenTexture.Apply();
            }
            return _GreenTexture;
        }
    }

    private Texture2D _GreenTexture;
}
