// Stand-in for the Unity engine's Application: only the members that the scripts call.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// The host sets the persistent data folder; until then it is the current folder.
    /// </summary>
    public static class Application
    {
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
    }
}
