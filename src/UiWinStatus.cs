/*
 * Shows the localised end-of-mission banner and return message for a mission status, with a sound
 * on a plain win.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class UiWinStatus : MonoBehaviour
{
	public Text _missioNStatusText;
	public Text _returnText;
	public AudioClip _winSound;
	public AudioClip _loseSound;
	
	public void Show(MissionStatus status)
	{
		// These defaults serve WIN and any status without a case; FAILED and RAID_LOSE replace
		// only the status text.
		string statusMessage = "Mission Completed";
		string message = "returning to lobby....";
		
		switch (status)
		{
			case MissionStatus.WIN:
				// Plays at the main camera, only when a clip is set and the audio system exists.
				if (_winSound != null && BB_AudioSys.instance != null)
				BB_AudioSys.instance.Play(_winSound, Camera.main.transform);
				break;

			case MissionStatus.FAILED:
				statusMessage = "Mission Failed";
				break;
			case MissionStatus.RAID_WIN:
				statusMessage = "RaidWinMessage";
				message = "RaidWinReturnMessage";
				break;
			
			case MissionStatus.RAID_LOSE:
				statusMessage = "RaidLoseMessage";
				break;
		}
		// The chosen strings are used as terms for ScriptLocalization.Get, not shown directly.
		_missioNStatusText.text = ScriptLocalization.Get(statusMessage);
		_returnText.text = ScriptLocalization.Get(message);
	}
}
