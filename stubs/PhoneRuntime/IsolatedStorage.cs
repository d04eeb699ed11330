// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the application's
// settings, saved by Save() to <home>/IsolatedStore/ and read back at the next launch.
using System.Collections.Generic;
using System.Text.Json;
using Microsoft.Xna.Framework.Media;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        private static IsolatedStorageSettings applicationSettings;

        private IsolatedStorageSettings() { }

        private static string FilePath
        {
            get { return Path.Combine(PhoneHome.Folder, "IsolatedStore", "ApplicationSettings.json"); }
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    if (File.Exists(FilePath))
                    {
                        var stored = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(FilePath));
                        foreach (var pair in stored)
                            applicationSettings[pair.Key] = JsonSerializer.Deserialize(pair.Value[1], Type.GetType(pair.Value[0], true));
                    }
                }
                return applicationSettings;
            }
        }

        /// <summary>Each value is kept with its type, so it reads back as the same type.</summary>
        public void Save()
        {
            // Only a call to Save writes the file; the phone's settings are also saved when the
            // application closes, which this stub never does on its own.
            var stored = new Dictionary<string, string[]>();
            foreach (var pair in this)
            {
                Type type = pair.Value.GetType();
                stored[pair.Key] = new[] { type.AssemblyQualifiedName, JsonSerializer.Serialize(pair.Value, type) };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(stored));
        }
    }
}
