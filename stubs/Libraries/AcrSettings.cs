// A small working replacement of Acr.Settings for this machine: Settings.Current keeps its values
// in one JSON file, the one A2W_SETTINGS_FILE names or else LocalApplicationData/App2Win2/settings.json.
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace Acr.Settings
{
    public interface ISettings
    {
        T Get<T>(string key, T defaultValue);
        void Set<T>(string key, T value);
        bool Contains(string key);
        void Remove(string key);
    }

    public static class Settings
    {
        static ISettings current;

        public static ISettings Current => current ?? (current = new JsonFileSettings());
    }

    class JsonFileSettings : ISettings
    {
        string path;
        JObject values;

        // Loads the file when first used, and again when A2W_SETTINGS_FILE names another one.
        JObject Values()
        {
            // The values stay in this file across runs until it is deleted, whereas on Android
            // Acr.Settings keeps them in the app's own preferences.
            var wanted = Environment.GetEnvironmentVariable("A2W_SETTINGS_FILE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "App2Win2", "settings.json");
            if (values == null || wanted != path)
            {
                path = wanted;
                values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            return values;
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, values.ToString());
        }

        public T Get<T>(string key, T defaultValue)
        {
            lock (this)
            {
                JToken token;
                return Values().TryGetValue(key, out token) ? token.ToObject<T>() : defaultValue;
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (this)
            {
                Values()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save();
            }
        }

        public bool Contains(string key)
        {
            lock (this)
            {
                return Values().ContainsKey(key);
            }
        }

        public void Remove(string key)
        {
            lock (this)
            {
                if (Values().Remove(key))
                    Save();
            }
        }
    }
}
