/*
 * Turns stick input into yaw and pitch for a two-part aiming rig and relays on-screen controls to
 * a vehicle. Each frame InputHandler copies the left stick into Movement and the right stick,
 * times sensitivity, into Aiming. AimingControl then reads that Aiming vector, boosts it along a
 * quadratic curve and adds a nudge from AimingHelper toward the nearest on-screen target. It adds
 * the result to target angles with elevation clamped, then eases the shown angles toward those
 * targets. InputHandler also turns button presses into flags on the vehicle set by SetupVehicle
 * and mirrors the vehicle's landing flags onto UI objects.
 */
using UnityEngine;

public class AimingControl : MonoBehaviour
{
    public Transform _azimuthNode;
    public Transform _elevationNode;

    public float _elevetaionMinimumDegress;
    public float _elevetaionMaximumDegress;

    /// <summary>
    /// Fraction of screen width; Start turns it into a pixel radius for AimingHelper, e.g. 0.25 on
    /// a 1920-wide screen gives 480.
    /// </summary>
    [Range(0, 0.5f)]
    public float _autoAimingRadius;
    /// <summary>
    /// Scales the unit auto-aim direction, so auto-aim adds at most this many degrees per frame.
    /// </summary>
    [Range(0.1f, 1)]
    public float _autoAimingSpeed;

    InputHandler _input;
    AimingHelper _autoAiming;

    float _lastInputTime;

    //smooth rotation
    [Range(0f, 1f)]
    public float _smoothSpeed = 1.0f;

    public float _accelerationBase = 30f;

    [Range(1f, 25f)]
    public float _horizontAngleDegrees = 5f;
    [Range(0.03f, 1f)]
    public float _horizontSpeed = 0.3f;
    public float _horizontTimeSeconds = 5f;

    /// <summary>
    /// Target angles accumulate input; current angles ease toward them and are what the nodes show.
    /// Both hold (azimuth, elevation) in degrees.
    /// </summary>
    private Vector2 _targetRotationEuler = Vector2.zero;
    private Vector2 _currentRotationEuler = Vector2.zero;

    public float AimingSpeedFactor { get; set; }

    void Awake()
    {
        // Reset runs in Awake, so both nodes must already be assigned in the inspector.
        Reset();
    }

    void Start()
    {
        _autoAiming = new AimingHelper(Screen.width * _autoAimingRadius);
        // Found in Start, so Update needs an InputHandler in the scene.
        _input = FindObjectOfType<InputHandler>();
        AimingSpeedFactor = 1f;
    }

    void Update()
    {
        UpdateTargetRotation();
        SmoothRotateTowardsTarget();
    }

    private void UpdateTargetRotation()
    {
        // Manual input is boosted by its own magnitude before auto-aim is added, so the nudge is
        // never accelerated.
        Vector2 input = _input.Aiming * AimingSpeedFactor;
        float accelerationModifier = CalculateAccelerationModifier(input.magnitude);
        input *= accelerationModifier;

        input += _autoAiming.CalculateAutoaim() * _autoAimingSpeed;

        // With no manual or auto-aim input the target stays put.
        if (input == Vector2.zero)
            return;

        // Azimuth is left unbounded and may wind past 360; only elevation is clamped. Up on the
        // stick lowers the Euler pitch value.
        float azimuth = _targetRotationEuler.x + input.x;
        float elevation = _targetRotationEuler.y - input.y;

        elevation = Mathf.Clamp(elevation, _elevetaionMinimumDegress, _elevetaionMaximumDegress);
        _targetRotationEuler = new Vector2(azimuth, elevation);

        // Only manual input refreshes this time; auto-aim nudges alone leave it unchanged.
        if (_input.Aiming != Vector2.zero)
            _lastInputTime = Time.time;
    }

    private float CalculateAccelerationModifier(float input)
    {
        // Example: a magnitude of 15 with a base of 30 gives 1 + 0.5² = 1.25; small inputs stay
        // close to 1.
        float normalizedInput = input / _accelerationBase;
        float exponent = 2f;

        return 1 + Mathf.Pow(normalizedInput, exponent);
    }

    private bool NeedToHorizont()
    {
        float timeFromLastInput = Time.time - _lastInputTime;
        return timeFromLastInput > _horizontTimeSeconds && (_targetRotationEuler.y < -_horizontAngleDegrees || _targetRotationEuler.y > _horizontAngleDegrees);
    }

    private Vector2 GetHorizontDirection()
    {
        if (_targetRotationEuler.y < -_horizontAngleDegrees)
            return -Vector2.up;

        if (_targetRotationEuler.y > _horizontAngleDegrees)
            return Vector2.up;

        return Vector2.zero;
    }

    private void SmoothRotateTowardsTarget()
    {
        // Stops writing once the gap falls under 0.01 degrees.
        if ((_currentRotationEuler - _targetRotationEuler).magnitude > 0.01f)
        {
            // Lerp factor is per frame: 1 snaps straight to the target, 0.5 halves the remaining
            // gap each frame, so easing speed depends on frame rate.
            _currentRotationEuler = Vector2.Lerp(_currentRotationEuler, _targetRotationEuler, _smoothSpeed);
            SetRotation(_currentRotationEuler);
        }
    }

    private void SetRotation(Vector2 azimuthElevation)
    {
        // Yaw goes on the azimuth node and pitch on its child elevation node, so pitch turns with
        // the yaw.
        _azimuthNode.localRotation = Quaternion.Euler(0f, azimuthElevation.x, 0f);
        _elevationNode.localRotation = Quaternion.Euler(azimuthElevation.y, 0f, 0f);
    }

    public void Reset()
    {
        // Starts from the node's own yaw with zero elevation, written back as its local rotation.
        Vector2 azimEl = new Vector2(_azimuthNode.localEulerAngles.y, 0f);
        _currentRotationEuler = azimEl;
        _targetRotationEuler = azimEl;
        SetRotation(azimEl);
    }
}

/// <summary>
/// Reads both sticks every frame and relays UI actions; none of the fire or landing handlers do
/// anything until SetupVehicle is called.
/// </summary>
public class InputHandler : MonoBehaviour
{
    public bool WeaponActionEnded { get; set; }
    public float WeaponButtonSlidePercent { get; set; }
    public Vector2 Movement { get; private set; }
    public Vector2 Aiming { get; private set; }

    [SerializeField]
    float _aimingSensivity;

    [SerializeField]
    private Vector2 _pcAxesSencivity;

    public float Sensivity
    {
        get { return _aimingSensivity; }
        set { _aimingSensivity = value; }
    }

    [SerializeField]
    StickControl _left;

    [SerializeField]
    StickControl _right;

    public UnityEngine.UI.Button ForsageStateButton1;
    public UnityEngine.UI.Button ForsageStateButton2;
    VehShip _vehice;

    public UnityEngine.UI.Button PressTolandingButton;

    [SerializeField]
    GameObject _forsageLanding;

    bool isEnabled = true;
    UnityEngine.NetworkPlayer _player;
    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            // Every assignment is forwarded to both sticks, even when the value has not changed.
            isEnabled = value;
            ChangeEnableSticks();
        }
    }

    public int ForsageStage = 1;

    private void Start()
    {
        _left.SetupJoystick(this);
        _right.SetupJoystick(this);
        // Applies the starting ForsageStage, 1 by default, to the two forsage buttons.
        UpdateForsageButtonInteractibles();
    }

    public void SetupVehicle(VehShip vehicle)
    {
        _vehice = vehicle;
    }

    public void OnMissilesFire()
    {
        if (_vehice != null)
        {
            _vehice._controlFireSecodary = true;
        }
    }

    public void OnFlaresFire()
    {
        if (_vehice != null)
        {
            _vehice._controlAbilityUse = true;
        }
    }

    public void OnBackupFire()
    {
        if (_vehice != null)
        {
            _vehice._controlRollStates = 2;
        }
    }

    private void ChangeEnableSticks()
    {
        _left.OnInputControllerEnableStateChange(isEnabled);
        _right.OnInputControllerEnableStateChange(isEnabled);
    }

    void Update()
    {
        Movement = _left.ControlValue;
        Aiming = _right.ControlValue;
        // Sensitivity is applied here, so AimingControl receives an already scaled vector.
        Aiming *= _aimingSensivity;
        
        
        if (_vehice != null)
        {
            // Landing UI objects follow the vehicle's flags, calling SetActive only when the state
            // differs.
            if (PressTolandingButton.gameObject.activeSelf != _vehice._landingDetected)
            {
                PressTolandingButton.gameObject.SetActive(_vehice._landingDetected);
            }

            if (_forsageLanding.activeSelf != _vehice.LandingInForsageDetected)
            {
                _forsageLanding.SetActive(_vehice.LandingInForsageDetected);
            }
        }
    }
     
     public void OnChangeForsageSpeed(int stage = 0)
    {
        ForsageStage = stage;
        UpdateForsageButtonInteractibles();
    }
     
    /// <summary>
    /// Stage 0 hides button 1 and shows button 2, stage 1 does the reverse, and any other stage
    /// shows both.
    /// </summary>
    private void UpdateForsageButtonInteractibles()
    {
        ForsageStateButton1.gameObject.SetActive(ForsageStage != 0);
        ForsageStateButton2.gameObject.SetActive(ForsageStage != 1);
    }

    public void OnLandingPressed()
    {
        if (_vehice != null)
        {
            _vehice._landingPresed = true;
        }

    }

}
