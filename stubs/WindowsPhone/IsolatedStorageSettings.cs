// Stand-in for the phone's isolated-storage settings: Save writes them to a file in a folder beside
// the running program, and the next process reads them back with their types.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "IsolatedStore", "ApplicationSettings.json");
        static IsolatedStorageSettings applicationSettings;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings
        {
            get
            {
                if (applicationSettings == null)
                {
                    applicationSettings = new IsolatedStorageSettings();
                    if (File.Exists(file))
                    {
                        // Each value is kept as its type's name and its JSON.
                        foreach (var entry in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
                        {
                            applicationSettings.values[entry.Key] = entry.Value[0] == null
                                ? null : JsonSerializer.Deserialize(entry.Value[1], Type.GetType(entry.Value[0]));
                        }
                    }
                }
                return applicationSettings;
            }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        public void Clear()
        {
            values.Clear();
        }

        /// <summary>
        /// Settings reach the JSON file beside the program only through this call. The phone also
        /// saves its settings when the app closes, which here happens only through PressBack.
        /// </summary>
        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(values.ToDictionary(
                entry => entry.Key, entry => new[] { entry.Value?.GetType().AssemblyQualifiedName, JsonSerializer.Serialize(entry.Value) })));
        }
    }
}
