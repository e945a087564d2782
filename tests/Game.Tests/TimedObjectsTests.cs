using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TimedObjectsTests : GameHost
    {
        [Fact]
        public void ActivateByTimeSwitchesItsObjectAndPlaysItsSoundOnceAtItsTime()
        {
            var fx = new GameObject("Fx");
            var timer = fx.AddComponent<ActivateByTime>();
            timer.TimeToActivate = 1f;
            timer.ActivateSound = new AudioClip { name = "Flash" };

            Run("frames 2");
            Assert.False(timer.ActivateObject.activeSelf);

            Run("frames 29");
            Assert.True(timer.ActivateObject.activeSelf);
            Assert.True(timer == null);
            Assert.True(fx.transform.Find("Audio").GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void DestroyByTimeDestroysItsObjectAfterItsTime()
        {
            var shell = new GameObject("Shell");
            shell.AddComponent<DestroyByTime>().time = 0.5f;

            Run("frames 14");
            Assert.True(shell != null);
            Run("frames 2");
            Assert.True(shell == null);
        }

        [Fact]
        public void DisableOnStartHidesTheListedObjectsOnce()
        {
            var hint = new GameObject("Hint");
            var owner = new GameObject("Owner");
            owner.SetActive(false);
            var disabler = owner.AddComponent<DisableOnStart>();
            typeof(DisableOnStart).GetField("_objectsToDisable", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(disabler, new List<GameObject> { hint });
            owner.SetActive(true);

            Run("frames 1");
            Assert.False(hint.activeSelf);
            hint.SetActive(true);
            Run("frames 1");
            Assert.True(hint.activeSelf);
        }
    }
}
