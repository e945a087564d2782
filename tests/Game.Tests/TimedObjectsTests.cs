/*
 * Runs the game through scripted frames and reads the scene back to check timed effects: an enemy
 * warship's explosion moving from flash to smoke and later removing itself while the carrier radar
 * turns, a plane model's wreck appearing on damage, and the HUD's aircraft panel keeping to 1920
 * wide.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The small effects where the start places them: a unit's explosion, the carrier's radar, the plane model's wreck and the HUD's width.</summary>
    public class TimedObjectsTests : GameHost
    {
        [Fact]
        public void AUnitsDeathExplodesWithAFadingFlashThenItsSmokeAndIsGoneAfterItsTimeBesideTheCarriersTurningRadar()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play");
            ClickTraining(armyBattle: true);
            Run("frames 60");
            var radar = GameObject.Find("Skat/Radar").transform;
            var heading = radar.localEulerAngles.y;
            // Damage of 1e6 in a single call; the lines after it expect the explosion this leaves
            // behind.
            GameObject.Find("EnemyWarship1").GetComponent<FireableObjects>().AddDamage(new FireableObjects.DamageOptions { dmg = 1e6f, weaponName = "M61" });
            Run("frames 3");
            var explosion = GameObject.Find("Explosion(Clone)");
            var smoke = explosion.transform.Find("Smoke").gameObject;
            Assert.False(smoke.activeSelf);
            Assert.True(explosion.GetComponent<AudioSource>().isPlaying);
            // Three frames after the hit, the flash's light intensity must lie between 1.85 and
            // 1.95.
            Assert.InRange(explosion.GetComponent<Light>().intensity, 1.85f, 1.95f);
            // The fireball must draw one step after the render queue of a newly made Material.
            Assert.Equal(new Material().renderQueue + 1, explosion.transform.Find("Fireball").GetComponent<Renderer>().sharedMaterial.renderQueue);

            Run("frames 14");
            Assert.True(smoke.activeSelf);
            Assert.Equal("Debris", explosion.transform.Find("Audio").GetComponent<AudioSource>().clip.name);
            Assert.Null(explosion.GetComponent<ActivateByTime>());

            // The radar heading has moved 51 degrees over the 17 frames since it was read,
            // compared to one decimal place.
            Assert.Equal(51f, Mathf.DeltaAngle(heading, radar.localEulerAngles.y), 1);
            Run("frames 70");
            // Unity's overloaded equality makes a destroyed object compare equal to null while the
            // C# reference remains, which Assert.Null would not catch; still alive 87 frames after
            // the hit, gone by 92.
            Assert.True(explosion != null);
            Run("frames 5");
            Assert.True(explosion == null);
        }

        [Fact]
        public void ThePlaneModelsWreckIsHiddenOnceItStartsAndShowsWhenItExplodes()
        {
            Run("frames 3");
            var model = GameObject.Find("ModelPlace").GetComponentInChildren<Ship>();
            Assert.False(model.DistructionModel.Wreck.activeSelf);
            model.UseDistructionModel_SetDamage(1f, true);
            Run("frames 1");
            Assert.True(model.DistructionModel.Wreck.activeSelf);
        }

        [Fact]
        public void TheHudKeepsWithin1920OnAWiderScreen()
        {
            Run("frames 3", "click Canvas/PlayerBar/Play", "click Canvas/PlayGame/Survival", "frames 60");
            var hud = (RectTransform)GameObject.Find("Hud").transform;
            hud.sizeDelta = new Vector2(2560f, 1440f);
            Run("frames 1");
            // The parent is 2560 wide and a sizeDelta.x of -640 makes the child 640 narrower, so
            // 2560 - 640 = 1920.
            Assert.Equal(-640f, ((RectTransform)hud.Find("AircraftHud")).sizeDelta.x);
        }
    }
}
