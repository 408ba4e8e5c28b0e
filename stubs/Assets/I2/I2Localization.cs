// Stands in for I2 Localization (Inter Illusion), namespace I2.Loc: ScriptLocalization.Get and
// LocalizationManager.CurrentLanguage. The terms come from the English terms file that ships with the game,
// Data/I2/English.txt beside the program: one "Term<TAB>English text" per line.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
    public static class ScriptLocalization
    {
        private static Dictionary<string, string> terms;

        /// <summary>The English text of a term; null (and a warning) for an unknown term, as I2 returns.</summary>
        public static string Get(string Term)
        {
            if (terms == null)
                terms = LoadTerms();
            if (Term != null && terms.TryGetValue(Term, out string text))
                return text;
            Debug.LogWarning("I2 Localization: unknown term '" + Term + "'");
            return null;
        }

        private static Dictionary<string, string> LoadTerms()
        {
            var result = new Dictionary<string, string>(System.StringComparer.Ordinal);
            string file = Path.Combine(System.AppContext.BaseDirectory, "Data", "I2", "English.txt");
            if (!File.Exists(file))
            {
                Debug.LogWarning("I2 Localization: terms file not found: " + file);
                return result;
            }
            foreach (string rawLine in File.ReadAllLines(file))
            {
                string line = rawLine.TrimEnd('\r');
                int tab = line.IndexOf('\t');
                if (tab <= 0)
                    continue;
                result[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
            return result;
        }
    }

    public static class LocalizationManager
    {
        /// <summary>The chosen language; the game ships with its English terms only, so texts stay English.</summary>
        public static string CurrentLanguage { get; set; } = "English";
    }
}
