/*
 * Drives one pooled projectile from launch to detonation. A shooter calls a public
 * SetProjectileInfo overload, which resets per-shot state, resolves target and damage range,
 * registers guided shots with the target's heat trap and alert detector, then sets up trail, drop
 * state and aim. Each frame Update handles the drop-down fall, lifetime, homing, spiral wobble and
 * forward motion, while FixedUpdate sweeps the path since the last physics step for hits or a
 * proximity fuse. Lifetime expiry, hits and autodetonation end in OnDestroyBullet, which applies
 * splash and spewer children, releases trail and registrations and hands the object back to the
 * bullets pool.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

[AddComponentMenu("Black Bird/Game/Bullet")]
public class WeapBullet : MonoBehaviour
{
    /// <summary>
    /// Pool key: OnDestroyBullet returns this instance to the bullets pool under it, and UseSpewer
    /// fetches children by it, instantiating instead when it is empty.
    /// </summary>
    [SerializeField] private string _id = null;
    public string id => _id;
    
    /// <summary>
    /// When true, each spewer child gets the parent's damage range divided by SpewerCount, e.g.
    /// 20–40 with SpewerCount 4 gives 5–10 per child; when false the child keeps its own range.
    /// </summary>
    public bool AutoCalculateSpewerDamage = true;
    public ProjectileFlyBehaviour FlyBehaviour;
    /// <summary>
    /// Min and max damage; SetProjectileInfo overwrites both per shot, and each hit rolls
    /// Random.Range between them.
    /// </summary>
    public float[] _bulletDamage = new float[2] { 20f, 20f };
    /// <summary>
    /// Seconds a DROPDOWN projectile falls, inactive and parented to its vehicle, before its engine
    /// activates.
    /// </summary>
    public float _activateTime = 1.2f;
    /// <summary>
    /// Set from the target's VehShip component; drives lead prediction, vertical climb timing,
    /// heat-trap and alert registration.
    /// </summary>
    public VehShip targetingVehicle
    {
        get;
        private set;
    }
    public float _bulletSpeed = 40f;
    public float _trailDestroyDelay = 3f;
    /// <summary>
    /// Adds a random pitch and yaw within ±_lauchSpear degrees plus a full random roll at launch.
    /// </summary>
    public bool RandomRotateOnStart = true;
    
    [Header("Launch type: forward - launch forward, drop down - missile stealth")]public ProjectilLaunchType LaunchType;
    [Header("Spewer effect")] public GameObject SpewerBullet;
    [Range(0f, 20f)] public int SpewerCount;
    
    [Header("TV Camera (Need link it)")] public WeapBulletTVCamera _tvCamera;
    
    public VehWeapon Weapon;
    public VehShip Vehicle;
    public Transform VehicleTransform;
    private TurretAritifitialInteligence _turret;
    public GameObject EngineFlare;
    public GameObject Trail;
    public GameObject _BulletEndEffect;
    public GameObject _BulletWaterEndEffect;
    [Range(0f, 1000f)]
    public float RadiusDamageDistance;
    public float _lauchSpear;
    /// <summary>
    /// Divisor of the spiral offset in UpdateSpiral, so a larger value gives a tighter wobble.
    /// </summary>
    public float _bulletSpiralRamp = 8f;
    /// <summary>
    /// Steering strength that ramps from 0 toward 3 at 3 per second once guidance starts, so homing
    /// turns in gently; ResetData sets it back to 0 for each shot.
    /// </summary>
    private float _bulletGuidanceMlt = 0f;
    public bool _bulletGuidance;
    public bool _forvardShoot;
    public bool _bulletGuidanceOnInit;
    public bool _bulletSpiral;
    public bool _bulletAutodetonate;
    /// <summary>
    /// Used as a proximity fuse: compared with the distance from the target point to the segment
    /// flown since the last physics step.
    /// </summary>
    public float _bulletDistanceDetonateRadius = 10f;// default 10 m for detonation
    public bool _bulletDetonateOnExpired;
    
    public VehicelTargetibles targetible;
    public Transform target = null;
    /// <summary>
    /// Heat trap found on the targeted vehicle; kept so OnDestroyBullet can unregister from the
    /// same instance.
    /// </summary>
    private HeatTrap _targetTrap = null;
    
    private string weaponName;
    /// <summary>
    /// Shared by all bullets and built once: every layer except PlayerCollision, used for
    /// line-of-sight and forward raycasts.
    /// </summary>
    private static LayerMask? _allLayersExceptPlayerCollision = null;
    private GameObject _trail;
    
    private bool _isAIShooter;
    private bool _isActivated = true;
    /// <summary>
    /// Vector3.zero here means no guidance point was found.
    /// </summary>
    private Vector3 _verticallyGuidancePoint = Vector3.zero;//For verticaly missile guidance
    /// <summary>
    /// Overwritten by CalculateDistanceForVerticallyWeapon with a third of the estimated flight
    /// time.
    /// </summary>
    private float _verticallyDelay = 1f;//When verticaly missile launched keel it for stable flight
    private float _activationDelay;
    /// <summary>
    /// Downward speed of a dropped projectile, growing until activation.
    /// </summary>
    private float _gravityVelocity;
    /// <summary>
    /// Start of the segment swept for hits in CheckBulletHit; advanced after every physics-step
    /// check.
    /// </summary>
    private Vector3 _lastPosition;
    /// <summary>
    /// Random offset added to the aim point and fuse point after a heat trap retargets this bullet;
    /// the target itself is unchanged.
    /// </summary>
    private Vector3 _trapOffset = Vector3.zero;

    private LayerMask _playerLayerMask;

    /// <summary>
    /// In Time.timeSinceLevelLoad seconds; Update expires the bullet once this passes.
    /// </summary>
    private float _destroyTimestamp;

    private void Awake()
    {
        // Shared mask must exist before any raycast in SetProjectileInfo or CheckRadiusDamage.
        SetupLayerMask();
        _playerLayerMask = LayerMask.GetMask("Player", "Default");
        
    }

    private void SetupLayerMask()
    {
        if (!_allLayersExceptPlayerCollision.HasValue)
        {
            // Example: with PlayerCollision on layer 9, the mask keeps all bits except bit 9.
            const int mask = ~0;
            int playerLayer = (1 << LayerMask.NameToLayer("PlayerCollision"));
            _allLayersExceptPlayerCollision = mask & (~playerLayer);
        }
    }

    //Reset bullet data
    private void ResetData()
    {
        // Instances are reused from the pool, so per-shot state is cleared before each
        // SetProjectileInfo; setting IsActivated here also runs OnActivateUpdated and detaches
        // from any vehicle.
        _bulletDetonateOnExpired = false;
        IsActivated = true;
        _verticallyDelay = 1f;
        _verticallyGuidancePoint = Vector3.zero;
        _bulletGuidanceMlt = 0f;
        _gravityVelocity = 0f;
        _lastPosition = Vector3.zero;
        target = null;
        targetingVehicle = null;
        targetible = null;
        _trapOffset = Vector3.zero;
    }

    //Enable bullet and effects
    private void EnableBullet()
    {
        // A trail is made only if a prefab is set, none is attached yet, and the bullet is
        // unoptimized, its vehicle is unoptimized, or it is guided.
        if (Trail != null && _trail == null && (!_optimized || (Vehicle != null && !Vehicle._Optimize) || _bulletGuidance))
        {
            _trail = GetEffect(Trail, transform.position, transform.rotation);

            if (_trail != null)
            {
                _trail.transform.SetParent(transform);
            }
        }

        // DROPDOWN starts inactive: parented to the vehicle, falling, with trail and flare hidden
        // until _activateTime elapses.
        if (LaunchType == ProjectilLaunchType.DROPDOWN)
        {
            PrepareActivated();
        }
        else
        {
            IsActivated = true;
        }

        if (RandomRotateOnStart)
        {
            transform.Rotate(UnityEngine.Random.Range(-_lauchSpear, _lauchSpear), UnityEngine.Random.Range(-_lauchSpear, _lauchSpear), UnityEngine.Random.Range(-180f, 180f));
        }

        // Seeds the first hit sweep at the launch point so the first FixedUpdate does not sweep
        // from a stale position.
        _lastPosition = transform.position;
        _destroyTimestamp = Time.timeSinceLevelLoad + _timeToLive;
    }

    public bool _optimized = true;

    //Try predict the target direction
    private void TryPredict()
    {
        // Runs after EnableBullet, so with a target the LookAt below replaces the random launch
        // spread.
        if (target == null)
        {
            return;
        }

        Vector3 targetPosition = target.transform.position;
        targetingVehicle = target.GetComponent<VehShip>();

        if (_forvardShoot && targetingVehicle != null)
        {
            // One-step lead: e.g. target 400 m away at speed 40 gives 10 s, so the aim point is
            // the target's position plus 10 s of its velocity.
            var distance = Vector3.Distance(transform.position, targetingVehicle.transform.position);
            var time = distance / this._bulletSpeed;
            targetPosition = targetingVehicle.transform.position + targetingVehicle.GetRealVelocity() * time;
        }

        transform.LookAt(targetPosition);
    }

    private void PrepareActivated()
    {
        // Counts down in Update; activation happens when it reaches zero.
        _activationDelay = _activateTime;
        IsActivated = false;
    }

    [SerializeField] private float _timeToLive = 10f;
    
    
    private bool IsActivated
    {
        get
        {
            return _isActivated;
        }
        set
        {
            // Every write has side effects, including writes of the same value.
            _isActivated = value;
            OnActivateUpdated(_isActivated);
        }
    }

    private void OnActivateUpdated(bool activated)
    {
        if (_trail != null)
        {
            _trail.gameObject.SetActive(activated);
        }
        
        if (EngineFlare != null)
        {
            EngineFlare.gameObject.SetActive(activated);
        }
        
        if (Vehicle != null)
        {
            // While inactive the bullet rides on the vehicle's transform, which UpdateNotActivated
            // relies on by moving localPosition; default (null) returns it to the scene root.
            transform.SetParent(activated ? default : Vehicle.transform);
        }
    }

    //Missle to TOP stealth flight
    private void CalculateDistanceForVerticallyWeapon()
    {
        // Only VERTICALLY flyers climb first; others keep the default one-second delay.
        if (FlyBehaviour != ProjectileFlyBehaviour.VERTICALLY)
        {
            return;
        }

        var targetPosition = Vector3.zero;
        
        if (targetingVehicle != null)
        {
            targetPosition = targetingVehicle.transform.position;
        }
        else
        {
            // Without a target vehicle, the climb is sized from whatever lies straight ahead, and
            // that point also becomes the fallback guidance point.
            Vector3 fwd = transform.TransformDirection(Vector3.forward);
            RaycastHit hit;
            if (Physics.Raycast(transform.position, fwd, out hit, int.MaxValue, (int)_allLayersExceptPlayerCollision))
            {
                if (hit.collider != null)
                {
                    _verticallyGuidancePoint = hit.point;
                    targetPosition = _verticallyGuidancePoint;
                }
            }
        }

        // Vector3.zero is the no-point marker, so a target exactly at the world origin is treated
        // as none.
        if (targetPosition != Vector3.zero)
        {
            var distance = Vector3.Distance(targetPosition, transform.position);
            if (_bulletSpeed > 0)
            {
                // Climb time is a third of straight flight time, e.g. 600 m at speed 40 is 15 s,
                // giving 5 s of climb.
                _verticallyDelay = (distance / this._bulletSpeed) / 3f;
            }
        }
    }

    private void UpdateNotActivated()
    {
        // Accelerates downward at 2.4 units/s², so after one second the fall speed is 2.4 units/s.
        _gravityVelocity = _gravityVelocity + 2.4f * Time.deltaTime;

        transform.localPosition += new Vector3(0, -_gravityVelocity, 0) * Time.deltaTime;
    }

    private void Update()
    {
        // Once the delay runs out the bullet activates and continues in the same frame with
        // lifetime, guidance and motion.
        if (!IsActivated)
        {
            UpdateNotActivated();

            _activationDelay -= Time.deltaTime;
            if (_activationDelay > 0)
            {
                return;
            }

            IsActivated = true;
        }

        if (IsActivated && _destroyTimestamp < Time.timeSinceLevelLoad)
        {
            DestroyByLifetime();
            return;
        }

        // Falls back to the vertical ray point; a live target overrides it below.
        Vector3 guidancePoint = this._verticallyGuidancePoint;

        if (_bulletGuidance)
        {
            // Slerp factor per frame, e.g. 0.016 s × 0.1 × 3 = 0.0048, so turns stay gradual.
            var deltaTime = Time.deltaTime * _bulletGuidanceSpeed * _bulletGuidanceMlt;
            var launchComplete = true;

            if (FlyBehaviour == ProjectileFlyBehaviour.VERTICALLY)
            {
                // During the climb the missile pitches up at 25° per second and does not steer
                // toward the target.
                if (_verticallyDelay > 0)
                {
                    launchComplete = false;
                    this._verticallyDelay -= Time.deltaTime;
                    transform.Rotate(-Vector3.right * Time.deltaTime * 25f);
                }
            }

            if (launchComplete)
            {
                if (target != null)
                {
                    guidancePoint = this.target.position + this._trapOffset;
                }

                // No target and no ray point: an autodetonating bullet ends here, otherwise it
                // keeps flying straight.
                if (guidancePoint == Vector3.zero)
                {
                    if (_bulletAutodetonate)
                    {
                        OnDestroyBullet();
                    }
                }
                else
                {
                    if (_bulletGuidanceMlt < 3f)
                    {
                        _bulletGuidanceMlt += Time.deltaTime * 3f;
                    }

                    transform.rotation = Quaternion.Slerp(transform.rotation,
                        Quaternion.LookRotation(guidancePoint - transform.position), deltaTime);
                }
            }
        }

        // Applied after steering and before forward motion, using the same guidance point.
        if (_bulletSpiral)
        {
            UpdateSpiral(guidancePoint);
        }

        UpdatePosition();
    }

    private void FixedUpdate()
    {
        // Hit sweeps only run for activated bullets, so a dropping projectile cannot hit anything.
        if (!IsActivated)
        {
            return;
        }

        CheckBulletHit();
    }

    private void UpdateSpiral(Vector3 targetPoint)
    {
        var distance = Vector3.Distance(transform.position, targetPoint);
        var maxDistance = 500f;
        // Lerp clamps its factor, so mlt is distance/500 within 0–1, e.g. 250 m gives 0.5; the
        // wobble fades as the bullet nears the point.
        var mlt = Mathf.Lerp(0f, maxDistance, distance / maxDistance) / maxDistance;

        // Per frame the offset is up to 1/ramp × 60 × dt, e.g. ramp 8 at 0.016 s gives about 0.12
        // units on each axis.
        transform.position += (transform.up * (Mathf.Sin(Time.time) / _bulletSpiralRamp * 60f * Time.deltaTime)) * mlt;
        transform.position += (transform.right * (Mathf.Cos(Time.time) / _bulletSpiralRamp * 60f * Time.deltaTime)) * mlt;
    }

    private void UpdatePosition()
    {
        this.transform.position += this.transform.forward * _bulletSpeed * Time.deltaTime;
    }

    private bool Linecast(Vector3 from, Vector3 to, out RaycastHit raycastHit)
    {
        var direction = (to - from).normalized;
        var distance = Vector3.Distance(from, to);
        // RaycastAll is unordered, so the hits are sorted nearest first.
        var raycastAll = Physics.RaycastAll(from, direction, distance);
        System.Array.Sort(raycastAll, (a, b) => Vector3.Distance(from, a.point).CompareTo(Vector3.Distance(from, b.point)));
        for (int i = 0; i < raycastAll.Length; i++)
        {
            // Skips any collider under the shooter's root; with no owner set, OwnerRootTransform
            // is null and no hit is skipped.
            if (raycastAll[i].collider.transform.root == OwnerRootTransform)
            {
                continue;
            }

            raycastHit = raycastAll[i];
            return true;
        }

        // On a miss the out value is an empty RaycastHit, and callers must check the return value.
        raycastHit = new RaycastHit();
        return false;
    }

    private void CheckBulletHit()
    {
        // Proximity fuse for guided shots: it fires on a near miss even if no collider was touched
        // during the step.
        if (_bulletGuidance && target != null)
        {
            var distance = LineToPointDistance(_lastPosition, transform.position, target.position + _trapOffset);
            if (distance < _bulletDistanceDetonateRadius)
            {
                var hitFireable = SafeGetComponent.GetComponentSafe<FireableObjects>(target);
                // The ray toward the target gives a surface point for effects; if it finds
                // nothing, the previous position is used as the hit point.
                if (Linecast(transform.position, target.gameObject.transform.position, out var raycastHit))
                {
                    CheckHit(hitFireable, target.gameObject, raycastHit.point);
                }
                else
                {
                    CheckHit(hitFireable, target.gameObject, _lastPosition);
                }
                // CheckHit deactivates the bullet, so the general sweep and _lastPosition update
                // are skipped.
                return;
            }
        }

        if (Linecast(this._lastPosition, this.transform.position, out var hit))
        {
            // Looks for FireableObjects on the hit hierarchy's root first, then on the collider
            // itself.
            var hittedFireable = SafeGetComponent.GetComponentSafe<FireableObjects>(hit.collider.transform.root);
            if (hittedFireable == null)
            {
                hittedFireable = SafeGetComponent.GetComponentSafe<FireableObjects>(hit.collider);
            }

            CheckHit(hittedFireable, hit.collider.transform.root.gameObject, hit.point);
        }

        _lastPosition = transform.position;
    }

    private Transform OwnerRootTransform
    {
        get
        {
            // Prefers the vehicle's root and falls back to VehicleTransform's root; null when
            // neither is set.
            Transform rootTransform = null;

            if (Vehicle != null)
            {
                rootTransform = Vehicle.transform.root;
            }
            else if (VehicleTransform != null)
            {
                rootTransform = VehicleTransform.transform.root;
            }

            return rootTransform;
        }
    }

    /// <summary>
    /// Destroy bullet trail
    /// </summary>
    private void DestroyTrail()
    {
        // Detaches the trail so it keeps fading after the bullet is disabled; with a known prefab
        // it is pooled under the prefab name after _trailDestroyDelay.
        if (_trail != null)
        {
            _trail.transform.parent = null;
            if (Trail != null)
            {
                AddPoolByTimeout(_trail, Trail.name, _trailDestroyDelay);
            }
            else
            {
                Destroy(_trail, this._trailDestroyDelay);
            }

            _trail = null;
        }
    }

    public static Vector3 NearestPointOnFiniteLine(Vector3 start, Vector3 end, Vector3 pnt)
    {
        // Projects the point onto the segment and clamps to its ends, e.g. start (0,0,0), end
        // (10,0,0), point (4,3,0) gives (4,0,0) and a distance of 3; a zero-length segment yields
        // start.
        var line = end - start;
        var len = line.magnitude;
        line.Normalize();

        var v = pnt - start;
        var d = Vector3.Dot(v, line);
        d = Mathf.Clamp(d, 0f, len);
        return start + line * d;
    }

    public static float LineToPointDistance(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
    {
        var nearestPoint = NearestPointOnFiniteLine(lineStart, lineEnd, point);
        return Vector3.Distance(nearestPoint, point);
    }


    public float _bulletGuidanceSpeed = 0.1f;

    //Damage the player near bullet detonate
    private void CheckRadiusDamage()
    {
        //Radius bomb damage
        if (RadiusDamageDistance <= 0)
            return;
        
        // Only the local player's bullets deal splash; turret, AI and remote bullets skip it.
        if (Vehicle == null || !Vehicle._isGlobalPlayer)
            return;
        
        // Scans every Player in the scene on each detonation.
        var hittablePlayers = GameObject.FindObjectsOfType(typeof(Player)) as Player[];
        if (hittablePlayers == null)
            return;

        foreach (var player in hittablePlayers)
        {
            // The shooter itself and dead vehicles never take splash.
            if (player == null || player.gameObject == this.Vehicle.gameObject)
                continue;
            
            var vehicle = player.Vehicle;
            if (vehicle == null || vehicle.Vehicle_GetDeathStatus())
                continue;

            var distance = Vector3.Distance(this.transform.position, player.transform.position);
            if (distance > RadiusDamageDistance)
                continue;

            var targetView = player.gameObject.GetPhotonView();

            if (targetView != null)
            {
                var targetPlayer = PhotonPlayer.Find(targetView.ownerId);

                if (targetPlayer?.CustomProperties != null &&
                    targetPlayer.CustomProperties.ContainsKey("team"))
                {
                    // A non-int "team" value counts as team 0; teammates of the pilot are skipped.
                    var targetTeam = targetPlayer.CustomProperties["team"] is int ? (int) targetPlayer.CustomProperties["team"] : 0;
                    if (targetTeam == this.Vehicle.Pilot.Plyer_GetTeam())
                        continue;
                }
            }

            var ray = new Ray(this.transform.position, player.transform.position - this.transform.position);

            RaycastHit hit;
            // Line of sight: anything else hit first blocks the splash for that player.
            var hasHit = Physics.Raycast(ray, out hit, int.MaxValue, (int)_allLayersExceptPlayerCollision);
            if (hasHit && hit.collider.gameObject != player.gameObject)
                continue;

            // Linear falloff, e.g. radius 100 at distance 25 gives 0.75 of a rolled damage value.
            var damageMlt = Mathf.Abs(1f - (1f / RadiusDamageDistance) * distance);
            var damage = damageMlt * UnityEngine.Random.Range(this._bulletDamage[0], this._bulletDamage[1]);
            this.Vehicle.NetworkDamageHim(player.gameObject, damage, weaponName, hit.point);
            Vehicle.HitHighlight(player.gameObject, damage);
        }
    }
    //Setup projectile/player target and damage
    public void SetProjectileInfo(VehShip _Vehicle, VehWeapon _Weapon = null, VehicelTargetibles targetible = null, float dmg1 = 0, float dmg2 = 0, string weaponN = "", bool guidanceOnInit = true)
    {
        // VehShip owner: the AI flag comes from an AritifitialInteligence component, and the TV
        // camera starts only for the local player.
        this.Vehicle = _Vehicle;
        if (_Vehicle != null)
        {
            _isAIShooter = _Vehicle.GetComponent<AritifitialInteligence>() != null;
        }
        
        SetProjectileInfo(_Weapon, targetible, dmg1, dmg2, weaponN, guidanceOnInit);

        if (_tvCamera != null && _Vehicle != null && _Vehicle._isGlobalPlayer)
        {
            _tvCamera.Initialize();
        }
    }
    
    public void SetProjectileInfo(Transform _VehicleTransform, VehWeapon _Weapon = null, VehicelTargetibles targetible = null, float dmg1 = 0, float dmg2 = 0, string weaponN = "", bool guidanceOnInit = true)
    {
        // Transform owner: Vehicle is cleared, so ownership, friendly-hit skipping and spewer
        // children go through VehicleTransform.
        this.VehicleTransform = _VehicleTransform;
        this.Vehicle = null;
        if (_VehicleTransform != null)
        {
            _isAIShooter = _VehicleTransform.GetComponent<TurretAritifitialInteligence>() != null || _VehicleTransform.GetComponent<AritifitialInteligence>() != null;
        }
        
        SetProjectileInfo(_Weapon, targetible, dmg1, dmg2, weaponN, guidanceOnInit);
    }

    private void SetProjectileInfo(VehWeapon _Weapon = null, VehicelTargetibles targetible = null, float dmg1 = 0, float dmg2 = 0, string weaponN = "", bool guidanceOnInit = true)
    {
        // Must run first so values from the previous pooled use do not leak into target
        // resolution.
        ResetData();

        this.Weapon = _Weapon;
        this.weaponName = weaponN;
        Targetable targetable = null;
        if (targetible != null)
        {
            this.targetible = targetible;
            targetable = targetible.target;
        }
        
        // No explicit target: falls back to the owning vehicle's current _vehicleTarget.
        if (this.Vehicle != null && targetable == null)
        {
            var vehicleTarget = this.Vehicle._vehicleTarget;
            targetable = vehicleTarget != null ? vehicleTarget.GetComponent<Targetable>() : null;
        }
        if(targetable != null)
            this.target = targetable.transform;

        if (this.target != null)
        {
            targetingVehicle = target.GetComponent<VehShip>();
        }

        this._bulletDamage[0] = dmg1;
        this._bulletDamage[1] = dmg2;
        // The guidance-on-init flag is taken from the caller only for the local player.
        if (Vehicle != null && Vehicle._isGlobalPlayer)
        {
            this._bulletGuidanceOnInit = guidanceOnInit;
        }

        // Guided shots register with the target's HeatTrap and alert detector; OnDestroyBullet
        // undoes both.
        if (targetingVehicle != null && _bulletGuidance)
        {
            _targetTrap = targetingVehicle.GetComponent<HeatTrap>();
            if (_targetTrap != null)
            {
                _targetTrap.RegisterBullet(this);
            }
            
            if (targetingVehicle._alertDetector != null)
            {
                this.targetingVehicle._alertDetector.AddAlert(this);
            }
        }

        // Order matters: the climb needs targetingVehicle, EnableBullet applies the random spread
        // and lifetime, and TryPredict then aims at the target.
        CalculateDistanceForVerticallyWeapon();
        EnableBullet();
        TryPredict();
    }

    public void RetargetToTrap(HeatTrap trap)
    {
        if (trap == null)
            return;

        // Random point within trap.maxDistance of the target, so repeated calls give a new miss
        // offset.
        _trapOffset = trap.maxDistance * UnityEngine.Random.insideUnitSphere;
    }

    public float Projectile_GetFireRange()
    {
        // Straight-line reach, e.g. 10 s × 40 = 400 units.
        return _timeToLive * _bulletSpeed;
    }

    private void DestroyByLifetime()
    {
        // An expired bullet shows its end effect only when detonate-on-expiry is set.
        if (_bulletDetonateOnExpired && _BulletEndEffect != null)
        {
            GetEffect(_BulletEndEffect, transform.position, transform.rotation, true);
        }

        OnDestroyBullet();
    }
    private void OnDestroyBullet()
    {
        // Splash and spewer run while position, owner and Weapon are still set, before the object
        // goes back to the pool.
        CheckRadiusDamage();
        UseSpewer();
        DestroyTrail();

        if (this.targetingVehicle != null && this.targetingVehicle._alertDetector)
        {
            this.targetingVehicle._alertDetector.RemoveAlert(this);
        }
        
        if (_tvCamera != null && Vehicle != null && Vehicle._isGlobalPlayer)
        {
            _tvCamera.Hide();
        }

        if (_targetTrap != null)
        {
            _targetTrap.UnregisterBullet(this);
        }
        
        ModernWarplanes.ObjectPool.ObjectsPoolsManager.instance.bullets.Add(this.id, this);

        gameObject.SetActive(false);
    }

    //Create new product from spewer
    private void UseSpewer()
    {
        // A Weapon is required because children take their weapon name from its BB_Item.
        if (SpewerBullet == null || SpewerCount <= 0 || Weapon == null)
        {
            return;
        }

        var productBullet = SpewerBullet.GetComponent<WeapBullet>();
        if (productBullet == null)
        {
            return;
        }

        for (int i = 0; i < SpewerCount; i++)
        {

            // Reuses a pooled child by id, otherwise instantiates one at this bullet's pose.
            var productInstance = string.IsNullOrEmpty(productBullet.id) ? null : ModernWarplanes.ObjectPool.ObjectsPoolsManager.instance?.bullets?.Get(productBullet.id);
            if (productInstance == null)
            {
                productInstance = Instantiate(productBullet, transform.position, transform.rotation);
            }
            else
            {
                productInstance.transform.position = transform.position;
                productInstance.transform.rotation = transform.rotation;
                productInstance.gameObject.SetActive(true);
            }
            

            if (productInstance == null)
            {
                continue;
            }

            var weapItem = SafeGetComponent.GetComponentSafe<BB_Item>(Weapon);
            var damageMin = AutoCalculateSpewerDamage ? _bulletDamage[0] / SpewerCount : productInstance._bulletDamage[0];
            var damageMax = AutoCalculateSpewerDamage ? _bulletDamage[1] / SpewerCount : productInstance._bulletDamage[1];
            
            if (Vehicle != null)
            {
                // Children inherit owner, weapon and target and get false for guidanceOnInit;
                // their own SetProjectileInfo applies spread and aim.
                productInstance.SetProjectileInfo(Vehicle, Weapon, this.targetible, damageMin, damageMax, weapItem.GetItemName(), false);
            }
            else
            {
                productInstance.SetProjectileInfo(VehicleTransform, Weapon, this.targetible, damageMin, damageMax, weapItem.GetItemName(), false);
            }
        }
    }

    //Hit method
    private void CheckHit(FireableObjects hittedFireable, GameObject hittedGO, Vector3 hitPosition)
    {
        // Damage needs FireableObjects, but any hit GameObject still gets an effect and ends the
        // bullet.
        if (hittedFireable != null)
        {
            AddDamage(hittedFireable, hittedGO, hitPosition);
        }

        if (hittedGO != null)
        {
            ShowHitEffect(hittedGO, hittedFireable, hitPosition);
            OnDestroyBullet();
        }
    }

    private void AddDamage(FireableObjects hittedFireable, GameObject hittedGO, Vector3 hitPosition)
    {
        // Damage is applied only by ownerless bullets, the local player, or non-networked
        // vehicles; remote players' bullets skip it.
        if (Vehicle == null || Vehicle._isGlobalPlayer || !Vehicle._isNetPlayer)
        {
            var damage = UnityEngine.Random.Range(this._bulletDamage[0], this._bulletDamage[1]);
            var photonView = SafeGetComponent.GetComponentSafe<PhotonView>(hittedGO);
            //Multiplayer
            if (photonView != null)
            {
                var commanderVehicle = this.Vehicle;
                //AI - offline multiplayer
                if (commanderVehicle == null)
                {
                    var hittedVehicle = SafeGetComponent.GetComponentSafe<VehShip>(hittedGO);
                    if (hittedVehicle != null)
                    {
                        if (hittedVehicle._isGlobalPlayer || (!hittedVehicle._isGlobalPlayer && !hittedVehicle._isNetPlayer))
                        {
                            hittedVehicle.NetworkDamageHim(hittedGO, damage, weaponName, hitPosition);
                        }
                    }
                }
                else if (commanderVehicle.IsAIPlayer())
                {
                    var hittedVehicle = SafeGetComponent.GetComponentSafe<VehShip>(hittedGO);
                    if (hittedVehicle != null)
                    {
                        hittedVehicle.ApplyDamageOffline(damage, weaponName);
                    }
                }
                else
                {
                    commanderVehicle.NetworkDamageHim(hittedGO, damage, weaponName, hitPosition);
                    commanderVehicle.HitHighlight(hittedGO, damage);
                }
            }
            else
            {
                // Objects without a PhotonView take damage through a SendMessage to their
                // AddDamage handler.
                FireableObjects.DamageOptions opt = new FireableObjects.DamageOptions
                {
                    dmg = damage,
                    weaponName = this.weaponName
                };
                hittedFireable.SendMessage("AddDamage", opt);
            }
        }
    }

    private void ShowHitEffect(GameObject hittedGO, FireableObjects hittedFireable, Vector3 hitPosition)
    {
        // Remote players' hits on fireable objects show no effect here.
        if (hittedFireable != null && Vehicle != null && Vehicle._isNetPlayer)
        {
            Debug.Log("Skip WeapBullet.ShowHitEffect");
            return;
        }

        var tag = hittedGO != null ? hittedGO.tag : string.Empty;
        // Water gets the splash effect pointed straight up; any other non-empty tag, including
        // Untagged, gets the regular end effect.
        if (tag == "Water")
        {
            GetEffect(_BulletWaterEndEffect, hitPosition, Quaternion.Euler(new Vector3(-90f, 0f, 0f)), true);
        }
        else if(!string.IsNullOrEmpty(tag))
        {
            GetEffect(_BulletEndEffect, hitPosition, transform.rotation, true);
        }
    }

    public static GameObject GetEffect(GameObject prefab, Vector3 position, Quaternion rotation, bool destroyByTimeout = false)
    {
        if (prefab == null)
        {
            return null;
        }

        // Effects are pooled by prefab name; new ones have their self-destroy components and trail
        // autodestruct turned off so the pool can reuse them.
        var obj = ModernWarplanes.ObjectPool.ObjectsPoolsManager.instance.effects.Get(prefab.name);
        if (obj == null)
        {
            obj = UnityEngine.Object.Instantiate(prefab, position, rotation);

            var timeoutDestroy = SafeGetComponent.GetComponentSafe<TimeOutDestroy>(obj);
            if (timeoutDestroy != null)
            {
                timeoutDestroy.enabled = false;
            }
            var destroyByTime = SafeGetComponent.GetComponentSafe<DestroyByTime>(obj);
            if (destroyByTime != null)
            {
                destroyByTime.enabled = false;
            }

            var trailRender = SafeGetComponent.GetComponentSafe<TrailRenderer>(obj);
            if (trailRender != null)
            {
                trailRender.autodestruct = false;
            }
        }
        else
        {
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.gameObject.SetActive(true);

            // Reused particle systems are cleared and restarted so old particles do not carry
            // over.
            var particle = obj.GetComponent<ParticleSystem>();
            if (particle != null)
            {
                particle.Clear(true);
                particle.Play(true);
            }
        }

        if (destroyByTimeout)
        {
            // Returned to the pool under the prefab name after 2 seconds.
            AddPoolByTimeout(obj, prefab.name, 2);
        }

        return obj;
    }

    public static void AddPoolByTimeout(GameObject obj, string key, float timeout)
    {
        // Reuses an existing TimeOutPool or adds one, then restarts it with the new timeout and
        // key.
        TimeOutPool timeOutPool = SafeGetComponent.GetComponentSafe<TimeOutPool>(obj);
        if (timeOutPool == null)
        {
            timeOutPool = obj.AddComponent<TimeOutPool>();
        }
        if (timeOutPool != null)
        {
            timeOutPool.Initialize(timeout, key);
        }
    }

    public enum ProjectileFlyBehaviour
    {
        STRAIGHT,
        VERTICALLY
    }
}
