/*
 * Runs the army battle as one coroutine of stages. It first puts the player on the mothership,
 * holding the mothership still, and releases it when the landing process ends. Next it sets a task
 * and waits until no AI captured at Start remains on a team other than the player's. Then it
 * unlocks landing and waits for a new landing before finishing. Pausing the app ends the mission
 * at once.
 */
using _3DArmory;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class MissionArmyBattle : MissionBase
{
    public Mothership _skat;
    public Transform _skatLandingPoint;
    public NavigationPointWay _way1;
    public NavigationPointWay _returnWay;

    private bool _wayReached = false;

    private List<AritifitialInteligence> _allObjects = new List<AritifitialInteligence>();
    protected override void Start()
    {
        // AI is captured before base.Start, so units created later are never checked by the team
        // loop.
        _allObjects = UnityEngine.Object.FindObjectsOfType<AritifitialInteligence>().ToList();
        base.Start();
        StartCoroutine(Mission());
    }

    protected override void Update()
    {
        base.Update();
    }

    public void OnWayReachedEvent()
    {
        _wayReached = true;
    }

    private IEnumerator Mission()
    {
        _way1.HideAllWaypoints();
        _way1.OnAllPathReachedEvent = this.OnWayReachedEvent;

        _returnWay.HideAllWaypoints();
        while (!this.PlayerIsReady()) { yield return null; }

        Debug.Log("Start mission");

        // Speeds are saved before zeroing so the mothership can resume the same motion once the
        // player is released.
        float lastSkatOrienSpeed = _skat._orientSpeed;
        float lastSkatSpeed = _skat._forwardSpeed;

        _skat._orientSpeed = 0f;
        _skat._forwardSpeed = 0f;
        _skat._dontChangeAltitude = true;

        yield return new WaitForSeconds(3f);

        // OnPlayerStarted has fast-landed the player, so this waits until GetLandingProcess turns
        // false.
        while (_playerVehShip.GetLandingProcess())
        {
            yield return null;
        }

        _way1.Initialization();
        _skat._orientSpeed = lastSkatOrienSpeed;
        _skat._forwardSpeed = lastSkatSpeed;
        _skat._dontChangeAltitude = false;
        _playerVehShip.SetLandingTimeBlock(false);

        yield return new WaitForSeconds(3f);

        Debug.LogError("On landing up");

        MissionTask task2 = AddTask("Task2", "Help your ally army");

        yield return new WaitForSeconds(3f);

        while (true)
        {
            bool allDeath = true;
            foreach (AritifitialInteligence obj in _allObjects)
            {
                // Destroyed AI compares equal to null under Unity and is skipped, so destroyed and
                // other-team-free both count as cleared.
                if (obj != null)
                {
                    if (SafeGetComponent.GetComponentSafe<ArtifitialIntelegenceTeam>(obj).GetTeam() != _playerVehShip.Pilot.Plyer_GetTeam())
                    {
                        allDeath = false;
                    }
                }
            }

            if (allDeath) { break; }

            yield return null;
        }

        ChangeTaskStatus(task2, MissionStatusType.COMPLETED);
        Debug.LogError("All killed");
        _playerVehShip.UnlockLandingBlock();
        _returnWay.Initialization();

        MissionTask task3 = AddTask("Task3", "Land your aircraft on flying fortress");

        // Finishes on the next frame GetLandingProcess reports true after the return route is
        // shown.
        while (!_playerVehShip.GetLandingProcess())
        {
            yield return null;
        }

        ChangeTaskStatus(task3, MissionStatusType.COMPLETED);
        Debug.LogError("Mission complete");
        _returnWay.HideAllWaypoints();

        yield return new WaitForSeconds(3f);

        MissionCompleted();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Any app pause completes the mission; MissionCompleted's flag keeps later calls from
        // leaving twice.
        if (pauseStatus) //app pause 
        {
            MissionCompleted();
        }
    }

    protected override void OnPlayerStarted(VehShip playerShip)
    {
        base.OnPlayerStarted(playerShip);
        Debug.Log("On Player Started");
        LandingPlayer();
    }


    private void LandingPlayer()
    {
        _playerVehShip.FastLandingToMothership(_skat, _skatLandingPoint, true);
    }
}
