/*
 * Survival mission that shows a dialogue line three seconds after start. It also checks once a
 * second whether the player's landing is complete and ends the mission when it is. Completion is
 * passed to the base class, whose flag makes leaving happen once.
 */
using IntuitionGames;
using System.Collections;
using UnityEngine;


public class MissionSurvival : MissionBase
{
    protected override void Start()
    {
        base.Start();
        StartCoroutine(Dialog());
        StartCoroutine(Mission());
        
    }

    private IEnumerator Dialog() { 
        yield return new WaitForSeconds(3f);
        UW_Dialogue.Dialogue("SurvivalDialog" + Random.Range(1, 2), true);
    }

    private IEnumerator Mission()
    {
        while (true)
        {
            // Checks once per second of scaled time, so the check waits while time is slowed.
            yield return new WaitForSeconds(1f);

            // Stays null until the base SearchPlayer coroutine finds the player.
            if (_playerVehShip != null)
            {
                if (_playerVehShip.GetLandingComplete())
                {
                    MissionCompleted();
                }
            }
        }
    }

    protected override void MissionCompleted()
    {
        base.MissionCompleted();

        if (_missionCompleted) { return; }

        LeaveBattleBehaviour leaveSceneBehaviour = GameObject.FindObjectOfType<LeaveBattleBehaviour>();
        if (leaveSceneBehaviour != null)
        {
            leaveSceneBehaviour.LeaveGame();
        }
    }
}
