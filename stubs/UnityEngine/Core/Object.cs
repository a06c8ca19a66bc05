// Stand-in for Unity's UnityEngine.Object: names, destruction ("destroyed equals null") and the scene-wide finds.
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

        /// <summary>Copies an asset such as a Material; scene objects are not cloned by this stand-in.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject || original is Component) throw new NotSupportedException("Instantiate of scene objects");
            var copy = (T)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public static class Resources
    {
        /// <summary>Includes inactive objects and disabled components.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Player.FindLive<T>(true).ToArray(); }
    }
}
