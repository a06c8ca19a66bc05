using System;

namespace TordeRel.CheatGui
{
    /// <summary>Shared settings of the members the cheat panel lists.</summary>
    public abstract class CheatGuiMemberAttribute : Attribute
    {
        protected CheatGuiMemberAttribute(bool isEditable, bool initEditOnly)
        {
            this.isEditable = isEditable;
            this.initEditOnly = initEditOnly;
        }

        /// <summary>A displayed field, or property with a setter (a private one too), can be changed from the panel. Methods ignore it.</summary>
        public bool isEditable { get; set; }

        /// <summary>
        /// Set on Configuration's initial values and their setters, and as the second positional argument of
        /// <c>(true, true)</c>; the panel does not read it, since the positional form makes its meaning unclear.
        /// </summary>
        public bool initEditOnly { get; private set; }
    }

    /// <summary>The cheat panel shows this field or property with its value.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class CheatGuiDisplayableAttribute : CheatGuiMemberAttribute
    {
        public CheatGuiDisplayableAttribute(bool isEditable = false, bool initEditOnly = false) : base(isEditable, initEditOnly) { }
    }

    /// <summary>The cheat panel shows a button that calls this method, with a text field for each argument.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CheatGuiInvokableAttribute : CheatGuiMemberAttribute
    {
        public CheatGuiInvokableAttribute(bool isEditable = false, bool initEditOnly = false) : base(isEditable, initEditOnly) { }
    }

    /// <summary>
    /// The cheat panel calls this method to draw rows of its own: <c>Cursor M(Cursor cursor)</c> while drawing, or
    /// <c>Cursor M(Cursor cursor, bool isRenderPass)</c> first with false to measure, then with true to draw.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CheatGuiCustomContentAttribute : Attribute
    {
    }
}
