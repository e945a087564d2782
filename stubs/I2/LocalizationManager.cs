// Replacement for I2 Localization's LocalizationManager: one term table read from <ResourcesPath>/I2Languages.csv
// (first row "Key" then the language names, then one row a term), the current language with its change event.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>The PlayerPrefs key under which the chosen language is remembered.</summary>
        public const string PPREFS_CURRENT_LANGUAGE_KEY = "I2 Language";

        private static List<string> _languages;
        private static Dictionary<string, string[]> _terms;
        private static string _currentLanguage;

        /// <summary>Raised when CurrentLanguage changes to another language of the table.</summary>
        public static event Action OnLanguageChanged;

        /// <summary>
        /// The language whose column the terms are read from: at start the remembered one, else the first of the table.
        /// Setting a language that the table does not hold changes nothing, as in I2.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                InitializeIfNeeded();
                return _currentLanguage;
            }
            set
            {
                InitializeIfNeeded();
                if (_languages.Contains(value) && _currentLanguage != value)
                {
                    _currentLanguage = value;
                    if (OnLanguageChanged != null)
                    {
                        OnLanguageChanged();
                    }
                }
            }
        }

        public static List<string> GetAllLanguages()
        {
            InitializeIfNeeded();
            return new List<string>(_languages);
        }

        /// <summary>
        /// The term in the current language; an empty string when the table lacks the term, as in I2. No language here
        /// is written right to left, so the RTL options change nothing.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            InitializeIfNeeded();
            string[] row;
            int column = _languages.IndexOf(_currentLanguage);
            if (string.IsNullOrEmpty(Term) || column < 0 || !_terms.TryGetValue(Term, out row) || column >= row.Length)
            {
                return string.Empty;
            }
            return row[column];
        }

        /// <summary>Forgets the table and the language, as a restart of the game does (called by Engine.Reset).</summary>
        internal static void Reset()
        {
            _languages = null;
            _terms = null;
            _currentLanguage = null;
            OnLanguageChanged = null;
        }

        private static void InitializeIfNeeded()
        {
            if (_languages != null)
            {
                return;
            }
            _languages = new List<string>();
            _terms = new Dictionary<string, string[]>();
            var file = Path.Combine(Engine.ResourcesPath, "I2Languages.csv");
            if (File.Exists(file))
            {
                var lines = File.ReadAllLines(file);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Length == 0)
                    {
                        continue;
                    }
                    var fields = SplitCsv(lines[i]);
                    if (i == 0)
                    {
                        _languages.AddRange(fields.GetRange(1, fields.Count - 1));
                    }
                    else
                    {
                        _terms[fields[0]] = fields.GetRange(1, fields.Count - 1).ToArray();
                    }
                }
            }
            var saved = PlayerPrefs.GetString(PPREFS_CURRENT_LANGUAGE_KEY, string.Empty);
            _currentLanguage = _languages.Contains(saved) ? saved : (_languages.Count > 0 ? _languages[0] : string.Empty);
        }

        /// <summary>One CSV line: fields split at commas, a quoted field may hold commas and doubled quotes.</summary>
        private static List<string> SplitCsv(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(c);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }
}
