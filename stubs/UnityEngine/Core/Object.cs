// Stand-in for Unity's UnityEngine.Object: names, destruction ("destroyed equals null"), the scene-wide finds and Instantiate.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return a.destroyed;
            if (aNull) return b.destroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Destroys at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj) { if (obj != null) Player.DestroyLater(obj); }

        public static void DestroyImmediate(Object obj) { if (obj != null) Player.DestroyNow(obj); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return Player.FindLive<T>(false).ToArray(); }

        /// <summary>Keeps the root object and its children when another scene loads.</summary>
        public static void DontDestroyOnLoad(Object target) { Player.KeepOnLoad(target); }

        /// <summary>
        /// Copies a GameObject or a component with its GameObject's whole hierarchy (see Cloner), or an asset such as
        /// a Material. The copy is named after the original with "(Clone)"; copied behaviours wake at once if active.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject || original is Component) return (T)Cloner.CloneSceneObject(original, null, null, null);
            var copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>A copy under parent, keeping the original's local position, rotation and scale.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Cloner.CloneSceneObject(original, parent, null, null);
        }

        /// <summary>A copy at the given world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.CloneSceneObject(original, null, position, rotation);
        }

        /// <summary>A copy under parent, at the given world position and rotation.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.CloneSceneObject(original, parent, position, rotation);
        }
    }

    public static class Resources
    {
        /// <summary>Includes inactive objects and disabled components.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Player.FindLive<T>(true).ToArray(); }
    }
}
