// Stand-in for Unity's PlayerPrefs: int, float and string values under string keys, kept in a
// JSON file so that a second run remembers them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file's shape: one section per kind of value; a key lives in one section only.
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly object gate = new object();
        private static Store store;
        private static string storePath;

        private static string DefaultPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "galnelio", "playerprefs.json");

        // Stand-in hook (not Unity API): use the store kept in the file at `path` (loaded now, empty
        // if the file is missing); `null` = an empty store in memory only. Before any call the store
        // is playerprefs.json under LocalApplicationData/galnelio/.
        public static void UseStore(string path)
        {
            lock (gate)
            {
                storePath = path;
                store = new Store();
                if (path == null || !File.Exists(path)) return;
                try
                {
                    store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store();
                    store.ints ??= new Dictionary<string, int>();
                    store.floats ??= new Dictionary<string, float>();
                    store.strings ??= new Dictionary<string, string>();
                }
                catch (Exception e) when (e is JsonException || e is IOException)
                {
                    Console.Error.WriteLine("PlayerPrefs: cannot read " + path + " (" + e.Message + "), starting empty");
                    store = new Store();
                }
            }
        }

        private static Store S
        {
            get
            {
                if (store == null) UseStore(DefaultPath);
                return store;
            }
        }

        private static void Remove(string key)
        {
            S.ints.Remove(key);
            S.floats.Remove(key);
            S.strings.Remove(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            lock (gate) return S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            lock (gate) { Remove(key); S.ints[key] = value; }
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            lock (gate) return S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            lock (gate) { Remove(key); S.floats[key] = value; }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (gate) return S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            lock (gate) { Remove(key); S.strings[key] = value ?? string.Empty; }
        }

        public static bool HasKey(string key)
        {
            lock (gate) return S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        }

        // Writes the store to its file (nothing for an in-memory store).
        public static void Save()
        {
            lock (gate)
            {
                Store s = S;
                if (storePath == null) return;
                string dir = Path.GetDirectoryName(Path.GetFullPath(storePath));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                string tmp = storePath + ".tmp";
                File.WriteAllText(tmp, JsonSerializer.Serialize(s, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
                File.Move(tmp, storePath, true);
            }
        }
    }
}
