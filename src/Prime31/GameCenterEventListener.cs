/*
 * Empty MonoBehaviour type that declares no members of its own.
 */
using UnityEngine;

namespace Prime31
{
	public class GameCenterEventListener : MonoBehaviour
	{
	}
}
