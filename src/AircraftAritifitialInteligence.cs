/*
 * Steers an AI aircraft by turning its current assignment (move, attack or avoid) into the
 * vehicle's control values on each control tick. When attacking, a target counts as in sight if
 * the yaw and pitch to it sum to under 10 degrees; guns and missiles then fire by range. After
 * sight is lost, the AI lowers steering sensitivity and boosts away until a 10 second reset. A
 * finished attack or avoid chains into the next live target or a random move, and each target
 * search pushes its results into the vehicle.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class AircraftAritifitialInteligence : AritifitialInteligence
{
	[Header ("AI can use missiles")]
	public bool _useMissiles = true;
	[Header ("AI can use IK Flares")]
	public bool _useAbilities = true;
	[HideInInspector]
	public VehShip _vehicle;
	float _flySensivity = 10f;
	float _flySensetivityBackup;
	bool _wasInSight = false;
	float _cantSightTime = 0f;
	[Header("AI always move on forsage speed (can be bad for obstacle)")]
	public bool _alwaysForsage = false;
	
	[HideInInspector]
	public Player _player;
	
	const float _maxSearchSightTime = 10f;
	Coroutine _resetAttackCoroutine = null;
	const float _resetAttackDelay = 10f;
	
	void Awake ()
	{
		SetupVehicle ();
		gameObject.layer = LayerMask.NameToLayer ("Player");
	}
	
	/// <summary>
	/// Player and VehShip are fetched only when still unassigned, but the weapons are rebuilt from
	/// the public list on every call.
	/// </summary>
	public void SetupVehicle()
	{
		if (_player == null) 
		{
			_player	= SafeGetComponent.GetComponentSafe<Player>(gameObject);
		}
		if (_vehicle == null) 
		{
			_vehicle = SafeGetComponent.GetComponentSafe<VehShip>(gameObject);
		}
		_vehicle.SetupWeaponFromPublicList ();	
	}
	
	protected override void Start ()
	{
		base.Start ();
		// A preset outside these three cases keeps the field default of 10.
		switch (GetPreset()) 
		{
		case AritifitialInteligencePreset.EASY:
			_flySensivity = 3.5f;
			break;
		case AritifitialInteligencePreset.MEDIUM:
			_flySensivity = 7f;
			break;
		case AritifitialInteligencePreset.HARD:
			_flySensivity = 10f;
			break;
		}
		// Saved so that ResetAttack can restore the preset value after an attack break lowers it
		// to 0.1.
		_flySensetivityBackup = _flySensivity;
		SafeGetComponent.GetComponentSafe<Collider> (gameObject).enabled = true;
	}
	
	protected override void Update ()
	{
		base.Update ();
		if (_currentTargetible != null && _currentTargetible.target != null) 
		{
			// Within 50 units of the target, any hit by the forward ray (which has no distance
			// limit) sets the roll state and orders an avoid.
			if (Vector3.Distance(_currentTargetible.target.transform.position, transform.position) < 50f)
			{
				if(Physics.Raycast(transform.position, transform.forward))
				{
					_vehicle._controlRollStates = 1;
					Order_Avoid();
				}
			}
		}
	}
	
	void CheckAlerts()
	{
		if (!_useAbilities || _vehicle._alertDetector == null)
			return;

		// Follows the detector on every tick, so ability use stops as soon as no missile is
		// tracked.
		_vehicle._controlAbilityUse = _vehicle._alertDetector.HasAlert ();
	}

	public override void OnAssigmentCompleted (AritifitialInteligenceAssigment assigment)
	{
		base.OnAssigmentCompleted (assigment);
		// The types must match exactly, so subclasses of these assignments do not trigger the
		// follow-up.
		if(assigment.GetType().Equals(typeof(AritifitialInteligenceAssigmentAttackTarget)) 
		   || assigment.GetType().Equals(typeof(AritifitialInteligenceAssigmentAvoid))) 
		{
			// A target destroyed since the last search is skipped: attacking it would end at once and recurse.
			VehicelTargetibles nextTarget = _targetiblesList.FirstOrDefault (t => t.target != null);
			if (nextTarget != null)
			{
				Order_AttackTarget (nextTarget, true);
			}
			else
			{
				Order_MoveToRandomRange (true);
			}
		}
	}

	public override void SetFireMultiplier(float mult)
	{
		GameObject[] gos = SafeGetComponent.GetComponentSafe<VehShip> (gameObject).PrimaryWeapons;
		foreach (GameObject go in gos) 
		{
			VehWeapon weapon = SafeGetComponent.GetComponentSafe<VehWeapon> (go);
			float[] bulletDamage = weapon._bulletDamage;
			for (int i = 0; i < bulletDamage.Length; i++) 
			{
				bulletDamage[i] *= mult;
			}
			weapon._bulletDamage = bulletDamage;
		}
	}

	public override void SetHpMultiplier(float mult)
	{
		FireableObjects fg = SafeGetComponent.GetComponentSafe<FireableObjects> (gameObject);
		if (fg != null) 
		{
			fg.SetHealth(fg.Health * mult);	
		}
	}

	protected override void UpdateControl ()
	{
		base.UpdateControl ();
		CheckAlerts ();
		AritifitialInteligenceAssigment assigment = GetCurrentAssigment ();
		if (assigment == null)
			return;
		Vector3 _targetPoint = Vector3.zero;
		Vector3 _angle = Vector3.zero;
		float _length = 0f;
		bool avoid = false;
		
		bool _fireMashineGun = false;
		bool _fireMissiles = false;
	
		if (assigment.GetType () == typeof (AritifitialInteligenceAssigmentMove)) {
			AritifitialInteligenceAssigmentMove _assigmentMove = (AritifitialInteligenceAssigmentMove)assigment;
			_targetPoint = _assigmentMove.GetDestiny ();
			_length = _assigmentMove.GetDistanceToTarget();	
			_angle = Utilities.GetAngleToTarget (transform, _targetPoint);
			
		} else if (assigment.GetType () == typeof (AritifitialInteligenceAssigmentAttackTarget)) {
			AritifitialInteligenceAssigmentAttackTarget _assigmentAttackTarget = (AritifitialInteligenceAssigmentAttackTarget)assigment;
			
			_length = _assigmentAttackTarget.GetDistanceToTarget();
			VehicelTargetibles _target = _assigmentAttackTarget.GetTarget();
				if (_target != null && _target.target != null) 
				{
					_targetPoint = _target.target.transform.position;
				}
				// If the target is gone, the point stays at the world origin and the aircraft
				// turns toward it.
				_angle = Utilities.GetAngleToTarget (transform, _targetPoint);
				
				// For example, yaw 6 and pitch -3 sum to 9, which is in sight; yaw 8 and pitch 4
				// sum to 12, which is not.
				bool _isInSight = ((Mathf.Abs (_angle.y) + Mathf.Abs (_angle.x)) < 10f);
				if (_isInSight) 
				{	
					_wasInSight = true;
					_cantSightTime = 0f;
					if (_length < _vehicle.Vehicle_GetPrimaryFireRange (1)) {
						_fireMashineGun = true;
					}
					if (_length < _vehicle.Vehicle_GetSecondaryFireRange (1) && _useMissiles) {
						_fireMissiles = true;
					}
				} 
				else 
				{
					// Losing sight after having had it, or searching for over 10 seconds, starts
					// an attack break with near-zero sensitivity and forced boost; the null check
					// keeps only one reset coroutine pending.
					bool _outOfRequired = _cantSightTime > _maxSearchSightTime;
					if (_wasInSight || _outOfRequired) 
					{
						_flySensivity = 0.1f;
						avoid = true;
						if(_resetAttackCoroutine == null)
						{
							_resetAttackCoroutine = StartCoroutine(ResetAttack());
						}
					}
					else
					{
						// Search time builds only before a break starts; ResetAttack zeroes it
						// afterwards.
						_cantSightTime += Time.deltaTime;
					}
				}
			}
		else if (assigment.GetType().Equals(typeof(AritifitialInteligenceAssigmentAvoid))) 
		{
			avoid = true;
			// Aims at a point 70 units to the right of the aircraft, giving a sustained right
			// turn.
			_angle = Utilities.GetAngleToTarget(transform, transform.position + transform.right * 70f);
		}
		_vehicle._controlFirePrimary = _fireMashineGun;
		_vehicle._controlFireSecodary = _fireMissiles;
		
		bool _pathIsFree = ForwardPathIsFree ();
		bool _isLowAltitude = _vehicle.GetVehicleHeight () <= 30f;
		bool _avoidObstacle = (_isLowAltitude || !_pathIsFree);
		// Boost is on when the way is clear and the target is at least 100 units away, and also
		// during every avoid or attack break.
		bool _forsage = ((!_avoidObstacle&& _length >= 100f) || avoid);
		_vehicle._controlMoveForsage = ((_forsage || _alwaysForsage) ? 1 : 0);
		// The angle is divided by 180 and scaled by sensitivity; for example, sensitivity 7 and
		// yaw 30 give about 1.17, which clamps to 1, while sensitivity 3.5 gives about 0.58.
		_vehicle._controlOrientX = Mathf.Clamp (_flySensivity * _angle.y / 180, -1f, 1f);
		// At 30 units of height or lower, or with the forward path blocked, a -1 bias is added to
		// pitch before clamping.
		_vehicle._controlOrientY = Mathf.Clamp (_flySensivity * _angle.x / 180 + (_avoidObstacle ? -1f : 0f), -1f, 1f);
	}

	private IEnumerator ResetAttack()
	{
		yield return new WaitForSeconds(_resetAttackDelay);
		_flySensivity = _flySensetivityBackup;
		_wasInSight = false;
		_cantSightTime = 0f;
		_resetAttackCoroutine = null;
	}
	
	protected override void UpdateMovement ()
	{
		base.UpdateMovement ();
		// Forward throttle stays at full whatever the assignment is.
		_vehicle._controlMoveForward = 1;
	}
	
	protected override void UpdateWeapons ()
	{
		base.UpdateWeapons ();
	}
	
	protected override void OnChangeCurrentTarget (VehicelTargetibles target)
	{
		base.OnChangeCurrentTarget (target);
		// Each target change restarts the attack on the new target.
		Order_AttackTarget (target);
	}
	
	protected override void OnTargetsSearchComplete ()
	{
		base.OnTargetsSearchComplete ();
		_vehicle.CopyTargetList (GetTargetList());
		// Hands the AI's target list and current target to the vehicle.
		_vehicle.ProximalToSightTarget = CurrentTarget;
	}
}
