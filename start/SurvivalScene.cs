// The survival level: its battle, spawn points and enemies.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The survival mission and its radio dialogue (start/MissionScenes.cs).</summary>
    static partial void SurvivalMission();

    /// <summary>
    /// The survival level: the training battle's objects without its target, under GameModeSurvival with its enemies'
    /// table, the spawn points ahead of the player, the wave counter and an allied wingman.
    /// </summary>
    static partial void RegisterSurvivalLevel()
    {
        // These names are linked: ShipGun names "Shell" as its bullet, and both boat turrets load
        // "ShipGun", so renaming one means renaming its users.
        Engine.RegisterPrefab("Shell", () =>
        {
            var shell = BulletPrefab("Shell", "shell", 300f, 2f, false).GetComponent<WeapBullet>();
            shell._forvardShoot = true;
            return shell.gameObject;
        });
        Engine.RegisterPrefab("ShipGun", () => WeaponPrefab("ShipGun", "Shell", Vector3.zero, 4f, 6f, 0.5f, 0, 0f));
        // The last argument becomes the plane's FireableObjects.Health: 100 for the fighter, 200
        // for the interceptor and 300 for the allied wingman. The team decides whether a kill pays
        // a reward (see AiPlanePrefab).
        Engine.RegisterPrefab("EnemyFighter", () => AiPlanePrefab("EnemyFighter", AritifitialIntelegenceTeam.ENEMY, AritifitialInteligencePreset.MEDIUM, 100f));
        Engine.RegisterPrefab("EnemyInterceptor", () => AiPlanePrefab("EnemyInterceptor", AritifitialIntelegenceTeam.ENEMY, AritifitialInteligencePreset.HARD, 200f));
        Engine.RegisterPrefab("AllyFighter", () => AiPlanePrefab("AllyFighter", AritifitialIntelegenceTeam.ALLY, AritifitialInteligencePreset.HARD, 300f));
        Engine.RegisterPrefab("EnemyBoat", EnemyBoatPrefab);
        Engine.RegisterScene("02_Survival", () =>
        {
            var loader = Add("SceneLoader", null).AddComponent<SceneLoader>();
            // The second name is the environment scene registered at the end of this method. The
            // two strings must match.
            Set(loader, "_scenesNames", new List<string> { "BattleGui", "02_Survival_enviroment" });
            TrainingBattle();
            // Relies on TrainingBattle having created a GameMode. Without one, this returns null
            // and the next line throws.
            var gameMode = Object.FindObjectOfType<GameMode>();
            gameMode.DefaulMode = RoundType.BB_SURVIVAL;
            var survival = gameMode.gameObject.AddComponent<GameModeSurvival>();
            // Each enemy prefab is loaded by the name it was registered under above.
            survival.Enemies = new List<SurvivalEnemies>
            {
                new SurvivalEnemies { EnemyGameObject = Resources.Load<GameObject>("EnemyFighter"), EnemyPower = 1 },
                new SurvivalEnemies { EnemyGameObject = Resources.Load<GameObject>("EnemyInterceptor"), EnemyPower = 2 },
                new SurvivalEnemies { EnemyGameObject = Resources.Load<GameObject>("EnemyBoat"), EnemyPower = 1 }
            };

            Add("Scene", null, typeof(SceneBehaviour)).GetComponent<SceneBehaviour>().SceneSizes = new Vector3(800f, 100f, 800f);
            var points = Add("SpawnPoints", null, typeof(SpawnPointSystem)).transform;
            // Three air points in a shallow arc facing back along -Z (heading 180). For i = 0, 1,
            // 2, x is -300, 0, 300 and z is 800, 900, 800, all at height 150.
            for (int i = 0; i < 3; i++)
            {
                SurvivalSpawnPoint(points, SpawnPointType.AIR, new Vector3(300f * (i - 1), 150f, 900f - 100f * Mathf.Abs(i - 1)), 180f);
            }
            // One water point per allowed enemy, on a ring 700 out from the origin. Rotating (0,
            // 0, 700) by angle gives (700 sin a, 0, 700 cos a). For i = 0, a is -70, so the point
            // is about (-658, 0, 239) with heading 110, which faces the centre. Each further point
            // turns 20 degrees, so points 18 apart would coincide.
            for (int i = 0; i < GameModeSurvival.ENEMIES_MAXIMUM; i++)
            {
                float angle = -70f + 20f * i;
                SurvivalSpawnPoint(points, SpawnPointType.WATER, Quaternion.Euler(0f, angle, 0f) * new Vector3(0f, 0f, 700f), angle + 180f);
            }

            var ui = Add("SurvivalUi", null, typeof(RectTransform)).AddComponent<UiGameMode>();
            ui._startTimerText = Add("StartTimer", ui.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            ui._waveText = Add("Wave", ui.transform, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            // The wave text starts hidden. The start timer text stays visible.
            ui._waveText.gameObject.SetActive(false);

            // The wingman is placed in the scene directly, not through a spawn point.
            Object.Instantiate(Resources.Load<GameObject>("AllyFighter"), new Vector3(40f, 100f, -40f), Quaternion.identity).name = "Wingman";
            // Runs last, once the wingman and UI exist. If no part of Scenes implements
            // SurvivalMission, C# drops the call.
            SurvivalMission();
        });
        Engine.RegisterScene("02_Survival_enviroment", Environment);
    }

    private static void SurvivalSpawnPoint(Transform parent, SpawnPointType type, Vector3 position, float heading)
    {
        // Enum ToString gives names such as "AIRPoint" and "WATERPoint". Heading is a yaw in
        // degrees about Y.
        var point = Add(type + "Point", parent).AddComponent<SpawnPoint>();
        point.Type = type;
        point.transform.position = position;
        point.transform.rotation = Quaternion.Euler(0f, heading, 0f);
    }

    /// <summary>
    /// A plane flown by AircraftAritifitialInteligence with guns, missiles, heat traps and a missile alarm; an enemy pays
    /// its kill reward, an ally (a wingman) joins the local player's team.
    /// </summary>
    private static GameObject AiPlanePrefab(string name, AritifitialIntelegenceTeam team, AritifitialInteligencePreset preset, float health)
    {
        var plane = Add(name, null, typeof(VehShip), typeof(Player), typeof(PhotonView), typeof(FireableObjects), typeof(Targetable),
            typeof(HeatTrap), typeof(AircraftAlertDetector), typeof(BoxCollider), typeof(KillReward));
        // The collider is 10 wide, 3 high and 12 long, centred on the plane's origin.
        plane.GetComponent<BoxCollider>().size = new Vector3(10f, 3f, 12f);
        ShipParts(Add("Model", plane.transform, typeof(Ship)).GetComponent<Ship>());
        var vehicle = plane.GetComponent<VehShip>();
        vehicle._primaryWeaponsList = new[] { Resources.Load<GameObject>("M61") };
        vehicle._secondaryWeaponsList = new[] { Resources.Load<GameObject>("AIM9") };
        plane.GetComponent<FireableObjects>().Health = health;
        // The alert detector and the AI are both pointed at the same VehShip as the weapons.
        plane.GetComponent<AircraftAlertDetector>().Vehicle = vehicle;
        Engine.KeepEmpty(plane.GetComponent<HeatTrap>(), "_sfxPrefab", "_sound");
        // The side is set (on Start) before the AI's first search for targets.
        plane.AddComponent<ArtifitialIntelegenceTeam>()._currentTeam = team;
        var ai = plane.AddComponent<AircraftAritifitialInteligence>();
        ai._behaviour = AritifitialInteligenceBehaviour.ATTACK;
        ai._vehicle = vehicle;
        ai._player = plane.GetComponent<Player>();
        ai._preset = preset;
        ai._movementType = AritifitialInteligenceMovementType.VEHICLE;
        ai._movementTargetReachRadius = 60f;
        // Only an enemy gets its KillReward linked. An ally keeps the component but pays nothing
        // when killed.
        Engine.KeepEmpty(ai, "_rewardFromKill");
        ai._deathEffect = Resources.Load<GameObject>("Explosion");
        if (team == AritifitialIntelegenceTeam.ENEMY)
        {
            ai._rewardFromKill = plane.GetComponent<KillReward>();
        }
        return plane;
    }

    /// <summary>
    /// An enemy warship on its NavMeshAgent, with a gun turret and a stabilised anti-aircraft turret that fire at its
    /// targets within 500 m.
    /// </summary>
    private static GameObject EnemyBoatPrefab()
    {
        var boat = Add("EnemyBoat", null, typeof(NavMeshAgent), typeof(FireableObjects), typeof(Targetable), typeof(BoxCollider), typeof(KillReward));
        // Raising the centre by 4 makes the 8-tall box span 0 to 8 above the hull origin and 60
        // along its length. Both turrets sit at height 8 on top of it, 15 fore and aft.
        boat.GetComponent<BoxCollider>().center = new Vector3(0f, 4f, 0f);
        boat.GetComponent<BoxCollider>().size = new Vector3(12f, 8f, 60f);
        boat.GetComponent<NavMeshAgent>().speed = 8f;
        boat.GetComponent<FireableObjects>().Health = 400f;
        BoatTurret<TurretAritifitialInteligence>(boat.transform, "Turret", new Vector3(0f, 8f, 15f), Quaternion.identity, Quaternion.identity);
        // The stabilised turret's model lies on its back (-90 on X) and its gun's barrel runs along the gun's X axis.
        BoatTurret<StabTurretArtifitialIntelligence>(boat.transform, "AATurret", new Vector3(0f, 8f, -15f), Quaternion.Euler(-90f, 0f, 0f),
            Quaternion.Euler(0f, 90f, 0f));
        // The team is left at its default, unlike the planes, which set _currentTeam.
        boat.AddComponent<ArtifitialIntelegenceTeam>();
        var ai = boat.AddComponent<BoatAritifitialInteligence>();
        ai._attackTargetReachRadius = 500f;
        ai._rewardFromKill = boat.GetComponent<KillReward>();
        ai._deathEffect = Resources.Load<GameObject>("Explosion");
        return boat;
    }

    private static void BoatTurret<T>(Transform boat, string name, Vector3 position, Quaternion rotation, Quaternion firePointRotation)
        where T : TurretAritifitialInteligence
    {
        // T only needs to derive from TurretAritifitialInteligence, so both turret kinds share the
        // same fields.
        var turret = Add(name, boat).AddComponent<T>();
        turret.transform.localPosition = position;
        turret.transform.localRotation = rotation;
        // Both turrets use the VehWeapon component on the loaded ShipGun prefab.
        turret._weapon = Resources.Load<GameObject>("ShipGun").GetComponent<VehWeapon>();
        turret._turretGun = Add("Gun", turret.transform).transform;
        // The single fire point sits under the Gun transform, so it follows the gun's aim, turned
        // by firePointRotation.
        var point = Add("FirePoint", turret._turretGun).transform;
        point.localRotation = firePointRotation;
        turret._firePoint = new List<Transform> { point };
        Engine.KeepEmpty(turret, "_deathEffect");
    }
}
