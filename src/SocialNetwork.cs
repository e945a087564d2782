using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Debug = UnityEngine.Debug; // to prevent UnityEngine.Debug errors

/// <summary>
/// Основной класс для работы с социальными сетями
/// </summary>
public class SocialNetwork : MonoBehaviour
{
	/// <summary>
	/// Статус инициализации объекта
	/// </summary>
	private static SocialNetworkStatus _status = SocialNetworkStatus.NotInitialized;
	
	/// <summary>
	/// Набор доступных социальных API
	/// </summary>
	private static SocialAPI[] _apis = new SocialAPI[0];

	// Current social network API
	/// <summary>
	/// Текущее социальное API
	/// </summary>
	private static SocialAPI _api;

	/// <summary>
	/// Параметры GET в запросе от социальной сети
	/// </summary>
	public static readonly Dictionary<string, string> UrlParams = new Dictionary<string, string>();

	// Current social user
	/// <summary>
	/// Текущий социалный пользователь
	/// </summary>
	public SocialNetworkUser CurrentUser
	{
		get
		{
			// TestInstance only logs. Before Start picks an API, _api is null.
			TestInstance();
			return _api.CurrentUser;
		}
	}

	/// <summary>
	/// Все инициализированные пользователи: USERID, USER
	/// </summary>
	public static readonly Dictionary<string, SocialNetworkUser> Users = new Dictionary<string, SocialNetworkUser>();
	/// <summary>
	/// The friends.
	/// </summary>
	public static readonly Dictionary<string, SocialNetworkUser> Friends = new Dictionary<string, SocialNetworkUser>();
	/// <summary>
	/// The friends in game.
	/// </summary>
	public static readonly Dictionary<string, SocialNetworkUser> FriendsInGame = new Dictionary<string, SocialNetworkUser>();

	/// <summary>
	/// Тестовый вызов инициализации объекта
	/// </summary>
	private static void TestInstance()
	{
		// Reading Instance may find or create the object; this check itself only logs.
		if (Instance == null)
		{
			Debug.Log("SocialNetwork.Instance == null");
		}
	}

	/// <summary>
	/// Флаг обработки параметров
	/// </summary>
	private static bool _isUrlParamsIsSet = false;

	/// <summary>
	/// Флаг обработки параметров
	/// </summary>
	public static bool IsUrlParamsIsSet
	{
		get
		{
			TestInstance();
			return _isUrlParamsIsSet;
		}
		private set
		{
			TestInstance();
			_isUrlParamsIsSet = value;
		}
	}

	/// <summary>
	/// Статус объекта
	/// </summary>
	public static SocialNetworkStatus Status
	{
		get
		{
			TestInstance();
			return _status;
		}
		private set
		{
			TestInstance();
			_status = value;
		}
	}

	/// <summary>
	/// Local instance
	/// </summary>
	private static SocialNetwork _instance;

	/// <summary>
	/// Общий объект
	/// </summary>
	public static SocialNetwork Instance
	{
		get
		{
			// Lookup order: the cached field, then any instance in the scene, then a copy of the
			// "SocialNetwork" prefab from Resources.
			if (_instance == null)
			{
				// find
				_instance = FindObjectOfType(typeof(SocialNetwork)) as SocialNetwork;
				if (_instance == null)
				{
					// create
					_instance = ((GameObject)Instantiate(Resources.Load("SocialNetwork", typeof(GameObject)))).GetComponentInChildren<SocialNetwork>();
					
					// set instance name
					_instance.gameObject.name = "SocialNetwork";
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// The _is https.
	/// </summary>
	private static bool _isHttps;

	/// <summary>
	/// The url.
	/// </summary>
	internal string url;

	/// <summary>
	/// Indicates whether this instance is https.
	/// </summary>
	public static bool IsHttps
	{
		get
		{
			// Counts as https until URL parameters are set; after that it follows the stored page
			// scheme.
			return !IsUrlParamsIsSet || _isHttps;
		}
		private set
		{
			_isHttps = value;
		}
	}

	/// <summary>
	/// Получение инфо о пользователе по его идентификатору
	/// </summary>
	/// <param name="userId">
	/// The user ID.
	/// </param>
	/// <returns>
	/// The <see cref="SocialNetworkUser"/>.
	/// </returns>
	public SocialNetworkUser GetUser(string userId)
	{
		TestInstance();
		SocialNetworkUser user;

		// Already cached users are returned without asking an API.
		if (Users.TryGetValue(userId, out user))
		{
			return user;
		}

		// The first API whose non-empty prefix starts the id is asked. The loop stops there even
		// if that API returns null.
		foreach (SocialAPI api in _apis)
		{
			if (string.IsNullOrEmpty(api.UserIdPrefix))
				continue;

			if (userId.StartsWith(api.UserIdPrefix) == false)
				continue;

			user = api.GetUser(userId);
			break;
		}

		// Falls back to the current API, and returns null before one is chosen.
		return user ?? (_api == null ? null : _api.GetUser(userId));
	}

	/// <summary>
	/// Диалог покупки 
	/// </summary>
	/// <param name="itemInfo">
	/// The item id.
	/// </param>
	/// <param name="statusCallback">
	/// The status callback.
	/// </param>
	public void ShowPaymentsDialog(GoodsDBItemInfo itemInfo, Action<PaymentsDialogStatus> statusCallback)
	{
		TestInstance();
		Debug.Log("ShowPaymentsDialog: " + itemInfo.name);
		// Before initialization the call only logs and statusCallback is never invoked.
		if (_api == null)
		{
			Debug.Log("ShowPaymentsDialog: Social API Not Initialized Yet!");
			return;
		}
		_api.ShowPaymentsDialog(itemInfo, statusCallback);
	}

	/// <summary>
	/// The awake.
	/// </summary>
	public void Awake()
	{
		// A second copy destroys its own object, so one instance survives scene loads.
		if (_instance != null && _instance != this)
		{
			// delayed destroy
			Destroy(gameObject);
			return;
		}

		_instance = this;
		gameObject.name = "SocialNetwork";

		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(_instance);
	}

	/// <summary>
	/// The start.
	/// </summary>
	/// <returns>
	/// The <see cref="IEnumerator"/>.
	/// </returns>
	public System.Collections.IEnumerator Start()
	{
		// A duplicate whose Awake destroyed it stops here.
		if (_instance != null && _instance != this)
		{
			Debug.Log("SocialNetwork.Start: Уже есть инстанс SocialNetwork!");
			yield break;
		}

		// Start is a coroutine; a repeat run after success does nothing.
		if (Status == SocialNetworkStatus.Initialized)
			yield break;

		Status = SocialNetworkStatus.Initializing;

		// APIs are the child components. Each is kept across scene loads.
		_apis = GetComponentsInChildren<SocialAPI>();
		if (_apis.Length == 0)
		{
			Debug.Log("SocialNetwork.Start: Не найдены доступные социальные API");
			Status = SocialNetworkStatus.InitializationFailed;
			yield break;
		}

		foreach (SocialAPI api in _apis)
		{
			DontDestroyOnLoad(api);
		}

		#region Wait
		// Waits 10 seconds of frame time, about 300 frames at 30 fps, before marking
		// initialization as failed.
		float initTime = 0;
		while (true)
		{
			initTime += Time.deltaTime;
			if (initTime > 10f)
			{
				Debug.Log("SocialNetwork.Start: Таймаут инициализации социального API");
				Status = SocialNetworkStatus.InitializationFailed;
				yield break;
			}
			
			bool needBreak = false;
			// The first API in child order that reports Initialized becomes current; any others
			// are not used.
			foreach (SocialAPI api in _apis)
			{
				if (api.Status == SocialAPIStatus.Initialized)
				{
					// Set Actual API
					_api = api;
					needBreak = true;
					break;
				}
			}
			if (needBreak)
			{
				break;
			}
			yield return null;
		}
		Status = SocialNetworkStatus.Initialized;
		#endregion
	}

	/// <summary>
	/// Calling JS function for reading URL parameters
	/// </summary>
	/// <param name="objName">
	/// The obj name.
	/// </param>
	/// <param name="setUrlMethod">
	/// The set url method.
	/// </param>
	public static void GetUrlParams(string objName, string setUrlMethod)
	{
		TestInstance();
		// Runs script in the hosting page, which sends the full page address back through
		// SendMessage. objName and setUrlMethod go inside single quotes as they are, so they must
		// not contain one.
		Application.ExternalEval
		(
			"u.getUnity()" +
			".SendMessage('" + objName +
			"', '" + setUrlMethod +
			"', window.location.toString());"
		);
	}

	/// <summary>
	/// Сет URL параметров (парсинг)
	/// </summary>
	/// <param name="getRequest">
	/// The get request.
	/// </param>
	public void SetUrl(string getRequest)
	{
		// Only the first call parses.
		if (IsUrlParamsIsSet)
			return;

		url = getRequest;

		// The scheme check ignores case.
		IsHttps = url.ToLower().StartsWith("https");
		
		Debug.Log("document location: " + getRequest);
		string paramsString = getRequest.Substring(getRequest.IndexOf('?') + 1);
		string[] keyValuePairs = paramsString.Split('&');
		foreach (string kvPair in keyValuePairs)
		{
			string kv = kvPair.Trim();
			if (string.IsNullOrEmpty(kv))
				continue;

			// Pairs without '=' are dropped, "k=" gives an empty value, and for a repeated key the
			// last one wins.
			if (kv.Contains("="))
			{
				int spIndex = kv.IndexOf("=", StringComparison.Ordinal);
				string key = kv.Substring(0, spIndex).Trim();
				string value = string.Empty;
				if ((spIndex + 1) < kv.Length)
					value = kv.Substring(spIndex + 1, kv.Length - spIndex - 1).Trim();

				// Only values are unescaped; keys are stored as written.
				UrlParams[key] = WWW.UnEscapeURL(value);
			}
		}
		Debug.Log("url parameters: \r\n" + string.Join("\r\n", UrlParams.Select(t => t.Key + " = " + t.Value).ToArray()));
		IsUrlParamsIsSet = true;
	}

	/// <summary>
	/// The get api.
	/// </summary>
	/// <returns>
	/// The <see cref="SocialAPI"/>.
	/// </returns>
	internal static SocialAPI GetAPI()
	{
		TestInstance();
		return _api;
	}

	/// <summary>
	/// The get ap is.
	/// </summary>
	/// <returns>
	/// The <see cref="SocialAPI[]"/>.
	/// </returns>
	internal static SocialAPI[] GetAPIs()
	{
		TestInstance();
		return _apis;
	}

	/// <summary>
	/// The group url.
	/// </summary>
	public static string GroupUrl
	{
		get
		{
			TestInstance();
			// Empty string, never null, before an API is chosen.
			if (_api == null)
				return string.Empty;
			return _api.groupUrl ?? string.Empty;
		}
	}

	/// <summary>
	/// The app url.
	/// </summary>
	public static string AppUrl
	{
		get
		{
			TestInstance();
			if (_api == null)
				return string.Empty;
			return _api.appUrl ?? string.Empty;
		}
	}

	/// <summary>
	/// The get payments item info.
	/// </summary>
	/// <param name="itemId">
	/// The item id.
	/// </param>
	/// <returns>
	/// The <see cref="PaymentsItemInfo"/>.
	/// </returns>
	public static PaymentsItemInfo GetPaymentsItemInfo(string itemId)
	{
		TestInstance();
		// Needs the API chosen in Start; before that _api is null.
		return _api.GetPaymentsItemInfo(itemId);
	}

	/// <summary>
	/// The save wall post.
	/// </summary>
	/// <param name="image">
	/// The image.
	/// </param>
	/// <param name="message">
	/// The message.
	/// </param>
	/// <param name="url">
	/// The url.
	/// </param>
	/// <param name="onEndCallback">
	/// The on end callback.
	/// </param>
	/// <param name="imageName">
	/// The image name.
	/// </param>
	/// <param name="imageFormat">
	/// The image format.
	/// </param>
	public static void SaveWallPost(
		byte[] image, 
		string message = null, 
		string url = null,
		Action<bool, string> onEndCallback = null,
		string imageName = "photo.png",
		string imageFormat = "image/png")
	{
		TestInstance();
		// Needs the API chosen in Start; before that _api is null.
		_api.SaveWallPost(image, message, url, onEndCallback, imageName, imageFormat);
	}

	/// <summary>
	/// Публикация на стене
	/// </summary>
	/// <param name="postData">
	/// The post data.
	/// </param>
	/// <param name="onEndCallback">
	/// The on end callback.
	/// </param>
	public static void SaveWallPost(SocialNetworkPost postData, Action<bool, string> onEndCallback = null)
	{
		TestInstance();
		_api.SaveWallPost(postData, onEndCallback);
	}

	/// <summary>
	/// The is support wall post.
	/// </summary>
	public static bool IsSupportWallPost
	{
		get
		{
			TestInstance();
			// False before an API is chosen.
			return _api != null && _api.IsSupportWallPost;
		}
	}
}
