/*
 * Fills one row of the game browser from a Photon room's name, counts and custom properties,
 * resolving the map through the scene's LevelSystem. Assigning Reference does all the display
 * work; null clears only the stored room. TryJoin passes this row to the scene's
 * MainMenuUiCustomGames.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using I2.Loc;
using ExitGames.Client.Photon;

public class FindGamesServerItem : MonoBehaviour
{
    public Text Name;
    public Text Map;
    public Text MatchType;
    public Text CountOfPlayers;
    public Image MapImage;
    public Image Password;

    private RoomInfo reference;
    public RoomInfo Reference
    {
        get
        {
            return reference;
        }

        // Each assignment rewrites the labels, so a pooled row can be pointed at a different room.
        set
        {
            reference = value;

            if (reference == null)
            {
                return;
            }
            LevelSystem _levelSystem = FindObjectOfType<LevelSystem>();

            Hashtable _properties = reference.CustomProperties;
            // A game counts as a tournament only when the "tournament" key exists and its value is
            // true.
            bool isTorunamentGame = _properties.ContainsKey("tournament") && (bool)_properties["tournament"];
            string _mapId = "Unknown";
            if (_properties.ContainsKey("level"))
            {
                _mapId = _properties["level"].ToString();
            }
            // The lookup runs with "Unknown" when the room has no "level" key; with no matching
            // level the Map label shows the raw id.
            Level _level = _levelSystem.GetLevelByName(_mapId);
            if (Name != null)
            {
                Name.text = reference.name;
            }

            if (Map != null)
            {
                if (_level != null)
                {
                    Map.text = _level.LocalizedName;
                }
                else
                {
                    Map.text = _mapId;
                }
            }

            if (MatchType != null)
            {
                int typeId = 0;
                if (_properties.ContainsKey("prop"))
                {
                    // The "prop" value is cast to int and then to RoundType, and that enum
                    // member's name is the localization key; a room without the key uses the
                    // member with value 0.
                    typeId = (int)_properties["prop"];
                }
                MatchType.text = ScriptLocalization.Get(((RoundType)typeId).ToString());

                // The tournament label replaces the match type text and turns it red; no branch
                // here sets the colour back.
                if (isTorunamentGame)
                {
                    MatchType.text = ScriptLocalization.Get("TOURNAMENT");
                    MatchType.color = Color.red;
                }
            }

            if (CountOfPlayers != null)
            {
                // The shown count is clamped to the room's maximum, so 12 players in a 10-player
                // room reads "10/10".
                CountOfPlayers.text = Mathf.Clamp(reference.playerCount, 0, reference.maxPlayers) + "/" + reference.maxPlayers;
            }

            MapImage.sprite = _level != null ? _level._serverImage : null;

            // The lock icon is only updated when the room has a "password" key, and shown only
            // when that value's text is non-empty; rooms without the key leave the icon as it was.
            if (_properties.ContainsKey("password"))
            {
                bool hasPassword = _properties.ContainsKey("password") && !string.IsNullOrEmpty(_properties["password"].ToString());
                if (Password != null)
                {
                    Password.gameObject.SetActive(hasPassword);
                }
            }
        }
    }

    public void TryJoin()
    {
        MainMenuUiCustomGames customGames = FindObjectOfType<MainMenuUiCustomGames>();
        if (customGames != null)
        {
            customGames.OnTryEnter(this);
        }
    }
}
