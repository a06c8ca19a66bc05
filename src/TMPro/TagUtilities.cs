/*
 * Holds plain data for tag parsing and text layout: units, value kinds, tag attribute spans with
 * hash codes, per-page character ranges and metrics, and sprite-to-character indices. TagType
 * gives its kinds the separate bits 1, 2 and 4.
 */
using System.Security;
using UnityEngine;


namespace TMPro
{
    public enum TagUnits
    {
        Pixels,
        FontUnits,
        Percentage
    }


    /// <summary>
    /// The type of tag present at the current index.
    /// </summary>
    public enum TagType { None, NumericalValue = 1, StringValue = 2, ColorValue = 4 };


    public struct TagAttribute
    {
        public int startIndex;
        public int length;
        public int hashCode;
    }


    public struct XML_TagAttribute
    {
        public int nameHashCode;
        public TagType valueType;
        public int valueStartIndex;
        public int valueDecimalIndex;
        public int valueLength;
        public int valueHashCode;
    }


    public struct TMP_PageInfo
    {
        /// <summary>
        /// First and last character indices bound one page, and the three metrics describe its
        /// vertical extent.
        /// </summary>
        public int firstCharacterIndex;
        public int lastCharacterIndex;
        public float ascender;
        public float baseLine;
        public float descender;
    }


    public struct TMP_SpriteInfo
    {
        public int spriteIndex;
        public int characterIndex;
        public int vertexIndex;
    }
}
