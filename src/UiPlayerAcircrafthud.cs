/*
 * Drives the aircraft HUD for the player's vehicle. Once a coroutine finds the GameMode's global
 * player, it binds to that vehicle: height and speed arrive through events, while the crosshair,
 * overheat, special-weapon marker, hit flash and reload widgets are polled every frame. Other code
 * pushes missile, altitude and out-of-map warnings and hit notifications through the public
 * members. No per-frame work runs until the vehicle is bound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Text;

public class UiPlayerAcircrafthud : MonoBehaviour 
{

	public MainMenuUiKillEffect _killEffect;
	public Text _heightText;
	public Text _speedText;
	VehShip _vehicle;
	Color _currentCrosshairColor;
	public UiReloadingWidget AbilityReloading;
	public UiReloadingWidget MissilesReloading;
	public Text OverheatText;
	public Text MissileWarningText;
	public Text AltirudeWarningText;
	public Text OutOfMapWarningText;
	public Image SpecialWeaponCrosshair;
	public Image PrimaryWeaponDisplay;
	public Image SpecialWeaponReadyStatus;
	public Image HitEffect;
	public Image Overheat;
	public Image Crosshair;
	public Text Block;
	[Header ("Task type")]
	public UiPlayerTaskList _taskList;
	public float _crosshailSmooth = 15f;
	public float _crosshairSpeed;
	float _crosshairRef;
	float _hitLightning;
	float _targetHLightning;
	Color _defaultCrosshairColor = new Color();
	[SerializeField]
	int _dangerDistance = 500;
	[SerializeField]
	Color _dangerColor = Color.red;
	[SerializeField]
	Color _originColor = Color.gray;
	string _outOfMapWarningRawString;
	
	/// <summary>
	/// Unsubscribes the old vehicle first so handlers are never doubled, then pushes the current
	/// height and speed so the texts are filled before the first event.
	/// </summary>
	VehShip vehicle
	{
		get{ return _vehicle; } 
		set
		{
			if(_vehicle != null)
			{
				_vehicle.onHeightChanged -= UpdateHeight;
				_vehicle.onMetricsSpeedChanged -= UpdateSpeed;
			}
			_vehicle = value;
			if(_vehicle != null)
			{
				UpdateHeight(_vehicle.vehHeight);
				_vehicle.onHeightChanged += UpdateHeight;
				_vehicle.onMetricsSpeedChanged += UpdateSpeed;
				UpdateSpeed(_vehicle.speedInMetrics);
			}
		}
	}

    Camera _camera;
    /// <summary>
    /// Reads Camera.main again whenever the cached camera has been destroyed.
    /// </summary>
    Camera cameraCache
    {
        get
        {
            if(_camera == null)
            {
                _camera = Camera.main;
            }
            return _camera;
        }
    }
    
    private bool _altitudeWarning = true;

    public void UpdateMissileWarning(bool isEnable, int distance = 0)
	{
		MissileWarningText.gameObject.SetActive (isEnable);
		if (isEnable) 
		{
			// At or below _dangerDistance the danger colour is used; with the defaults, 320 m
			// shows red and 800 m shows gray.
			MissileWarningText.color = (distance <= _dangerDistance ? _dangerColor: _originColor);
			StringBuilder builder = new StringBuilder();
			MissileWarningText.text = builder.Append(I2.Loc.ScriptLocalization.Get("Missile"))
							.Append("\n")
							.Append (distance)
							.Append ("m")
							.ToString();
		}
	}

	public bool AltitudeWarning{
		get{ return _altitudeWarning;}
		// OnAltitudeWarning runs on every set, even when the value is unchanged.
		set{
			if(_altitudeWarning != value)
			{
				_altitudeWarning = value;
			}
			OnAltitudeWarning(_altitudeWarning);
		}
	}
	
	bool _outOfMapWarning;
	
	public bool OutOfMapWarning
	{
		get{ return _outOfMapWarning;}
		set
		{
			_outOfMapWarning = value;
			OnOutOfMapWarning(_outOfMapWarning);
		}
	}
	
	public bool MissilesButtonActive
	{
		get{ return MissilesReloading.gameObject.activeInHierarchy; }
		set{ MissilesReloading.gameObject.SetActive (value); }
	}
	
	void Start ()
	{
		_defaultCrosshairColor = Crosshair.color;
		StartCoroutine (SearchPlayer ());
		EnableSpecCrosshair (false);
		AltitudeWarning = false;
		OutOfMapWarning = false;
		if (_taskList != null) 
		{
			_taskList.gameObject.SetActive (Utilities.GetRounType () == RoundType.BB_MISSION);
		}
		// The text set in the editor is kept as a format template, whose {0} UpdateOutOfMapWarning
		// fills in.
		_outOfMapWarningRawString = OutOfMapWarningText.text;
	}
	
	IEnumerator SearchPlayer()
	{
		// Polls once per frame until the GameMode exists.
		while (GameMode.instance == null)
		{
			yield return null;
		}
		GameMode gmode = GameMode.instance;
		if(gmode != null)
		{
			while(gmode.GlobalPlayer == null) 
			{
				yield return null;
			}
		}
		vehicle = gmode.GlobalPlayer.Vehicle;
		if (vehicle != null) 
		{
			_vehicle.AircraftHud = this;
		}
	}

	void OnDestroy ()
	{
		// The setter unsubscribes from the vehicle's events, which may outlive the HUD.
		vehicle = null;
	}

	void Update ()
	{
		if(_vehicle == null)
		{
			return;
		}
		UpdateInterfacePanel();
		UpdateCrosshair(_vehicle);
		UpdateSpecialWeaponCrosshair();
		UpdateHitEffect();
		UpdateWeapons();
		if (_vehicle != null) 
		{
				Block.gameObject.SetActive (false);
		}
	}
	
	void UpdateInterfacePanel()
	{
		// Only camera view 1 shows the primary weapon display; every other value hides it.
		switch(_vehicle._controlCameraView)
		{
		default:
			PrimaryWeaponDisplay.gameObject.SetActive(false);
			break;
		case 1:
			PrimaryWeaponDisplay.gameObject.SetActive(true);
			break;
		}
	}
	
	void UpdateHeight(int vehY)
	{
		// Altitude is shown as 1.5 times the vehicle height; for example, height 40 shows 60 in
		// red, and height 41 shows 62 in white.
		int displayAltitude = Mathf.RoundToInt (vehY * 1.5f);
		_heightText.color = (displayAltitude <= 60 ? Color.red : Color.white);
		_heightText.text = displayAltitude.ToString();
	}
	
	void OnAltitudeWarning(bool warning = false)
	{
		AltirudeWarningText.gameObject.SetActive(warning);
	}
	
	void OnOutOfMapWarning(bool warning = false)
	{
		OutOfMapWarningText.gameObject.SetActive(warning);
	}
	
	public void UpdateOutOfMapWarning(float time)
	{
		// The time is shown with two decimals, so 4.5 becomes "4.50".
		OutOfMapWarningText.text = string.Format(_outOfMapWarningRawString, time.ToString("F2"));
	}
	
	void UpdateSpeed(int speed)
	{
		_speedText.text = speed.ToString();
	}
	
	void UpdateCrosshair(VehShip Vehicle)
	{
		if (_targetHLightning > 0f) 
		{
			_targetHLightning -= Time.deltaTime * 5f;	
		}
		float primaryOverheat = Vehicle.Vehicle_GetPrimaryOverheat (1);
		// The smoothing target rises with overheat and boost speed and falls with forward speed,
		// each speed halved; the smooth time scales with frame time.
		_crosshairSpeed = Mathf.SmoothDamp (_crosshairSpeed, primaryOverheat - Vehicle._forwardSpeed/2f + Vehicle._forsageSpeed/2f, ref _crosshairRef, _crosshailSmooth * Time.deltaTime);
		_currentCrosshairColor = _defaultCrosshairColor;
		if (Vehicle.GetProximalToSightTarget() != null) 
		{
			// With a target under the sight the crosshair turns red and fades out as the smoothed
			// value rises.
			_currentCrosshairColor = new Color (1f, _targetHLightning, _targetHLightning, 1f - _crosshairSpeed);
		} 
		Crosshair.color = _currentCrosshairColor;
		// This simplifies to 1 + s/2; for example, s = 0.4 gives a scale of 1.2.
		float _newSize = 1f * (1f - _crosshairSpeed / 2f) + 1f * (_crosshairSpeed);
		Crosshair.rectTransform.localScale = new Vector3 (_newSize, _newSize, 1f);
		Overheat.gameObject.SetActive (primaryOverheat > 0f);	
		if (primaryOverheat > 0f) 
		{
			Overheat.fillAmount = primaryOverheat;
			// The fill colour shifts from light blue (0.58, 0.8, 1) near zero overheat to pure red
			// at full overheat.
			Overheat.color = new Color (0.58f + 0.42f * primaryOverheat, 0.8f * (1f - primaryOverheat), 1f * (1f - primaryOverheat));
			// The text is switched off only once overheat is back to zero, so it stays up until
			// the weapon has fully cooled.
			if(Vehicle.Vehicle_GetPrimaryOverheatState(1))
			{
				OverheatText.gameObject.SetActive(true);
			}
		} 
		else 
		{
			OverheatText.gameObject.SetActive (false);	
		}
	}
	void UpdateHitEffect()
	{
		HitEffect.color = new Color (1f, 1f, 1f, _hitLightning);
		if (_hitLightning > 0f) 
		{
			_hitLightning -= Time.deltaTime * 2f;
			// The scale shrinks from 2 as the flash fades; below 0.5 the clamp holds the factor at
			// 0.5, so the scale stays at 1 while the alpha keeps falling.
			HitEffect.rectTransform.localScale = new Vector3 (2f, 2f, 2f) * Mathf.Clamp(_hitLightning, 0.5f, _hitLightning);
		}
		
	}
	
	void UpdateSpecialWeaponCrosshair()
	{
		SpecialWeaponReadyStatus.fillAmount = _vehicle.GetSpecialWeaponReadyProcent ();
		if (cameraCache != null) 
		{
			// Skips points behind the camera, whose screen projection would be mirrored.
			if (cameraCache.transform.InverseTransformPoint (_vehicle.SpecFrontal.position).z > 0) 
			{
				Vector2 _targetPos;
				Vector3 screenPoint = cameraCache.WorldToScreenPoint (_vehicle.SpecFrontal.position);
                // Converts to an offset from the screen centre, nudged by the steering inputs and
                // lowered by 10% of the screen height.
                _targetPos = new Vector2(screenPoint.x - Screen.width / 2 + _vehicle._controlOrientX / 2f,
                                            screenPoint.y - Screen.height / 2 + _vehicle._controlOrientY - Screen.height * 0.1f);
				SpecialWeaponCrosshair.transform.localPosition = _targetPos;
			}
		}
	}

	int ammoCount = 0;
	int heatTrapCount = 0;

	void UpdateWeapons()
	{
		int _ammo = _vehicle.Vehicle_GetSecondaryAmmo (1);
		// The count text is resent only when the ammo count changes; otherwise only the reload
		// progress and the empty state are passed on.
		if (ammoCount == _ammo)
		    MissilesReloading.Input (_vehicle.Vehicle_GetSecondaryReloading (1), _ammo <= 0);
		else 
		{
			ammoCount = _ammo;
			MissilesReloading.Input (ammoCount.ToString(), _vehicle.Vehicle_GetSecondaryReloading (1), _ammo <= 0);
		}

		// Heat traps follow the same pattern, resending the count text only when it changes.
		if (_vehicle._heatTrapCnt == heatTrapCount) 
			AbilityReloading.Input(_vehicle.Vehicle_HeatTrapProcent(), _vehicle._heatTrapCnt <= 0);
		else 
		{
			heatTrapCount = _vehicle._heatTrapCnt;
			AbilityReloading.Input(heatTrapCount.ToString(), _vehicle.Vehicle_HeatTrapProcent(), _vehicle._heatTrapCnt <= 0);
		}
	}
	
	public void OnHitTarget()
	{
		// Starts the hit flash at full strength; UpdateHitEffect fades it at 2 per second.
		_hitLightning = 1f;
	}

	public void EnableSpecCrosshair(bool state)
	{
		if (SpecialWeaponCrosshair != null) 
		{
			SpecialWeaponCrosshair.gameObject.SetActive(state);
		}
	}
}
