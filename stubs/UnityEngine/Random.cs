// Stand-in for the Unity engine's Random: only the members that the scripts call.
namespace UnityEngine
{
    /// <summary>
    /// Random numbers from the shared .NET generator.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// A number from min up to max, max left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return System.Random.Shared.Next(min, max);
        }
    }
}
