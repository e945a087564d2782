/*
 * Gives this water object its own material copy and picks its shader from the applied graphics
 * level. It re-picks the shader whenever the setting is applied. At start it also clones itself
 * onto the WaterNoReflection layer, with the foam and reflection slots of the clone's material set
 * to black. The clone's material is copied after the first ApplySettings, so it keeps the shader
 * chosen at that moment.
 */
using UnityEngine;

using Tools.GameSettings;

public class WaterController : MonoBehaviour
{
    public float YOffset;
    public bool CopyRotation;
    public Vector3 BaseRotation;
    public Mesh TeselatedMesh;
    public Mesh PlainMesh;
    private Quaternion _BaseRotation;
    void Start()
    {
        _BaseRotation = Quaternion.Euler(BaseRotation);
        _MeshFilter = this.GetComponentSafe<MeshFilter>();
        _MeshRenderer = this.GetComponentSafe<MeshRenderer>();
        // Shader swaps in ApplySettings affect only this copy and not the shared material asset.
        _MaterialInstance = new Material(_MeshRenderer.sharedMaterial);
        _MeshRenderer.sharedMaterial = _MaterialInstance;

        GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
        ApplySettings();

        // Instantiate copies every component, including this one.
        var noReflectionWater = Instantiate(gameObject);
        noReflectionWater.layer = LayerMask.NameToLayer("WaterNoReflection");
        // Removes the copied WaterController so the clone does not subscribe to settings or repeat
        // this setup.
        Destroy(noReflectionWater.GetComponentSafe<WaterController>());
        var noReflectionWaterRender = noReflectionWater.GetComponentSafe<Renderer>();
        // This is a second copy, so blacking out its buffer slots leaves the original water's
        // material untouched.
        noReflectionWaterRender.material = Instantiate(_MaterialInstance);
        noReflectionWaterRender.sharedMaterial.SetTexture("_FoamBuffer", Texture2D.blackTexture);
        noReflectionWaterRender.sharedMaterial.SetTexture("_ReflectionBuffer", Texture2D.blackTexture);

    }

    void OnDestroy()
    {
        if (GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }

    private void ApplySettings()
    {
        var shaderName = GetWaterShaderName();
        _MaterialInstance.shader = Shader.Find(shaderName);
        // The plain mesh is assigned at every quality level.
        _MeshFilter.mesh = PlainMesh;
    }
    // Return current water quality - HIGH, MED, LOW, MOBILE
    public static int WaterQuality()
    {
        return GameSettings.Settings.GraphicsLevel.AppliedValue;
    }
    //--------------------------------------------------------------------------------
    private string GetWaterShaderName()
    {
        // Levels 0 and 1 use the normal shader. Level 2 and anything higher use the tessellated
        // one.
        switch (WaterQuality())
        {
            case 0: // MOBILE
                return "Environment/Water/WaterNormal";
            case 1: // LOW
                return "Environment/Water/WaterNormal";
            case 2: // MED
                return "Environment/Water/WaterTesselated";
            default: // HIGH
                return "Environment/Water/WaterTesselated";
        }
    }

    private MeshFilter _MeshFilter;
    private MeshRenderer _MeshRenderer;
    private Material _MaterialInstance;
}
