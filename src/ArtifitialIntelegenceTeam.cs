/*
 * Waits after startup until the shared GameMode and its global player exist, then sets this unit's
 * team and indicator colour from the serialized side. An ALLY copies the global player's team
 * number, marks the Targetable as friendly, hides its distance text and off-screen markers, and
 * turns the icon green. Any other side gets team 0 and a red icon. The chosen team is copied to a
 * Player and an AritifitialInteligence on the same object when they are present, and GetTeam
 * reports 0 until the coroutine has run.
 */
using UnityEngine;
using System.Collections;

public class ArtifitialIntelegenceTeam : MonoBehaviour
{
    [SerializeField]
    public AritifitialIntelegenceTeam _currentTeam;
    private int _team;

    void Start()
    {
        StartCoroutine(WaitingPlayer());
    }

    private IEnumerator WaitingPlayer()
    {
        // Polls once per frame until the GameMode exists.
        while (GameMode.instance == null)
        {
            yield return null;
        }
        GameMode gmode = GameMode.instance;
        if (gmode != null)
        {
            // This second poll also runs once per frame, because the GameMode can exist before its
            // global player is assigned.
            while (gmode.GlobalPlayer == null)
            {
                yield return null;
            }
        }

        Player _globalPlayer = gmode.GlobalPlayer;

        Targetable _targetable = SafeGetComponent.GetComponentSafe<Targetable>(gameObject);

        Color hudColor = Color.red;

        if (_currentTeam == AritifitialIntelegenceTeam.ALLY)
        {
            hudColor = Color.green;
            _team = _globalPlayer.Plyer_GetTeam();
            _targetable.navElement.useIndicatorDistanceText = false;
            _targetable.navElement.showOffscreenIndicatorDistance = false;
            _targetable.navElement.showOffscreenIndicator = false;
            _targetable._isAllyForLocalPlayer = true;

            Player _currentPlayer = SafeGetComponent.GetComponentSafe<Player>(gameObject);   
            if (_currentPlayer != null)
            {
                _currentPlayer._Team = _globalPlayer.Plyer_GetTeam();
            }

        }
        else
        {
            _team = 0;

            Player _currentPlayer = SafeGetComponent.GetComponentSafe<Player>(gameObject); 
            if (_currentPlayer != null)
            {
                _currentPlayer._Team = 0;
            }
        }

        // The unit's AI takes the same team, since its enemy check compares the AI's own team.
        AritifitialInteligence _ai = SafeGetComponent.GetComponentSafe<AritifitialInteligence>(gameObject);
        if (_ai != null)
        {
            _ai._team = _team;
        }

        _targetable.navElement.Indicator.icon.color = hudColor;
    }

    public int GetTeam()
    {
        return _team;
    }

}
