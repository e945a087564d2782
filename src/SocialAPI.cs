using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The game's client of a web portal's JavaScript API, a child of SocialNetwork: asks the page for its address (the URL
/// parameters), loads the viewer and the friends, posts to the wall and opens the payments dialog. The page answers
/// each call by SendMessage with JSON, {"response": …} or {"error": …}.
/// </summary>
public class SocialAPI : MonoBehaviour
{
	/// <summary>Starts the game's ids of this portal's users.</summary>
	public string UserIdPrefix = "wp";
	public string groupUrl;
	public string appUrl;

	private readonly Queue<Action<bool, string>> _wallPostCallbacks = new Queue<Action<bool, string>>();
	private readonly Queue<Action<PaymentsDialogStatus>> _paymentsCallbacks = new Queue<Action<PaymentsDialogStatus>>();
	private readonly Dictionary<string, PaymentsItemInfo> _items = new Dictionary<string, PaymentsItemInfo>();
	private string _viewerId;

	public SocialAPIStatus Status { get; private set; }

	public SocialNetworkUser CurrentUser { get; private set; }

	public bool IsSupportWallPost
	{
		get { return true; }
	}

	void Awake()
	{
		// The page answers through SocialNetwork.SetUrl, which parses the parameters once.
		SocialNetwork.GetUrlParams(GetComponentInParent<SocialNetwork>().name, "SetUrl");
	}

	void Start()
	{
		if (!SocialNetwork.UrlParams.TryGetValue("viewer_id", out _viewerId))
		{
			Status = SocialAPIStatus.InitializationFailed;
			return;
		}
		SocialNetwork.UrlParams.TryGetValue("group_url", out groupUrl);
		SocialNetwork.UrlParams.TryGetValue("app_url", out appUrl);
		Status = SocialAPIStatus.Initializing;
		Call("users.get", "OnViewer", "user_ids", _viewerId);
	}

	/// <summary>The user from the cache, else asked of the portal; null while the portal has not answered or knows no such user.</summary>
	public SocialNetworkUser GetUser(string userId)
	{
		SocialNetworkUser user;
		if (!SocialNetwork.Users.ContainsKey(userId))
			Call("users.get", "OnUsers", "user_ids", userId.StartsWith(UserIdPrefix) ? userId.Substring(UserIdPrefix.Length) : userId);
		SocialNetwork.Users.TryGetValue(userId, out user);
		return user;
	}

	public PaymentsItemInfo GetPaymentsItemInfo(string itemId)
	{
		PaymentsItemInfo item;
		if (!_items.ContainsKey(itemId))
			Call("payments.getItem", "OnItem", "item_id", itemId);
		_items.TryGetValue(itemId, out item);
		return item;
	}

	public void ShowPaymentsDialog(GoodsDBItemInfo itemInfo, Action<PaymentsDialogStatus> statusCallback)
	{
		_paymentsCallbacks.Enqueue(statusCallback);
		Application.ExternalCall("showOrderBox", name, "OnOrder", itemInfo.name);
	}

	public void SaveWallPost(byte[] image, string message, string url, Action<bool, string> onEndCallback, string imageName, string imageFormat)
	{
		SaveWallPost(new SocialNetworkPost { image = image, message = message, url = url, imageName = imageName, imageFormat = imageFormat }, onEndCallback);
	}

	/// <summary>Posts on the viewer's wall; onEndCallback gets true and the post id, or false and the portal's error.</summary>
	public void SaveWallPost(SocialNetworkPost postData, Action<bool, string> onEndCallback)
	{
		_wallPostCallbacks.Enqueue(onEndCallback);
		Call("wall.post", "OnWallPost", "owner_id", _viewerId, "message", postData.message ?? "", "attachments", postData.url ?? "",
			"photo", postData.image == null ? "" : Convert.ToBase64String(postData.image), "photo_name", postData.imageName, "photo_type", postData.imageFormat);
	}

	private void Call(string method, string callback, params string[] parameters)
	{
		Application.ExternalCall("callPortalApi", new object[] { name, callback, method }.Concat(parameters).ToArray());
	}

	private void OnViewer(string answer)
	{
		CurrentUser = OnUsers(answer).FirstOrDefault();
		if (CurrentUser == null)
		{
			Status = SocialAPIStatus.InitializationFailed;
			return;
		}
		Call("friends.get", "OnFriends", "user_id", _viewerId);
	}

	private void OnFriends(string answer)
	{
		foreach (SocialNetworkUser friend in OnUsers(answer))
		{
			SocialNetwork.Friends[friend.id] = friend;
			if (friend.isAppUser)
				SocialNetwork.FriendsInGame[friend.id] = friend;
		}
		Status = SocialAPIStatus.Initialized;
	}

	/// <summary>The users of an answer, each kept in SocialNetwork.Users.</summary>
	private List<SocialNetworkUser> OnUsers(string answer)
	{
		List<SocialNetworkUser> users = new List<SocialNetworkUser>();
		foreach (Dictionary<string, object> fields in (Response(answer) as List<object>) ?? new List<object>())
		{
			SocialNetworkUser user = new SocialNetworkUser
			{
				id = UserIdPrefix + fields["id"],
				firstName = (string)fields["first_name"],
				lastName = (string)fields["last_name"],
				isAppUser = Equals(fields["app_user"], true)
			};
			SocialNetwork.Users[user.id] = user;
			users.Add(user);
		}
		return users;
	}

	private void OnItem(string answer)
	{
		Dictionary<string, object> fields = Response(answer) as Dictionary<string, object>;
		if (fields != null)
			_items[(string)fields["item_id"]] = new PaymentsItemInfo { title = (string)fields["title"], price = Convert.ToInt32(fields["price"]) };
	}

	private void OnWallPost(string answer)
	{
		Dictionary<string, object> post = Response(answer) as Dictionary<string, object>;
		Dictionary<string, object> fields = (Dictionary<string, object>)MiniJson.JsonDecode(answer);
		_wallPostCallbacks.Dequeue().TryCall(post != null, post != null ? Convert.ToString(post["post_id"]) : (string)fields["error"]);
	}

	/// <summary>The dialog's end: "success", "cancel" or "fail".</summary>
	private void OnOrder(string result)
	{
		_paymentsCallbacks.Dequeue().TryCall(result == "success" ? PaymentsDialogStatus.Paid : result == "cancel" ? PaymentsDialogStatus.Cancelled : PaymentsDialogStatus.Failed);
	}

	private static object Response(string answer)
	{
		object response;
		((Dictionary<string, object>)MiniJson.JsonDecode(answer)).TryGetValue("response", out response);
		return response;
	}
}
