/*
 * Fills the kill-camera panel with the killer's name, rank and aircraft, taken from the killer's
 * PhotonView and its owner's custom properties.
 */
using ExitGames.Client.Photon;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class UiKillCamera : MonoBehaviour
{
    private PhotonView _photonView;
    private PhotonPlayer _player;

    public Text KillerName;
    public Text KillerRankText;
    public Text KillerPlaneLevel;
    public Text KillerPlane;
    public Image KillerRank;
    public Image KillerShip;

    /// <summary>
    /// Setting the view also sets Player to the view's owner, or to null when the view is null.
    /// </summary>
    public PhotonView PhotonView
    {
        get
        {
            return _photonView;
        }
        set
        {
            _photonView = value;
            Player = _photonView != null ? _photonView.owner : null;
        }
    }

    private PhotonPlayer Player
    {
        get
        {
            return _player;
        }
        set
        {
            _player = value;
        }
    }

    /// <summary>
    /// Reads an int from the owner's custom properties; a missing key logs an error and yields 0,
    /// and a stored value that is not an int makes the cast throw.
    /// </summary>
    private int GetScore(string propertyName)
    {
        
        var myCustomProperties = Player.CustomProperties;

        if (myCustomProperties.ContainsKey(propertyName))
        {
             return (int)myCustomProperties[propertyName];
        }
        
        Debug.LogError("NOT CONTAIN PROPERTY: " + propertyName);
        
        return 0;
    }
    
    public void SetKiller(PhotonView killerView)
    {
        PhotonView = killerView;
        // A null view or owner leaves the panel unchanged.
        if (Player == null || PhotonView == null)
        {
            return;
        }
	  	var rank = GetScore(CustomProperties.PLAYER_RANK.ToString());
        var sprite = BB_PlayerInfo.instance.GetRankIconSprite(rank);
        KillerRank.sprite = sprite;
        // The rank icon is hidden when no sprite comes back for the rank.
        KillerRank.gameObject.SetActive(sprite != null);
        KillerRankText.text = rank.ToString();
        KillerName.text = Player.name; 
 
        var vehicle = PhotonView.GetComponentSafe<VehShip>();
        Ship ship = null;
        
        if(vehicle != null)
        {
        	ship = vehicle._ship;
        }
		
        if(ship != null)
        {
        	KillerShip.sprite = ship._shipIcon;
        	KillerPlane.text = ship._shipDisplayName;
        	// The level is shown as at least 1, so 0 or a negative level reads 1.
        	KillerPlaneLevel.text = Mathf.Clamp( (float)ship.level, 1f, float.MaxValue).ToString();
        }
        // Without a ship, the icon, name and level widgets are hidden and their old values are not
        // overwritten.
        KillerShip.gameObject.SetActive(ship != null);
        KillerPlane.gameObject.SetActive(ship != null);
        KillerPlaneLevel.gameObject.SetActive(ship != null);
    }

}
