/*
 * Walks up from a control through its Parent chain and returns the first control of the requested
 * type, which may be the starting control itself, or null when no control matches.
 */
using System.Windows.Forms;

namespace Solnolia.Controls.Statics
{
    public static class Functions
    {
        public static TTypedControl GetTypedAncestorControl<TTypedControl>(Control child) where TTypedControl : Control
        {
            for (Control parent = child; parent != null; parent = parent.Parent)
            {
                if (parent is TTypedControl)
                    return parent as TTypedControl;
            }

            return default(TTypedControl);
        }
    }
}
