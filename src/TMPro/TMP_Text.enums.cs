using UnityEngine;


namespace TMPro
{
    /// <summary>
    /// Modes used to pass geometry arrays into UpdateGeometry
    /// </summary>
    public enum TextRenderFlags
    {
        /// <summary>
        /// These values are explicit and saved as numbers, so renumbering alters existing assets.
        /// </summary>
        DontRender = 0x0,
        /// <summary>
        /// All eight low bits set, which is 255, the largest value a byte holds.
        /// </summary>
        Render = 0xFF // Used by the Geometry Sorter to specify Render or Don't Render
    }


    /// <summary>
    /// Text Overflow Modes.
    /// </summary>
    public enum TextOverflowModes
    {
        /// <summary>
        /// Display outside the bounds of the text object.
        /// </summary>
        Overflow = 0,
        /// <summary>
        /// Truncate the text that exceed the bounds of the RectTransform with ellipsis "..."
        /// </summary>
        Ellipsis = 1,
        /// <summary>
        /// Text that exceeds the bounds of the RectTransform are clipped using the punch cookies technique.
        /// </summary>
        Masking = 2,
        /// <summary>
        /// Text that exceed the boundaries will be truncated. No suffix will be shown.
        /// </summary>
        Truncate = 3,
        /// <summary>
        /// Text that exceeds the boundaries of the RectTransform are clipped using a Material ClipRect.
        /// </summary>
        ScrollRect = 4,
        /// <summary>
        /// Text that exceeds the boundaries will be clipped and the user has the option to scroll through the pages.
        /// </summary>
        Page = 5
    }


    /// <summary>
    /// Vertex sorting order or the geometry.
    /// </summary>
    public enum VertexSortingOrder
    {
        Normal = 0,
        Reverse = 1,
        Depth = 2,
    }


    /// <summary>
    /// None is 0, so a default or zeroed field means no caret side.
    /// </summary>
    public enum CaretPosition
    {
        None = 0,
        Left = 1,
        Right = 2
    }


    public enum MaskingTypes
    {
        /// <summary>
        /// MaskOff is 0, so default or zeroed data has masking disabled.
        /// </summary>
        MaskOff = 0,
        MaskHard = 1,
        MaskSoft = 2
    }


    public enum MaskingOffsetMode
    {
        /// <summary>
        /// Percentage is 0, so an unset field falls back to percentage offsets.
        /// </summary>
        Percentage = 0,
        Pixel = 1
    }


    public enum TextureMappingOptions
    {
        Character = 0,
        Line = 1,
        Paragraph = 2,
        MatchAspect = 3
    }

    /// <summary>
    /// Implicit values: Character is 0 and Sprite is 1, and inserting members shifts them.
    /// </summary>
    public enum TMP_TextElementType
    {
        Character,
        Sprite
    }
}
