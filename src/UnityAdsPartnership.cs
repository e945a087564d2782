/*
 * Holds inspector-set game and zone ids for an ad partner and picks the rewarded or the default
 * zone id by ad type. Its status methods and Initialization only log an "unchecked code" warning,
 * and the status methods then return true.
 */
using UnityEngine;

public class UnityAdsPartnership : MonoBehaviour {

	[SerializeField][Header("Game ID's")]
	private string _iosGameId;
	[SerializeField]
	private string _androidGameId;

	[Header("Zone ids")]
	[SerializeField]
	private string _defaultZoneId;
	[SerializeField]
	private string _rewardedZoneId;

	[Header("Test mode")]
	[SerializeField]
	private bool _enableTestMode;


	protected void Initialization() {
		string gameId = _androidGameId;

		Debug.LogWarning ("[" + GetType() + "] Reached unchecked code in '" + name + "' object", this);
	}
	private string GetAdIdByType (AdType typeOfAd)
	{
		// REWARDED maps to _rewardedZoneId, and every other AdType maps to _defaultZoneId.
		return  typeOfAd == AdType.REWARDED ? _rewardedZoneId : _defaultZoneId;
	}
	public bool IsInitialized()
	{
		Debug.LogWarning ("[" + GetType() + "] Reached unchecked code in '" + name + "' object", this);
		// Returns true without consulting any SDK state.
		return  true;
	}

	public bool IsReady() 
	{
		Debug.LogWarning ("[" + GetType() + "] Reached unchecked code in '" + name + "' object", this);
		return  true;
	}

	public bool IsShowed() 
	{
		Debug.LogWarning ("[" + GetType() + "] Reached unchecked code in '" + name + "' object", this);
		return  true;
	}
}
