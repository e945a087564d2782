/*
 * Shows both teams' scores every frame from the room's teamA and teamB properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTournament : MonoBehaviour {

	public Text _teamA;
	public Text _teamB;
	
	void Update () {
		int aScore =0;
		int bScore = 0;
		
		// Outside a room, or with a key missing, that team's score shows as 0.
		if (PhotonNetwork.room != null)
		{
			if(PhotonNetwork.room.CustomProperties.ContainsKey("teamA"))
			{
				aScore = (int)PhotonNetwork.room.CustomProperties["teamA"];
			}
			
			if(PhotonNetwork.room.CustomProperties.ContainsKey("teamB"))
			{
				bScore = (int)PhotonNetwork.room.CustomProperties["teamB"];
			}
		}
		
		// The score sits inside a rich-text white colour tag.
		_teamA.text = "TEAM ALPHA - <color=white>" + aScore + " </color>";
		_teamB.text = "TEAM BRAVO - <color=white>" + bScore + " </color>";
	}
}
