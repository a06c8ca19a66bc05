namespace TordeRel
{
    public static class StringHelper
    {
        /// <summary>The text in double quotes, for messages.</summary>
        public static string Quoted(this string text)
        {
            return "\"" + text + "\"";
        }
    }
}
