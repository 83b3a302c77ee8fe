// Stand-in for the Unity engine's MonoBehaviour: only the members that the scripts call.
namespace UnityEngine
{
    /// <summary>
    /// A script component. GameObject.AddComponent attaches it.
    /// </summary>
    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
    }
}
