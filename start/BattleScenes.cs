// The battle's part of the scene table: the prefabs that a battle instantiates and the root objects of the training level.
using System;
using System.Collections.Generic;
using System.Reflection;
using ModernWarplanes.ObjectPool;
using ModernWarplanes.Upgrades;
using TouchControlSample;
using UnityEngine;
using UnityEngine.UI;
using Vehicles;

public static partial class Scenes
{
    /// <summary>Registers the battle's prefabs.</summary>
    private static void RegisterBattle()
    {
        Engine.RegisterPrefab("F16", () => PlaneModelPrefab("F16"));
        Engine.RegisterPrefab("Su27", () => PlaneModelPrefab("Su27"));
        Engine.RegisterPrefab("M61", () => WeaponPrefab("M61", "Bullet", new Vector3(0f, 0f, 6f), 10f, 12f, 0.1f, 0, 0.05f));
        Engine.RegisterPrefab("AIM9", () => WeaponPrefab("AIM9", "Missile", new Vector3(0f, -1f, 2f), 60f, 80f, 2f, 4, 0f));
        Engine.RegisterPrefab("Bullet", () => BulletPrefab("Bullet", "bullet", 300f, 2f, false));
        Engine.RegisterPrefab("Missile", () => BulletPrefab("Missile", "missile", 80f, 8f, true));
        Engine.RegisterPrefab("Flares", FlaresPrefab);
        Engine.RegisterPrefab("IKLights", () => AbilityPrefab<Ability_IKLights>("IKLights", 5f, null));
        Engine.RegisterPrefab("Shockwave", () => AbilityPrefab<Ability_Shockwave>("Shockwave", 1f, null));
        Engine.RegisterPrefab("SmallRockets", () => AbilityPrefab<Ability_SmallRockets>("SmallRockets", 3f, "AIM9"));
        RegisterHud();
    }

    /// <summary>
    /// The plane that bBPhotonGame instantiates for a player: its loadout arrives as instantiation data, the rest is
    /// here: pilot (team 1), health, target body, heat trap, missile alarm, cockpit voices and the spray over water.
    /// </summary>
    private static GameObject PlayerPlanePrefab()
    {
        var plane = Add(bBPhotonGame.PlayerPrefabName, null, typeof(VehShip), typeof(Player), typeof(PhotonView),
            typeof(FireableObjects), typeof(Targetable), typeof(HeatTrap), typeof(AircraftAlertDetector), typeof(AircraftVoiceComputer));
        plane.layer = LayerMask.NameToLayer("Player");
        plane.AddComponent<bBPhotonNetworkPlayer>();
        plane.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 12f);
        var vehicle = plane.GetComponent<VehShip>();
        plane.GetComponent<Player>()._Team = 1;
        plane.GetComponent<FireableObjects>().Vehicle = vehicle;
        Engine.KeepEmpty(plane.GetComponent<HeatTrap>(), "_sfxPrefab", "_sound");
        var detector = plane.GetComponent<AircraftAlertDetector>();
        detector.Vehicle = vehicle;
        detector._alertSound = new AudioClip { name = "MissileAlarm" };
        var voices = plane.GetComponent<AircraftVoiceComputer>();
        voices.VoicesReference = new List<AircraftVoice>();
        foreach (var clip in new[] { "VoiceMissile", "VoicePullUp", "VoiceCaution", "VoiceEnemyDead" })
        {
            voices.VoicesReference.Add(new AircraftVoice { _voice = new AudioClip { name = clip, length = 1.5f } });
        }

        var tile = Add("WaterTile", plane.transform).AddComponent<AircraftTileControl>();
        tile._vehicle = vehicle;
        tile._shootrayMask = LayerMask.GetMask("Water");
        tile.WaterTile = Add("Spray", tile.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        return plane;
    }

    /// <summary>
    /// A plane model: the ship's stats and animators, its name, its ability (the Su-27's a shockwave, the MiG-29's small
    /// rockets, the others' IK lights; the F-16 also turns back), with wings that fold in the menu.
    /// </summary>
    private static GameObject PlaneModelPrefab(string name)
    {
        var model = Add(name, null, typeof(Ship));
        var ship = model.GetComponent<Ship>();
        ShipParts(ship);
        ship.ShipRoot = Add("ShipRoot", model.transform, typeof(Animator));
        ship.AnimationRoot = ship.ShipRoot;
        ship._shipDisplayName = name;
        ship.prop_UseFastback = name == "F16";
        ship._shipAbility = Resources.Load<GameObject>(name == "Su27" ? "Shockwave" : name == "Mig29" ? "SmallRockets" : "IKLights");
        ship._shipAbilityUseCnt = 2;
        ship._shipAbilityDelayMax = 10f;
        model.AddComponent<AircraftFoldingWings>().AnimController = ship.ShipRoot.GetComponent<Animator>();
        return model;
    }

    /// <summary>The model's own gun place (3 m ahead), pylons, gear and wreck (hidden once the model starts).</summary>
    private static void ShipParts(Ship ship)
    {
        OwnParts(ship, typeof(ShipMainGun), typeof(ShipSpecialWeapon), typeof(ShipChassing), typeof(Distruction_Aircraft));
        ship.MainGun.GunPlace = Add("GunPlace", ship.MainGun.transform).transform;
        ship.MainGun.GunPlace.localPosition = new Vector3(0f, 0f, 3f);
        ship.DistructionModel.Wreck = Add("Wreck", ship.DistructionModel.transform);
        Set(ship.gameObject.AddComponent<DisableOnStart>(), "_objectsToDisable", new List<GameObject> { ship.DistructionModel.Wreck });
    }

    /// <summary>A gun or launcher with one fire point.</summary>
    private static GameObject WeaponPrefab(string name, string bullet, Vector3 firePoint, float minDamage, float maxDamage,
        float reload, int ammo, float overheat)
    {
        var weapon = Add(name, null).AddComponent<VehWeapon>();
        weapon._bullet = Resources.Load<GameObject>(bullet).GetComponent<WeapBullet>();
        var point = Add("FirePoint", weapon.transform);
        point.transform.localPosition = firePoint;
        weapon.FirePoints = new[] { point.transform };
        weapon._bulletDamage = new[] { minDamage, maxDamage };
        weapon._reloadTimeMax = reload;
        weapon._ammoMax = ammo;
        weapon._overheatPerShot = overheat;
        weapon._overheatCooling = 0.2f;
        return weapon.gameObject;
    }

    /// <summary>A pooled projectile: a gun's bullet, or a missile that homes on its target.</summary>
    private static GameObject BulletPrefab(string name, string id, float speed, float timeToLive, bool guided)
    {
        var bullet = Add(name, null).AddComponent<WeapBullet>();
        Set(bullet, "_id", id);
        Set(bullet, "_timeToLive", timeToLive);
        bullet._bulletSpeed = speed;
        bullet._bulletGuidance = guided;
        bullet._bulletGuidanceSpeed = 3f;
        bullet._BulletEndEffect = Resources.Load<GameObject>(guided ? "Explosion" : "BulletHit");
        Engine.KeepEmpty(bullet, "Vehicle", "Weapon", "VehicleTransform", "target", "SpewerBullet", "_tvCamera");
        return bullet.gameObject;
    }

    /// <summary>The heat trap item: the prototype that a plane's trap copies, with its flare effect and how far it draws missiles off.</summary>
    private static GameObject FlaresPrefab()
    {
        var trap = Add("Flares", null).AddComponent<HeatTrap>();
        Set(trap, "_sfxPrefab", Add("FlaresSfx", trap.transform, typeof(ParticleSystem)));
        Set(trap, "_maxDistance", 60f);
        return trap.gameObject;
    }

    /// <summary>A ship ability for its time, with the weapon that it fires (IK lights: the plane cannot be hit for five seconds).</summary>
    private static GameObject AbilityPrefab<T>(string name, float time, string weapon) where T : BB_Ability_Base
    {
        var ability = Add(name, null).AddComponent<T>();
        ability._abTimer = time;
        ability._abWeapon = weapon != null ? Resources.Load<GameObject>(weapon) : null;
        Engine.KeepEmpty(ability, "_abVehicle", "_abWeapon", "_abWpn", "_abSfx");
        return ability.gameObject;
    }

    /// <summary>The objects that every battle level holds, beside its scene loader; the training adds its target.</summary>
    private static void TrainingBattle()
    {
        Add("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        Engine.KeepEmpty(Add("Audio", null, typeof(BB_AudioSys)).GetComponent<BB_AudioSys>(), "_soundTrackCurrent");
        Add("Lodout", null, typeof(BB_LodoutData), typeof(UpgradesController), typeof(BB_PlayerInfo));
        Add("ObjectsPools", null, typeof(ObjectsPoolsManager));

        // The player spawns at the game mode's place, 100 m over the sea, heading north.
        Add("GameMode", null, typeof(GameMode)).transform.position = new Vector3(0f, 100f, 0f);
        Add("PhotonGame", null, typeof(PhotonView), typeof(bBPhotonGame), typeof(bBChatbox)).GetComponent<bBPhotonGame>().OfflineMode = true;

        var water = Add("Water", null, typeof(BoxCollider));
        water.tag = "Water";
        water.layer = LayerMask.NameToLayer("Water");
        water.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
        water.GetComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);

        BattleControls();
        LeadersBoard();
    }

    /// <summary>
    /// An enemy plane 300 m ahead of the spawn, flying slowly away; its AI neither steers nor fires by itself, and its
    /// kill pays through its KillReward and shows the Explosion. It carries missiles for a test to launch.
    /// </summary>
    private static void TrainingTarget()
    {
        var enemy = Add("Enemy", null, typeof(VehShip), typeof(Player), typeof(FireableObjects), typeof(Targetable), typeof(KillReward));
        enemy.transform.position = new Vector3(0f, 100f, 300f);
        enemy.AddComponent<BoxCollider>().size = new Vector3(10f, 3f, 12f);
        ShipParts(Add("Model", enemy.transform, typeof(Ship)).GetComponent<Ship>());
        var vehicle = enemy.GetComponent<VehShip>();
        vehicle._controlMoveForward = 0;
        vehicle._secondaryWeaponsList = new[] { Resources.Load<GameObject>("AIM9") };
        enemy.GetComponent<FireableObjects>().Vehicle = vehicle;
        var ai = enemy.AddComponent<AircraftAritifitialInteligence>();
        ai._controlMovement = false;
        ai._controlWeapon = false;
        ai._movementType = AritifitialInteligenceMovementType.VEHICLE;
        ai._rewardFromKill = enemy.GetComponent<KillReward>();
        ai._deathEffect = Resources.Load<GameObject>("Explosion");
    }

    /// <summary>
    /// The touch controls: the steering stick on the left half, the aiming stick top right (AimingControl turns the
    /// player's gun by it), the fire button bottom
    /// right, and the buttons of missiles, flares, turn back, afterburner and landing.
    /// </summary>
    private static void BattleControls()
    {
        var controls = Add("Controls", null, typeof(RectTransform));
        var input = controls.AddComponent<InputHandler>();
        var aiming = controls.AddComponent<AimingControl>();
        aiming._elevetaionMinimumDegress = -15f;
        aiming._elevetaionMaximumDegress = 15f;
        Set(input, "_left", Stick(controls.transform, "MoveStick", new Vector2(0f, 0f), new Vector2(0.5f, 1f)));
        Set(input, "_right", Stick(controls.transform, "AimStick", new Vector2(0.5f, 0.5f), new Vector2(1f, 1f)));
        Set(input, "_aimingSensivity", 1f);
        var fire = Add("Fire", controls.transform, typeof(RectTransform), typeof(Image), typeof(FireButton));
        ((RectTransform)fire.transform).anchorMin = new Vector2(0.75f, 0f);
        ((RectTransform)fire.transform).anchorMax = new Vector2(1f, 0.4f);
        MenuButton(controls.transform, "Missiles", input.OnMissilesFire);
        MenuButton(controls.transform, "Flares", input.OnFlaresFire);
        MenuButton(controls.transform, "Backup", input.OnBackupFire);
        input.ForsageStateButton1 = MenuButton(controls.transform, "Forsage1", () => input.OnChangeForsageSpeed(0));
        input.ForsageStateButton2 = MenuButton(controls.transform, "Forsage2", () => input.OnChangeForsageSpeed(1));
        input.PressTolandingButton = MenuButton(controls.transform, "Landing", input.OnLandingPressed);
        Set(input, "_forsageLanding", Add("ForsageLanding", controls.transform, typeof(RectTransform), typeof(Text)));
    }

    private static StickControl Stick(Transform parent, string name, Vector2 anchorMin, Vector2 anchorMax)
    {
        var stick = Add(name, parent, typeof(RectTransform)).AddComponent<StickControl>();
        ((RectTransform)stick.transform).anchorMin = anchorMin;
        ((RectTransform)stick.transform).anchorMax = anchorMax;
        stick._screenHeightRelativeMaxTravel = 0.1f;
        stick._stick = Add("Stick", stick.transform, typeof(RectTransform), typeof(Image));
        stick._socle = Add("Socle", stick.transform, typeof(RectTransform), typeof(Image));
        return stick;
    }

    /// <summary>
    /// Gives each public field of the owner that has one of these component types a child of its own that carries
    /// it, as a prefab's author links its parts (the engine stand-in would share one placeholder among them).
    /// </summary>
    private static void OwnParts(Component owner, params Type[] types)
    {
        foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (Array.IndexOf(types, field.FieldType) >= 0)
            {
                var rect = owner.transform is RectTransform ? typeof(RectTransform) : typeof(Transform);
                field.SetValue(owner, Add(field.Name, owner.transform, rect, field.FieldType).GetComponent(field.FieldType));
            }
        }
    }
}
