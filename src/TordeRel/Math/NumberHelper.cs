namespace TordeRel.Math
{
    public static class NumberHelper
    {
        /// <summary>The index wrapped into 0..count-1, negatives included (-1 is the last).</summary>
        public static int WrapIndex(int index, int count)
        {
            return ((index % count) + count) % count;
        }
    }
}
