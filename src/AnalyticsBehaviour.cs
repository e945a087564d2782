/*
 * Keeps one persistent analytics component and forwards named design events to GameAnalytics, with
 * or without a parameter dictionary. Awake enforces a single instance and Start checks that a
 * project id is set. Other scripts, such as the button helper, reach AddEvent through Instance.
 * Every scene load also reports a "LoadLevel" event carrying the scene name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;

/// <summary>
/// Core analytics behaviour
/// </summary>
public class AnalyticsBehaviour : MonoBehaviour
{
	public const string ANALYTICS_KILL_EVENT = "Kill";
	public const string ANALYTICS_DEATH_EVENT = "Death";
	public const string ANALYTICS_LOAD_LEVEL_EVENT = "LoadLevel";
	public const string ANALYTICS_LEVEL_NAME_EVENT = "LevelName";

	public const string ANALYTICS_CLICK_BUTTON_EVENT = "ClickButton";
	public const string ANALYTICS_BUTTON_NAME_EVENT = "Name";

	public static AnalyticsBehaviour Instance;

	[Header("Enter analytics id here")]
	public ObscuredString _analyticsId = "YOUR_ANALYTICS_PROJECT_ID";

	void Awake ()
	{
		// A later copy destroys its whole GameObject and returns before touching Instance, so the
		// first one created stays the singleton.
		if(Instance != null)
		{
			Destroy (gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	void Start()
	{
        // The obscured field converts implicitly to a plain string for the check. The default
        // placeholder is not empty, so this throws only when the inspector field has been cleared.
        string analyticsId = _analyticsId;
		if(string.IsNullOrEmpty(analyticsId))
			throw new NullReferenceException("Please enter proejct id for analytics");
	}

	/// <summary>
	/// Hands the event, with its parameters when it has any, to the analytics service.
	/// </summary>
	public void AddEvent(string eventName, IDictionary<string, object> paramsDictionary = null)
	{
		if (paramsDictionary == null)
			GameAnalytics.NewDesignEvent(eventName);
		else
			GameAnalytics.NewDesignEvent(eventName, paramsDictionary);
	}

	void OnLevelWasLoaded(int level)
	{
		Dictionary <string,object> eventParams = new Dictionary<string, object>();
		eventParams.Add(ANALYTICS_LEVEL_NAME_EVENT, Application.loadedLevelName);
		AddEvent(ANALYTICS_LOAD_LEVEL_EVENT, eventParams);
	}
}
