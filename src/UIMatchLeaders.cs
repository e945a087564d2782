/*
 * Builds the in-match leaderboard. AddPlayerToBoard instantiates a row prefab under a grid chosen
 * by the current game mode, fills it, and records it in LeadersList so ClearBoard can destroy
 * every row before the next rebuild. Deathmatch rows go under one grid; team deathmatch rows go
 * under the grid indexed by team. ActivateLeads shows or hides the panel for the current mode.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIMatchLeaders : MonoBehaviour
{
	public GameObject DMLeads; 
	public GameObject TDMLeads;
	public GameObject UILeadersPrefab;
	public GameObject UITDMLeadersPrefab;
	public Text PlayerCount;
	public GameObject UILeadersGrid;
	public GameObject[] UITDMLeadersGrid;
	public List<GameObject> LeadersList;
	
	public void ClearBoard()
	{
		if (LeadersList.Count > 0) 
		{
			foreach (GameObject go in LeadersList)
			{
				Destroy(go);  
			}
			LeadersList.Clear(); 
		}
	}
	
	public void AddPlayerToBoard(string name, int frags, int deaths, int lvl, int ping, bool moderator, bool vip, bool isMe, int count, int team)
	{
		GameObject Leader = null;
		// Modes other than the two cases create no row, and nothing is added to the list.
		switch(GameMode.instance.GetCurrentMode())
		{
			case (GameMode.Mode.DEATH_MATCH):
			{
				Leader = Instantiate(UILeadersPrefab, Vector3.zero, Quaternion.identity);
				Leader.transform.parent = UILeadersGrid.gameObject.transform;
			}
			break;
			case (GameMode.Mode.TEAM_DEATH_MATCH):
			{
				Leader = Instantiate(UITDMLeadersPrefab, Vector3.zero, Quaternion.identity); 
				// team is used directly as an array index, so it must lie within UITDMLeadersGrid.
				Leader.transform.parent = UITDMLeadersGrid[team].gameObject.transform; 
			}	
			break;
		}
		if (Leader != null)
		{
			Leader.transform.localPosition = new Vector3( 0f, 0f, 0f );
			Leader.transform.localScale = new Vector3( 1f, 1f, 1f );
		
			UIMatchPlayerLead playerLead = SafeGetComponent.GetComponentSafe< UIMatchPlayerLead >( Leader );
		
			playerLead.SetName(name);
			playerLead.SetFrags(frags);
			playerLead.SetPing(Mathf.Clamp(ping, 0, 99));
			// Kills over deaths when both are positive, otherwise 1; e.g. 10 frags and 4 deaths
			// give 2.5, while 5 frags and 0 deaths give 1.
			if(deaths > 0 && frags > 0)
			{
				playerLead.SetKD((float)frags / (float)deaths);
			}
			else
			{
				playerLead.SetKD(1f);
			}
			playerLead.SetLevel(lvl);
			playerLead.SetDeaths(deaths);
			
			// Moderator takes precedence, so VIP is set only for non-moderators; SetMe below runs
			// for every row regardless of these flags.
			if(moderator)
				playerLead.SetModerator(moderator);
			else
			if(vip)
				playerLead.SetVIP(vip);
			
				playerLead.SetMe(isMe);
			
			// The sort key is count minus frags, so more frags give a smaller key; with count 20,
			// 12 frags yield 8.
			playerLead.SetSortName(count - frags);

			LeadersList.Add(Leader);
		}
	}
	
	public void SetPlayerCount(int cnt)
	{
		PlayerCount.text = cnt.ToString();
	}

    public void ResetGrid()
    {
        switch (GameMode.instance.GetCurrentMode())
        {
            case (GameMode.Mode.DEATH_MATCH):
                {
                }
                break;
            case (GameMode.Mode.TEAM_DEATH_MATCH):
                {
                    for (int i = 0; i < UITDMLeadersGrid.Length; i++)
                    {
                    }
                }
                break;
        }
    }
	
	public void ActivateLeads(bool state)
	{
		switch(GameMode.instance.GetCurrentMode())
		{
			case (GameMode.Mode.DEATH_MATCH):
			{
				DMLeads.gameObject.SetActive(state);	
			}
			break;
			case (GameMode.Mode.TEAM_DEATH_MATCH):
			{
				TDMLeads.gameObject.SetActive(state);	
			}	
			break;
		}
	}
}
