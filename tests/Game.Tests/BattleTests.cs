/*
 * Exercises battle behaviour in the training scene with its mission, tutorial and navigation
 * points switched off, so the player's plane and the enemy simply fly. Tests act through touches,
 * clicks and frame counts passed to Run. They then inspect components: bullet and effect pooling,
 * damage rules, auto-aim and missile locks, warnings, voices, abilities and controls. Plane, Enemy
 * and Flying look objects up again on every use, so they stay valid after scene loads and deaths.
 */
using System.Linq;
using System.Reflection;
using ModernWarplanes.ObjectPool;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The training level's battle without its mission (the plane starts in the air, not on the carrier; no navigation points), loaded through the
    /// engine as the start loads it, then driven by touches and frames.
    /// </summary>
    public class BattleTests : GameHost
    {
        /// <summary>
        /// A touch held at screen point 1100,100 fires the gun. It stays down until a later
        /// "release" command.
        /// </summary>
        private const string HoldFire = "touch 1100 100";

        public BattleTests()
        {
            Engine.LoadScene("01_Training");
            // These objects are switched off before any frame runs, so that the plane starts in
            // the air.
            GameObject.Find("Mission").SetActive(false);
            GameObject.Find("Tutorial").SetActive(false);
            foreach (var point in Object.FindObjectsOfType<NavigationPoint>())
            {
                point.gameObject.SetActive(false);
            }
            Run("frames 3");
        }

        private static VehShip Plane => GameMode.instance.GlobalPlayer.Vehicle;

        private static VehShip Enemy => GameObject.Find("Enemy").GetComponent<VehShip>();

        /// <summary>
        /// FindObjectsOfType skips inactive objects, so bullets back in the pool drop out of this
        /// list. That is why the list is empty once they time out.
        /// </summary>
        private static WeapBullet[] Flying(string id) => Object.FindObjectsOfType<WeapBullet>().Where(b => b.id == id).ToArray();

        [Fact]
        public void BulletHandedBackAfterItsTimeoutIsReusedAndPoolsSurviveASceneLoad()
        {
            Run(HoldFire, "frames 5", "release");
            var firstBurst = Flying("bullet");
            Assert.NotEmpty(firstBurst);

            // Seventy frames outlast the bullets' lifetime, so every bullet has been handed back
            // to the pool.
            Run("frames 70");
            Assert.Empty(Flying("bullet"));
            // A turret that takes a pooled bullet of the plane's fires it as its own.
            var taken = ObjectsPoolsManager.instance.bullets.Get("bullet");
            Assert.Same(Plane, taken.Vehicle);
            taken.SetProjectileInfo(new GameObject("Turret").transform);
            Assert.Null(taken.Vehicle);
            Run(HoldFire, "frames 2", "release");
            var secondBurst = Flying("bullet");
            Assert.NotEmpty(secondBurst);
            // Every bullet of the second burst must be an instance reused from the first burst.
            Assert.All(secondBurst, b => Assert.Contains(b, firstBurst));

            var pools = ObjectsPoolsManager.instance;
            Engine.LoadScene("01_Training");
            Run("frames 3");
            Assert.Same(pools, ObjectsPoolsManager.instance);
            // The manager instance survives the reload, but its pools are emptied, so Get finds
            // nothing.
            Assert.Null(pools.bullets.Get("bullet"));
        }

        [Fact]
        public void EffectHandedBackAfterItsTimeOutIsReusedByTheNextRequestForItsPrefab()
        {
            var prefab = new GameObject("Spark");
            var first = WeapBullet.GetEffect(prefab, Vector3.zero, Quaternion.identity, true);
            Run("frames 30");
            var second = WeapBullet.GetEffect(prefab, Vector3.zero, Quaternion.identity, true);
            // The first effect is still in use after 30 frames, so a second effect is created.
            Assert.NotSame(first, second);

            Run("frames 40");
            Assert.False(first.activeSelf);
            // After 70 frames in total, the first effect has timed out and been deactivated. The
            // next request for the prefab reactivates it and returns it, even at a new position.
            Assert.Same(first, WeapBullet.GetEffect(prefab, Vector3.one, Quaternion.identity, true));
            Assert.True(first.activeSelf);
        }

        [Fact]
        public void DamageIsHalvedWhileProtectedCutByAnActiveTrapAndKillsOnlyOnce()
        {
            var health = Plane.GetComponent<FireableObjects>();
            var hit = new FireableObjects.DamageOptions { dmg = 40f, weaponName = "test" };
            var left = health.health;

            Plane.Vehicle_SetCantHit(true);
            health.AddDamage(hit);
            // With cant-hit set, a 40-point hit removes only 20.
            Assert.Equal(left -= 20f, health.health, 3);
            Plane.Vehicle_SetCantHit(false);

            Run("click Controls/Flares");
            Assert.True(Plane.heatTrap.isActive);
            health.AddDamage(hit);
            // With the flare active, the hit is scaled by (1 - damageResist). For example, a
            // resist of 0.25 would remove 30 of the 40.
            Assert.Equal(left -= 40f * (1f - Plane.heatTrap.damageResist), health.health, 3);

            Run("frames 300");
            var deaths = 0;
            Plane.OnDeath += v => deaths++;
            // Damage of left + 1 is one point more than the remaining health, so this hit kills
            // and AddDamage returns true.
            Assert.True(health.AddDamage(null, new FireableObjects.DamageOptions { dmg = left + 1f }));
            // Hitting a unit that is already dead returns false and must not raise OnDeath a
            // second time.
            Assert.False(health.AddDamage(null, hit));
            Assert.Equal(1, deaths);
        }

        [Fact]
        public void AUnitWithAKillRewardDyingWithoutAGlobalPlayerIsStillRemoved()
        {
            var enemy = Enemy;
            GameMode.instance.GlobalPlayer = null;
            enemy.GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f });
            Run("frames 2");
            // Unity's bool conversion is false for a destroyed object, so this checks that the
            // enemy was removed.
            Assert.False(enemy);
        }

        [Fact]
        public void AutoAimPullsTowardsATargetAboveOrBelowTheAimPoint()
        {
            var aim = new AimingHelper(Screen.width);
            // The plane's own Targetable is switched off so auto-aim can only choose the enemy.
            Plane.GetComponent<Targetable>().enabled = false;
            var view = Camera.main.transform;
            // The enemy is placed 300 ahead of the camera and 60 above it. Moving it down by 120
            // then puts it 60 below.
            Enemy.transform.position = view.position + view.forward * 300f + view.up * 60f;
            Assert.True(aim.CalculateAutoaim().y > 0.5f);
            Enemy.transform.position -= view.up * 120f;
            Assert.True(aim.CalculateAutoaim().y < -0.5f);
        }

        [Fact]
        public void ATrapWithoutAVehicleRunsOutAfterItsLifetime()
        {
            var trap = new GameObject("Decoy").AddComponent<HeatTrap>();
            trap.UseTrap();
            Run("frames 160");
            Assert.False(trap.isActive);
        }

        [Fact]
        public void APlaneSpawnsWithoutAnAbilityAndFromAShipWithoutItsItem()
        {
            var lodout = BB_LodoutData.instance;
            // The count is taken before spawning, so the assertion measures only the two planes
            // added here.
            var planes = Object.FindObjectsOfType<Player>().Length;
            // The first spawn has a null ability. The second uses a bare GameObject as the ship,
            // so it carries none of a ship's item data.
            bBPhotonGame.InstantiatePlayerWithParams(lodout.ship, lodout.primaryWeapon, lodout.secondaryWeapon, lodout.shipMaterial, null);
            bBPhotonGame.InstantiatePlayerWithParams(new GameObject("Ship"), lodout.primaryWeapon, lodout.secondaryWeapon, lodout.shipMaterial, lodout.ability);
            Assert.Equal(planes + 2, Object.FindObjectsOfType<Player>().Length);
        }

        [Fact]
        public void StickTurnsThePlaneAndTheGunFiresUntilItOverheats()
        {
            // The plane starts flying along +z.
            Assert.True(Plane.transform.forward.z > 0.99f);
            // Dragging the left touch 100 pixels to the right and holding it for 30 frames swings
            // the nose towards +x.
            Run("touch 200 200", "touch 300 200", "frames 30", "release");
            Assert.True(Plane.transform.forward.x > 0.1f);

            Run(HoldFire, "frames 3");
            var bullet = Flying("bullet").First();
            var start = bullet.transform.position;
            Run("frames 2");
            // Moving more than 10 units in two frames shows the bullet travels on its own.
            Assert.True(Vector3.Distance(start, bullet.transform.position) > 10f);
            Assert.False(Plane.Vehicle_GetPrimaryOverheatState(0));
            // A further 100 frames of firing push the first primary gun into its overheated state.
            Run("frames 100", "release");
            Assert.True(Plane.Vehicle_GetPrimaryOverheatState(0));
        }

        [Fact]
        public void MissileLocksOnTheTargetInRangeAndLaunches()
        {
            Assert.False(Plane.AnyTargetLocked());
            // Without a lock, pressing Missiles launches nothing.
            Run("click Controls/Missiles");
            Assert.Empty(Flying("missile"));

            Run("frames 40");
            Assert.True(Plane.AnyTargetLocked());
            Run("click Controls/Missiles");
            var missile = Assert.Single(Flying("missile"));
            Assert.Same(Enemy.transform, missile.target);
            // Handing the missile to a turret clears its targeting vehicle.
            missile.SetProjectileInfo(new GameObject("Turret").transform);
            Assert.Null(missile.targetingVehicle);
        }

        [Fact]
        public void BulletsDamageTheEnemyUntilItDiesAndTheKillIsCredited()
        {
            var enemyHealth = Enemy.GetComponent<FireableObjects>();
            var full = enemyHealth.health;
            var deaths = 0;
            Enemy.OnDeath += v => deaths++;

            Run(HoldFire, "frames 45");
            Assert.True(enemyHealth.health < full);
            Assert.False(Enemy.Vehicle_GetDeathStatus());
            Assert.NotNull(GameObject.Find("BulletHit(Clone)"));

            // This alternates 30 frames without firing and 30 frames of firing until the enemy
            // dies. The limit of 30 rounds keeps a failing test from hanging.
            for (var i = 0; i < 30 && deaths == 0; i++)
            {
                Run("release", "frames 30", HoldFire, "frames 30");
            }
            Assert.Equal(1, deaths);
            Assert.Equal(1, Plane.KillsCount);
            Assert.NotNull(GameObject.Find("Explosion(Clone)/Fireball"));
        }

        [Fact]
        public void IncomingMissileRaisesTheWarningAndAFlareDrawsItOff()
        {
            var detector = Plane._alertDetector;
            // Waits up to 300 frames for the enemy to lock onto the plane.
            for (var i = 0; i < 300 && !Enemy.AnyTargetLocked(); i++)
            {
                Run("frames 1");
            }
            Assert.All(Enemy.VehicleTargets, t => Assert.Same(Enemy, t.Vehicle));
            // Secondary fire is held for two frames to launch exactly one missile.
            Enemy._controlFireSecodary = true;
            Run("frames 2");
            Enemy._controlFireSecodary = false;

            Assert.True(detector.HasAlert());
            Assert.True(Find<UnityEngine.UI.Text>("Hud/AircraftHud/MissileWarningText").gameObject.activeSelf);
            // The warning icon's alpha pulses as |sin(Time.time)|.
            Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time)), Find<UnityEngine.UI.Image>("Hud/AircraftHud/MissileWarningText/Icon").color.a, 3);
            var missile = Assert.Single(Flying("missile"));

            Run("click Controls/Flares", "frames 2");
            // The private _targetTrap field is read by reflection. The plane's flare must now be
            // what the missile chases.
            Assert.Same(Plane.heatTrap, typeof(WeapBullet).GetField("_targetTrap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(missile));
        }

        [Fact]
        public void VoiceComputerPlaysQueuedClipsOneAfterAnother()
        {
            var voices = Plane._voiceComputer;
            voices.AddVoice(voices.GetVoice(AircraftVoiceComputer.VOICE_MISSILE));
            voices.AddVoice(voices.GetVoice(AircraftVoiceComputer.VOICE_CAUTION));
            // Only one voice plays at a time. After 20 frames the first queued clip is playing;
            // 100 frames later the second is playing instead.
            Run("frames 20");
            Assert.Equal(new[] { "VoiceMissile" }, Playing());
            Run("frames 100");
            Assert.Equal(new[] { "VoiceCaution" }, Playing());
        }

        private static string[] Playing()
        {
            // Collects the names of clips that are playing right now and whose names start with
            // "Voice".
            return Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip != null && s.clip.name.StartsWith("Voice")).Select(s => s.clip.name).ToArray();
        }

        [Fact]
        public void AbilityProtectsThePlaneForItsTimeThenStops()
        {
            var health = Plane.GetComponent<FireableObjects>();
            // The ability is instantiated from Resources and bound to the plane by setting
            // _abVehicle directly.
            var ability = Object.Instantiate(Resources.Load<GameObject>("IKLights")).GetComponent<Ability_IKLights>();
            ability._abVehicle = Plane;
            Run("frames 2");
            Assert.True(health.GetCantHit());
            Run("frames 160");
            Assert.False(health.GetCantHit());
            // The ability object destroys itself when it ends, so its bool conversion turns false.
            Assert.False(ability);
        }

        [Fact]
        public void OnceTheFlaresAreSpentTheFlaresButtonStartsThePlanesAbility()
        {
            // With one flare left, the first press spends it. The second press finds no flare and
            // starts the ability instead.
            Plane._heatTrapCnt = 1;
            Run("click Controls/Flares", "frames 1");
            Assert.Null(Object.FindObjectOfType<Ability_IKLights>());
            Run("click Controls/Flares", "frames 1");
            Assert.Same(Plane, Object.FindObjectOfType<Ability_IKLights>()._abVehicle);
        }

        [Fact]
        public void TheRightStickAimsTheGunAndBackupTurnsTheF16Back()
        {
            var point = Plane.PrimaryWeapons[0].GetComponent<VehWeapon>().FirePoints[0];
            Run("touch 1000 500", "touch 1000 560", "frames 10", "release");
            // Dragging the right touch 60 pixels up tilts the fire point. DeltaAngle maps the
            // stored 0–360 Euler angle into -180..180, so 350 reads as -10.
            Assert.InRange(Mathf.DeltaAngle(0f, point.localEulerAngles.x), -15.1f, -5f);

            Run("click Controls/Backup", "frames 50");
            // Fifty frames after Backup, the plane has turned round to face -z.
            Assert.True(Plane.transform.forward.z < -0.95f);
        }

        [Fact]
        public void SprayShowsOverWaterWhenFlyingLow()
        {
            var spray = Plane.GetComponentInChildren<AircraftTileControl>().WaterTile.gameObject;
            Run("frames 15");
            Assert.False(spray.activeSelf);
            // Moving the plane to 10 units above the origin is low enough for the water spray to
            // show.
            Plane.transform.position = new Vector3(0f, 10f, 0f);
            Run("frames 10");
            Assert.True(spray.activeSelf);
        }
    
        [Fact]
        public void WingsFoldInTheMenuOnly()
        {
            Engine.LoadScene("Loduot");
            Run("frames 2");
            // In the Loduot menu scene the wings fold fully (weight 1); in battle they stay
            // unfolded (weight 0).
            Assert.Equal(1, WingsWeight(GameObject.Find("ModelPlace").GetComponentInChildren<AircraftFoldingWings>()));
            Engine.LoadScene("01_Training");
            Run("frames 3");
            Assert.Equal(0, WingsWeight(Plane.GetComponentInChildren<AircraftFoldingWings>()));
        }

        private static float WingsWeight(AircraftFoldingWings wings)
        {
            // Reads the Animator's private table of layer weights by reflection. A missing entry
            // for layer 6 counts as weight 0.
            var weights = (System.Collections.Generic.Dictionary<int, float>)typeof(Animator)
                .GetField("_layerWeights", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(wings.AnimController);
            return weights.TryGetValue(6, out var weight) ? weight : 0;
        }
    }
}
