// Stand-in for the Unity engine's PlayerPrefs: only the members that the scripts call.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps its values in a file of the persistent data folder, so that a later start reads what
    /// Save wrote. The values are read again whenever that folder changes.
    /// </summary>
    public static class PlayerPrefs
    {
        private static string _folder;
        private static Dictionary<string, string> _values;

        private static string FileName
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (_folder != Application.persistentDataPath)
                {
                    _folder = Application.persistentDataPath;
                    _values = File.Exists(FileName)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FileName))
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        public static string GetString(string key, string defaultValue)
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllText(FileName, JsonSerializer.Serialize(Values));
        }
    }
}
