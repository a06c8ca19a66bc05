using System;

namespace TordeRel
{
    public static class ActionHelper
    {
        /// <summary>Invokes the action if there is one.</summary>
        public static void InvokeNullChecked(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
