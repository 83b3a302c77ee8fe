/*
 * Empty subclass of MonoBehaviourGUI that adds no members of its own.
 */
using UnityEngine;

namespace Prime31
{
	public class GameCenterGUIManager : MonoBehaviourGUI
	{
	}
}
