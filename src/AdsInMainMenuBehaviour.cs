/*
 * Shows a video ad when one particular scene loads, gated by a launch counter and two blockers. It
 * persists across scenes and listens for scene loads. Each load of the scene named in the handler
 * raises the counter, and the chosen mode decides whether an ad is due. An open rate-us prompt or
 * an unfinished menu tutorial holds the ad back. When an ad is shown, a Video placement ad is
 * requested and an analytics event is logged.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Dialogs;
using System.Collections.Generic;
using Tutorial;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

public class AdsInMainMenuBehaviour : MonoBehaviour
{
    public static AdsInMainMenuBehaviour instance;

    [Header("Work in eitor?")]
    public bool _workInEditor;

    private AdsMediationBehaviour _adsBehaviour;
    private AdsMediationBehaviour AdsBehaviour
    {
        get
        {
            if(_adsBehaviour == null)
            {
                _adsBehaviour = gameObject.GetComponentSafe<AdsMediationBehaviour>();
            }

            return _adsBehaviour;
        }
    }

    private MenuTutorial _menuTutorial;

    [Header("This componen must be under Ads Behaviour")]
    public AdsMainMenuType Behaviour = AdsMainMenuType.SHOW_AFTER_NEXT_MAINMENU;
    public int MenuLaunchAdsCount = 1;

    [Header("Force or not")]
    public ObscuredBool _isNonSkipable = false;

    ObscuredInt _mainMenuLoadedCount = 0;

    public enum AdsMainMenuType
    {
        ALWAYS_SHOW,
        SHOW_AFTER_NEXT_MAINMENU,
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        // This also runs on a copy that is being destroyed; OnDestroy removes its handler again.
        DontDestroyOnLoad(gameObject);

        SceneManager.sceneLoaded += SceneManagerOnSceneLoaded;
    }
    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= SceneManagerOnSceneLoaded;
    }

    private void SceneManagerOnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        if (scene.name == "Loduot")
        {
            OnLoadoutSceneLoaded();
        }
    }

    private void OnLoadoutSceneLoaded()
    {
        // Every load is counted, including those where no ad ends up shown.
        _mainMenuLoadedCount++;

        bool show = false;
        switch (Behaviour)
        {
            case AdsMainMenuType.ALWAYS_SHOW:
                {
                    show = true;
                }
                break;

            // Only loads beyond MenuLaunchAdsCount qualify: with 1, the first load gives 1 > 1,
            // false, and the second gives 2 > 1, true.
            case AdsMainMenuType.SHOW_AFTER_NEXT_MAINMENU:
                {
                    show = _mainMenuLoadedCount > MenuLaunchAdsCount;
                }
                break;
        }

        var rateUsIsStanding = RateUsController.instance != null && RateUsController.instance.canShow;

        if (_menuTutorial == null)
        {
            // Looked up lazily and cached; it stays null, and never blocks the ad, when no
            // MenuTutorial exists in the scene.
            _menuTutorial = FindObjectOfType<MenuTutorial>();
        }

        var tutorialIsStanding = _menuTutorial != null && !_menuTutorial.isTutorialFinished;
  
        if (show && !rateUsIsStanding && !tutorialIsStanding)
        {
            UnityAdsController.Instance.ShowAd(UnityAdsController.Placements.Video, null, null, null);
            SendAnalytics();
        }
    }

    private void SendAnalytics()
    {
        // Skipped silently when no analytics instance exists; the event records the current scene
        // name.
        if (AnalyticsBehaviour.Instance == null)
            return;

        var firebaseParams = new Dictionary<string, object>();
        firebaseParams.Add("Ads by enter in main menu", Application.loadedLevelName);

        AnalyticsBehaviour.Instance.AddEvent("Show Ads", firebaseParams);
    }
}
