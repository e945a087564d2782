using UnityEngine;

/// <summary>
/// Something that planes, turrets and the AI can aim at: it is listed in GameMode.Targets while it is enabled, and it
/// gives its bounds as a rectangle on the main camera's screen for auto-aim.
/// </summary>
public class Targetable : MonoBehaviour
{
    private bool _hudInfoHidden;

    /// <summary>The vehicle of this target; null for targets that are not planes.</summary>
    public VehShip vehicle { get; private set; }

    /// <summary>Whether the bounds' centre is in front of the main camera and on its screen.</summary>
    public bool IsFitsInCamera
    {
        get
        {
            var view = Camera.main;
            if (view == null)
            {
                return false;
            }
            Vector3 point = view.WorldToScreenPoint(GetBounds().center);
            return point.z > 0f && point.x >= 0f && point.x <= Screen.width && point.y >= 0f && point.y <= Screen.height;
        }
    }

    /// <summary>The screen rectangle around the projected corners of the bounds.</summary>
    public Rect BoundsProjectionToMainScreen
    {
        get
        {
            Bounds bounds = GetBounds();
            Vector3 lo = bounds.min;
            Vector3 hi = bounds.max;
            float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                Vector3 point = Camera.main.WorldToScreenPoint(corner);
                xMin = Mathf.Min(xMin, point.x);
                yMin = Mathf.Min(yMin, point.y);
                xMax = Mathf.Max(xMax, point.x);
                yMax = Mathf.Max(yMax, point.y);
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }
    }

    private void Awake()
    {
        vehicle = GetComponent<VehShip>();
    }

    private void OnEnable()
    {
        Register();
    }

    private void Start()
    {
        Register();
    }

    private void OnDisable()
    {
        Unregister();
    }

    private void OnDestroy()
    {
        Unregister();
    }

    /// <summary>Takes the target off every list and marker at once, as when it is being destroyed.</summary>
    public void ForceHideHudInfo()
    {
        _hudInfoHidden = true;
        Unregister();
    }

    private Bounds GetBounds()
    {
        var body = GetComponentInChildren<Collider>();
        return body != null ? body.bounds : new Bounds(transform.position, Vector3.one);
    }

    private void Register()
    {
        if (!_hudInfoHidden && GameMode.instance != null && !GameMode.instance.Targets.Contains(this))
        {
            GameMode.instance.Targets.Add(this);
        }
    }

    private void Unregister()
    {
        if (GameMode.instance != null)
        {
            GameMode.instance.Targets.Remove(this);
        }
    }
}
