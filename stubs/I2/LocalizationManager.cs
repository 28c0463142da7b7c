// Stands in for I2 Localization's LocalizationManager: looks terms up in the I2Languages.csv table shipped with the game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string[] languages;
        private static Dictionary<string, string[]> terms;
        private static int current = 1;

        public static string CurrentLanguage
        {
            get { Load(); return languages[current]; }
            set
            {
                // An unknown language is ignored; "English (Canada)" selects "English".
                int index = IndexOf(value, true);
                if (index > 0) current = index;
            }
        }

        /// <summary>
        /// FixForRTL and maxLineLengthForRTL are ignored, so right-to-left text comes back
        /// unchanged; I2 fixes such text for display.
        /// </summary>
        public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0)
        {
            Load();
            string[] row;
            return terms.TryGetValue(Term, out row) && current < row.Length ? row[current] : string.Empty;
        }

        public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true)
        {
            return IndexOf(Language, AllowDiscartingRegion) > 0;
        }

        private static int IndexOf(string language, bool discardRegion)
        {
            Load();
            int index = Array.IndexOf(languages, language, 1);
            if (index < 0 && discardRegion)
                index = Array.FindIndex(languages, 1, l => string.Equals(WithoutRegion(l), WithoutRegion(language), StringComparison.OrdinalIgnoreCase));
            return index;
        }

        private static string WithoutRegion(string language)
        {
            int index = language.IndexOfAny("(/\\[,{".ToCharArray());
            return index < 0 ? language : language.Substring(0, index).Trim();
        }

        private static void Load()
        {
            if (terms != null) return;
            // Terms come from I2Languages.csv beside the program and are read once, on first use;
            // I2 reads them from its LanguageSource assets.
            string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "I2Languages.csv"));
            languages = Split(lines[0]);
            terms = new Dictionary<string, string[]>();
            foreach (string line in lines.Skip(1).Where(l => l.Length > 0))
            {
                string[] row = Split(line);
                terms[row[0]] = row;
            }
        }

        // CSV fields, quoted ones may hold commas and doubled quotes.
        private static string[] Split(string line)
        {
            return Regex.Matches(line, "(?<=^|,)(\"(?:[^\"]|\"\")*\"|[^,]*)")
                .Select(m => m.Value.StartsWith("\"") ? m.Value.Substring(1, m.Value.Length - 2).Replace("\"\"", "\"") : m.Value)
                .ToArray();
        }
    }
}
