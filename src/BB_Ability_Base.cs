/*
 * Base for timed vehicle abilities. Awake lets a subclass set its type, then Start spawns an
 * optional effect, sound and weapon before calling AbilityStart. AbilityUpdate runs every physics
 * step, and destroying the object triggers AbilityStop.
 */
using UnityEngine;

public abstract class BB_Ability_Base : MonoBehaviour
{
	public VehShip _abVehicle;
	public GameObject _abWeapon;
	public string _abName;
	public float _abTimer;
	public GameObject _abSfx;
	public AudioClip _abSound;
	
	public const int AB_ANTIMISSILE = 0;
	public const int AB_ATTACK = 1;
	public int _abType;
	public int _abUseMaxCount = 10;

	[HideInInspector]
	public bool _sendFireAbilityEvents = false;
	public VehWeapon _abWpn;
	
	public virtual void AbilitySetProp() { }
	public virtual void AbilityStart() { }
	public virtual void AbilityUpdate() { }
	public virtual void AbilityStop() { }

	void Awake () {
		AbilitySetProp();
	}

	// Use this for initialization
	void Start ()
	{
		if (_abSfx != null)
		{
			_abSfx = Instantiate(_abSfx, transform.position, transform.rotation);
			_abSfx.transform.parent = transform;
		}

		if (_abSound != null && _abVehicle._isGlobalPlayer)
			BB_AudioSys.instance.Play(_abSound, Camera.main.transform, .3f);
		
		if(_abWeapon != null)
		{
			GameObject _w = Instantiate(_abWeapon, transform.position, transform.rotation);
			
			_abWpn = _w.GetComponentSafe<VehWeapon>();
			_abWpn.Vehicle = _abVehicle;
			// The weapon's reload time equals the ability's lifetime, so an _abTimer of 5 gives a
			// 5 second reload.
			_abWpn._reloadTimeMax = _abTimer;
			_abWpn.OnWeaponFired = _abVehicle.OnSpecialAbilityFire;
			
			if (_abVehicle.Aero.transform != null)
			{
				_abWpn.transform.parent = _abVehicle.Aero.transform;
			}
			else
			{
				_abWpn.transform.parent = transform;
			}
				
		}
		
		AbilityStart();
		
		// A timer of 0 keeps the ability alive. Any other value destroys the whole GameObject
		// after that many seconds, which reaches AbilityStop through OnDestroy.
		if (_abTimer == 0)
			return;
		
		Destroy(gameObject, _abTimer);
	}

	public int GetAbilityType()
	{
		return _abType;
	}

	public int GetAbilityUseMax()
	{
		return _abUseMaxCount;
	}
	
	void FixedUpdate () {
		AbilityUpdate();
	}

	void OnDestroy()
	{
		AbilityStop();
	}

	void Free()
	{
		Destroy(this);
	}
}
