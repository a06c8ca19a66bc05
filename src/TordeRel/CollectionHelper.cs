using System.Collections.Generic;

namespace TordeRel
{
    public static class CollectionHelper
    {
        /// <summary>A uniformly chosen element, or default(T) for an empty list.</summary>
        public static T TakeRandomOrDefault<T>(this IList<T> list)
        {
            if (list.Count == 0)
            {
                return default(T);
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
    }
}
