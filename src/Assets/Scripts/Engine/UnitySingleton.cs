using UnityEngine;

namespace Assets.Scripts.Engine
{
    /// <summary>
    /// A component of which the last one awoken is the Instance. Subclasses start in LateAwake,
    /// which runs once Instance is set.
    /// </summary>
    public abstract class UnitySingleton<T> : MonoBehaviour where T : UnitySingleton<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            Instance = (T)this;
            LateAwake();
        }

        protected virtual void LateAwake()
        {
        }

        /// <summary>
        /// Keeps the object across scene loads, a logout's among them.
        /// </summary>
        protected void DontDestroyAfterLogout()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
