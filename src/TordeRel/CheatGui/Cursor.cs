using UnityEngine;

namespace TordeRel.CheatGui
{
    /// <summary>
    /// Where the next row of the cheat panel goes. Drawing code takes rows from it and hands it back
    /// (<c>return cursor;</c>); it is a value, so a copy that is not returned leaves the caller's rows as they were.
    /// </summary>
    public struct Cursor
    {
        private float x;
        private float y;
        private float width;

        internal Cursor(float x, float y, float width)
        {
            this.x = x;
            this.y = y;
            this.width = width;
        }

        /// <summary>The top of the next row.</summary>
        internal float top { get { return y; } }

        /// <summary>Returns the next row, of the given height and the full width, and moves below it.</summary>
        public Rect Allocate(float height)
        {
            Rect row = new Rect(x, y, width, height);
            y += height;
            return row;
        }

        /// <summary>Returns a row as high as the text needs in that style.</summary>
        public Rect Allocate(GUIStyle style, string text)
        {
            return Allocate(style.CalcHeight(new GUIContent(text), width));
        }

        /// <summary>Moves the left edge of the following rows by dx (negative to undo).</summary>
        public void Indent(float dx)
        {
            x += dx;
            width -= dx;
        }
    }
}
