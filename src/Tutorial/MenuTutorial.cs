using UnityEngine;

namespace Tutorial
{
    /// <summary>
    /// The main menu's tutorial. Until it is finished the menu shows no ads, no event window at start-up and no
    /// premium button on the battle rewards.
    /// </summary>
    public class MenuTutorial : MonoBehaviour
    {
        public bool isTutorialFinished;
    }
}
