/*
 * Holds the settings for the HQ raid mode in a ScriptableObject asset, which code reaches through
 * a static instance loaded from Resources. It supplies the required level, the raid time, tutorial
 * and loading-help localization keys, the store contents, and a list of raid waves whose stages
 * list turrets, planes and ships by spawn id. Callers fetch a wave by index and scale enemy health
 * and damage for indices past the authored waves. GenerateAIList must run before allAvailableAI is
 * read, since the dictionary stays null until then.
 */
using System.Collections.Generic;
using SpecialStore;
using UnityEngine;

namespace HQRaid
{
    [CreateAssetMenu(fileName = "HQRaidData", menuName = "Settings/HQRaidData")]
    public class HQRaidData : ScriptableObject
    {
        [SerializeField]
        [Space]
        private List<AritifitialInteligence> _allAvailableEnemies;

        /// <summary>
        /// Cache for the lazily loaded asset, shared by every caller of instance.
        /// </summary>
        private static HQRaidData _instance;

        [SerializeField]
        private List<RaidWave> _waves;
        [Range(0, 25)]
        [SerializeField]
        private int _requiredLevel = 5;
        [SerializeField]
        private float _raidTime = 600;
        [Space]
        [SerializeField]
        private float _hpMult = 0.2f;
        [SerializeField]
        private float _damageMult = 0.2f;
        [Space]
        [SerializeField]
        private List<string> _tutorialKeys;
        [SerializeField]
        private List<string> _loadingHelpKeys;
        [Space]
        [SerializeField]
        private Store _store;

        public static HQRaidData instance
        {
            get
            {
                // Loads the asset named HQRaidData from a Resources folder on first use. While
                // that load keeps failing, each access retries, logs the error again and returns
                // null.
                if (_instance == null)
                {
                    _instance =
                        Resources.Load<HQRaidData>("HQRaidData");
                }

                if (_instance == null)
                {
                    Debug.LogError("Can't load HQRaid resource");
                }

                return _instance;
            }
        }

        public Dictionary<string, AritifitialInteligence> allAvailableAI { get; private set; }

        /// <summary>
        /// Builds a lookup from asset name to enemy and skips null entries. When two enemies share
        /// a name, the first one listed wins. Calling it again keeps existing entries and only adds
        /// names not yet present.
        /// </summary>
        public void GenerateAIList()
        {
            if (allAvailableAI == null)
            {
                allAvailableAI = new Dictionary<string, AritifitialInteligence>();
            }

            foreach (var ai in _allAvailableEnemies)
            {
                if (ai == null)
                {
                    continue;
                }

                string name = ai.name;

                if (!allAvailableAI.ContainsKey(name))
                {
                    allAvailableAI.Add(name, ai);
                }
            }
        }

        public int requiredLevel
        {
            get { return _requiredLevel; }
        }

        public float raidTime
        {
            get { return _raidTime; }
        }

        public List<string> tutorialKeys
        {
            get { return _tutorialKeys; }
        }

        public List<string> loadingHelpKeys
        {
            get { return _loadingHelpKeys; }
        }

        public Store store
        {
            get { return _store; }
        }

        [System.Serializable]
        public class Store
        {
            public List<SpecialStoreItem> storeItems;
            public List<SpecialStoreProduct> storeProducts;
        }

        [System.Serializable]
        public class RaidWave
        {
            public List<RaidStage> raidStage;
            [Range(1, 3)]
            public int stabLines = 3;
            public float stabHp;
        }

        [System.Serializable]
        public class Enemy
        {
            public AritifitialInteligence enemy;
            public short spawnId;
        }

        [System.Serializable]
        public class RaidStage
        {
            [Range(0, 1f)]
            public float hpLimit = 1f;
            public List<Enemy> turrets;
            public List<Enemy> planes;
            public List<Enemy> ships;
        }

        public RaidWave GetWaveData(int id)
        {
            if (_waves.Count == 0)
            {
                Debug.LogError("Haven't stab waves data");
                return null;
            }

            // Out-of-range ids are clamped, so a negative id gives the first wave and any id past
            // the end repeats the last one.
            return _waves[Mathf.Clamp(id, 0, _waves.Count - 1)];
        }

        /// <summary>
        /// Returns 1 for ids up to the wave count and grows linearly after that: with 5 waves and
        /// _hpMult 0.2, id 7 gives diff 2 and 1 + 2 * 0.2 = 1.4.
        /// </summary>
        public float GetHpMult(int id)
        {
            int diff = id - _waves.Count;
            return diff <= 0 ? 1f : 1f + (float)diff * _hpMult;
        }

        /// <summary>
        /// Same scaling as GetHpMult, using _damageMult instead.
        /// </summary>
        public float GetDamageMult(int id)
        {
            int diff = id - _waves.Count;
            return diff <= 0 ? 1f : 1f + (float)diff * _damageMult;
        }
    }
}
