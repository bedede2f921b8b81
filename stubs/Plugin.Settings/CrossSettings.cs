// Stand-in for the Xam.Plugins.Settings package (Plugin.Settings), which no registry here serves.
// Values are kept in a file under the user's local application data, so they last between launches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> Settings = new Lazy<ISettings>(() => new FileSettings());

        public static ISettings Current => Settings.Value;
    }

    internal class FileSettings : ISettings
    {
        private readonly string path = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "Plugin.Settings", "settings.txt");

        public string GetValueOrDefault(string key, string defaultValue)
        {
            return Read().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            var values = Read();
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Each pair is one line, so a value holding a line break comes back cut, unlike the
            // package, which keeps any string.
            File.WriteAllLines(path, values.Select(pair => pair.Key + "\t" + pair.Value));
            return true;
        }

        private Dictionary<string, string> Read()
        {
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return File.ReadAllLines(path).Select(line => line.Split(new[] { '\t' }, 2))
                .Where(parts => parts.Length == 2).ToDictionary(parts => parts[0], parts => parts[1]);
        }
    }
}
