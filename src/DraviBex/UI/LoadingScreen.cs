using UnityEngine;

namespace DraviBex.UI
{
    /// <summary>
    /// The screen that covers the game while a level is being put together.
    /// </summary>
    public class LoadingScreen : MonoBehaviour
    {
    }
}
