// Stand-in for the Unity engine's GUILayout: only the members that the scripts call.
using System;

namespace UnityEngine
{
    /// <summary>
    /// There is no screen here: a button writes its label to the console, and counts as clicked
    /// when the host has named that label as pressed.
    /// </summary>
    public static class GUILayout
    {
        public static string PressedButton;

        public static bool Button(string text)
        {
            var pressed = text == PressedButton;
            Console.WriteLine(pressed ? "[{0}] pressed" : "[{0}]", text);
            return pressed;
        }
    }
}
