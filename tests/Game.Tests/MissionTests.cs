/*
 * Plays the training, the army battle and the survival level from the menu. It checks them through
 * the screen, the active scene, the time scale and the game's console log. The constructor
 * redirects that log into a StringWriter, and the explicit Dispose restores it. Steps reads the
 * tutorial step numbers from the log in the order they were written, so a test can compare the
 * whole sequence. Reach teleports the plane onto a named point and Kill deals lethal damage; these
 * are the two shortcuts the tests use to move a mission on.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The missions from the menu: the training's route, hints and ships, the army battle's fight and landing, and the
    /// radio dialogue of the survival level. The game's log (Debug.Log) is read from the console.
    /// </summary>
    public class MissionTests : GameHost, IDisposable
    {
        private readonly TextWriter _console = Console.Out;
        private readonly StringWriter _log = new StringWriter();

        public MissionTests()
        {
            // The console is redirected before the first frames, so nothing the game logs is
            // missed.
            Console.SetOut(_log);
            Run("frames 3");
        }

        void IDisposable.Dispose()
        {
            Console.SetOut(_console);
            // Calls the base Dispose once the console is back.
            Dispose();
        }

        private static VehShip Plane => GameMode.instance.GlobalPlayer.Vehicle;

        /// <summary>
        /// Every Tutorial:Step:N line yields N, with repeats kept; a log with steps 1 and 2 gives
        /// "1", "2".
        /// </summary>
        private string[] Steps() => Regex.Matches(_log.ToString(), @"Tutorial:Step:(\d+)").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Reads the first Task(Clone) entry of the task list as Name: Description.
        /// </summary>
        private static string Task() => Shown("Hud/AircraftHud/TaskList/Tasks/Task(Clone)/Name") + ": " + Shown("Hud/AircraftHud/TaskList/Tasks/Task(Clone)/Description");

        private void Reach(string point)
        {
            Plane.transform.position = GameObject.Find(point).transform.position;
            // Two frames let the point react to the plane's arrival.
            Run("frames 2");
        }

        private static void Kill(string unit)
        {
            GameObject.Find(unit).GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
        }

        /// <summary>
        /// A touch moved 80 pixels along y over a few frames and then released; it is split on |
        /// into separate commands.
        /// </summary>
        private const string TakeOff = "touch 300 300|frames 2|touch 300 380|frames 3|release";

        [Fact]
        public void TrainingLeadsThroughItsPointsInOrderToTheShipsWithPausingHintsAndEndsInAWin()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 150");
            // After 150 frames the plane sits on the carrier, the take-off hint shows and time is
            // running; steps 1 and 2 are logged.
            Assert.True(Plane.GetLandingComplete());
            Assert.Equal("Pull the stick back to take off from the carrier", Shown("Tutorial/TakeOff/Text"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(new[] { "1", "2" }, Steps());

            Run(TakeOff.Split('|'));
            // The next hint pauses the game by setting the time scale near zero, and a touch and
            // release resumes it.
            Until(() => Time.timeScale < 0.01f);
            Assert.False(Plane.GetLandingProcess());
            Assert.Equal(new[] { "1", "2", "3", "4" }, Steps());
            Assert.NotNull(GameObject.Find("Tutorial/NavPoints"));
            Assert.Equal("Task 1: Fly through the navigation points", Task());
            Run("touch 300 300", "release");
            Assert.Equal(1f, Time.timeScale);

            // NavPoint2 reached out of order stays in place. The points only go in the order 1, 2,
            // 3, each one logging OK n / 3.
            Reach("NavPoint2");
            Assert.NotNull(GameObject.Find("NavPoint2"));
            for (var n = 1; n <= 3; n++)
            {
                Reach("NavPoint" + n);
                Assert.Null(GameObject.Find("NavPoint" + n));
                Assert.Contains($"OK {n} / 3", _log.ToString());
            }
            Assert.Equal("5", Steps().Last());
            // The finished route task is gone from the list, leaving only the ship task.
            Assert.Single(GameObject.Find("Hud/AircraftHud/TaskList/Tasks").transform.Cast<Transform>());
            Assert.Equal("Task 2: Destroy all enemy ships", Task());
            Until(() => Time.timeScale < 0.01f);
            Run("touch 300 300", "release");

            Kill("Warship1");
            // One ship down is not enough: 120 frames later the last step is still 5.
            Run("frames 120");
            Assert.Equal("5", Steps().Last());
            Kill("Warship2");
            Until(() => GameObject.Find("Hud/WinStatus") != null);
            Assert.Equal("Mission completed", Shown("Hud/WinStatus/_missioNStatusText"));
            // Step 7 is never logged, and a step 9 reported after the win is expected not to
            // appear in the log.
            Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "8" }, Steps());
            GameStatistics.OnTutorialStep(9);
            Assert.Equal("8", Steps().Last());
            // The finished training returns to the Loduot scene.
            Until(() => SceneManager.GetActiveScene().name == "Loduot");
        }

        [Fact]
        public void ATouchOrClickSkipsOnlyAShownHint()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 150");
            var skips = 0;
            UnityEngine.Object.FindObjectOfType<UiTurotial>().OnSkipTutorial += () => skips++;
            Run(TakeOff.Split('|'));
            // The touch skips the shown hint. The click on Tutorial that follows, with no hint
            // shown, must not count.
            Run("touch 300 300", "release", "click Tutorial");
            Assert.Equal(1, skips);
        }

        [Fact]
        public void NavigationPointsAreMarkedButNeitherTheLockNorTheAiTakesThem()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 150");
            var point = GameObject.Find("NavPoint1").GetComponent<Targetable>();
            var warship = UnityEngine.Object.FindObjectOfType<MissionTraining>()._trainingWarship[0];
            // The warship is put 100 units to the side of NavPoint1 and 150 below it, then
            // switched on.
            warship.transform.position = point.transform.position + new Vector3(100f, -150f, 0f);
            warship.gameObject.SetActive(true);
            Run("frames 100");
            Assert.NotNull(Find<bl_HudManager>("Hud/Markers").GetWidgetByTarget(point.gameObject));
            // The point gets a HUD marker, yet it is in neither the plane's targets nor the
            // warship's; the warship's list does hold the plane.
            Assert.DoesNotContain(Plane.VehicleTargets, t => t.target == point);
            Assert.Contains(warship._targetiblesList, t => t.target == Plane.GetComponent<Targetable>());
            Assert.DoesNotContain(warship._targetiblesList, t => t.target == point);
        }

        [Fact]
        public void ArmyBattlesUnitsPatrolAndOnceTheEnemySideIsDestroyedLandingEndsIt()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining(armyBattle: true);
            Run("frames 150");
            Assert.Equal("03_ArmyBattle", SceneManager.GetActiveScene().name);
            Assert.Contains("Start mission", _log.ToString());
            var enemies = new[] { "EnemyFighter1", "EnemyFighter2", "EnemyWarship1", "EnemyWarship2" };
            var units = enemies.Append("AllyFighter1").Select(GameObject.Find).ToArray();
            // Start positions are kept, so that after the flight each unit must have moved more
            // than 10 units.
            var start = units.Select(u => u.transform.position).ToArray();

            Run(TakeOff.Split('|'));
            Run("frames 200");
            Reach("NavPoint1");
            Reach("NavPoint2");
            Assert.Contains("OK 2 / 2", _log.ToString());
            Assert.Equal("Task 2: Help your allied army", Task());
            Assert.All(units.Zip(start), u => Assert.True(Vector3.Distance(u.First.transform.position, u.Second) > 10f));

            // Killing three of the four enemies leaves task 2 in place; the fourth brings All
            // killed and the landing task.
            foreach (var enemy in enemies.Take(3))
            {
                Kill(enemy);
            }
            Run("frames 30");
            Assert.Equal("Task 2: Help your allied army", Task());
            Kill(enemies[3]);
            Run("frames 30");
            Assert.Contains("All killed", _log.ToString());
            Assert.Equal("Task 3: Land your aircraft on the flying fortress", Task());

            // Forsage is pressed for 45 frames, then the plane is put on the return point, and 14
            // frames pass before the landing button.
            Run("click Controls/Forsage1", "frames 45");
            Reach("ReturnPoint1");
            Run("frames 14", "click Controls/Landing");
            Assert.True(Plane.GetLandingProcess());
            Until(() => SceneManager.GetActiveScene().name == "Loduot");
        }

        [Fact]
        public void UnitVoicesPlayOneAfterAnotherInTheirOrder()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining();
            Run("frames 3");
            var speech = UnityEngine.Object.FindObjectOfType<UW_Speech>();
            string[] Queued() => speech.SpeechStack.Select(v => v.SpeechClip.name).ToArray();
            // The three voices are queued in this order when the level starts.
            Assert.Equal(new[] { "Engaging", "CoverMe", "SplashOne" }, Queued());
            Until(() => speech.GetComponent<AudioSource>().isPlaying);
            // The clip being played is still counted. The queue then shrinks by one clip at a time
            // and keeps its order.
            Assert.Equal(3, Queued().Length);
            Until(() => Queued().Length == 2);
            Assert.Equal(new[] { "CoverMe", "SplashOne" }, Queued());
            Until(() => Queued().Length == 1);
            Assert.Equal(new[] { "SplashOne" }, Queued());
        }

        [Fact]
        public void UnitVoicesGoOnAfterTheSpeechPlayerIsSwitchedOffAndOn()
        {
            Run("click Canvas/PlayerBar/Play");
            ClickTraining();
            var speech = UnityEngine.Object.FindObjectOfType<UW_Speech>();
            Until(() => speech.SpeechStack.Count == 2);
            // Switching the object off for one frame must not stop the queue: it still drains from
            // two clips to one.
            speech.gameObject.SetActive(false);
            Run("frames 1");
            speech.gameObject.SetActive(true);
            Until(() => speech.SpeechStack.Count == 1);
        }

        [Fact]
        public void AClickOnTheDialoguePanelSkipsToTheNextLine()
        {
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 105");
            var voice = GameObject.Find("Main Camera/Dialogue").GetComponent<AudioSource>();
            // This line is queued while SurvivalDialog1 plays. The click on the panel stops the
            // voice and hides the panel, and after 10 frames the queued line plays.
            UW_Dialogue.Dialogue("MissileLaunch1");
            Run("click DialogueUi/Panel");
            Assert.False(voice.isPlaying);
            // Null here means the panel is inactive or gone, since GameObject.Find skips inactive
            // objects.
            Assert.Null(GameObject.Find("DialogueUi/Panel"));
            Run("frames 10");
            Assert.Equal("MissileLaunch1", voice.clip.name);
            Assert.Equal("Wingman: Fox two! Missile away!", Shown("DialogueUi/Panel/Author") + ": " + Shown("DialogueUi/Panel/Text"));
        }

        [Fact]
        public void DialogueLinesShowOneAfterAnotherWithSpeakerTextAndVoice()
        {
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 105");
            var voice = GameObject.Find("Main Camera/Dialogue").GetComponent<AudioSource>();
            string Line() => Shown("DialogueUi/Panel/Author") + ": " + Shown("DialogueUi/Panel/Text");
            Assert.Equal("Commander: Enemy forces incoming, pilot. Hold out as long as you can!", Line());
            Assert.True(voice.isPlaying);
            Assert.Equal("SurvivalDialog1", voice.clip.name);

            UW_Dialogue.Dialogue("MissileLaunch1");
            UW_Dialogue.Dialogue("TargetDestroy1");
            Run("frames 60");
            // After 60 frames the first line still plays: queued lines wait for it and then follow
            // in the order they were queued.
            Assert.Equal("SurvivalDialog1", voice.clip.name);
            foreach (var (clip, line) in new[] { ("MissileLaunch1", "Wingman: Fox two! Missile away!"), ("TargetDestroy1", "Wingman: Splash one! Target destroyed.") })
            {
                Until(() => voice.isPlaying && voice.clip.name == clip);
                Assert.Equal(line, Line());
            }
        }

        [Fact]
        public void DialogueGoesOnAfterTheDialoguePlayerIsSwitchedOffAndOn()
        {
            Run("click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 105");
            var player = GameObject.Find("Main Camera/Dialogue");
            player.SetActive(false);
            Run("frames 1");
            player.SetActive(true);
            // The line is queued after the player was switched off for a frame and on again, and
            // it must still play with its speaker and text.
            UW_Dialogue.Dialogue("MissileLaunch1");
            Until(() => player.GetComponent<AudioSource>().isPlaying);
            Assert.Equal("Wingman: Fox two! Missile away!", Shown("DialogueUi/Panel/Author") + ": " + Shown("DialogueUi/Panel/Text"));
        }
    }
}
