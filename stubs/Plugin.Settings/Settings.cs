// Stand-in for Xam.Plugins.Settings: a key/value store kept in a JSON file beside the program, so values survive a new start.
using System.Globalization;
using System.Text.Json;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// Unlike the real plugin, which keeps values in the platform's own preference store, such
        /// as SharedPreferences on Android, this stub writes them to one file.
        /// </summary>
        public static Abstractions.ISettings Current { get; } = new FileSettings(Path.Combine(AppContext.BaseDirectory, "settings.json"));
    }

    internal class FileSettings(string path) : Abstractions.ISettings
    {
        public T GetValueOrDefault<T>(string key, T defaultValue)
        {
            lock (this)
                return Read().TryGetValue(key, out var value)
                    ? (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture)
                    : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (this)
            {
                var values = Read();
                values[key] = value is DateTime date ? date.ToString("o") : Convert.ToString(value, CultureInfo.InvariantCulture);
                File.WriteAllText(path, JsonSerializer.Serialize(values));
                return true;
            }
        }

        private Dictionary<string, string> Read() =>
            File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : [];
    }
}
