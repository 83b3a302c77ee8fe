using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins;
using Assets.Scripts.Engine;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Plays the Unity player's part: starts PrefsManager as a scene would, then prints each
    /// switch that startup computed and the prefs text that was saved.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length > 0)
                Application.persistentDataPath = args[0];

            var prefs = new GameObject("PrefsManager").AddComponent<PrefsManager>();

            // One GUI frame, pressing the button that the second argument names.
            GUILayout.PressedButton = args.Length > 1 ? args[1] : null;
            prefs.gameObject.SendMessage("OnGUI");
            Console.WriteLine();

            foreach (var field in typeof(PrefsManager).GetFields())
            {
                if (!field.IsLiteral)
                    Console.WriteLine("{0}: {1}", field.Name, Show(field.GetValue(prefs)));
            }
            foreach (var property in typeof(PrefsManager).GetProperties())
            {
                if (property.DeclaringType == typeof(PrefsManager))
                    Console.WriteLine("{0}: {1}", property.Name, Show(property.GetValue(prefs)));
            }

            Console.WriteLine();
            Console.WriteLine("Saved prefs:");
            Console.WriteLine(CustomPlayerPrefs.GetString(PrefsManager.PREFS_KEY, string.Empty));
        }

        private static string Show(object value)
        {
            var headers = value as Dictionary<string, string>;
            if (headers != null)
                return string.Join(", ", headers.Select(pair => pair.Key + "=" + pair.Value));

            var list = value as string[];
            return list != null ? string.Join(", ", list) : Convert.ToString(value);
        }
    }
}
