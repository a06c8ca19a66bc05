// Stand-in for the default state Unity's serializer gives a new script component: serialized strings are "", arrays
// and lists empty, and serializable classes constructed, where the script's own code left them null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class SerializedDefaults
    {
        /// <summary>Unity stops following nested serializable classes at this depth.</summary>
        private const int maxDepth = 7;

        internal static void Fill(object target, int depth = 0)
        {
            if (depth > maxDepth) return;
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false) || (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true))) continue;
                    if (field.GetValue(target) != null) continue;
                    var value = DefaultOf(field.FieldType, depth);
                    if (value != null) field.SetValue(target, value);
                }
        }

        private static object DefaultOf(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && type.GetArrayRank() == 1 && Serializable(type.GetElementType())) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0])) return Activator.CreateInstance(type);
            if (IsSerializableClass(type) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var value = Activator.CreateInstance(type, true);
                Fill(value, depth + 1);
                return value;
            }
            return null;
        }

        private static bool Serializable(Type type)
        {
            // Every value type counts here, so arrays and lists of a custom struct without
            // [Serializable] are created empty. Unity serializes only primitive, enum, built-in
            // and [Serializable] struct elements, so it would leave such a field null.
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
