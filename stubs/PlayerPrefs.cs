// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): strings, ints and floats kept in one file
// under Application.persistentDataPath, so values live across runs; Save (and quitting) writes it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        /// <summary>
        /// Each type has its own dictionary, so one key can hold an int and a string at once; in
        /// Unity a key holds one value.
        /// </summary>
        private class Store
        {
            public Dictionary<string, string> strings = new Dictionary<string, string>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
        }

        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        private static Store store;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Store Values
        {
            get
            {
                if (store == null)
                    store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
                return store;
            }
        }

        private static T Get<T>(Dictionary<string, T> values, string key, T defaultValue)
        {
            T value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue) { return Get(Values.strings, key, defaultValue); }
        public static int GetInt(string key, int defaultValue) { return Get(Values.ints, key, defaultValue); }
        public static float GetFloat(string key, float defaultValue) { return Get(Values.floats, key, defaultValue); }
        public static void SetString(string key, string value) { Values.strings[key] = value; }
        public static void SetInt(string key, int value) { Values.ints[key] = value; }
        public static void SetFloat(string key, float value) { Values.floats[key] = value; }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
        }

        /// <summary>Drops what is in memory, unsaved values included, so the file is read again.</summary>
        internal static void Unload() { store = null; }
    }
}
