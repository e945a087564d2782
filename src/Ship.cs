/*
 * Describes one ship model: its tuning properties, attachment points, effects, and optional
 * sub-controllers for the main gun, special weapon and chassis, which Start links back to this
 * ship. LoadSettings replaces health and speed values from the definitions table for the ship id
 * and level, scaled by the equipped camouflage's armor and speed bonuses. While the object is
 * enabled, it reruns after each finished upgrade. Once a VehShip is set through SetVehicle,
 * FixedUpdate drives the engine tilt and the animator parameters from its speeds and control
 * orientation.
 */
using System.Collections.Generic;
using UnityEngine;
using Vehicles;
using ModernWarplanes.Definitions;
using ModernWarplanes.Upgrades;
using CodeStage.AntiCheat.ObscuredTypes;

public class Ship : MonoBehaviour
{
    [System.NonSerialized]
    public VehShip Vehicle;

    [Header("Main Gun place overrider Group (Link if needed)")]
    public ShipMainGun MainGun;

    [Header("Special Weapon Controller (Link if needed)")]
    public ShipSpecialWeapon SpecialWeapon;

    [Header("Chassing Group (Link if needed)")]
    public ShipChassing Chassing;

    public List<ShipPilos> PilonsPoints;

    [Header("Ship Generation")]
    public int Generation = 1;

    [Header("Ship Properties")]
    public float prop_firepower = 0.5f;
    public float prop_forwardMax = 20.0f;
    public float prop_forsageMax = 40.0f;

    public float prop_forwardMin = 1.0f;
    public float prop_forwardMed = 1.0f;

    public float prop_angleZMax = 20.0f;
    public float prop_angleZSmooth = 30.0f;

    public float prop_orientSMax = 20.0f;

    public float prop_rlStrailMax = 5.0f;
    public float prop_rlStrailSmooth = 30.0f;

    public float prop_hpMax = 350.0f;
    public float prop_hpRegen = 0;

    public bool prop_UseFastback = false;

    [Header("Text")]
    public string _shipDisplayName;

    [Header("Nation")]
    public NationType _shipNation;

    /// <summary>
    /// Resolved in Start from the scene's BB_NationBehaviour, and stays null when none exists.
    /// </summary>
    private Nation _nation;

    [Header("Ship icon")]
    public Sprite _shipIcon;

    public GameObject ShipRoot;
    public GameObject RotableEngines;

    public GameObject AnimationRoot;

    public GameObject Chunk;
    public GameObject PushSfx;

    public Distruction_Aircraft DistructionModel;

    public Transform[] PushPoint;
    public Transform[] Trais;

    [Header("Metrics")]
    public float _shipMetricsSpeedMax = 2410;

    public GameObject _shipAbility;
    public AudioClip[] _SpecSwitchSound;
    public int _shipAbilityUseCnt;
    public float _shipAbilityDelayClose;
    public float _shipAbilityDelayMax;

    [SerializeField]
    private int _radarSensitivity = 1000;
    public int radarSensitivity { get { return _radarSensitivity; } }

    public ObscuredBool Allowed = true;

    /// <summary>
    /// Raised at the end of a successful LoadSettings with the ship class and id.
    /// </summary>
    public System.Action<ItemClass, string> onParameteresChanged;

    public Transform BodyMesh
    {
        get
        {
            // Looks up a child named Body under ShipRoot and returns null if there is none.
            return ShipRoot.transform.Find("Body");
        }
    }

    /// <summary>
    /// Set by LoadSettings, from the inventory or from the caller's level, and 1 when the player
    /// has no inventory entry for this ship.
    /// </summary>
    public int level { get; private set; }

    private BB_Item _item;
    private Animator shipAnimControl;

    void Awake()
    {
        _item = SafeGetComponent.GetComponentSafe<BB_Item>(gameObject);
    }

    /// <summary>
    /// LoadNation runs first. The chassis, main gun and special weapon are then linked to this
    /// ship, each only if it is assigned.
    /// </summary>
    void Start()
    {
        LoadNation();
        InitialAnimControl();
        InitializeChassing();
        InitializeMainGun();
        InitializeSpecialWeapon();
    }

    private void OnEnable()
    {
        // Pairs with OnDisable, so each enable adds exactly one handler and upgrade refreshes
        // happen only while the ship is active.
        UpgradesController.instance.onUpgradeFinished += LoadSettings;
    }

    private void OnDisable()
    {
        UpgradesController.instance.onUpgradeFinished -= LoadSettings;
    }

    public void LoadSettings()
    {
        // A ship bound to a vehicle that is not the global player skips this, because the
        // inventory read below is the player's own loadout. A ship with no vehicle yet still
        // loads.
        if(Vehicle != null && !Vehicle._isGlobalPlayer)
        {
            return;
        }

        if(_item == null)
        {
            DevLog.LogError("Cant load settings, _item is null");

            return;
        }

        InventoryItem playerItem = BB_LodoutData.instance.inventory.GetPlayerItem(_item.itemId);
        level = playerItem != null ? playerItem.level : 1;

        BB_Item materialItem = null;

        if(BB_LodoutData.instance.shipMaterial != null)
        {
            materialItem = SafeGetComponent.GetComponentSafe<BB_Item>(BB_LodoutData.instance.shipMaterial);
        }

        // Defaults to level 1 when no material is equipped or the player has no entry for it, so
        // the lookup below still has a level.
        int materialLevel = 1;

        if(materialItem == null)
        {
            DevLog.LogWarning("materialItem is null");
        }
        else
        {
            InventoryItem materialInventoryItem = BB_LodoutData.instance.inventory.GetPlayerItem(materialItem.itemId);
            materialLevel = materialInventoryItem != null ? materialInventoryItem.level : 1;
        }

        string materialId = materialItem != null ? materialItem.itemId : null;

        LoadSettings(_item.itemId, level, materialId, materialLevel);
    }

    public void LoadSettings(string shipId, int shipLevel, string materialId, int materialLevel)
    {
        level = shipLevel;

        // Needs an exact match on both id and level. On a miss, all properties keep their previous
        // values and no change event fires.
        PlaneInfo targetInfo = DefinitionsContainer.instance.data.planesData.Find(x => x.id == shipId && x.level == shipLevel);

        if(targetInfo == null)
        {
            DevLog.LogError("Cant load settings because plane info is null, id: " + shipId + " level: " + shipLevel);

            return;
        }

        float armorMult = 1f;
        float speedMult = 1f;

        CamouflageInfo targetMaterial = null;

        if(!string.IsNullOrEmpty(materialId) && DefinitionsContainer.instance != null &&
            DefinitionsContainer.instance.data != null && DefinitionsContainer.instance.data.camouflageData != null)
        {
            targetMaterial = DefinitionsContainer.instance.data.camouflageData.Find(x => x.id == materialId && x.level == materialLevel);
        }

        // Without a matching camouflage both multipliers stay 1, so the base stats apply
        // unchanged.
        if(targetMaterial == null)
        {
            DevLog.LogWarning("Cant load settings because materialInfo is null, id: " + materialId + " level: " + materialLevel);
        }
        else
        {
            // Bonuses are percentages: armor 15 gives (100 + 15) / 100 = 1.15, so a base hp of 400
            // becomes 460.
            armorMult = (100f + targetMaterial.armor) / 100;
            speedMult = (100f + targetMaterial.speed) / 100;
        }

        prop_hpMax = Mathf.RoundToInt(targetInfo.hp * armorMult);
        // Both top speeds take the same multiplier: a speed bonus of 10 turns a base speed of 20
        // into 22. The metrics speed is also rounded to a whole number.
        prop_forwardMax = targetInfo.speed * speedMult;
        prop_forsageMax = targetInfo.forsageSpeed * speedMult;

        _shipMetricsSpeedMax = Mathf.RoundToInt(targetInfo.metricsSpeedMax * speedMult);

        if(onParameteresChanged != null)
        {
            onParameteresChanged(ItemClass.SHIP, shipId);
        }
    }

    private void LoadNation()
    {
        BB_NationBehaviour nationBehaviour = FindObjectOfType<BB_NationBehaviour>();

        if (null != nationBehaviour)
        {
            _nation = nationBehaviour.GetNation(_shipNation);
        }
    }

    public Nation GetShipNation()
    {
        return _nation;
    }

    public void OnShipWeaponPrimaryChanged()
    {
        if(MainGun != null)
        {
            MainGun.SetupBehaviour();
        }
    }

    public void OnShipWeaponSecondaryChanged()
    {

    }

    /// <summary>
    /// count defaults to 1 and is forwarded to the special weapon, if one is assigned.
    /// </summary>
    public void OnSpecialWeaponFired(int count = 1)
    {
        if (SpecialWeapon != null)
        {
            SpecialWeapon.OnSpecialWeaponFire(count);
        }
    }

    public void OnVehicleRespawn()
    {
        if (SpecialWeapon != null)
        {
            SpecialWeapon.OnRespawn();
        }
    }

    void FixedUpdate()
    {
        if (Vehicle == null)
        {
            return;
        }

        if (RotableEngines != null)
        {
            // Tilts the engines about X by -90 * (1 - forsage speed) degrees: forsage 0 gives -90
            // and forsage 1 gives 0.
            RotableEngines.transform.localRotation = Quaternion.Euler((-1) * (90 * (1.0f - Vehicle._forsageSpeed)), 0, 0);
        }

        UpdateAnimations();
    }

    public void Free()
    {
        Destroy(transform.gameObject);
    }

    public void SetVehicle(VehShip v)
    {
        Vehicle = v;
    }

    public GameObject GetShipRoot()
    {
        return ShipRoot;
    }

    public bool GetFastback()
    {
        return prop_UseFastback;
    }

    public void UsePushPoint()
    {
        if (PushSfx != null)
        {
            for (int i = 0; i < PushPoint.Length; i++)
            {
                // Spawns one effect per push point and parents it to the ship so it moves with the
                // hull.
                GameObject obj = Instantiate(PushSfx, PushPoint[i].transform.position, PushPoint[i].transform.rotation);

                obj.transform.parent = this.transform;
            }
        }
    }

    public void DisableTrails()
    {
        // Destroys the trail objects outright, and this class never recreates them.
        if (Trais.Length > 0)
        {
            for (int i = 0; i < Trais.Length; i++)
            {
                Destroy(Trais[i].gameObject);
            }
        }
    }

    public void DisablePushPoint()
    {
        if (PushPoint.Length > 0)
        {
            for (int i = 0; i < PushPoint.Length; i++)
            {
                if (PushPoint[i] != null)
                {
                    Destroy(PushPoint[i].gameObject);
                }
            }
        }
    }

    public void UseDistructionModel_SetDamage(float dmg, bool explode = false)
    {
        if (DistructionModel != null)
        {
            DistructionModel.SetDistruction(dmg, explode);
        }
    }

    void InitialAnimControl()
    {
        // The Animator is taken from AnimationRoot, but only when ShipRoot also carries one.
        // Otherwise the animation updates and weapon toggles are skipped.
        if (SafeGetComponent.GetComponentSafe<Animator>(ShipRoot) != null && AnimationRoot != null)
        {
            shipAnimControl = SafeGetComponent.GetComponentSafe<Animator>(AnimationRoot);
        }
    }

    void UpdateAnimations()
    {
        if (shipAnimControl != null)
        {
            // Maps the speeds to the Speed parameter: forward 1 with forsage 0 gives 0, forward
            // 0.5 gives -1, and forward 1 plus forsage 1 gives 2, the upper clamp.
            float spdSpeed = Mathf.Clamp((-1.0f + Vehicle._forwardSpeed + Vehicle._forsageSpeed) * 2.0f, -1.0f, 2.0f);

            shipAnimControl.SetFloat("Speed", spdSpeed);
            shipAnimControl.SetFloat("OrientY", Vehicle._controlOrientY);
            shipAnimControl.SetFloat("OrientX", Vehicle._controlOrientX);
        }
    }

    public void ActivateSpecialWeapon(bool status)
    {
        if (shipAnimControl != null)
        {
            shipAnimControl.SetBool("WpnEnable", status);
            // Resets the animator object's scale to one each time the weapon state is set.
            shipAnimControl.transform.localScale = Vector3.one;
        }
        else
        {
            // The missing-animator error is logged only while VehShip.isCheckingAnimation is set.
            if(VehShip.isCheckingAnimation)
            {
                Debug.LogError("No anim control!");
            }
        }
    }

    public void PresentAnimations()
    {
        // Requires the animator found by InitialAnimControl to exist.
        shipAnimControl.SetBool("WpnEnable", true);
    }

    public GameObject GetShipAbility()
    {
        return _shipAbility;
    }

    void InitializeMainGun()
    {
        if(MainGun == null)
        {
            return;
        }

        // Initialize links the gun to this ship before SetupBehaviour, which
        // OnShipWeaponPrimaryChanged calls again when the primary weapon changes.
        MainGun.Initialize(this);
        MainGun.SetupBehaviour();
    }

    void InitializeSpecialWeapon()
    {
        if (SpecialWeapon != null)
        {
            SpecialWeapon.Initialize(this);
        }
    }

    void InitializeChassing()
    {
        if(Chassing != null)
        {
            Chassing.Initialize(this);
        }
    }

    public void LandingGear(bool state = true)
    {
        if(Chassing != null)
        {
            // Without a chassis, setting the gear is ignored and GetLandingGearStatus reports
            // false.
            Chassing.Chassing = state;
        }
    }

    public bool GetLandingGearStatus()
    {
        if(Chassing == null)
        {
            return false;
        }

        return Chassing.Chassing;
    }

    public BB_Item GetBbItem()
    {
        return _item;
    }
}
