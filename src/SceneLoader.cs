using System;
using System.Collections;
using System.Collections.Generic;
using DraviBex.UI;
using UnityDI;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.SceneManagement;

/// <summary>
/// Load parent gui scene and main level additive in same time
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public static string GuiPrefabName = "LoadingScreen";
    
    [SerializeField] private List<string> _scenesNames;

    private Gui gui;
    private LoadingScreen loadingScreen;
    private int _updateCounter;

    [SerializeField] [Space]
    private float timeToLoading = 4f;

    [SerializeField] private bool _showLoading = true;

    private void Awake()
    {
        // Photon messages are held while the additive scenes load (on the next frame), so none reach
        // objects that do not exist yet.
        PhotonNetwork.isMessageQueueRunning = false;

        foreach (string sceneName in _scenesNames)
        {
            SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
        }

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The scenes load in the order asked, so the last one loaded means all are there (with
        // none listed, the first scene loaded).
        if (_scenesNames.IndexOf(scene.name) == _scenesNames.Count - 1)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            PhotonNetwork.isMessageQueueRunning = true;
        }
    }

    private void Start()
    {
        if (_showLoading)
        {
            StartCoroutine(LoadingCoroutine());
        }
    }

    private IEnumerator LoadingCoroutine()
    {
        Load();

        // Counts frames, not seconds: 4 means about four frames at end of frame.
        while (_updateCounter < timeToLoading)
        {
            _updateCounter++;
            yield return new WaitForEndOfFrame();
        }

        Unload();
    }

    private void Load()
    {
        gui = ContainerHolder.Container.Resolve<Gui>();
        loadingScreen = gui.Show<LoadingScreen>(GuiPrefabName, GuiScreenType.LOADING_BIG);
    }

    private void Unload()
    {
        gui.Close(loadingScreen.gameObject);
    }

    private void OnDestroy()
    {
        // Unloads every scene this loader added when it is destroyed; empty names are skipped.
        if (_scenesNames == null || _scenesNames.Count == 0)
        {
            return;
        }

        foreach (string sceneName in _scenesNames)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                continue;
            }
            
            try
            {
                Scene scene = SceneManager.GetSceneByName(sceneName);
                SceneManager.UnloadSceneAsync(scene);
            }
            catch(Exception e)
            {
                Debug.LogError("Can't unload scene with name: " + sceneName + " " + e.Message + " " + e.StackTrace);
            }
        }
    }
}
