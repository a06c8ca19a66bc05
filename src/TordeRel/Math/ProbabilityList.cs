using System.Collections.Generic;
using System.Linq;

namespace TordeRel.Math
{
    /// <summary>Items with weights, drawn at random in proportion to their weight.</summary>
    public class ProbabilityList<T> : List<ProbabilityList<T>.Entry>
    {
        public class Entry
        {
            public T data;
            public double probability;
            /// <summary>The share of the whole weight, 0 to 1.</summary>
            public double normalizedProbability;
        }

        public void Add(T data, double probability)
        {
            Add(new Entry { data = data, probability = probability });
            double sum = this.Sum(e => e.probability);
            foreach (var entry in this)
                entry.normalizedProbability = sum > 0 ? entry.probability / sum : 0;
        }

        /// <summary>A weighted draw; default when every weight is 0.</summary>
        public T GetRandomElement()
        {
            double roll = UnityEngine.Random.value;
            foreach (var entry in this)
            {
                if (entry.normalizedProbability <= 0)
                    continue;
                if (roll < entry.normalizedProbability)
                    return entry.data;
                roll -= entry.normalizedProbability;
            }
            var last = this.LastOrDefault(e => e.normalizedProbability > 0);
            return last == null ? default(T) : last.data;
        }
    }
}
