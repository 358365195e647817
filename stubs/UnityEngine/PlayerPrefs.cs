// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, only the members this game calls; kept in memory and in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Saved settings: ints and strings by key. Values live in memory; Save writes them to
    /// "playerprefs.json" in Application.persistentDataPath, and the first use reads that file back.
    /// When a host points persistentDataPath at another folder, the next use drops what is in
    /// memory (saved or not) and reads the new folder's file, if any.
    /// </summary>
    public static class PlayerPrefs
    {
        public const string FileName = "playerprefs.json";

        private static readonly object Gate = new object();
        private static Dictionary<string, object> values;
        private static string loadedFolder;

        // The file's shape.
        private class Stored
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        public static bool HasKey(string key)
        {
            lock (Gate) return Values.ContainsKey(key);
        }

        /// <summary>The int saved under key; 0 when there is none or the key holds a string.</summary>
        public static int GetInt(string key)
        {
            lock (Gate)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is int ? (int) value : 0;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (Gate) Values[key] = value;
        }

        /// <summary>The string saved under key; "" when there is none or the key holds an int.</summary>
        public static string GetString(string key)
        {
            lock (Gate)
            {
                object value;
                return Values.TryGetValue(key, out value) && value is string ? (string) value : "";
            }
        }

        public static void SetString(string key, string value)
        {
            lock (Gate) Values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            lock (Gate) Values.Remove(key);
        }

        /// <summary>Writes every value to the file (creating the folder), replacing what it held.</summary>
        public static void Save()
        {
            lock (Gate)
            {
                var current = Values;
                if (string.IsNullOrEmpty(loadedFolder)) return;

                var stored = new Stored();
                foreach (var pair in current)
                {
                    if (pair.Value is int) stored.ints[pair.Key] = (int) pair.Value;
                    else stored.strings[pair.Key] = (string) pair.Value;
                }

                Directory.CreateDirectory(loadedFolder);
                string path = Path.Combine(loadedFolder, FileName);
                string temporary = path + ".tmp";
                File.WriteAllText(temporary, JsonConvert.SerializeObject(stored, Formatting.Indented));
                if (File.Exists(path)) File.Delete(path);
                File.Move(temporary, path);
            }
        }

        // The values for the current folder, read from its file the first time.
        private static Dictionary<string, object> Values
        {
            get
            {
                string folder = Application.persistentDataPath;
                if (values == null || folder != loadedFolder)
                {
                    values = Load(folder);
                    loadedFolder = folder;
                }
                return values;
            }
        }

        private static Dictionary<string, object> Load(string folder)
        {
            var loaded = new Dictionary<string, object>(StringComparer.Ordinal);
            if (string.IsNullOrEmpty(folder)) return loaded;
            string path = Path.Combine(folder, FileName);
            if (!File.Exists(path)) return loaded;

            Stored stored;
            try
            {
                stored = JsonConvert.DeserializeObject<Stored>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.LogError("PlayerPrefs: could not read " + path + ", starting empty: " + e.Message);
                return loaded;
            }
            if (stored == null) return loaded;
            if (stored.ints != null) foreach (var pair in stored.ints) loaded[pair.Key] = pair.Value;
            if (stored.strings != null) foreach (var pair in stored.strings) loaded[pair.Key] = pair.Value;
            return loaded;
        }
    }
}
