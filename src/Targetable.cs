using UnityEngine;

/// <summary>
/// Something that planes, turrets and the AI can aim at: it is listed in GameMode.Targets while it is enabled, and it
/// gives its bounds as a rectangle on the main camera's screen for auto-aim.
/// </summary>
public class Targetable : MonoBehaviour
{
    private bool _hudInfoHidden;

    /// <summary>Its indicator on the HUD: red for an enemy, green for an ally of the local player.</summary>
    public HudNavigationElement navElement = new HudNavigationElement();

    /// <summary>Set on units of the local player's team.</summary>
    public bool _isAllyForLocalPlayer;

    /// <summary>Its marker, drawn over it by bl_HudManager while it is a target; the local player's own plane has none shown.</summary>
    public bl_HudInfo hudInfo = new bl_HudInfo();
    private bool _marked;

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
        hudInfo.m_Target = transform;
    }

    private void OnEnable()
    {
        Register();
    }

    private void Start()
    {
        Register();
    }

    /// <summary>Keeps its marker on the HUD, in its navElement's colour and with the distance that it asks for on or off screen.</summary>
    private void Update()
    {
        var manager = bl_HudManager.instance;
        if (!_marked && !_hudInfoHidden && manager != null)
        {
            manager.CreateHud(hudInfo);
            _marked = true;
        }
        bool own = vehicle != null && vehicle._isGlobalPlayer;
        if (own && manager != null)
        {
            manager.LocalPlayer = transform;
        }
        bool onScreen = IsFitsInCamera;
        Color color = navElement.Indicator.icon.color;
        hudInfo.m_Color = new Color(color.r, color.g, color.b, hudInfo.m_Color.a);
        hudInfo.ShowDistance = onScreen ? navElement.useIndicatorDistanceText : navElement.showOffscreenIndicatorDistance;
        hudInfo.Hide = own || (!onScreen && !navElement.showOffscreenIndicator);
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
        if (_marked && bl_HudManager.instance != null)
        {
            bl_HudManager.instance.RemoveHud(hudInfo);
        }
        _marked = false;
    }
}
