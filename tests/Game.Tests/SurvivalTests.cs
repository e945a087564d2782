/*
 * Enters survival from the menu in the constructor and drives the live game frame by frame. Tests
 * wait with Until on a condition, often with an action that holds the plane in a set position on
 * every frame. Enemies come from GameModeSurvival's _targets list, whose destroyed entries compare
 * false and are skipped. Units are killed with huge damage, and AI internals such as fire flags,
 * assignments and target lists are read directly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The survival level from the menu: enemy AI in waves, an allied wingman, the round's end.</summary>
    public class SurvivalTests : GameHost
    {
        public SurvivalTests()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 30");
        }

        /// <summary>
        /// The local player's vehicle, reached through GameMode's global player.
        /// </summary>
        private static VehShip Plane => GameMode.instance.GlobalPlayer.Vehicle;

        private static GameModeSurvival Survival => Object.FindObjectOfType<GameModeSurvival>();

        /// <summary>
        /// Destroyed enemies compare false and are skipped; First takes the first live enemy that
        /// carries T and throws if none does.
        /// </summary>
        private static T Enemy<T>() where T : Component => Survival._targets.Where(t => t).Select(t => t.GetComponent<T>()).First(c => c);

        /// <summary>
        /// A damage of 1e6 kills any unit at once; no weapon name is passed.
        /// </summary>
        private static void Kill(Component unit) => unit.GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f });

        // The AI tests: enemies alone with the player (no wingman to draw them off), who cannot be shot down.
        private void WaveWithoutWingman()
        {
            Object.Destroy(GameObject.Find("Wingman"));
            Plane.GetComponent<FireableObjects>().Invincible = true;
            // Returns only once the first wave has spawned, so callers can pick an enemy
            // immediately.
            Until(() => Survival._targets.Count > 0);
        }

        [Fact]
        public void WavesSpawnAtTheirPointsCountKillsAndComeAgainWhenDestroyed()
        {
            var timer = Object.FindObjectOfType<UiGameMode>()._startTimerText;
            var counted = "";
            // Each frame appends the start timer's text while it is visible and differs from the
            // last digit added. A number held for many frames is added once, so the countdown 4,
            // 3, 2, 1 gives "4321".
            Until(() => Survival._targets.Count > 0, () => counted += timer.gameObject.activeSelf && !counted.EndsWith(timer.text) ? timer.text : "");
            Assert.Equal("4321", counted);
            Assert.False(timer.gameObject.activeSelf);
            Assert.Equal("1", Shown("SurvivalUi/Wave"));

            var fighter = Enemy<AircraftAritifitialInteligence>();
            var boat = Enemy<BoatAritifitialInteligence>();
            // The fighter is marked dead at once but removed only after 90 frames, and the wave
            // stays 1 while the boat lives.
            Kill(fighter);
            Assert.True(fighter.IsDead);
            Run("frames 90");
            Assert.False(fighter);
            Assert.Equal("1", Shown("SurvivalUi/Wave"));

            // The boat's NavMeshAgent is disabled the moment it dies, and the boat is gone a frame
            // later. Two kills are counted on the plane and stored under "Survival".
            Kill(boat);
            Assert.False(boat.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled);
            Run("frames 1");
            Assert.False(boat);
            Assert.Equal(2, Plane.KillsCount);
            Assert.Equal(2, PlayerPrefsExtended.GetInt("Survival"));

            // Wave 2 spawns one boat and one interceptor, each within 5 m of a spawn point of its
            // kind: boats at water points, aircraft at the others.
            Until(() => Survival._targets.Any(t => t));
            Assert.Equal("2", Shown("SurvivalUi/Wave"));
            var points = Object.FindObjectsOfType<SpawnPoint>();
            Assert.All(Survival._targets, e => Assert.Contains(points, p => Vector3.Distance(p.transform.position, e.transform.position) < 5f
                && (p.Type == SpawnPointType.WATER) == e.name.StartsWith("EnemyBoat")));
            Assert.Equal(new[] { "EnemyBoat(Clone)", "EnemyInterceptor(Clone)" }, Survival._targets.Select(t => t.name).OrderBy(n => n));
        }

        [Fact]
        public void EnemyFighterTurnsOnThePlayerFiresInRangeAndDropsFlaresAtAMissile()
        {
            // The fighter comes from the point on the right, where the player is 30° off its nose.
            Object.FindObjectsOfType<SpawnPoint>().Where(p => p.Type == SpawnPointType.AIR && p.transform.position.x <= 0f).ToList().ForEach(p => p.gameObject.SetActive(false));
            WaveWithoutWingman();
            Kill(Enemy<BoatAritifitialInteligence>());
            var fighter = Enemy<AircraftAritifitialInteligence>();
            var vehicle = fighter._vehicle;
            Func<float> offNose = () => Vector3.Angle(fighter.transform.forward, Plane.transform.position - fighter.transform.position);
            // The start angle of over 25° makes the later drop below 10° a real turn toward the
            // player.
            Assert.True(offNose() > 25f);

            // Waits until the fighter holds both fire controls; it must then be nose-on, under
            // 10°, and attacking the player's Targetable.
            Until(() => vehicle._controlFirePrimary && vehicle._controlFireSecodary);
            Assert.True(offNose() < 10f);
            Assert.Same(Plane.GetComponent<Targetable>(), ((AritifitialInteligenceAssigmentAttackTarget)fighter._currentAssigment).GetTarget().target);

            // The player, kept 300 m short of the fighter on its own heading, locks on and fires a missile.
            var traps = vehicle._heatTrapCnt;
            Until(() => Plane.AnyTargetLocked(), () => Plane.transform.position = fighter.transform.position - Plane.transform.forward * 300f);
            Run("click Controls/Missiles");
            // The missile must make the fighter drop a heat trap, which takes one from its count.
            Until(() => vehicle.heatTrap.isActive);
            Assert.Equal(traps - 1, vehicle._heatTrapCnt);
        }

        [Fact]
        public void BoatTurretsTurnOnThePlayerAndFireOnlyWithin500Metres()
        {
            WaveWithoutWingman();
            var boat = Enemy<BoatAritifitialInteligence>();
            var turrets = boat.GetComponentsInChildren<TurretAritifitialInteligence>();
            // The offset (200, 100, -200) puts the plane exactly 300 m from the boat, since √(200²
            // + 100² + 200²) = 300, which is inside 500.
            Action stayAt = () => Plane.transform.position = boat.transform.position + new Vector3(200f, 100f, -200f);

            var gun = turrets[0]._turretGun;
            // Waits until every turret opens fire and the first gun points within 3° of the plane.
            Until(() => turrets.All(t => t._weapon._openFire) && Vector3.Angle(gun.forward, Plane.transform.position - gun.position) < 3f, stayAt);

            // At (400, 100, -400) the plane is about 574 m away, past 500, so after one frame no
            // turret fires.
            Plane.transform.position = boat.transform.position + new Vector3(400f, 100f, -400f);
            Run("frames 1");
            Assert.All(turrets, t => Assert.False(t._weapon._openFire));
        }

        [Fact]
        public void ABoatTurretFiresAtThePlayerJustLeftOfItsAim()
        {
            WaveWithoutWingman();
            var turret = Enemy<BoatAritifitialInteligence>().GetComponentInChildren<TurretAritifitialInteligence>();
            // Keeps the plane 300 m ahead of the turret and 100 m up, turned 5° to its left about
            // the vertical axis, until the turret opens fire.
            Until(() => turret._weapon._openFire, () => Plane.transform.position = turret.transform.TransformPoint(Quaternion.Euler(0f, -5f, 0f) * new Vector3(0f, 100f, 300f)));
        }

        [Fact]
        public void ABoatTurretWithoutAGunTurnsOnThePlayerWithoutAnError()
        {
            WaveWithoutWingman();
            var boat = Enemy<BoatAritifitialInteligence>();
            var turret = boat.GetComponentInChildren<TurretAritifitialInteligence>();
            // With the gun reference cleared, the turret must still turn to within 20°; console
            // output is captured to look for exception text.
            turret._turretGun = null;
            var console = Console.Out;
            var log = new System.IO.StringWriter();
            Console.SetOut(log);
            Until(() => Vector3.Angle(turret.transform.forward, Plane.transform.position - turret.transform.position) < 20f, () => Plane.transform.position = boat.transform.position + new Vector3(200f, 100f, -200f));
            Console.SetOut(console);
            Assert.DoesNotContain("Exception", log.ToString());
        }

        [Fact]
        public void AWaveWhoseFirstEnemyHasNoSpawnPointStartsNoOtherWave()
        {
            Object.FindObjectsOfType<SpawnPoint>().Where(p => p.Type == SpawnPointType.WATER).ToList().ForEach(p => p.gameObject.SetActive(false));
            Until(() => GameObject.Find("EnemyBoat(Clone)") != null);
            Run("frames 30");
            Assert.Equal("1", Shown("SurvivalUi/Wave"));
        }

        [Fact]
        public void AnAllyStartedBeforeTheGameModeJoinsThePlayersSideOnceItIsThere()
        {
            var gameMode = GameMode.instance;
            GameMode.instance = null;
            // The ally spawns and runs one frame while GameMode.instance is null. Once the
            // instance is restored, it must still end up marked as the player's ally.
            var ally = Object.Instantiate(Resources.Load<GameObject>("AllyFighter"));
            Run("frames 1");
            GameMode.instance = gameMode;
            Run("frames 1");
            Assert.True(ally.GetComponent<Targetable>()._isAllyForLocalPlayer);
        }

        [Fact]
        public void TheWingmanIsAnAllyMarkedGreenThatHuntsTheEnemyNeverThePlayer()
        {
            Until(() => Survival._targets.Count > 0);
            var wingman = GameObject.Find("Wingman");
            var ai = wingman.GetComponent<AritifitialInteligence>();
            var marker = wingman.GetComponent<Targetable>();
            Assert.Equal(Plane.Pilot.Plyer_GetTeam(), wingman.GetComponent<ArtifitialIntelegenceTeam>().GetTeam());
            Assert.True(marker._isAllyForLocalPlayer);
            Assert.Equal(Color.green, marker.navElement.Indicator.icon.color);

            var fighter = Enemy<AircraftAritifitialInteligence>().GetComponent<Targetable>();
            // On every frame until the wingman lists the enemy fighter, its target list must never
            // contain the player.
            Until(() => ai._targetiblesList.Any(t => t.target == fighter),
                () => Assert.DoesNotContain(ai._targetiblesList, t => t.target == Plane.GetComponent<Targetable>()));
        }

        [Fact]
        public void ABoatTurretsShellThatDownsThePlayerCreditsNoKill()
        {
            Object.Destroy(GameObject.Find("Wingman"));
            Until(() => Survival._targets.Count > 0);
            Kill(Enemy<AircraftAritifitialInteligence>());
            var boat = Enemy<BoatAritifitialInteligence>();
            // At 1 health, the plane is held 300 m from the boat until its shells bring it down.
            // The kill count stays at the fighter's 1 and no kill camera shows.
            Plane.GetComponent<FireableObjects>().health = 1f;
            Until(() => Plane.Vehicle_GetDeathStatus(), () => Plane.transform.position = boat.transform.position + new Vector3(200f, 100f, -200f));
            Assert.Equal(1, Plane.KillsCount);
            Assert.False(Object.FindObjectOfType<HudSystemController>()._killCamera.gameObject.activeSelf);
        }

        [Fact]
        public void ThePlayersKillsAndDeathCountForTheAbandonReport()
        {
            Until(() => Survival._targets.Count > 0);
            // One enemy kill followed by the player's own death leaves one of each in the
            // analytics counters.
            Kill(Enemy<AircraftAritifitialInteligence>());
            Kill(Plane);
            Assert.Equal(1, AnalyticsHelpers.Kills);
            Assert.Equal(1, AnalyticsHelpers.Deaths);
        }

        [Fact]
        public void ThePlayersDeathEndsTheRoundWithoutRespawnBackInTheMenu()
        {
            Until(() => Survival._targets.Count > 0);
            Kill(Plane);
            // 95 frames after death the scene is still survival and the plane is still dead, so
            // there was no respawn; 60 more frames reach Loduot.
            Run("frames 95");
            Assert.Equal("02_Survival", SceneManager.GetActiveScene().name);
            Assert.True(Plane.Vehicle_GetDeathStatus());
            Run("frames 60");
            Assert.Equal("Loduot", SceneManager.GetActiveScene().name);
        }
    }
}
