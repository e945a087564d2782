/*
 * Keeps the inverse-controls preference in a static field stored through ObscuredPrefs. The stored
 * value is read lazily on the first get, and each set writes it through at once.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;



    public static class ControlSetting
    {
        private const string INVERSECONTROLS_KEY = "InverseControls";

        public static bool InverseControls
        {
            get
            {
                if (!_isLoaded)
                    LoadSettings();
                return _inverseControls;
            }
            set
            {
                _inverseControls = value;
                ObscuredPrefs.SetBool(INVERSECONTROLS_KEY, _inverseControls);
            }
        }

        private static void LoadSettings()
        {
            // With no stored key, the field keeps its false default.
            if (ObscuredPrefs.HasKey(INVERSECONTROLS_KEY))
                _inverseControls = ObscuredPrefs.GetBool(INVERSECONTROLS_KEY);
            _isLoaded = true;
        }

        private static bool _inverseControls = false;
        private static bool _isLoaded = false;
    }
