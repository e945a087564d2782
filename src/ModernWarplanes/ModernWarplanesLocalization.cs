/*
 * Adapts I2 Localization to the ILocalization interface. The locale property reads and writes
 * LocalizationManager's current language, and each set raises OnChangeLocale; lookups go through
 * ScriptLocalization.
 */
using I2.Loc;
using DraviBex.Localization;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ModernWarplanes
{
    public class ModernWarplanesLocalization : MonoBehaviour, ILocalization
    {
        /// <summary>
        /// Starting with an empty handler lets the event be invoked with no subscribers without a
        /// null check.
        /// </summary>
        public event Action OnChangeLocale = () => { };

        public string CurrentLocale
        {
            get
            {
                return LocalizationManager.CurrentLanguage;
            }

            set
            {
                LocalizationManager.CurrentLanguage = value;
                OnChangeLocale();
            }
        }

        public List<string> Languages
        {
            get
            {
                return LocalizationManager.GetAllLanguages();
            }
        }

        public string Get(string key)
        {
            return ScriptLocalization.Get(key);
        }

        public string Format(string key, params object[] args)
        {
            var pattern = ScriptLocalization.Get(key);
            // A pattern that doesn't fit the arguments, such as "{1}" given one argument, makes
            // string.Format throw, so the raw key is returned instead.
            try
            {
                return string.Format(pattern, args);
            }
            catch (Exception)
            {
                return key;
            }
        }
    }
}
