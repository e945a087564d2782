/*
 * Runs the sequence for leaving a battle. LeaveGame restores normal time scale and starts
 * ExitFromMission unless one is already running, so repeated calls during the exit do not stack.
 * The coroutine waits briefly, counts a made flight, and picks a mission status from the round
 * type and whether the player's vehicle is dead. It shows that status through the
 * HudSystemController found at Start, waits three seconds, then asks bBPhotonGame to end the game.
 */
using System.Collections;
using UnityEngine;

public class LeaveBattleBehaviour : MonoBehaviour
{
    #region --- private: ---
    private HudSystemController _hudSystem;
    private Coroutine _leaveGameCoroutine;
    #endregion

    #region --- MonoBehaviour: ---
    private void Start()
    {
        _hudSystem = FindObjectOfType<HudSystemController>();
    }
    #endregion

    #region --- public: ---
    public void LeaveGame()
    {
        // WaitForSeconds counts scaled time, so resetting timeScale to 1 first keeps the 0.3 and 3
        // second waits from stalling if the game was paused at 0.
        ResetTimeScale();
        if (_leaveGameCoroutine == null)
        {
            _leaveGameCoroutine = StartCoroutine(ExitFromMission());
        }
    }
    #endregion

    #region --- private: ---
    private IEnumerator ExitFromMission()
    {
        yield return new WaitForSeconds(0.3f);

        if (StatisticTracker.Instance != null)
        {
            StatisticTracker.Instance.AddStatisticValue(StatisticTracker.Instance.madeFlightsKey, 1);
        }

        VehShip _playerVehicle = null;
        var gameMode = GameMode.instance;
        if (gameMode != null && gameMode.GlobalPlayer != null)
        {
            _playerVehicle = SafeGetComponent.GetComponentSafe<VehShip>(gameMode.GlobalPlayer);
        }
        // A missing player vehicle counts as dead, so a survival round with no vehicle reports
        // FAILED.
        var isDead = (_playerVehicle != null) ? _playerVehicle.Vehicle_GetDeathStatus() : true;

        var round = Utilities.GetRounType();
        MissionStatus status = MissionStatus.WIN;
        // Round types not listed here keep WIN even if the player died.
        switch (round)
        {
            case RoundType.BB_SURVIVAL:
                if (isDead)
                {
                    status = MissionStatus.FAILED;
                }
                break;
            case RoundType.BB_MISSION:
                if (isDead)
                {
                    status = MissionStatus.FAILED;
                }
                break;
            case RoundType.HQ_RAID:
                if (isDead)
                {
                    status = MissionStatus.RAID_LOSE;
                }
                break;
        }
        if (_hudSystem != null)
        {
            _hudSystem.PlayWinEffect(status);
        }
            
        yield return new WaitForSeconds(3f);

        bBPhotonGame photon = FindObjectOfType<bBPhotonGame>();
        if (photon != null)
        {
            photon.EndGame();
        }            

        // Clearing the handle lets a later LeaveGame start a fresh exit.
        _leaveGameCoroutine = null;
        yield break;
    }

    private void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }
    #endregion
}
