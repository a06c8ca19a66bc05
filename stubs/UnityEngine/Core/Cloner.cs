// Stand-in for the cloning behind Unity's Object.Instantiate: copies a GameObject hierarchy with its components'
// serialized state, remapping references into the copied hierarchy to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        /// <summary>Unity stops serializing nested plain classes at this depth.</summary>
        private const int MaxDepth = 10;

        private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Copies the hierarchy of a GameObject or of a component's GameObject: names, active flags, layers, tags,
        /// local transforms and each component's serialized fields. The copy is built inactive, placed (under parent,
        /// keeping the local transform; then at the world position and rotation if given) and then gets the original's
        /// active flag, so that its behaviours wake as after AddComponent. Returns the copy of original.
        /// </summary>
        public static Object CloneSceneObject(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var sourceRoot = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var components = new List<KeyValuePair<Component, Component>>();

            var root = CreateObjects(sourceRoot, null, map, components);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in components) CopyComponent(pair.Key, pair.Value, map);

            if (parent != null) root.transform.SetParent(parent, false);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            if (sourceRoot.activeSelf) root.SetActive(true);
            return map[original];
        }

        private static GameObject CreateObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> components)
        {
            var copy = new GameObject(source.name, source.transform.GetType());
            if (parent == null) copy.SetActive(false);
            else
            {
                copy.transform.SetParent(parent, false);
                if (!source.activeSelf) copy.SetActive(false);
            }
            copy.layer = source.layer;
            copy.tag = source.tag;
            map[source] = copy;
            map[source.transform] = copy.transform;
            components.Add(new KeyValuePair<Component, Component>(source.transform, copy.transform));
            foreach (var component in source.components.Skip(1).ToList())
            {
                if (component.destroyed) continue;
                var added = copy.AddComponent(component.GetType());
                map[component] = added;
                components.Add(new KeyValuePair<Component, Component>(component, added));
            }
            foreach (var child in source.transform.children.ToList())
                if (!child.gameObject.destroyed) CreateObjects(child.gameObject, copy.transform, map, components);
            return copy;
        }

        private static void CopyComponent(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Transform t)
            {
                var target = (Transform)copy;
                target.localPosition = t.localPosition;
                target.localRotation = t.localRotation;
                target.localScale = t.localScale;
            }
            if (source is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            for (var type = source.GetType(); !IsEngineBase(type); type = type.BaseType)
                CopyFields(type, source, copy, map, 0);
        }

        /// <summary>The engine's own bookkeeping lives in these; CopyComponent copies their serialized state.</summary>
        private static bool IsEngineBase(Type type)
        {
            return type == typeof(Object) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour)
                || type == typeof(Transform) || type == typeof(object);
        }

        /// <summary>Engine and package types keep their state in their fields; scripts follow Unity's rules.</summary>
        private static bool IsEngineType(Type type)
        {
            var ns = type.Namespace ?? string.Empty;
            return ns == "UnityEngine" || ns.StartsWith("UnityEngine.") || ns == "TMPro";
        }

        private static void CopyFields(Type declaring, object source, object copy, Dictionary<Object, Object> map, int depth)
        {
            bool engine = IsEngineType(declaring);
            foreach (var field in declaring.GetFields(DeclaredFields))
            {
                // Readonly fields are not filtered out here, so they are copied too, unlike Unity,
                // whose serializer skips readonly fields of scripts.
                if (field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                if (!engine && !field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                if (!IsSerializable(field.FieldType)) continue;
                if (TryCopyValue(field.GetValue(source), map, depth, out var value)) field.SetValue(copy, value);
            }
        }

        /// <summary>What Unity serializes: objects, primitives, strings, enums, structs, serializable or engine classes, and arrays or lists of them.</summary>
        private static bool IsSerializable(Type type)
        {
            if (typeof(Object).IsAssignableFrom(type) || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)) return true;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract || type.IsPointer) return false;
            // An array of arrays such as int[][] counts as serializable here, unlike Unity, which
            // serializes no nested containers.
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType());
            // A list of lists or of arrays passes here too, unlike Unity, which skips such fields.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(type.GetGenericArguments()[0]);
            if ((type.Namespace ?? string.Empty).StartsWith("System")) return false;
            return IsEngineType(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool TryCopyValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || value is decimal) return true;
            if (value is Object o)
            {
                if (map.TryGetValue(o, out var mapped)) copy = mapped;
                return true;
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copied = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (!TryCopyValue(array.GetValue(i), map, depth, out var element)) return false;
                    copied.SetValue(element, i);
                }
                copy = copied;
                return true;
            }
            if (value is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copied = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    if (!TryCopyValue(item, map, depth, out var element)) return false;
                    copied.Add(element);
                }
                copy = copied;
                return true;
            }
            if (depth >= MaxDepth || !IsSerializable(type)) return false;
            var instance = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                CopyFields(t, value, instance, map, depth + 1);
            copy = instance;
            return true;
        }
    }
}
