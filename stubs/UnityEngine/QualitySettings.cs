// Stand-in for the Unity engine's QualitySettings: only the members that the scripts call.
namespace UnityEngine
{
    /// <summary>
    /// There is no renderer here, so a quality level changes nothing.
    /// </summary>
    public static class QualitySettings
    {
        public static void SetQualityLevel(int index)
        {
        }
    }
}
