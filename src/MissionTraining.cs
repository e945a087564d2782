/*
 * Scripted tutorial mission run by one coroutine. Training warships are hidden at Start. The
 * player is fast-landed on the mothership and released with invincibility, then follows a
 * navigation route whose completion callback sets _wayReached. The warships are then enabled and
 * the coroutine waits until each is null or dead. Tutorial panels, HUD missile button state and
 * statistics steps are switched at each stage, and completion or app pause reports the tutorial's
 * end once.
 */
using _3DArmory;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MissionTraining : MissionBase
{
    public Mothership _skat;
    public Transform _skatLandingPoint;
    public NavigationPointWay _way1;
    public NavigationPointWay _returnWay;

    [SerializeField] private UiTurotial _tutorial;
    [SerializeField] private UiPlayerAcircrafthud _playerAircraftHud;

    private bool _wayReached = false;

    private UiTurotial tutorial
    {
        get
        {
            if (_tutorial == null)
            {
                _tutorial = GameObject.FindObjectOfType<UiTurotial>();
            }
            return _tutorial;
        }
    }

    private UiPlayerAcircrafthud playerHud
    {
        get
        {
            if (_playerAircraftHud == null)
            {
                _playerAircraftHud = GameObject.FindObjectOfType<UiPlayerAcircrafthud>();
            }
            return _playerAircraftHud;
        }
    }

    public List<BoatAritifitialInteligence> _trainingWarship = new List<BoatAritifitialInteligence>();

    protected override void Start()
    {
        AnalyticsHelpers.ChangeMenu(MainMenuUiState.UserInterfaceState.Training, Time.time);

        // Ships are hidden before base.Start so they cannot act during the landing and route
        // stages.
        foreach (BoatAritifitialInteligence ai in _trainingWarship)
        {
            if (ai != null)
            {
                ai.gameObject.SetActive(false);
            }
        }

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
        GameStatistics.OnStartTutorial();
        GameStatistics.OnTutorialStep(1);
        Analytic.BattleTutorialStated();

        tutorial.gameObject.SetActive(true);

        _way1.HideAllWaypoints();
        _way1.OnAllPathReachedEvent = this.OnWayReachedEvent;

        _returnWay.HideAllWaypoints();
        while (!this.PlayerIsReady()) { yield return null; }

        GameStatistics.OnTutorialStep(2);

        float lastSkatOrienSpeed = _skat._orientSpeed;
        float lastSkatSpeed = _skat._forwardSpeed;

        _skat._orientSpeed = 0f;
        _skat._forwardSpeed = 0f;
        _skat._dontChangeAltitude = true;

        yield return new WaitForSeconds(3f);

        // Panel 0 is shown without the slow-down; the missile button stays hidden until the enemy
        // stage.
        tutorial.EnableTutorial(0, false);
        playerHud.MissilesButtonActive = false;

        while (_playerVehShip.GetLandingProcess())
        {
            yield return null;
        }

        GameStatistics.OnTutorialStep(3);

        // Invincibility is set once here and not cleared in this coroutine.
        FireableObjects fireable = SafeGetComponent.GetComponentSafe<FireableObjects>(_playerVehShip);
        fireable.Invincible = true;

        MissionTask task1 = AddTask("Task1", "Move to NAV-POINTS");

        _way1.Initialization();
        _skat._orientSpeed = lastSkatOrienSpeed;
        _skat._forwardSpeed = lastSkatSpeed;
        _skat._dontChangeAltitude = false;
        _playerVehShip.SetLandingTimeBlock(false);

        yield return new WaitForSeconds(3f);

        tutorial.EnableTutorial(1, true);

        GameStatistics.OnTutorialStep(4);

        // Set by OnWayReachedEvent, which the route invokes after its last point is reached.
        while (!_wayReached)
        {
            yield return null;
        }

        GameStatistics.OnTutorialStep(5);

        ChangeTaskStatus(task1, MissionStatusType.COMPLETED);

        MissionTask task2 = AddTask("Task2", "Destroy all enemy ships");

        foreach (BoatAritifitialInteligence ai in _trainingWarship)
        {
            if (ai != null)
            {
                ai.gameObject.SetActive(true);
            }
        }

        yield return new WaitForSeconds(3f);

        tutorial.EnableTutorial(2, true);
        playerHud.MissilesButtonActive = true;

        while (true)
        {
            bool allDeath = true;
            foreach (BoatAritifitialInteligence ai in _trainingWarship)
            {
                // A destroyed ship (null) counts as dead; the first living one ends the scan for
                // this frame.
                if (ai != null && ai.IsDead == false)
                {
                    allDeath = false;
                    break;
                }
            }

            if (allDeath) { break; }

            yield return null;
        }

        yield return new WaitForSeconds(3f);

        GameStatistics.OnTutorialStep(6);

        ChangeTaskStatus(task2, MissionStatusType.COMPLETED);

        _returnWay.HideAllWaypoints();

        MissionCompleted();
    }

    protected override void MissionCompleted()
    {
        // Reports once: repeats (for example pause after completion) return here.
        if (_missionCompleted) { return; }

        // Base sets the completion flag and leaves the battle before the final statistics steps.
        base.MissionCompleted();

        GameStatistics.OnTutorialStep(8);

        GameStatistics.OnStopTutorial();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus) //app pause 
        {
            MissionCompleted();
        }
    }

    protected override void OnPlayerStarted(VehShip playerShip)
    {
        base.OnPlayerStarted(playerShip);
        LandingPlayer();
    }


    private void LandingPlayer()
    {
        _playerVehShip.FastLandingToMothership(_skat, _skatLandingPoint, true);
    }
}
