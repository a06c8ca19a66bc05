using System.Collections.Generic;
using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Pools the instances of preloaded prefabs. Once a prefab is preloaded, every instance GameObjectHelper makes of
    /// it is kept, and an instance that has been deactivated (an effect that has played) is reused by the next
    /// GameObjectHelper.Instantiate of that prefab instead of a new copy. Destroyed instances drop out of the pool.
    /// </summary>
    public static class Poolable
    {
        private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Makes a pool for the prefab holding one inactive instance, so that the first use does not have to create
        /// it. Nothing happens for a null prefab or one whose pool still holds an instance.
        /// </summary>
        public static void Preload(GameObject prefab)
        {
            if (prefab == null)
            {
                return;
            }
            List<GameObject> pool = GetPool(prefab, true);
            if (pool.Count > 0)
            {
                return;
            }
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            try
            {
                pool.Add(Object.Instantiate(prefab));
            }
            finally
            {
                prefab.SetActive(wasActive);
            }
        }

        /// <summary>An inactive instance of a preloaded prefab, taken for reuse, or null.</summary>
        internal static GameObject Take(GameObject prefab)
        {
            List<GameObject> pool = GetPool(prefab, false);
            return pool == null ? null : pool.Find(instance => !instance.activeSelf);
        }

        /// <summary>Keeps an instance of a preloaded prefab for later reuse.</summary>
        internal static void Keep(GameObject prefab, GameObject instance)
        {
            List<GameObject> pool = GetPool(prefab, false);
            if (pool != null && !pool.Contains(instance))
            {
                pool.Add(instance);
            }
        }

        private static List<GameObject> GetPool(GameObject prefab, bool create)
        {
            List<GameObject> pool;
            if (!pools.TryGetValue(prefab, out pool))
            {
                if (!create)
                {
                    return null;
                }
                pool = new List<GameObject>();
                pools.Add(prefab, pool);
            }
            pool.RemoveAll(instance => instance == null);
            return pool;
        }
    }
}
