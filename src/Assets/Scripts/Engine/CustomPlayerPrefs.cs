using UnityEngine;

namespace Assets.Scripts.Engine
{
    /// <summary>
    /// The game's access to the engine's player prefs.
    /// </summary>
    public static class CustomPlayerPrefs
    {
        public static string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// Writes pending changes to disk, so a value set before this call survives a restart.
        /// </summary>
        public static void Save()
        {
            PlayerPrefs.Save();
        }
    }
}
