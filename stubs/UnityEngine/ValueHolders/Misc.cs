// Stand-in for Unity's UnityEngine.Assertions and UnityEngine.Serialization (value holders): a placeholder and FormerlySerializedAs.
using System;

namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
