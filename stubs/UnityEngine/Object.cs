// Stand-in for the Unity engine's Object: only the members that the scripts call.
namespace UnityEngine
{
    /// <summary>
    /// Base of everything the engine holds.
    /// </summary>
    public class Object
    {
        /// <summary>
        /// The stand-in loads no scenes, so every object already stays.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }
}
