using System.Collections;
using UnityEngine;

/// <summary>
/// A camera that renders one of the water's buffers into a render texture sized by Downsample of the screen. The
/// texture follows the size each frame while the camera is on and is handed to the water through ApplyTexture.
/// </summary>
[RequireComponent(typeof(Camera))]
public abstract class BufferGenerator<T> : MonoBehaviour where T : BufferGenerator<T>
{
    public abstract string ShaderMapName { get; }

    public abstract float Downsample { get; }

    public virtual RenderTextureFormat Format
    {
        get { return RenderTextureFormat.Default; }
    }

    public virtual FilterMode FilterMode
    {
        get { return FilterMode.Bilinear; }
    }

    public Camera Camera
    {
        get { return _camera ?? (_camera = GetComponent<Camera>()); }
    }

    /// <summary>The water surface whose material samples the buffer.</summary>
    protected Renderer target;

    private Camera _camera;

    protected virtual IEnumerator Start()
    {
        RefreshRT(false);
        yield break;
    }

    protected virtual void OnEnable()
    {
        RefreshRT(false);
    }

    protected virtual void OnDisable()
    {
        RenderTexture.ReleaseTemporary(Camera.targetTexture);
        Camera.targetTexture = null;
    }

    protected virtual void OnDestroy()
    {
        target = null;
    }

    protected virtual void LateUpdate()
    {
        RefreshRT(false);
    }

    protected virtual void OnPreCull()
    {
    }

    protected virtual void OnPreRender()
    {
    }

    protected virtual void OnPostRender()
    {
    }

    protected virtual void ApplyTexture(Texture tex)
    {
        Shader.SetGlobalTexture(ShaderMapName, tex);
    }

    protected void AssignTarget()
    {
        if (target == null)
            target = FindObjectOfType<WaterController>().GetComponent<Renderer>();
    }

    /// <summary>A new texture when forced or when the wanted size changed; a camera that is off keeps what it has.</summary>
    protected void RefreshRT(bool force)
    {
        if (!Camera.enabled)
            return;

        int width = (int)(Screen.width * Downsample);
        int height = (int)(Screen.height * Downsample);
        RenderTexture current = Camera.targetTexture;
        if (!force && current != null && current.width == width && current.height == height)
            return;

        RenderTexture.ReleaseTemporary(current);
        RenderTexture rt = RenderTexture.GetTemporary(width, height, 16, Format);
        rt.filterMode = FilterMode;
        rt.name = ShaderMapName;
        Camera.targetTexture = rt;
        ApplyTexture(rt);
    }
}
