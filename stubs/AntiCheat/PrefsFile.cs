// Replacement for the anti-cheat library's storage (CodeStage.AntiCheat.Storage): the file that
// ObscuredPrefs keeps, one "key=value" line each, under Application.persistentDataPath, read
// again whenever that folder changes. Not the library's code.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
    public static class PrefsFile
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.txt");

        static void Load()
        {
            if (loadedFrom == FilePath) return;
            loadedFrom = FilePath;
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        public static string Get(string key)
        {
            Load();
            return values.TryGetValue(key, out var v) ? v : null;
        }

        public static void Set(string key, string value)
        {
            Load();
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }
}
