/*
 * Turns each direct child transform into one particle of this object's ParticleSystem at the
 * child's world position. The particles are shown only at graphics level 2 and above. Population
 * happens at most once, the first time Start or a settings change finds vegetation enabled.
 * Lowering the level afterwards only hides the renderer and leaves the particles in place.
 */
using UnityEngine;

using Tools.GameSettings;

public class VegetationRenderer : MonoBehaviour
{
    public static bool VegetationEnabled
    {
        get { return GameSettings.Settings.GraphicsLevel.AppliedValue > 1; }
    }

	void Start()
	{
        _ParticleSystem = this.GetComponentSafe<ParticleSystem>();
        _ParticleSystemRenderer = this.GetComponentSafe<ParticleSystemRenderer>();

        PopulatePS();

        GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
	}
    void OnDestroy()
    {
        if (GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }
    void PopulatePS()
    {
        // The flag is set before emitting, so later settings changes never emit a second set of
        // particles.
        if (VegetationEnabled && _PSPopulated == false)
        {
            _PSPopulated = true;
            foreach (Transform t in transform)
            {
                ParticleSystem.EmitParams emitParams = new ParticleSystem.EmitParams();
                emitParams.position = t.position;
                // An infinite lifetime keeps every emitted particle alive for as long as the
                // system holds it.
                emitParams.startLifetime = Mathf.Infinity;
                _ParticleSystem.Emit(emitParams, 1);
            }
        }
    }

	void ApplySettings()
	{
        PopulatePS();
        // If vegetation is off when Start runs, no particles are emitted and the renderer stays as
        // it was until the first settings change.
        _ParticleSystemRenderer.enabled = VegetationEnabled;
	}

    private ParticleSystem _ParticleSystem;
    private ParticleSystemRenderer _ParticleSystemRenderer;
    private bool _PSPopulated;
}
