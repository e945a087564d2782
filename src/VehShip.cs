using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DraviBex.UniversalSerializer;
using UnityEngine;

/// <summary>
/// The plane: flies by its control fields (set by the local player's input, by an AI or by the network), fires its
/// primary guns and, at locked targets, its secondary missiles, drops heat traps, takes damage through its
/// FireableObjects, dies and, as the local player, respawns; it can land on a mothership.
/// </summary>
[AddComponentMenu("Black Bird/Game/Vehicle")]
public class VehShip : Photon.MonoBehaviour
{
    /// <summary>One loadout item as sent to every client: prefab name, item id and level.</summary>
    public class ItemInfo
    {
        public string objectName;
        public string databaseIdentifier;
        public int level;

        public ItemInfo(string objectName, string databaseIdentifier, int level)
        {
            this.objectName = objectName;
            this.databaseIdentifier = databaseIdentifier;
            this.level = level;
        }
    }

    /// <summary>The loadout that a plane is built with; it travels serialized as the only instantiation data element.</summary>
    public class VehShipInstantiationData
    {
        public ItemInfo plane;
        public ItemInfo primary;
        public ItemInfo secondary;
        public ItemInfo planeMaterial;
        public ItemInfo trap;
    }

    public static bool isCheckingAnimation;

    [Header("Controls")]
    public float _controlOrientX;
    public float _controlOrientY;
    /// <summary>1 rolls the plane over once, 2 turns it back (a ship with fastback); both end at 0.</summary>
    public int _controlRollStates;
    public int _controlMoveForward = 1;
    public int _controlMoveForsage;
    public bool _controlFirePrimary;
    public bool _controlFireSecodary;
    public bool _controlAbilityUse;
    public int _controlCameraView;
    public bool _enableControl = true;
    public bool _enableWeapons = true;
    public bool _Optimize;

    [Header("Weapons of a plane set up in the scene")]
    public GameObject[] _primaryWeaponsList;
    public GameObject[] _secondaryWeaponsList;

    [Header("Targeting")]
    public float _lockAngle = 30f;
    public float _sightAngle = 5f;
    public float _lockSpeed = 0.01f;

    public float _respawnDelay = 3f;
    /// <summary>Seconds that the local player may fly outside the level's SceneSizes before the plane is lost.</summary>
    public float _outOfMapTime = 10f;
    public Vector3 _cameraOffset = new Vector3(0f, 4f, -16f);

    /// <summary>Throttle and afterburner, each from 0 to 1.</summary>
    [NonSerialized] public float _forwardSpeed;
    [NonSerialized] public float _forsageSpeed;

    [NonSerialized] public Player Pilot;
    [NonSerialized] public Ship _ship;
    [NonSerialized] public GameObject Aero;
    [NonSerialized] public FireableObjects _fireable;
    [NonSerialized] public HeatTrap heatTrap;
    [NonSerialized] public AircraftAlertDetector _alertDetector;
    [NonSerialized] public AircraftVoiceComputer _voiceComputer;
    [NonSerialized] public UiPlayerAcircrafthud AircraftHud;
    [NonSerialized] public HudSystemController HudSystem;
    [NonSerialized] public Transform SpecFrontal;

    [NonSerialized] public GameObject[] PrimaryWeapons = new GameObject[0];
    [NonSerialized] public GameObject[] SecondaryWeapons = new GameObject[0];
    [NonSerialized] public int _heatTrapCnt;

    [NonSerialized] public List<VehicelTargetibles> VehicleTargets = new List<VehicelTargetibles>();
    [NonSerialized] public VehicelTargetibles ProximalToSightTarget;
    [NonSerialized] public GameObject _vehicleTarget;
    [NonSerialized] public GameObject[] _vehicleTargetSec = new GameObject[0];

    [NonSerialized] public bool _landingDetected;
    [NonSerialized] public bool _landingPresed;
    public bool LandingInForsageDetected { get; private set; }

    [NonSerialized] public int vehHeight;
    [NonSerialized] public int speedInMetrics;
    public Action<int> onHeightChanged;
    public Action<int> onMetricsSpeedChanged;

    public event Action<VehShip> OnDeath;
    public event Action<VehShip> OnRespawn;

    public int KillsCount { get; private set; }

    private AritifitialInteligence _ai;
    private Targetable _targetable;
    private InputHandler _input;
    private TouchControlSample.FireButton _fireButton;
    private Mothership _mothership;
    private VehShip _killer;
    private Transform _deck;
    private bool _landingBlock;
    private bool _landingTimeBlock;
    private bool _isDead;
    private bool _landingProcess;
    private bool _cameraControl;
    private float _speed;
    private Vector2 _orient;
    private float _yaw;
    private float _pitch;
    private float _bank;
    private float _roll;
    private float _searchTimer;
    private float _landingSearchTimer;
    private float _trapCooldown;
    private float _abilityCooldown;
    private int _abilityUses;
    private bool _pullUpSaid;
    private bool _cautionSaid;
    private Vector3 _lastPosition;
    private Vector3 _realVelocity;
    private SceneBehaviour _scene;
    private float _outOfMapLeft;

    public bool _isGlobalPlayer
    {
        get { return Pilot != null && Pilot.IsGlobalPlayer; }
    }

    public bool _isNetPlayer
    {
        get { return Pilot != null && Pilot.IsNetPlayer; }
    }

    private void Awake()
    {
        Pilot = GetComponent<Player>();
        _ai = GetComponent<AritifitialInteligence>();
        _targetable = GetComponent<Targetable>();
        _fireable = GetComponent<FireableObjects>();
        heatTrap = GetComponent<HeatTrap>();
        _alertDetector = GetComponent<AircraftAlertDetector>();
        _voiceComputer = GetComponent<AircraftVoiceComputer>();
        if (_fireable != null)
        {
            _fireable.Vehicle = this;
            _fireable.onDeath += Vehicle_Die;
        }
        SpecFrontal = new GameObject("SpecFrontal").transform;
        SpecFrontal.SetParent(transform, false);
        SetModel(GetComponentInChildren<Ship>());
    }

    private void Start()
    {
        object[] data = photonView != null ? photonView.instantiationData : null;
        if (data != null && data.Length > 0 && data[0] is byte[])
        {
            Build(Serializer.Deserialize<VehShipInstantiationData>((byte[])data[0]));
        }
        if (heatTrap != null)
        {
            _heatTrapCnt = heatTrap.maxAmmo;
        }
        _abilityUses = _ship != null ? _ship._shipAbilityUseCnt : 0;
        ResetFlight();
        if (_voiceComputer != null)
        {
            _voiceComputer.StartVoiceComputer(this);
        }
        if (_isGlobalPlayer)
        {
            EnableCameraControl();
        }
    }

    /// <summary>Puts on the loadout: the plane model with its stats, its weapons and its heat trap.</summary>
    private void Build(VehShipInstantiationData data)
    {
        var model = ItemPrefab(data.plane);
        if (model != null)
        {
            SetModel(Instantiate(model, transform).GetComponent<Ship>());
        }
        if (_ship != null)
        {
            _ship.onParameteresChanged += (itemClass, id) => ApplyShipStats();
            _ship.LoadSettings(data.plane.databaseIdentifier, data.plane.level,
                data.planeMaterial != null ? data.planeMaterial.databaseIdentifier : null, data.planeMaterial != null ? data.planeMaterial.level : 1);
        }
        PrimaryWeapons = SpawnWeapons(new[] { ItemPrefab(data.primary) }, null);
        SecondaryWeapons = SpawnWeapons(new[] { ItemPrefab(data.secondary) }, OnSpecialAbilityFire);

        // The plane's heat trap takes the loadout trap's settings; without a trap in the loadout it goes.
        var trap = ItemPrefab(data.trap);
        var prototype = trap != null ? trap.GetComponent<HeatTrap>() : null;
        if (heatTrap != null && prototype != null)
        {
            heatTrap.Initialize(prototype, data.trap.databaseIdentifier, data.trap.level);
        }
        else if (heatTrap != null)
        {
            Destroy(heatTrap);
            heatTrap = null;
        }
    }

    /// <summary>The loadout's item prefab: by item id, else by prefab name.</summary>
    private static GameObject ItemPrefab(ItemInfo info)
    {
        var lodout = BB_LodoutData.instance;
        if (info == null || lodout == null)
        {
            return null;
        }
        var item = string.IsNullOrEmpty(info.databaseIdentifier) ? null : lodout.GetItemById(info.databaseIdentifier);
        if (item == null && !string.IsNullOrEmpty(info.objectName))
        {
            item = lodout.Items.FirstOrDefault(x => x != null && x.name == info.objectName);
        }
        return item;
    }

    private void SetModel(Ship ship)
    {
        _ship = ship;
        if (ship != null)
        {
            Aero = ship.gameObject;
            ship.SetVehicle(this);
        }
    }

    private void ApplyShipStats()
    {
        if (_fireable != null)
        {
            _fireable.SetHealth(_ship.prop_hpMax);
            _fireable.SetRegenSpeed(_ship.prop_hpRegen);
        }
    }

    private GameObject[] SpawnWeapons(GameObject[] prefabs, Action<int> onFired)
    {
        var parent = Aero != null ? Aero.transform : transform;
        var weapons = new List<GameObject>();
        foreach (var prefab in prefabs.Where(p => p != null))
        {
            var go = Instantiate(prefab, parent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            var weapon = go.GetComponent<VehWeapon>();
            if (weapon != null)
            {
                weapon.Vehicle = this;
                weapon.OnWeaponFired = onFired;
            }
            weapons.Add(go);
        }
        return weapons.ToArray();
    }

    /// <summary>Replaces the weapons by copies of the serialized weapon lists (planes set up in the scene, AI).</summary>
    public void SetupWeaponFromPublicList()
    {
        foreach (var weapon in PrimaryWeapons.Concat(SecondaryWeapons).Where(w => w != null))
        {
            Destroy(weapon);
        }
        PrimaryWeapons = SpawnWeapons(_primaryWeaponsList, null);
        SecondaryWeapons = SpawnWeapons(_secondaryWeaponsList, OnSpecialAbilityFire);
    }

    public void EnableCameraControl()
    {
        _cameraControl = true;
    }

    private void ResetFlight()
    {
        _yaw = transform.eulerAngles.y;
        _pitch = Mathf.DeltaAngle(0f, transform.eulerAngles.x);
        _orient = Vector2.zero;
        _bank = _roll = 0f;
        _controlRollStates = 0;
        _forwardSpeed = 1f;
        _lastPosition = transform.position;
    }

    private void Update()
    {
        if (_isDead)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (_isGlobalPlayer)
        {
            ReadInput();
            UpdateLandingDetection(dt);
        }
        if (!_isNetPlayer)
        {
            if (_landingProcess)
            {
                UpdateLanding(dt);
            }
            else if (_enableControl)
            {
                Fly(dt);
            }
        }
        if (_isDead)
        {
            return;
        }
        UpdateTargets(dt);
        UpdateWeapons();
        UpdateAbility(dt);
        if (_fireable != null)
        {
            _fireable.Regeneration();
        }
        UpdateMetrics();
        UpdateWarnings(dt);
    }

    private void LateUpdate()
    {
        if (Time.deltaTime > 0f)
        {
            _realVelocity = (transform.position - _lastPosition) / Time.deltaTime;
        }
        _lastPosition = transform.position;
        var view = Camera.main;
        if (_cameraControl && !_isDead && view != null)
        {
            view.transform.position = transform.TransformPoint(_cameraOffset);
            view.transform.rotation = transform.rotation;
        }
        else if (_cameraControl && _isDead && _killer != null && view != null)
        {
            // The kill camera: the dead player's camera turns to the killer.
            view.transform.LookAt(_killer.transform);
        }
    }

    /// <summary>The local player's sticks and buttons: the left stick steers, the fire button holds the guns.</summary>
    private void ReadInput()
    {
        if (_input == null)
        {
            _input = FindObjectOfType<InputHandler>();
            if (_input != null)
            {
                _input.SetupVehicle(this);
                SetupAiming();
            }
        }
        if (_fireButton == null)
        {
            _fireButton = FindObjectOfType<TouchControlSample.FireButton>();
        }
        bool enabledInput = _input == null || _input.IsEnabled;
        if (_input != null && enabledInput)
        {
            Vector2 move = _input.Movement;
            _controlOrientX = move.x;
            // Stick up lifts the nose unless the controls are inverted.
            _controlOrientY = ControlSetting.InverseControls ? move.y : -move.y;
            _controlMoveForsage = _input.ForsageStage;
        }
        _controlFirePrimary = enabledInput && _fireButton != null && _fireButton.IsPressed;
    }

    /// <summary>
    /// Turns at the ship's orient speed (positive X yaws right, positive Y pitches down), banks into the turn, and flies
    /// forward between its minimal, cruise and afterburner speeds; below sea level it crashes.
    /// </summary>
    private void Fly(float dt)
    {
        if (_ship == null)
        {
            return;
        }
        _forwardSpeed = Mathf.MoveTowards(_forwardSpeed, Mathf.Clamp01(_controlMoveForward), dt * 0.5f);
        _forsageSpeed = Mathf.MoveTowards(_forsageSpeed, _controlMoveForsage > 0 ? 1f : 0f, dt * 0.5f);
        _speed = Mathf.Lerp(_ship.prop_forwardMin, _ship.prop_forwardMax, _forwardSpeed) + (_ship.prop_forsageMax - _ship.prop_forwardMax) * _forsageSpeed;

        var control = new Vector2(Mathf.Clamp(_controlOrientX, -1f, 1f), Mathf.Clamp(_controlOrientY, -1f, 1f));
        _orient = Vector2.MoveTowards(_orient, control, dt * 4f);
        _yaw += _orient.x * _ship.prop_orientSMax * dt;
        _pitch = Mathf.Clamp(_pitch + _orient.y * _ship.prop_orientSMax * dt, -80f, 80f);
        _bank = Mathf.MoveTowards(_bank, -_orient.x * _ship.prop_angleZMax, _ship.prop_angleZSmooth * dt);
        UpdateRoll(dt);

        transform.rotation = Quaternion.Euler(_pitch, _yaw, 0f);
        Aero.transform.localRotation = Quaternion.Euler(0f, 0f, _bank + _roll);
        transform.position += transform.forward * _speed * dt;

        if (transform.position.y < 0f)
        {
            transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
            _pitch = Mathf.Min(_pitch, 0f);
            Crash();
        }
    }

    private void Crash()
    {
        if (_fireable != null && !_fireable.Invincible)
        {
            _fireable.health = 0f;
            Vehicle_Die();
        }
    }

    /// <summary>The right stick aims the guns: the AimingControl beside the InputHandler turns the first gun and its fire point.</summary>
    private void SetupAiming()
    {
        var aiming = FindObjectOfType<AimingControl>();
        var gun = Weapon(PrimaryWeapons, 1);
        if (aiming != null && gun != null)
        {
            aiming._azimuthNode = gun.transform;
            aiming._elevationNode = gun.FirePoints.Length > 0 ? gun.FirePoints[0] : gun.transform;
            aiming.Reset();
        }
    }

    /// <summary>
    /// The local player's HUD warnings: too low (shown height at most 60), and outside the level's SceneSizes around its
    /// centre with the seconds left, after which the plane is lost as in a crash.
    /// </summary>
    private void UpdateWarnings(float dt)
    {
        if (!_isGlobalPlayer || AircraftHud == null)
        {
            return;
        }
        AircraftHud.AltitudeWarning = Mathf.RoundToInt(vehHeight * 1.5f) <= 60;
        _scene = _scene != null ? _scene : FindObjectOfType<SceneBehaviour>();
        var size = _scene != null ? _scene.GetSceneSizes() : Vector3.zero;
        bool outside = _scene != null && (Mathf.Abs(transform.position.x) > size.x || Mathf.Abs(transform.position.z) > size.z);
        _outOfMapLeft = outside ? _outOfMapLeft - dt : _outOfMapTime;
        if (AircraftHud.OutOfMapWarning != outside)
        {
            AircraftHud.OutOfMapWarning = outside;
        }
        if (outside)
        {
            AircraftHud.UpdateOutOfMapWarning(Mathf.Max(0f, _outOfMapLeft));
        }
        if (_outOfMapLeft <= 0f)
        {
            Crash();
        }
    }

    private void UpdateRoll(float dt)
    {
        if (_controlRollStates == 1)
        {
            // One full turn a second, sliding sideways.
            _roll += 360f * dt;
            transform.position += transform.right * _ship.prop_rlStrailMax * dt;
            if (_roll >= 360f)
            {
                _roll = 0f;
                _controlRollStates = 0;
            }
        }
        else if (_controlRollStates == 2)
        {
            float step = _ship.GetFastback() ? 120f * dt : 0f;
            _yaw += step;
            _roll += step;
            if (step == 0f || _roll >= 180f)
            {
                _roll = 0f;
                _controlRollStates = 0;
            }
        }
    }

    private void UpdateMetrics()
    {
        int height = Mathf.RoundToInt(GetVehicleHeight());
        if (height != vehHeight)
        {
            vehHeight = height;
            onHeightChanged?.Invoke(height);
        }
        int speed = _ship != null && _ship.prop_forsageMax > 0f ? Mathf.RoundToInt(_speed / _ship.prop_forsageMax * _ship._shipMetricsSpeedMax) : 0;
        if (speed != speedInMetrics)
        {
            speedInMetrics = speed;
            onMetricsSpeedChanged?.Invoke(speed);
        }
        if (_isGlobalPlayer && _voiceComputer != null)
        {
            if (height < 30 && !_pullUpSaid)
            {
                _voiceComputer.AddVoice(_voiceComputer.GetVoice(AircraftVoiceComputer.VOICE_PULL_UP));
            }
            _pullUpSaid = height < 40 && (_pullUpSaid || height < 30);
        }
    }

    /// <summary>Height above sea level.</summary>
    public float GetVehicleHeight()
    {
        return transform.position.y;
    }

    public Vector3 GetRealVelocity()
    {
        return _realVelocity;
    }

    #region targets
    /// <summary>Takes the targets that an AI found.</summary>
    public void CopyTargetList(List<VehicelTargetibles> targets)
    {
        VehicleTargets = new List<VehicelTargetibles>(targets);
    }

    private void UpdateTargets(float dt)
    {
        if (_isGlobalPlayer)
        {
            _searchTimer -= dt;
            if (_searchTimer <= 0f)
            {
                _searchTimer = 0.25f;
                SearchTargets();
            }
        }
        VehicleTargets.RemoveAll(t => t == null || t.target == null || (t.target.vehicle != null && t.target.vehicle.Vehicle_GetDeathStatus()));
        foreach (var target in VehicleTargets)
        {
            target.Update();
        }
        if (ProximalToSightTarget != null && ProximalToSightTarget.target == null)
        {
            ProximalToSightTarget = null;
        }
        var locked = VehicleTargets.Where(t => t.Locked).ToList();
        _vehicleTargetSec = locked.Select(t => t.target.gameObject).ToArray();
        if (!_isNetPlayer)
        {
            // The target in the sight: bullets fired without one of their own fly at it.
            _vehicleTarget = ProximalToSightTarget != null ? ProximalToSightTarget.target.gameObject : null;
        }
        SpecFrontal.position = locked.Count > 0 ? locked[0].target.transform.position : transform.position + transform.forward * Vehicle_GetSecondaryFireRange(1);
        if (_isGlobalPlayer && AircraftHud != null)
        {
            AircraftHud.EnableSpecCrosshair(locked.Count > 0);
        }
    }

    /// <summary>
    /// The local player's targets: enemies ahead, within the lock cone and the missiles' range; the one nearest the
    /// sight and within gun range is the proximal one. Targets kept in the cone keep their lock progress.
    /// </summary>
    private void SearchTargets()
    {
        if (GameMode.instance == null)
        {
            return;
        }
        float gunRange = Vehicle_GetPrimaryFireRange(1);
        float range = Mathf.Max(gunRange, Vehicle_GetSecondaryFireRange(1));
        var found = new List<VehicelTargetibles>();
        VehicelTargetibles sight = null;
        float sightAngle = _sightAngle;
        foreach (var target in GameMode.instance.Targets.ToList())
        {
            if (target == null || target.gameObject == gameObject || !IsEnemy(target))
            {
                continue;
            }
            Vector3 toTarget = target.transform.position - transform.position;
            float angle = Vector3.Angle(transform.forward, toTarget);
            if (toTarget.magnitude > range || angle > _lockAngle)
            {
                continue;
            }
            var entry = VehicleTargets.FirstOrDefault(t => t.target == target) ?? new VehicelTargetibles(this, target, _lockSpeed);
            found.Add(entry);
            if (angle <= sightAngle && toTarget.magnitude <= gunRange)
            {
                sight = entry;
                sightAngle = angle;
            }
        }
        VehicleTargets = found;
        ProximalToSightTarget = sight;
    }

    /// <summary>Living vehicles of another team, and anything targetable that has no pilot and is no navigation point.</summary>
    private bool IsEnemy(Targetable target)
    {
        if ((target.vehicle != null && target.vehicle.Vehicle_GetDeathStatus()) || target.GetComponent<NavigationPoint>() != null)
        {
            return false;
        }
        var pilot = target.GetComponent<Player>();
        return pilot == null || Pilot == null || pilot.Plyer_GetTeam() != Pilot.Plyer_GetTeam();
    }

    public VehicelTargetibles GetProximalToSightTarget()
    {
        return ProximalToSightTarget;
    }

    public bool AnyTargetLocked()
    {
        return VehicleTargets.Any(t => t.Locked);
    }

    public void OnTargetLock()
    {
        if (_isGlobalPlayer && AircraftHud != null)
        {
            AircraftHud.EnableSpecCrosshair(true);
        }
    }

    /// <summary>The lock progress of the best target, 1 when the missiles can go.</summary>
    public float GetSpecialWeaponReadyProcent()
    {
        return VehicleTargets.Count == 0 ? 0f : VehicleTargets.Max(t => t.GetLockProcentSmoothed());
    }
    #endregion

    #region weapons
    private static IEnumerable<VehWeapon> Weapons(GameObject[] weapons)
    {
        return weapons.Where(w => w != null).Select(w => w.GetComponent<VehWeapon>()).Where(w => w != null);
    }

    /// <summary>The weapon of a slot numbered from 1 (the last one for a larger number); null without weapons.</summary>
    private static VehWeapon Weapon(GameObject[] weapons, int slot)
    {
        var list = Weapons(weapons).ToList();
        return list.Count == 0 ? null : list[Mathf.Clamp(slot - 1, 0, list.Count - 1)];
    }

    /// <summary>Guns fire while the primary control is held (at the target in the sight); missiles go at locked targets only.</summary>
    private void UpdateWeapons()
    {
        bool canFire = _enableWeapons && _enableControl && !_landingProcess;
        foreach (var weapon in Weapons(PrimaryWeapons))
        {
            weapon.Weapon_Fire(canFire && _controlFirePrimary, null, null);
        }
        var locked = VehicleTargets.Where(t => t.Locked).OrderBy(t => t.target.gameObject == _vehicleTarget ? 0 : 1).ToList();
        bool fireSecondary = canFire && _controlFireSecodary && locked.Count > 0;
        foreach (var weapon in Weapons(SecondaryWeapons))
        {
            weapon.Weapon_Fire(fireSecondary, locked, null);
        }
        if (_isGlobalPlayer)
        {
            // The missile button fires once.
            _controlFireSecodary = false;
        }
    }

    public float Vehicle_GetPrimaryFireRange(int slot)
    {
        var weapon = Weapon(PrimaryWeapons, slot);
        return weapon != null ? weapon.GetFireRange() : 0f;
    }

    public float Vehicle_GetSecondaryFireRange(int slot)
    {
        var weapon = Weapon(SecondaryWeapons, slot);
        return weapon != null ? weapon.GetFireRange() : 0f;
    }

    public float Vehicle_GetPrimaryOverheat(int slot)
    {
        var weapon = Weapon(PrimaryWeapons, slot);
        return weapon != null ? weapon.Overheat : 0f;
    }

    public bool Vehicle_GetPrimaryOverheatState(int slot)
    {
        var weapon = Weapon(PrimaryWeapons, slot);
        return weapon != null && weapon.Overheated;
    }

    public int Vehicle_GetSecondaryAmmo(int slot)
    {
        var weapon = Weapon(SecondaryWeapons, slot);
        return weapon != null ? weapon.Ammo : 0;
    }

    public float Vehicle_GetSecondaryReloading(int slot)
    {
        var weapon = Weapon(SecondaryWeapons, slot);
        return weapon != null ? weapon.GetReloadProcent() : 0f;
    }

    /// <summary>Missiles and ability weapons that left the plane: its pylons show them gone.</summary>
    public void OnSpecialAbilityFire(int count)
    {
        if (_ship != null)
        {
            _ship.OnSpecialWeaponFired(count);
        }
        if (_isGlobalPlayer && GameMode.instance != null)
        {
            GameMode.instance.OnPlayerLaunchMissile();
        }
    }
    #endregion

    #region abilities
    /// <summary>The ability control drops a heat trap while the plane has one left, else starts the ship's ability.</summary>
    private void UpdateAbility(float dt)
    {
        _trapCooldown -= dt;
        _abilityCooldown -= dt;
        if (!_controlAbilityUse)
        {
            return;
        }
        if (heatTrap != null && _heatTrapCnt > 0)
        {
            if (_trapCooldown <= 0f)
            {
                heatTrap.UseTrap();
                _heatTrapCnt--;
                _trapCooldown = heatTrap.cooldown;
            }
        }
        else
        {
            UseShipAbility();
        }
        if (_ai == null)
        {
            _controlAbilityUse = false;
        }
    }

    private void UseShipAbility()
    {
        var prefab = _ship != null ? _ship.GetShipAbility() : null;
        if (prefab == null || prefab.GetComponent<BB_Ability_Base>() == null || _abilityUses <= 0 || _abilityCooldown > 0f)
        {
            return;
        }
        var ability = Instantiate(prefab, transform.position, transform.rotation).GetComponent<BB_Ability_Base>();
        ability.transform.SetParent(transform);
        ability._abVehicle = this;
        _abilityUses--;
        _abilityCooldown = _ship._shipAbilityDelayMax;
    }

    /// <summary>The share of the heat trap's cooldown that has passed.</summary>
    public float Vehicle_HeatTrapProcent()
    {
        return heatTrap == null || heatTrap.cooldown <= 0f ? 1f : 1f - Mathf.Clamp01(_trapCooldown / heatTrap.cooldown);
    }

    public void Vehicle_SetCantHit(bool state)
    {
        if (_fireable != null)
        {
            _fireable.SetCantHit(state);
        }
    }
    #endregion

    #region damage and death
    public bool IsAIPlayer()
    {
        return _ai != null;
    }

    /// <summary>
    /// Damages another object: a networked vehicle through an RPC that its owner applies, anything else through its
    /// FireableObjects at once. A plane that damages itself (a hit with no attacker) names no attacker.
    /// </summary>
    public void NetworkDamageHim(GameObject target, float damage, string weaponName, Vector3 hitPoint)
    {
        var view = target.GetPhotonView();
        if (view != null && target.GetComponent<VehShip>() != null)
        {
            view.RPC("NetworkDamage", PhotonTargets.All, damage, weaponName, photonView != null && target != gameObject ? photonView.viewID : 0);
            return;
        }
        var fireable = SafeGetComponent.GetComponentSafe<FireableObjects>(target);
        if (fireable != null)
        {
            fireable.AddDamage(target, new FireableObjects.DamageOptions { dmg = damage, weaponName = weaponName });
        }
    }

    [PunRPC]
    private void NetworkDamage(float damage, string weaponName, int attackerViewId)
    {
        var attackerView = PhotonView.Find(attackerViewId);
        _killer = attackerView != null ? attackerView.GetComponent<VehShip>() : null;
        if (!photonView.isMine || ApplyDamage(damage, weaponName) == false || IsAIPlayer())
        {
            return;
        }
        if (attackerView != null)
        {
            attackerView.RPC("NetworkKill", PhotonTargets.All, weaponName);
        }
    }

    [PunRPC]
    private void NetworkKill(string weaponName, PhotonMessageInfo info)
    {
        if (photonView.isMine)
        {
            CountKill(info.sender != null ? info.sender.NickName : "");
        }
    }

    /// <summary>Damage from an AI's shot, applied here.</summary>
    public void ApplyDamageOffline(float damage, string weaponName)
    {
        // The shot names no shooter: it is the AI whose guns or missiles are on this plane.
        _killer = FindObjectsOfType<VehShip>().FirstOrDefault(v => v != this && (v._vehicleTarget == gameObject || v._vehicleTargetSec.Contains(gameObject)));
        ApplyDamage(damage, weaponName);
    }

    private bool ApplyDamage(float damage, string weaponName)
    {
        return _fireable != null && _fireable.AddDamage(gameObject, new FireableObjects.DamageOptions { dmg = damage, weaponName = weaponName });
    }

    /// <summary>The FireableObjects' hit message: the damage model follows, and the pilot hears a caution once low.</summary>
    private void Damage()
    {
        OnRegen();
        if (_voiceComputer != null && !_cautionSaid && _fireable.GetHealthProc() < 0.3f)
        {
            _cautionSaid = true;
            _voiceComputer.AddVoice(_voiceComputer.GetVoice(AircraftVoiceComputer.VOICE_CAUTION));
        }
    }

    /// <summary>Health changed: the damage model shows what is lost.</summary>
    public void OnRegen()
    {
        if (_ship != null && _fireable != null)
        {
            _ship.UseDistructionModel_SetDamage(1f - Mathf.Clamp01(_fireable.GetHealthProc()));
        }
    }

    public void HitHighlight(GameObject target, float damage)
    {
        if (_isGlobalPlayer && AircraftHud != null)
        {
            AircraftHud.OnHitTarget();
        }
    }

    /// <summary>An AI that this player killed pays through its KillReward.</summary>
    public void OfflineKill(KillReward reward, string weaponName, GameObject sender, string distance)
    {
        Debug.Log("Kill: " + reward._rewardName + " (" + sender.name + ") by " + weaponName + " at " + distance);
        CountKill(sender.name.Replace("(Clone)", ""));
        if (RewardTracker.instance != null)
        {
            RewardTracker.instance.AddRewardFromSL_ByID(reward._rewardName);
        }
        if (GameMode.instance != null)
        {
            GameMode.instance.OnKIllObject();
        }
    }

    /// <summary>A kill: the local player's also counts for the analytics and shows the kill effect with the victim's name.</summary>
    private void CountKill(string victim)
    {
        KillsCount++;
        if (_isGlobalPlayer)
        {
            AnalyticsHelpers.Kills++;
        }
        if (_isGlobalPlayer && AircraftHud != null)
        {
            AircraftHud._killEffect.gameObject.SetActive(true);
            AircraftHud._killEffect.StartEffect(victim);
        }
        if (_voiceComputer != null)
        {
            _voiceComputer.AddVoice(_voiceComputer.GetVoice(AircraftVoiceComputer.VOICE_ENEMYDEAD));
        }
        if (_isGlobalPlayer && GameMode.instance != null)
        {
            GameMode.instance.OnPlayerDestroyTarget();
        }
    }

    /// <summary>Whether the guns are held (sent to the other clients).</summary>
    public bool IsFiring()
    {
        return _controlFirePrimary;
    }

    public bool Vehicle_Death
    {
        get { return _isDead; }
    }

    public bool Vehicle_GetDeathStatus()
    {
        return _isDead;
    }

    /// <summary>Stops the plane and its weapons; the local player comes back after the respawn delay, or in survival leaves the battle.</summary>
    public void Vehicle_Die()
    {
        if (_isDead)
        {
            return;
        }
        _isDead = true;
        if (_isGlobalPlayer)
        {
            AnalyticsHelpers.Deaths++;
        }
        _controlFirePrimary = _controlFireSecodary = _controlAbilityUse = false;
        foreach (var weapon in Weapons(PrimaryWeapons).Concat(Weapons(SecondaryWeapons)))
        {
            weapon.Weapon_Fire(false, null, null);
        }
        VehicleTargets.Clear();
        ProximalToSightTarget = null;
        _vehicleTarget = null;
        if (_ship != null)
        {
            _ship.UseDistructionModel_SetDamage(1f, true);
        }
        if (_targetable != null)
        {
            _targetable.enabled = false;
        }
        OnDeath?.Invoke(this);
        if (_isGlobalPlayer && HudSystem != null && _killer != null)
        {
            HudSystem.ShowKillCamera(true, _killer.photonView);
        }
        var leave = _isGlobalPlayer && (Utilities.GetRounType() == RoundType.BB_SURVIVAL || Utilities.GetRounType() == RoundType.HQ_RAID)
            ? FindObjectOfType<LeaveBattleBehaviour>() : null;
        if (leave != null)
        {
            // Survival and the raid give one life: the player's death ends the round.
            leave.LeaveGame();
        }
        else if (_isGlobalPlayer)
        {
            StartCoroutine(RespawnAfterDelay());
        }
    }

    private IEnumerator RespawnAfterDelay()
    {
        yield return new WaitForSeconds(_respawnDelay);
        Respawn();
    }

    private void Respawn()
    {
        var point = GameMode.instance != null ? GameMode.instance.GetRepawnPoint() : null;
        transform.SetParent(null, true);
        if (point != null)
        {
            transform.position = point.position;
            transform.rotation = point.rotation;
        }
        ResetFlight();
        _isDead = false;
        _killer = null;
        if (HudSystem != null)
        {
            HudSystem.ShowKillCamera(false, null);
        }
        _landingProcess = false;
        _cautionSaid = false;
        if (_fireable != null)
        {
            _fireable.SetMaxHealth();
        }
        foreach (var weapon in Weapons(PrimaryWeapons).Concat(Weapons(SecondaryWeapons)))
        {
            weapon.Refill();
        }
        _heatTrapCnt = heatTrap != null ? heatTrap.maxAmmo : 0;
        if (_ship != null)
        {
            _abilityUses = _ship._shipAbilityUseCnt;
            _ship.UseDistructionModel_SetDamage(0f);
            _ship.OnVehicleRespawn();
        }
        if (_targetable != null)
        {
            _targetable.enabled = true;
        }
        OnRespawn?.Invoke(this);
    }
    #endregion

    #region landing
    public bool GetLandingProcess()
    {
        return _landingProcess;
    }

    /// <summary>Near a mothership the landing button shows, or the hint to leave the afterburner; pressing it lands.</summary>
    private void UpdateLandingDetection(float dt)
    {
        _landingSearchTimer -= dt;
        if (_landingSearchTimer <= 0f)
        {
            _landingSearchTimer = 0.5f;
            _mothership = FindObjectsOfType<Mothership>().FirstOrDefault(m => Vector3.Distance(m._landingPoint.position, transform.position) <= m._landingRadius);
        }
        bool near = _mothership != null && !_landingProcess && !_isDead && !_landingBlock && !_landingTimeBlock;
        _landingDetected = near && _forsageSpeed < 0.5f;
        LandingInForsageDetected = near && _forsageSpeed >= 0.5f;
        if (_landingPresed)
        {
            _landingPresed = false;
            _landingProcess = _landingDetected;
            _deck = _landingProcess ? _mothership._landingPoint : _deck;
        }
    }

    /// <summary>Glides onto the deck point and stays on the mothership; parked there, pulling the stick takes off.</summary>
    private void UpdateLanding(float dt)
    {
        var deck = _deck;
        if (transform.parent == deck && _isGlobalPlayer && _controlOrientY < -0.3f)
        {
            TakeOff();
            return;
        }
        _forwardSpeed = Mathf.MoveTowards(_forwardSpeed, 0f, dt * 0.5f);
        transform.position = Vector3.MoveTowards(transform.position, deck.position, Mathf.Max(_speed, 5f) * dt);
        transform.rotation = Quaternion.RotateTowards(transform.rotation, deck.rotation, 90f * dt);
        if (transform.position == deck.position && transform.parent != deck)
        {
            transform.SetParent(deck, true);
            _speed = 0f;
        }
    }

    /// <summary>Leaves the deck; landing stays blocked until the mission lifts the time block.</summary>
    private void TakeOff()
    {
        transform.SetParent(null, true);
        _landingProcess = false;
        _landingTimeBlock = true;
        ResetFlight();
    }

    /// <summary>Puts the plane at once on a mothership's deck point, parked; blockLanding keeps it from landing until UnlockLandingBlock.</summary>
    public void FastLandingToMothership(Mothership mothership, Transform point, bool blockLanding)
    {
        _mothership = mothership;
        _deck = point;
        _landingBlock = blockLanding;
        _landingProcess = true;
        _speed = 0f;
        _forwardSpeed = 0f;
        transform.SetParent(point, false);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    /// <summary>Parked on the deck, not only gliding onto it.</summary>
    public bool GetLandingComplete()
    {
        return _landingProcess && _deck != null && transform.parent == _deck;
    }

    public void SetLandingTimeBlock(bool block)
    {
        _landingTimeBlock = block;
    }

    public void UnlockLandingBlock()
    {
        _landingBlock = false;
    }
    #endregion
}
