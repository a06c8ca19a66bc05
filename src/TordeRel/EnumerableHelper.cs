using System;
using System.Collections.Generic;

namespace TordeRel
{
    public static class EnumerableHelper
    {
        /// <summary>The index of the first element that matches, or -1 if none does.</summary>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int index = 0;
            foreach (var element in source)
            {
                if (predicate(element))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
