/*
 * Hides this object at start unless the build is a tournament build.
 */
using UnityEngine;

public class MainMenuUiStatusByTournament : MonoBehaviour 
{
	private void Start () 
    {
        gameObject.SetActive(TournamentBuildType.Type == TournamentBuildTypeEnum.TOURNAMENT);
	}

}
