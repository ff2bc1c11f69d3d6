// Stand-in for the studio framework Five's SceneSingleton: a MonoBehaviour base for an object
// that a scene holds, reachable through the static Instance while that scene is loaded.
using UnityEngine;

namespace Five
{
    /// <summary>
    /// Instance is set in Awake and cleared in OnDestroy (only when it is this instance). It is null
    /// while no instance exists and is never created on demand. It stays valid while the object is
    /// inactive.
    /// </summary>
    public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                // A destroyed object compares equal to null, so a stale reference reads as none.
                return instance == null ? null : instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(instance, this))
            {
                instance = null;
            }
        }
    }
}
