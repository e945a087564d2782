using System;
using DraviBex.SharedLogicClient;
using UnityEngine;

namespace ModernWarplanes.Upgrades
{
    /// <summary>
    /// The client's side of the item upgrades that the shared logic's UpgradesModule runs: when an upgrade finishes,
    /// the ships and traps hear of it and reload their stats for the new level.
    /// </summary>
    public class UpgradesController : MonoBehaviour
    {
        public static UpgradesController instance { get; private set; }

        public event Action onUpgradeFinished;

        /// <summary>
        /// The first one stays: a copy in a scene loaded again (beside a kept loadout object) does not replace it.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        private void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }

        /// <summary>
        /// Finishes the running upgrade at once; listeners hear of it only when the shared logic finished one.
        /// </summary>
        public void Force()
        {
            if (SharedLogicCommand.UpgradesModule.Force() && onUpgradeFinished != null)
            {
                onUpgradeFinished();
            }
        }
    }
}
