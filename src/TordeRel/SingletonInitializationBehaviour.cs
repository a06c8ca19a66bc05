using UnityEngine;

namespace TordeRel
{
    /// <summary>An InitializationBehaviour reachable as instance from the moment it wakes.</summary>
    public abstract class SingletonInitializationBehaviour<T> : InitializationBehaviour where T : SingletonInitializationBehaviour<T>
    {
        private static T current;

        /// <summary>The last one that woke; before any has woken, the one in the scene.</summary>
        public static T instance
        {
            get
            {
                if (current == null)
                    current = FindObjectOfType<T>();
                return current;
            }
        }

        protected override void Awake()
        {
            current = (T)this;
            base.Awake();
        }
    }

    /// <summary>A MonoBehaviour reachable as Instance.</summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T current;

        public static T Instance
        {
            get
            {
                if (current == null)
                    current = FindObjectOfType<T>();
                return current;
            }
        }

        public static bool DoesInstanceExist()
        {
            return Instance != null;
        }

        protected virtual void Awake()
        {
            current = this as T;
        }
    }
}
