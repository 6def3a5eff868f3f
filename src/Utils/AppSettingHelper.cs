using System;
using System.IO.IsolatedStorage;

namespace HandyLottery.Utils
{
    /// <summary>
    /// Static wrapper over the app's persisted settings; every write that changes a value saves to
    /// storage at once.
    /// </summary>
    public static class AppSettingHelper
    {
        static IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public static void AddOrUpdateValue(string key, Object value)
        {
            Boolean valueChanged = false;
            // If the key exists
            if (settings.Contains(key))
            {
                // If the value has changed
                if (settings[key] != value)
                {
                    // Store the new value
                    settings[key] = value;
                    valueChanged = true;
                }
            }
            // Otherwise create the key.
            else
            {
                settings.Add(key, value);
                valueChanged = true;
            }
            // Saving only on change avoids rewriting storage when the same object is stored again.
            if (valueChanged)
            {
                Save();
            }
        }

        public static T GetValueOrDefault<T>(string key, T defaultValue)
        {
            T value;
            // If the key exists, retrieve the value.
            if (settings.Contains(key))
            {
                // The stored value must be of type T; a different stored type makes this cast
                // throw.
                value = (T)settings[key];
            }
            // Otherwise, use the default value.
            else
            {
                value = defaultValue;
            }
            return value;
        }
        static void Save()
        {
            settings.Save();
        }
    }
}
