using UnityEngine;

namespace Dialogs
{
    /// <summary>
    /// The "rate us" prompt of the main menu: canShow while it waits to be shown, when no ad should cover it.
    /// </summary>
    public class RateUsController : MonoBehaviour
    {
        public static RateUsController instance;

        public bool canShow;

        private void Awake()
        {
            instance = this;
        }
    }
}
