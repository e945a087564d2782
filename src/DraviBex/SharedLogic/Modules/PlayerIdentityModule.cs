using System;
using DraviBex.SharedLogicBase;

namespace DraviBex.SharedLogic.Modules
{
    /// <summary>
    /// The player's name. A name is trimmed; a blank one, or the one he already has, is refused. The name of his
    /// social network account is taken only until he chooses one himself, since each sign-in offers it again.
    /// </summary>
    public class PlayerIdentityModule : SharedLogicModule
    {
        public readonly SharedLogicEvent<Action<string>> onNameChanged = new SharedLogicEvent<Action<string>>();

        public string GetName()
        {
            return Profile.PlayerName;
        }

        public bool ChangeName(string name)
        {
            if (!SetName(name))
            {
                return false;
            }
            Profile.PlayerNameChosen = true;
            return true;
        }

        public void ChangeNameBySocialNetwork(string name)
        {
            if (!Profile.PlayerNameChosen)
            {
                SetName(name);
            }
        }

        private bool SetName(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.Trim() == Profile.PlayerName)
            {
                return false;
            }
            Profile.PlayerName = name.Trim();
            if (onNameChanged.Handlers != null)
            {
                onNameChanged.Handlers(Profile.PlayerName);
            }
            return true;
        }
    }
}
