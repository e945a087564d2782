// Stand-in for Unity Ads (UnityEngine.Advertisements): an ad service that is supported, ready once initialized,
// and whose Show plays no ad and reports ShowResult.Finished on the next frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Debug.Log("[UnityAds] initialized: " + gameId + (testMode ? " (test mode)" : ""));
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        /// <summary>Shows no ad: the result arrives on the next frame, from an object that then goes away.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("[UnityAds] show: " + placementId);
            var ad = new GameObject("UnityAdsPlayer").AddComponent<AdPlayer>();
            Object.DontDestroyOnLoad(ad.gameObject);
            ad.Callback = showOptions != null ? showOptions.resultCallback : null;
        }

        private class AdPlayer : MonoBehaviour
        {
            internal Action<ShowResult> Callback;

            void Update()
            {
                Destroy(gameObject);
                if (Callback != null)
                {
                    Callback(ShowResult.Finished);
                }
            }
        }
    }
}
