/*
 * Checks how a battle level's environment follows GameSettings.GraphicsLevel. Level sets the value
 * and runs one frame for it to take effect. Tests enter a battle, then compare across levels the
 * sea's shader and textures, the buffer cameras under the main camera, the flare layer, weather
 * and vegetation. They also check the sky's day–night cycle, the frame counter and the cursor
 * lock.
 */
using Tools.GameSettings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A battle level's environment: the sea, its buffer cameras, flares, weather and vegetation follow the graphics level
    /// of the game settings; the sky turns from day to night; the frame counter counts and the cursor is locked.
    /// </summary>
    public class EnvironmentTests : GameHost
    {
        private static Material Sea => GameObject.Find("Sea").GetComponent<Renderer>().sharedMaterial;

        private static Camera Buffer(string name) => Camera.main.transform.Find(name).GetComponent<Camera>();

        private static ParticleSystem Vegetation => GameObject.Find("Vegetation").GetComponent<ParticleSystem>();

        private void Level(int level)
        {
            GameSettings.Settings.GraphicsLevel.SetValue(level);
            Run("frames 1");
        }

        [Fact]
        public void TheSeaAndItsBuffersFollowTheGraphicsLevel()
        {
            EnterBattle();
            var reflection = Buffer("ReflectionBuffer");
            var foam = Buffer("FoamBuffer");
            Assert.Equal("Environment/Water/WaterTesselated", Sea.shader.name);
            Assert.Equal(640, reflection.targetTexture.width);
            // The sea material samples the buffer cameras' render targets directly, and the water
            // buffer is also set as a global shader texture.
            Assert.Same(reflection.targetTexture, Sea.GetTexture("_ReflectionBuffer"));
            Assert.Same(foam.targetTexture, Sea.GetTexture("_FoamBuffer"));
            Assert.Same(Buffer("WaterBuffer").targetTexture, Shader.GetGlobalTexture("_WaterBuffer"));
            // The copy of the sea has no WaterController, so it gets a black reflection texture
            // instead of a buffer.
            var copy = GameObject.Find("Sea(Clone)");
            Assert.Null(copy.GetComponent<WaterController>());
            Assert.Same(Texture2D.blackTexture, copy.GetComponent<Renderer>().sharedMaterial.GetTexture("_ReflectionBuffer"));
            Assert.True(Camera.main.GetComponent<FlareLayer>().enabled);

            // At level 0 the sea uses a simpler shader and a 192x108 reflection. Foam is switched
            // off and replaced by black, and lens flares and vegetation are off.
            Level(0);
            Assert.Equal("Environment/Water/WaterNormal", Sea.shader.name);
            Assert.Equal(new[] { 192, 108 }, new[] { reflection.targetTexture.width, reflection.targetTexture.height });
            Assert.Same(reflection.targetTexture, Sea.GetTexture("_ReflectionBuffer"));
            Assert.Same(Texture2D.blackTexture, Sea.GetTexture("_FoamBuffer"));
            Assert.False(foam.enabled);
            Assert.False(Camera.main.GetComponent<FlareLayer>().enabled);
            Assert.False(Vegetation.GetComponent<ParticleSystemRenderer>().enabled);

            // Level 2 brings back the 640-wide reflection and the foam, and the vegetation shows 3
            // particles.
            Level(2);
            Assert.Equal(640, reflection.targetTexture.width);
            Assert.Same(foam.targetTexture, Sea.GetTexture("_FoamBuffer"));
            Assert.True(foam.enabled);
            Assert.True(Vegetation.GetComponent<ParticleSystemRenderer>().enabled);
            Assert.Equal(3, Vegetation.particleCount);

            Level(3);
            Assert.Equal("Environment/Water/WaterTesselated", Sea.shader.name);
        }

        [Fact]
        public void AtTheLowestLevelWeatherStaysOffAndVegetationIsPlantedOnlyOnceRaised()
        {
            Level(0);
            EnterBattle();
            Assert.Null(GameObject.Find("Weather"));
            Assert.Equal(0, Vegetation.particleCount);

            // Vegetation from a battle started at level 0 stays unplanted at level 1. Reaching
            // level 2 plants it, and going down to 0 and back up leaves the same 3 particles
            // rather than adding more.
            Level(1);
            Assert.Equal(0, Vegetation.particleCount);
            Level(2);
            Level(0);
            Level(2);
            Assert.Equal(3, Vegetation.particleCount);
            // Weather stays absent even after raising the level, because the battle began at level
            // 0.
            Assert.Null(GameObject.Find("Weather"));
        }

        [Fact]
        public void TheSkyTurnsFromDayToNightAtItsDayLength()
        {
            EnterBattle();
            var sky = Object.FindObjectOfType<MobileSkySystem>();
            Assert.True(sky.sunDirectLight.GetComponent<Light>().enabled);
            Assert.False(sky.moonDirectLight.GetComponent<Light>().enabled);
            Assert.Equal(new Color(0.7f, 0.7f, 0.65f), RenderSettings.ambientLight);

            // Shortening the day to 3 lets 45 frames carry the sky to night, with time between
            // 0.85 and 0.95, when the moon light replaces the sun.
            sky.dayInterval = 3f;
            Run("frames 45");
            Assert.InRange(sky.time, 0.85f, 0.95f);
            Assert.False(sky.sunDirectLight.GetComponent<Light>().enabled);
            Assert.True(sky.moonDirectLight.GetComponent<Light>().enabled);
            Assert.Equal(new Color(0.05f, 0.05f, 0.15f), RenderSettings.ambientLight);
            // The sky system follows the camera's position.
            Assert.Equal(Camera.main.transform.position, sky.transform.position);
        }

        [Fact]
        public void ABattlesEnvironmentCountsFramesAndLocksTheCursor()
        {
            EnterBattle();
            Run("frames 60");
            // At 30 frames per second each frame lasts 1000 / 30 = 33.3 ms, which the counter
            // shows.
            Assert.Equal("33.3 MS (30 FPS)", Shown("Stats/FPS"));
            Assert.True(Screen.lockCursor);
        }
    }
}
