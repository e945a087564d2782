using System.Collections.Generic;
using UnityEngine;

namespace DraviBex.UI
{
    /// <summary>
    /// Shows the game's screens from prefabs under its own object, which outlives scene loads. Each
    /// screen type holds one screen: showing another of that type closes the one shown before.
    /// </summary>
    public class Gui : MonoBehaviour
    {
        private readonly Dictionary<GuiScreenType, GameObject> _screens = new Dictionary<GuiScreenType, GameObject>();

        /// <summary>
        /// Instantiates the prefab at Resources/prefabName as the screen of its type and returns its T.
        /// </summary>
        public T Show<T>(string prefabName, GuiScreenType type) where T : Component
        {
            GameObject shown;
            if (_screens.TryGetValue(type, out shown))
            {
                Close(shown);
            }

            var screen = Instantiate(Resources.Load<GameObject>(prefabName), transform);
            screen.name = prefabName;
            _screens[type] = screen;
            return screen.GetComponent<T>();
        }

        public void Close(GameObject screen)
        {
            foreach (var pair in _screens)
            {
                if (pair.Value == screen)
                {
                    _screens.Remove(pair.Key);
                    break;
                }
            }

            Destroy(screen);
        }
    }
}
