/*
 * Aims a turret at the first entry of a target list supplied through SetCurrentTargets and drives
 * a spawned copy of the weapon from that aim. Awake finds the owning AI among the parents,
 * instantiates the assigned weapon prefab under the turret, and gives it this transform and the
 * fire points. Each frame, UpdateFire first decides whether the weapon may shoot. The body then
 * yaws and the gun turns toward the target at a capped rate, and the gun's aim sets the flag the
 * next frame's fire check reads. Death spawns the effect, hides the HUD info and destroys the
 * turret, once only.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class TurretAritifitialInteligence : MonoBehaviour
{
    [Header("Assign weapon for setup")]
    public VehWeapon _weapon;
    public Transform _turretGun;
    public List<Transform> _firePoint;

    public List<VehicelTargetibles> CurrentTargetList { set; get; }
    [Header("Death effect")]
    public GameObject _deathEffect;

    protected bool _isDead = false;
    protected bool _turretOnTarget = false;
    protected AritifitialInteligence _owner;
    protected Targetable _myTargetable;

    protected Quaternion qTurret;
    protected Quaternion qGun;
    protected Quaternion qGunStart;
    [SerializeField]
    protected float turretRotationSpeed = 25f;
    protected VehicelTargetibles _target = null;
    protected Vector3 _directionToTarget;

    protected Vector3 eulerToTarget = Vector3.zero;

    public int Team
    {
        // Without an owning AI the turret reports team 1.
        get { return _owner == null ? 1 : _owner._team; }
    }

    protected virtual void Awake()
    {
        _owner = GetComponentInParent<AritifitialInteligence>();
        _myTargetable = SafeGetComponent.GetComponentSafe<Targetable>(gameObject);
        SetupWeapon();
    }
    protected virtual void SetupWeapon()
    {
        GameObject obj = Instantiate(_weapon.gameObject, transform.position, transform.rotation);
        if (obj == null)
        {
            Debug.LogError("Not instantiated");
            return;
        }
        obj.transform.parent = transform;        
        InitializeWeapon(SafeGetComponent.GetComponentSafe<VehWeapon>(obj));
    }

    public void InitializeWeapon(VehWeapon vehWeapon)
    {
        // Replaces the serialized prefab reference with the spawned copy, so after Awake _weapon
        // is the instance.
        _weapon = vehWeapon;
        _weapon.VehicleTransform = transform;
        _weapon.FirePoints = _firePoint.ToArray();
        _weapon._openFire = false;
    }

    protected virtual VehicelTargetibles GetPrimaryTarget()
    {
        // Get first enemie main turret should aim            
        if (CurrentTargetList != null && CurrentTargetList.Count > 0)
        {
            return CurrentTargetList.First();
        }
        return null;
    }

    protected virtual void UpdateFire()
    {
        VehicelTargetibles vt = GetPrimaryTarget();
        // Firing needs a live target, an aimed gun and, when an owner exists, a target within the
        // owner's reach radius. Squared lengths are compared, so a radius of 50 allows a
        // sqrMagnitude of up to 2500.
        bool canFire = (vt != null && vt.target != null && _turretOnTarget);
        if (canFire && _owner != null)
        {
            float dist = (vt.target.transform.position - transform.position).sqrMagnitude;
            if (dist > (_owner._attackTargetReachRadius * _owner._attackTargetReachRadius))
            {
                canFire = false;
            }
        }

        _weapon.Weapon_Fire(canFire, CurrentTargetList, _firePoint);
    }

    protected virtual void Update()
    {

        // Runs before the aim update, so the aimed flag it reads comes from the previous frame.
        UpdateFire();



        _target = GetPrimaryTarget();
        if (_target == null || _target.target == null)
            return;

        // Removes the target's offset along the turret's up axis, leaving a point in the turret's
        // own plane so the body only yaws. A target 3 units above gives d = 3 and is dropped to
        // the turret's height.
        float d = Vector3.Dot(transform.up, _target.target.transform.position - transform.position);
        Vector3 tgt = _target.target.transform.position - transform.up * d;
        qTurret = Quaternion.LookRotation(tgt - transform.position, transform.up);

        // Turns at most turretRotationSpeed degrees per second, so 25 gives 0.5 degrees in a 0.02
        // second frame.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, qTurret, turretRotationSpeed * Time.deltaTime);
        // Without a gun transform, _turretOnTarget is never set, so it stays false and the turret
        // never fires.
        if (_turretGun != null)
        {
            _directionToTarget = (_target.target.transform.position - _turretGun.transform.position).normalized;
            qGun = Quaternion.LookRotation(_directionToTarget);
            _turretGun.rotation = Quaternion.RotateTowards(_turretGun.rotation, qGun, turretRotationSpeed * Time.deltaTime);


            // The target direction in the turret's local space, so its yaw is measured from the
            // turret's forward.
            Vector3 relativToSelf = transform.InverseTransformDirection((_target.target.transform.position - transform.position).normalized);
            Quaternion qStarboardAngle = Quaternion.LookRotation(relativToSelf, Vector3.up);

            // eulerAngles.y lies in 0..360; the flag is set only when it is within 10 of 0 on
            // either side.
            _turretOnTarget = Mathf.Abs(Mathf.DeltaAngle(0f, qStarboardAngle.eulerAngles.y)) <= 10;
        }
    }

    void OnDrawGizmos()
    {
        if (_target == null || _target.target == null)
            return;

        Gizmos.color = Color.red;
        Gizmos.DrawLine(_turretGun.transform.position, _turretGun.transform.position + _directionToTarget * 1000);
    }

    public void SetCurrentTargets(List<VehicelTargetibles> targets)
    {
        CurrentTargetList = targets;

    }
    protected void Damage()
    {
        if (_isDead) return;
        // Damage effect
        if (GameMode.instance != null && GameMode.instance.GlobalPlayer != null)
        {
            GameMode.instance.GlobalPlayer.Vehicle.HitHighlight(gameObject, 1); // Setup Vehicle Highlight indicator
        }
    }


    /// <summary>
    /// _isDead makes repeated calls do nothing, so the death effect spawns only once.
    /// </summary>
    public void Death()
    {
        if (_isDead) return;
        _isDead = true;

        if (_deathEffect != null)
        {
            Instantiate(_deathEffect.gameObject, transform.position, transform.rotation);
        }
        if (_myTargetable != null)
        {
            _myTargetable.ForceHideHudInfo();
        }
        Destroy(gameObject);
    }
}
