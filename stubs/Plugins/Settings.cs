// Stand-in for Xam.Plugins.Settings: values kept in settings.json in the app data folder
// (APP_DATA_DIR, else the user's local application data folder).
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, DateTime value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();

        public static string AppDataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("APP_DATA_DIR");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CatNameGenerator");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    internal class FileSettings : ISettings
    {
        private static string FilePath => Path.Combine(CrossSettings.AppDataFolder, "settings.json");

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, out var value) ? bool.Parse(value) : defaultValue;

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, out var value) ? value : defaultValue;

        public DateTime GetValueOrDefault(string key, DateTime defaultValue)
            => Get(key, out var value) ? DateTime.FromBinary(long.Parse(value)) : defaultValue;

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);

        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToBinary().ToString());

        private bool Get(string key, out string value)
        {
            lock (this) return Load().TryGetValue(key, out value);
        }

        private bool Set(string key, string value)
        {
            lock (this)
            {
                var values = Load();
                values[key] = value;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
            return true;
        }

        private static Dictionary<string, string> Load()
            => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new();
    }
}
