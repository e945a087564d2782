/*
 * Turns one touch on a screen region into a two-axis ControlValue. In stick mode the value is
 * measured from where the touch began; in slide mode it comes from the touch's movement, scaled
 * and smoothed. Each frame Update claims a new touch that begins inside the element's anchor
 * rectangle when none is tracked, and feeds the tracked touch's phases to ProcessTouch. DrawStick
 * then shows the base and knob only for a tracked touch in stick mode while enabled. _touchId is
 * the shared state: -1 means free, and it returns to -1 when the finger ends or is cancelled.
 */
using System;
using TouchControlSample;
using UnityEngine;
using UnityEngine.UI;

public class StickControl : MonoBehaviour
{
    public enum ShowMode
    {
        Always,
        OnActivation,
        Never
    }

    public GameObject _stick;
    public GameObject _socle;

    /// <summary>
    /// Finger id of the tracked touch, or -1 when none is held; only one touch is tracked at a
    /// time.
    /// </summary>
    private int _touchId = -1;

    public bool _slideMode;

    public bool _debug;

    [Header("stick control")]
    public float _deadZone;

    [Range( 0.01f, 0.5f )]
    public float _screenHeightRelativeMaxTravel;

    [Header("slide control")]
    public Vector2 _sensivity;

    public float _slideSmoothing;

    private const float DELTA_BASIC_MODIFIER = 0.9f;

    private RectTransform _uiTransform;
    private Vector2 _touchOrigin;
    private bool _isTouchCatched;
    private float _previousSlideMagnitude;
    private float _dpiSensivityModifier;
    private float _absoluteMaxStickTravel;

    public Vector2 ControlValue
    {
        get;
        private set;
    }

    private bool _isEnabled = true;

    private bool IsEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }
    
    void Start()
    {
        _uiTransform = SafeGetComponent.GetComponentSafe<RectTransform>( this.gameObject );
        _absoluteMaxStickTravel = Screen.height * _screenHeightRelativeMaxTravel;
        // Scales slide input to a 150 dpi reference, so a 300 dpi screen halves the value; an
        // unknown dpi of 0 counts as 150.
        _dpiSensivityModifier = 150f / (Screen.dpi == 0 ? 150f : Screen.dpi);
    }

    public void SetupJoystick( InputHandler input )
    {
        IsEnabled = input.IsEnabled;
    }

    public void OnInputControllerEnableStateChange( bool _enabled )
    {
        _isEnabled = _enabled;
    }

    void Update()
    {
        if ( Input.touchCount > 0 )
        {
            HandleTouches();
        }

        DrawStick();
    }

    private void HandleTouches()
    {
        Touch[] touches = Input.touches;
        // The rectangle comes from the anchors alone, so RectTransform offsets are ignored; x
        // anchors 0 to 0.5 on a 1920-wide screen span 0 to 960 pixels.
        Rect uiTransformRect = new Rect( _uiTransform.anchorMin.x*Screen.width, _uiTransform.anchorMin.y*Screen.height, (_uiTransform.anchorMax.x - _uiTransform.anchorMin.x)*Screen.width, (_uiTransform.anchorMax.y - _uiTransform.anchorMin.y)*Screen.height );
        
        foreach ( var touch in touches )
        {
            // A touch is claimed only in its Began phase, inside the rectangle, and while none is
            // held; a touch that starts outside never drives the control.
            if ( touch.phase == TouchPhase.Began && uiTransformRect.Contains(touch.position) && _touchId == -1 )
            {
                RegisterTouch(touch);
            }
            else if ( touch.fingerId == _touchId )
            {
                ProcessTouch(touch);
            }
        }
    }

    private void RegisterTouch(Touch touch)
    {
        _touchId = touch.fingerId;
        _touchOrigin = touch.position;
    }

    private void ProcessTouch( Touch touch )
    {
        // Release resets the value to zero. In slide mode a finger that stops also gives zero,
        // while in stick mode a finger held still keeps the last value.
        if ( touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled )
        {
            _touchId = -1;
            ControlValue = Vector2.zero;
        }
        else if ( touch.phase == TouchPhase.Moved )
        {
            if ( _slideMode )
            {
                ControlValue = GetSlideControlValue(touch);
            }
            else
            {
                ControlValue = GetRelativeStickControlValue(touch);
            }
        }
        else if ( touch.phase == TouchPhase.Stationary && _slideMode )
        {
            ControlValue = Vector2.zero;
        }
    }

    private Vector2 GetSlideControlValue(Touch touch)
    {
        if ( touch.deltaTime == 0 )
        {
            return Vector2.zero;
        }

        // The move is divided by the touch's own delta time and scaled by the smoothed frame time
        // and 0.9, giving a per-frame amount; the zero-deltaTime guard above avoids dividing by
        // zero.
        Vector3 inputVector3 = touch.deltaPosition * Time.smoothDeltaTime * DELTA_BASIC_MODIFIER / touch.deltaTime;

        float inputSmoothingModifier = CalculateInputSmoothingModifier( inputVector3.magnitude );

        Vector3 controlValue = new Vector3( inputVector3.x * _sensivity.x, inputVector3.y * _sensivity.y );

        return controlValue * inputSmoothingModifier * _dpiSensivityModifier;
    }

    /// <summary>
    /// Damps sudden changes in slide speed: the larger the relative jump from the previous
    /// magnitude, the more the result leans toward the previous one. Example with _slideSmoothing
    /// 1, previous 2 and current 4: delta 2, dynamicCoef 1, coef 0.5, modifier (2 + 1) / 4 = 0.75,
    /// so magnitude 4 is scaled to 3. With _slideSmoothing 0 the modifier is always 1.
    /// </summary>
    private float CalculateInputSmoothingModifier( float currentInputMagnitude )
    {
        float fModifier = 1.0f;

        if ( currentInputMagnitude != 0 )
        {
            // A zero previous magnitude becomes 0.01 so the division that follows stays finite.
            if ( _previousSlideMagnitude == 0 )
            {
                _previousSlideMagnitude = 0.01f;
            }

            float deltaMagnitude = currentInputMagnitude - _previousSlideMagnitude;
            float dynamicCoef = Math.Abs( deltaMagnitude ) / _previousSlideMagnitude;
            float coef = 1.0f / (dynamicCoef * _slideSmoothing + 1.0f);
            fModifier = (_previousSlideMagnitude + deltaMagnitude * coef) / currentInputMagnitude;
        }

        // Stores the raw magnitude, not the smoothed one, as the baseline for the next call; a
        // zero input returns 1 and stores 0.
        _previousSlideMagnitude = currentInputMagnitude;

        return fModifier;
    }

    private Vector2 GetRelativeStickControlValue(Touch touch)
    {
        // With zero travel the division below would fail, so the stick reports zero.
        if ( _absoluteMaxStickTravel == 0 )
        {
            return Vector2.zero;
        }

        Vector2 controlValue = touch.position - _touchOrigin;
        float magnitude = controlValue.magnitude;

        // Inside the dead zone the stick reads zero. Beyond it the offset is clamped to max travel
        // and divided by it, so each axis ends in -1..1. Example: with travel 100, offset (60, 80)
        // gives (0.6, 0.8), and offset (120, 160) clamps to (60, 80) with the same result.
        if ( magnitude < _deadZone )
        {
            return Vector2.zero;
        }

        controlValue = Vector2.ClampMagnitude(controlValue, _absoluteMaxStickTravel);

        return controlValue / _absoluteMaxStickTravel;
    }

    private void DrawStick()
    {
        var tracedTouch = GetTouchById( _touchId );
        // The base and knob are hidden whenever no tracked touch is present, in slide mode, or
        // while disabled; this check runs every frame, even with no touches.
        bool isStickActive = tracedTouch != null && !_slideMode && _isEnabled;
        _socle.SetActive( isStickActive );
        _stick.SetActive( isStickActive );

        if ( !isStickActive )
        {
            return;
        }
        
        RectTransform socleUiTransform = SafeGetComponent.GetComponentSafe<RectTransform>( _socle );
        RectTransform stickUiTransform = SafeGetComponent.GetComponentSafe<RectTransform>( _stick );
        socleUiTransform.position = _touchOrigin;
        Vector2 stickCurrentPosition = tracedTouch.Value.position;

        Vector2 controlValue = stickCurrentPosition - _touchOrigin;
        // The knob uses the same clamp as the control value, so it never leaves a circle of max
        // travel around the touch origin.
        controlValue = Vector2.ClampMagnitude(controlValue, _absoluteMaxStickTravel);

        stickUiTransform.position = _touchOrigin + controlValue;
        socleUiTransform.position = _touchOrigin;
        
    }

    /// <summary>
    /// Returns null when no current touch has the id, which DrawStick treats as inactive.
    /// </summary>
    private Touch? GetTouchById( int touchId )
    {
        Touch[] touches = Input.touches;
        for ( int i = 0; i < touches.Length; i++ )
        {
            if ( touches[i].fingerId == touchId )
            {
                return touches[i];
            }
        }
        return null;
    }
}
