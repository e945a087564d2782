/*
 * Renders the scene mirrored in the horizontal plane y = 0 into a low-resolution buffer and binds
 * it to the target material as _ReflectionBuffer. Before culling, OnPreCull moves this object's
 * camera to the mirror pose of the parent camera and gives it an oblique projection that clips at
 * the plane. It also inverts culling, and OnPostRender restores it. Before rendering, OnPreRender
 * publishes the light direction and colour. Start subscribes to the graphics setting and then
 * waits for the base coroutine. It caches the parent camera and waits one more frame before it
 * applies the texture.
 */
using UnityEngine;
using System.Collections;

using Tools.GameSettings;

public class ReflectionBufferGenerator : BufferGenerator<ReflectionBufferGenerator>
{

    public Light Light;

    private Camera _SourceCamera;
    private Matrix4x4 _ReflectionMatrix;

    public override string ShaderMapName
    {
        get
        {
            return "_ReflectionBuffer";
        }
    }
    public override RenderTextureFormat Format
    {
        get
        {
            // Doesn't matter much on mobile - HDR would require the water shader to unpack HDR values
            return RenderTextureFormat.ARGB32;
        }
    }
    public override float Downsample
    {
        get 
        {
            // The levels do not scale in order. Level 2 gets the largest factor, 0.5. Level 0 gets
            // 0.15, level 1 gets 0.2, and level 3 or any higher value falls to the default of
            // 0.25.
            switch (WaterController.WaterQuality ())
            {
                case 0: // MOBILE
                    return 0.15f;
                case 1: // LOW
                    return 0.2f;
                case 2: // MED
                    return 0.5f;
                default: // HIGH
                    return 0.25f;
            }
        }
    }

    public static bool ReflectionBufferEnabled
    {
        get
        {
            return true;
        }
    }

    protected override IEnumerator Start()
    {
        // The light is looked up by the object name "Directional Light". If no object has that
        // name, Light stays null and OnPreRender skips the light globals.
        Light = GameObject.Find( "Directional Light") == null ? null : GameObject.Find( "Directional Light").GetComponent<Light>();
        GameSettings.Settings.GraphicsLevel.OnSettingApplied += ApplySettings;
        yield return base.Start();

        // The source camera must sit on the parent transform. Until this line runs,
        // RenderReflectionFor returns early because cam is null.
        _SourceCamera = transform.parent.GetComponentSafe<Camera>();
        _ReflectionMatrix = CalculateReflectionMatrix(new Vector4(0, 1, 0, 0));

        yield return null; // wait for camera transform update
        ApplySettings();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if(GameSettings.Settings != null && GameSettings.Settings.GraphicsLevel != null)
        {
            GameSettings.Settings.GraphicsLevel.OnSettingApplied -= ApplySettings;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RefreshRT(true);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
		// While the camera is disabled, shaders that sample the global texture see black and no
		// longer see a stale reflection.
		Shader.SetGlobalTexture(ShaderMapName, Texture2D.blackTexture);
    }

    protected override void OnPreCull()
    {
        base.OnPreCull();
        RenderReflectionFor(_SourceCamera, Camera);
        // The mirror matrix reverses triangle winding, so culling is inverted for this camera's
        // render. OnPostRender turns it back off so that other cameras cull normally.
        GL.invertCulling = true;
        // Gives shaders this camera's axes after RenderReflectionFor has set its mirrored
        // rotation.
        Shader.SetGlobalVector("_ReflectionUp", transform.up);
        Shader.SetGlobalVector("_ReflectionRight", transform.right);
    }

    private void SaneCameraSettings(Camera helperCam)
    {
        helperCam.depthTextureMode = DepthTextureMode.None;
        helperCam.backgroundColor = Color.black;
        helperCam.clearFlags = CameraClearFlags.SolidColor;
        helperCam.renderingPath = RenderingPath.Forward;
    }

    void RenderReflectionFor(Camera cam, Camera reflectCamera)
    {
        if (cam == null)
            return;

		float clipPlaneOffset = 0; 
        // find out the reflection plane: position and normal in world space
        if (!reflectCamera)
            return;

        // Render reflection
        // Reflect camera around reflection plane
        Vector3 originalEuler = cam.transform.eulerAngles;
        // If the source camera looks within about 26° of straight up (a dot product above 0.9),
        // the reflection camera keeps its previous pose and matrices.
        if (Vector3.Dot(cam.transform.forward, Vector3.up) > 0.9f)
            return;

        // Once worldToCameraMatrix has been assigned, the camera renders with that matrix and not
        // its transform. The transform poses set here and at the end of the method feed
        // transform.up/right for the globals in OnPreCull.
        reflectCamera.transform.eulerAngles = new Vector3(-originalEuler.x, originalEuler.y, originalEuler.z);
        reflectCamera.transform.position = cam.transform.position;

        Vector3 pos = Vector3.zero;
        pos.y = 0;
        Vector3 normal = Vector3.up;
        // With pos at the origin and no offset, d is 0, so the plane is (0, 1, 0, 0), that is, y =
        // 0. Changing pos.y moves both the mirror and the clip plane.
        float d = -Vector3.Dot(normal, pos) - clipPlaneOffset;
        Vector4 reflectionPlane = new Vector4(normal.x, normal.y, normal.z, d);

        Matrix4x4 reflection = Matrix4x4.zero;
        reflection = PlanarReflection.CalculateReflectionMatrix(reflection, reflectionPlane);
        Vector3 oldpos = cam.transform.position;
        Vector3 newpos = reflection.MultiplyPoint(oldpos);
        // Mirrors world points first and then applies the source camera's view. For example, a
        // point at (0, 3, 0) is seen as if it lay at (0, −3, 0).
        reflectCamera.worldToCameraMatrix = cam.worldToCameraMatrix * reflection;

        // Setup oblique projection matrix so that near plane is our reflection
        // plane. This way we clip everything below/above it for free.
        Vector4 clipPlane = CameraSpacePlane(reflectCamera, pos, normal, 1.0f);
        Matrix4x4 projection = cam.projectionMatrix;
        projection = PlanarReflection.CalculateObliqueMatrix(projection, clipPlane);
        reflectCamera.projectionMatrix = projection;

        // newpos is the source position passed through the reflection matrix.
        reflectCamera.transform.position = newpos;
        Vector3 euler = cam.transform.eulerAngles;
        reflectCamera.transform.eulerAngles = new Vector3(-euler.x, euler.y, euler.z);
    }

    // Given position/normal of the plane, calculates plane in camera space.
    Vector4 CameraSpacePlane(Camera cam, Vector3 pos, Vector3 normal, float sideSign)
	{
		float clipPlaneOffset = 0; 
        Vector3 offsetPos = pos + normal * clipPlaneOffset;
        Matrix4x4 m = cam.worldToCameraMatrix;
        Vector3 cpos = m.MultiplyPoint(offsetPos);
        Vector3 cnormal = m.MultiplyVector(normal).normalized * sideSign;
        return new Vector4(cnormal.x, cnormal.y, cnormal.z, -Vector3.Dot(cpos, cnormal));
    }

    protected override void OnPreRender()
    {
        base.OnPreRender();
        // With no light found in Start, the shaders keep the light they last had.
        if (Light == null)
            return;
        Shader.SetGlobalVector("_LightDir", Light.transform.forward);
        // Colour times intensity scales all four channels. For example, white at intensity 0.8
        // gives (0.8, 0.8, 0.8, 0.8).
        Shader.SetGlobalVector("_LightCol", Light.color * Light.intensity);
    }

    protected override void OnPostRender()
    {
        base.OnPostRender();
        GL.invertCulling = false;
    }

    [ContextMenu("Apply")]
    void ApplySettings ()
    {
        if(ReflectionBufferEnabled == false)
            ApplyTexture(Texture2D.blackTexture);
        else
            ApplyTexture(Camera.targetTexture);

        // ReflectionBufferEnabled is constant true, so this always assigns the camera's target
        // texture and keeps the camera on.
        Camera.enabled = ReflectionBufferEnabled;
    }

    protected override void ApplyTexture(Texture tex)
    {
        AssignTarget();
        target.sharedMaterial.SetTexture(ShaderMapName, tex);
    }

    // Calculates reflection matrix around the given plane
    private Matrix4x4 CalculateReflectionMatrix (Vector4 plane)
    {
        Matrix4x4 reflectionMat;
        reflectionMat.m00 = (1F - 2F*plane[0]*plane[0]);   
        reflectionMat.m01 = (   - 2F*plane[0]*plane[1]);   
        reflectionMat.m02 = (   - 2F*plane[0]*plane[2]);   
        reflectionMat.m03 = (   - 2F*plane[3]*plane[0]);

        reflectionMat.m10 = (   - 2F*plane[1]*plane[0]);   
        reflectionMat.m11 = (1F - 2F*plane[1]*plane[1]);   
        reflectionMat.m12 = (   - 2F*plane[1]*plane[2]);   
        reflectionMat.m13 = (   - 2F*plane[3]*plane[1]);

        reflectionMat.m20 = (   - 2F*plane[2]*plane[0]);   
        reflectionMat.m21 = (   - 2F*plane[2]*plane[1]);   
        reflectionMat.m22 = (1F - 2F*plane[2]*plane[2]);   
        reflectionMat.m23 = (   - 2F*plane[3]*plane[2]);

        reflectionMat.m30 = 0F;
        reflectionMat.m31 = 0F;
        reflectionMat.m32 = 0F;
        reflectionMat.m33 = 1F;

        return reflectionMat;
    }
}
