/*
 * Stores objects in the application settings as JSON strings. SaveObject serializes with the
 * object's runtime type and keeps the text under a key, GetObject parses it back as T, and
 * DeleteObject removes the key. These methods change the settings in memory and don't call Save
 * themselves.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Runtime.Serialization.Json;
using System.Text;

namespace HandyLottery.Utils
{
    public static class IsolatedStorageHelper
    {
        public static T GetObject<T>(string key)
        {
            if (IsolatedStorageSettings.ApplicationSettings.Contains(key))
            {
                var jsonString = IsolatedStorageSettings.ApplicationSettings[key].ToString();
                return Deserialize<T>(jsonString);
            }
            // A missing key gives default(T), which is null for reference types.
            return default(T);
        }

        public static void SaveObject<T>(string key, T objectToSave)
        {
            var jsonString = Serialize(objectToSave);
            IsolatedStorageSettings.ApplicationSettings[key] = jsonString;
        }

        public static void DeleteObject(string key)
        {
            IsolatedStorageSettings.ApplicationSettings.Remove(key);
        }

        private static string Serialize(object objectToSerialize)
        {
            using (var memoryStream = new MemoryStream())
            {
                var serializer = new DataContractJsonSerializer(objectToSerialize.GetType());
                serializer.WriteObject(memoryStream, objectToSerialize);
                // The stream is rewound so the reader starts at the written JSON instead of at its
                // end.
                memoryStream.Position = 0;

                using (StreamReader reader = new StreamReader(memoryStream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static T Deserialize<T>(string jsonString)
        {
            // The string is turned into bytes with Encoding.Unicode before the serializer parses
            // it.
            using (var memoryStream = new MemoryStream(Encoding.Unicode.GetBytes(jsonString)))
            {
                var serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(memoryStream);
            }
        }
    }
}
