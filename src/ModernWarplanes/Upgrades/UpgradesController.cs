using System;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic.Modules;
using DraviBex.SharedLogicClient;
using UnityDI;
using UnityEngine;

namespace ModernWarplanes.Upgrades
{
    /// <summary>
    /// The client's side of the item upgrades that the shared logic's UpgradesModule runs: it starts them, counts the
    /// running one down by the shared time and clears it in the shared logic when its time is up. The ships and traps
    /// hear when an upgrade finishes (and reload their stats for the new level), the menu whenever the state changes.
    /// </summary>
    public class UpgradesController : MonoBehaviour
    {
        public enum State
        {
            Idle,
            Upgrading
        }

        public static UpgradesController instance { get; private set; }

        public event Action onUpgradeFinished;
        public event Action onStateChanged;

        private static UpgradesModule Module
        {
            get { return ContainerHolder.Container.Resolve<UpgradesModule>(); }
        }

        public State state
        {
            get { return Module.CurrentUpgradeId != null ? State.Upgrading : State.Idle; }
        }

        public string currentUpgradeId
        {
            get { return Module.CurrentUpgradeId; }
        }

        /// <summary>
        /// The time left of the running upgrade; zero when none runs or its time is up.
        /// </summary>
        public TimeSpan upgradingTime
        {
            get
            {
                TimeSpan left = Module.CurrentUpgradeEndTime - ContainerHolder.Container.Resolve<ITimeProvider>().Now;
                return state == State.Upgrading && left > TimeSpan.Zero ? left : TimeSpan.Zero;
            }
        }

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

        private void Update()
        {
            if (instance == this && state == State.Upgrading && upgradingTime <= TimeSpan.Zero)
            {
                SharedLogicCommand.UpgradesModule.CleanCurrentUpgrade();

                if (state == State.Idle)
                {
                    Finished();
                }
            }
        }

        /// <summary>
        /// Whether the player owns the item and it has a next level to be upgraded to.
        /// </summary>
        public bool HaveUpgrade(string itemId)
        {
            InventoryItem item = BB_LodoutData.instance.inventory.GetPlayerItem(itemId);

            return item != null && Module.GetUpgrade(itemId, item.level + 1) != null;
        }

        /// <summary>
        /// Starts the upgrade of the item to its next level; false when the shared logic refuses it (another one runs,
        /// too little currency).
        /// </summary>
        public bool Upgrade(string itemId)
        {
            if (!SharedLogicCommand.UpgradesModule.BuyUpgrade(itemId, Module.GetLevel(itemId) + 1))
            {
                return false;
            }

            if (onStateChanged != null)
            {
                onStateChanged();
            }

            return true;
        }

        /// <summary>
        /// Finishes the running upgrade at once for its hard-currency price; false when the shared logic finished none.
        /// </summary>
        public bool Force()
        {
            if (!SharedLogicCommand.UpgradesModule.Force())
            {
                return false;
            }

            Finished();
            return true;
        }

        private void Finished()
        {
            if (onUpgradeFinished != null)
            {
                onUpgradeFinished();
            }

            if (onStateChanged != null)
            {
                onStateChanged();
            }
        }
    }
}
