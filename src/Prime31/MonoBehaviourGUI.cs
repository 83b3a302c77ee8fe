using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// The MonoBehaviour base of the plugin's GUI managers. No file calls a member of its own.
	/// </summary>
	public class MonoBehaviourGUI : MonoBehaviour
	{
	}
}
