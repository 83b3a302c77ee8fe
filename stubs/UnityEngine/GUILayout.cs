// Stand-in for the Unity engine's GUILayout: only the members that the scripts call.
namespace UnityEngine
{
    /// <summary>
    /// There is no screen here, so no button is ever clicked.
    /// </summary>
    public static class GUILayout
    {
        public static bool Button(string text)
        {
            return false;
        }
    }
}
