/*
 * Shows a localized message box whenever the premium subscription module reports an activation. It
 * also exposes whether premium and its daily bonus are active at the shared current time. Awake
 * injects dependencies before subscribing, and OnDestroy removes the same handler.
 */
using System;
using UnityDI;
using DraviBex.ServerClientUtils;
using DraviBex.SharedLogic.Modules;
using DraviBex.UI;
using I2.Loc;
using UnityEngine;

namespace ModernWarplanes
{
    public class PremiumSubscription : MonoBehaviour
    {
        [Dependency]
        SharedTime _sharedTime;

        [Dependency]
        SubscribePremiumModule _subscribePremiumModule;

        void Awake()
        {
            ContainerHolder.Container.BuildUp(this);
            _subscribePremiumModule.OnPremiumActivated.Subscribe(ShowPremiumMessage);
        }

        void OnDestroy()
        {
            _subscribePremiumModule.OnPremiumActivated.Unsubscribe(ShowPremiumMessage);
        }

        public void ShowPremiumMessage(TimeSpan duration)
        {
            // Durations under one day show whole minutes, plus the seconds component when it is
            // non-zero: 90 seconds gives 1 minute and 30 seconds. Longer durations show whole
            // days, plus the hours component when it is non-zero: 2 days 5 hours.
            string time = ((int)duration.TotalDays == 0
                                           ? string.Format(ScriptLocalization.Get("premium_activated_minutes"), (int)duration.TotalMinutes) + (duration.Seconds > 0 ? string.Format(" " + ScriptLocalization.Get("seconds"), duration.Seconds) : string.Empty)
                                           : string.Format(ScriptLocalization.Get("premium_activated_days"), (int)duration.TotalDays) + (duration.Hours > 0 ? string.Format(" " + ScriptLocalization.Get("hours"), duration.Hours) : string.Empty));

            GenericMessageBoxScreen.Show(new GenericMessageBoxDef
            {
                Caption = ScriptLocalization.Get("premium_subscription_caption"),
                Description = time,
                ButtonALabel = ScriptLocalization.Get("OK"),
                ButtonAAction = () => { },
            });
        }

        /// <summary>
        /// Both flags are evaluated against _sharedTime.Now on every read, not cached.
        /// </summary>
        public bool IsActive { get { return _subscribePremiumModule.GetIsActive(_sharedTime.Now); } }
        public bool IsPremiumDailyBonusActive { get { return _subscribePremiumModule.GetIsPremiumDailyBonusActive(_sharedTime.Now); } }
    }
}
