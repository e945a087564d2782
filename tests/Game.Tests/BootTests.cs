/*
 * Checks start-up: after two frames the configured first scene is active. Each scene service
 * exists exactly once with all its [Dependency] fields filled, and shared container services
 * resolve to one instance.
 */
using System.Linq;
using System.Reflection;
using DraviBex.PremiumShop;
using DraviBex.QualitySwitcher;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogicClient;
using ModernWarplanes;
using UnityDI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class BootTests : GameHost
    {
        private static void AssertBuiltUp(object service)
        {
            // Walks every instance field, public or not, that is marked with DependencyAttribute
            // and requires it to be non-null. A field that injection skipped makes the test fail.
            foreach (var field in service.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(f => f.IsDefined(typeof(DependencyAttribute))))
            {
                Assert.NotNull(field.GetValue(service));
            }
        }

        [Fact]
        public void TheStartUpMakesEachSceneServiceOnceWithItsDependenciesBeforeTheFirstScene()
        {
            Run("frames 2");

            Assert.Equal(Program.FirstScene, SceneManager.GetActiveScene().name);
            AssertBuiltUp(Assert.Single(Object.FindObjectsOfType<QualitySettingsManager>()));
            AssertBuiltUp(Assert.Single(Object.FindObjectsOfType<IngameEventController>()));
            AssertBuiltUp(Assert.Single(Object.FindObjectsOfType<Purchaser>()));
            var container = ContainerHolder.Container;
            // Resolving twice must return the same object, so these services are held as single
            // shared instances.
            Assert.Same(container.Resolve<SharedTime>(), container.Resolve<SharedTime>());
            Assert.Same(container.Resolve<CommandProcessorEventHandler>(), container.Resolve<CommandProcessorEventHandler>());
            // The event controller's start went through the shared logic: it keeps the event id it saw.
            Assert.True(PlayerPrefsProxy.HasKey("LatestEventId"));
        }
    }
}
