/*
 * Turns on the FlareLayer found on this object at any applied graphics level above 0 and turns it
 * off at 0. The check runs again each time the graphics-level setting is applied. Start caches the
 * layer before it subscribes, so ApplySettings always has the layer to work on.
 */
using UnityEngine;

using Tools.GameSettings;

public class LensFlareController : MonoBehaviour
{
    public static bool LensFlaresEnabled
    {
        get { return GameSettings.Settings.GraphicsLevel.AppliedValue > 0; }
    }

	void Start()
	{
        _FlareLayer = this.GetComponentSafe<FlareLayer>();
        GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
        ApplySettings();
	}
    void OnDestroy()
    {
        if (GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }
    void ApplySettings()
	{
        _FlareLayer.enabled = LensFlaresEnabled;
	}

    private FlareLayer _FlareLayer;
}
