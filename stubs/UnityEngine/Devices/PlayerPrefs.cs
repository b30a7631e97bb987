// Stand-in for the Unity engine: PlayerPrefs, kept in a plain text file so that a later run sees them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Saved preferences. The file at <see cref="path"/> is read on first use and rewritten on each change;
    /// one line per key: kind (int or float), key and value, separated by tabs.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, (string kind, string value)> entries;

        /// <summary>Host-only: where the prefs are kept; setting it reads them again from there.</summary>
        public static string path
        {
            get { return filePath; }
            set { filePath = value; entries = null; }
        }

        public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Entries().TryGetValue(key, out var e) && e.kind == "int"
                ? int.Parse(e.value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value) { Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture)); }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Entries().TryGetValue(key, out var e) && e.kind == "float"
                ? float.Parse(e.value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static bool HasKey(string key) { return Entries().ContainsKey(key); }

        private static void Set(string key, string kind, string value)
        {
            var all = Entries();
            if (all.TryGetValue(key, out var old) && old.kind == kind && old.value == value) return;
            all[key] = (kind, value);
            var lines = new List<string>();
            foreach (var pair in all) lines.Add(pair.Value.kind + "\t" + pair.Key + "\t" + pair.Value.value);
            File.WriteAllLines(filePath, lines);
        }

        private static Dictionary<string, (string kind, string value)> Entries()
        {
            if (entries != null) return entries;
            entries = new Dictionary<string, (string kind, string value)>();
            if (!File.Exists(filePath)) return entries;
            foreach (string line in File.ReadAllLines(filePath))
            {
                int first = line.IndexOf('\t'), last = line.LastIndexOf('\t');
                if (first < 0 || last <= first) continue;
                entries[line.Substring(first + 1, last - first - 1)] = (line.Substring(0, first), line.Substring(last + 1));
            }
            return entries;
        }
    }
}
