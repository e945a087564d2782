/*
 * Exposes the player name held by the identity module and copies it into the Photon player name,
 * once at Start and again on every change while enabled.
 */
using System;

using UnityEngine;

using UnityDI;

using DraviBex.SharedLogic.Modules;

 
    public class PlayerName : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake is the one exposed.
        /// </summary>
        public static PlayerName instance { get; private set; }
        [Dependency]
        private PlayerIdentityModule _identityModule;

        public Action<string> onNameChanged;

        public const string DEFAULT_PLAYER_NAME = "Player";

        public const string PLAYER_NAME_PREFIX = "Player.Name";

        public bool _affectPhotonPlayerName = true;

        public PlayerNameInstructions _instructions;

        public string Name
        {
            get
            {
                return _identityModule.GetName();
            }
        }

        public enum NameStatus
        {
            correct,
            empty,
            duplicate
        }

        /// <summary>
        /// The input is trimmed before the checks, so whitespace-only input counts as empty. The
        /// match against the current name is exact and case-sensitive; for example, " Ace " with a
        /// current name of "Ace" is a duplicate. A null argument throws at Trim.
        /// </summary>
        public NameStatus GetNameStatus(string name)
        {
            name = name.Trim();

            if (string.IsNullOrEmpty(name))
            {
                return NameStatus.empty;
            }

            if (name == Name)
            {
                return NameStatus.duplicate;
            }

            return NameStatus.correct;
        }

        private void Awake()
        {
            instance = this;
            // Injection must happen here because OnEnable, which runs right after Awake,
            // subscribes through _identityModule.
            ContainerHolder.Container.BuildUp(this);
        }

        private void Start()
        {
            ChangePhotonName(Name);
        }

        private void OnEnable()
        {
            _identityModule.onNameChanged.Subscribe(OnNameChanged);
            _identityModule.onNameChanged.Subscribe(ChangePhotonName);
        }

        private void OnDisable()
        {
            _identityModule.onNameChanged.Unsubscribe(OnNameChanged);
            _identityModule.onNameChanged.Unsubscribe(ChangePhotonName);
        }

        private void ChangePhotonName(string newName)
        {
            // With _affectPhotonPlayerName cleared, the network name stays untouched while the
            // local onNameChanged still fires.
            if (_affectPhotonPlayerName)
            {
                PhotonNetwork.playerName = newName;
            }
        }

        private void OnNameChanged(string newName)
        {
            if (onNameChanged == null)
            {
                return;
            }

            onNameChanged(newName);
        }
    }
