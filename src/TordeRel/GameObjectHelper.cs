using UnityEngine;

namespace TordeRel
{
    /// <summary>
    /// Instantiates prefabs, called statically or as an extension of the prefab (prefab.Instantiate(parent)).
    /// A prefab preloaded with Poolable reuses one of its idle instances.
    /// </summary>
    public static class GameObjectHelper
    {
        /// <summary>
        /// A new (or reused pooled) active instance of prefab. It goes under parent (null: a root object) with the
        /// prefab's local transform; position and rotation, when given, are world values, scale is the local scale.
        /// name replaces the default "prefab name(Clone)".
        /// </summary>
        public static GameObject Instantiate(this GameObject prefab, Transform parent = null, Vector3? position = null,
            Quaternion? rotation = null, Vector3? scale = null, string name = null, ActivationType activation = ActivationType.Activate)
        {
            GameObject instance = Poolable.Take(prefab);
            if (instance != null)
            {
                instance.transform.SetParent(parent, false);
                instance.transform.localPosition = prefab.transform.localPosition;
                instance.transform.localRotation = prefab.transform.localRotation;
                instance.transform.localScale = prefab.transform.localScale;
                Place(instance, position, rotation);
            }
            else if (activation == ActivationType.DisableBeforeActivate)
            {
                bool wasActive = prefab.activeSelf;
                prefab.SetActive(false);
                try
                {
                    instance = Clone(prefab, parent, position, rotation);
                }
                finally
                {
                    prefab.SetActive(wasActive);
                }
            }
            else
            {
                instance = Clone(prefab, parent, position, rotation);
            }

            if (scale.HasValue)
            {
                instance.transform.localScale = scale.Value;
            }
            instance.name = name ?? prefab.name + "(Clone)";
            Poolable.Keep(prefab, instance);
            if (!instance.activeSelf)
            {
                instance.SetActive(true);
            }
            return instance;
        }

        /// <summary>With a position or rotation the instance is placed before it wakes; the missing one is the prefab's.</summary>
        private static GameObject Clone(GameObject prefab, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!position.HasValue && !rotation.HasValue)
            {
                return Object.Instantiate(prefab, parent);
            }
            Transform local = prefab.transform;
            Vector3 worldPosition = position ?? (parent == null ? local.localPosition : parent.TransformPoint(local.localPosition));
            Quaternion worldRotation = rotation ?? (parent == null ? local.localRotation : parent.rotation * local.localRotation);
            return Object.Instantiate(prefab, worldPosition, worldRotation, parent);
        }

        private static void Place(GameObject instance, Vector3? position, Quaternion? rotation)
        {
            if (position.HasValue)
            {
                instance.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                instance.transform.rotation = rotation.Value;
            }
        }
    }
}
