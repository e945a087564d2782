/*
 * Loads the training scene directly and checks the scene loader's work. It adds the battle GUI and
 * environment scenes behind a loading screen and pauses Photon's message queue while loading. It
 * hides the screen a few frames later, and it unloads the scenes it added once its own object is
 * destroyed.
 */
using DraviBex.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SceneLoaderTests : GameHost
    {
        /// <summary>
        /// Looks for a LoadingScreen under the Gui object; a null result means the screen is gone.
        /// </summary>
        private static bool LoadingShown()
        {
            return Object.FindObjectOfType<Gui>().GetComponentInChildren<LoadingScreen>() != null;
        }

        [Fact]
        public void LoaderAddsItsScenesUnderALoadingScreenAndTakesThemAwayWithIt()
        {
            SceneManager.LoadScene("01_Training");
            Run("frames 1");
            Assert.False(PhotonNetwork.isMessageQueueRunning);
            Run("frames 1");

            Assert.Equal("Hud", Assert.Single(SceneManager.GetSceneByName("BattleGui").GetRootGameObjects()).name);
            Assert.Contains(SceneManager.GetSceneByName("01_Training_enviroment").GetRootGameObjects(), r => r.name == "Environment");
            Assert.True(LoadingShown());

            Run("frames 3");
            Assert.False(LoadingShown());

            Object.Destroy(Object.FindObjectOfType<SceneLoader>().gameObject);
            Run("frames 1");

            Assert.False(SceneManager.GetSceneByName("BattleGui").isLoaded);
            Assert.False(SceneManager.GetSceneByName("01_Training_enviroment").isLoaded);
            Assert.Null(GameObject.Find("Hud"));
            Assert.Null(GameObject.Find("Environment"));
        }
    }
}
