// Stand-in for the Unity engine's UnityException: only the members that the scripts call.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The exception type that the engine's own code throws.
    /// </summary>
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message)
        {
        }
    }
}
