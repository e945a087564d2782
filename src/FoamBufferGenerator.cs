/*
 * Feeds a half-resolution foam render into the _FoamBuffer slot of one target material when the
 * applied graphics level is above 1, and otherwise puts a black texture there and switches the
 * camera off. Start resolves the target, subscribes ApplySettings to the graphics-level setting
 * and applies it once before the base coroutine runs. OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections;

using Tools.GameSettings;

public class FoamBufferGenerator : BufferGenerator<FoamBufferGenerator>
{
    public static bool FoamBufferEnabled
    {
        // True only at graphics level 2 and up. Levels 0 and 1 take the black-texture branch in
        // ApplySettings.
        get { return GameSettings.Settings.GraphicsLevel.AppliedValue > 1; }
    }

    public override string ShaderMapName
    {
        get
        {
            return "_FoamBuffer";
        }
    }
    public override float Downsample
    {
        get
        {
            return 0.5f;
        }
    }

    protected override IEnumerator Start()
    {
        AssignTarget();

        if (GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
        }
        ApplySettings();
        yield return base.Start();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }

    [ContextMenu("ApplySettings")]
    void ApplySettings ()
    {
        if (FoamBufferEnabled == false)
            ApplyTexture(Texture2D.blackTexture);
        else
            ApplyTexture(Camera.targetTexture);

        // Enabling follows the same test as the texture choice, so a black slot never sits beside
        // a camera that is still rendering.
        Camera.enabled = FoamBufferEnabled;
    }

    protected override void ApplyTexture(Texture tex)
    {
        // AssignTarget runs here as well as in Start, so a call from the context menu resolves the
        // target before it uses it.
        AssignTarget();
        target.sharedMaterial.SetTexture(ShaderMapName, tex);
    }
}
