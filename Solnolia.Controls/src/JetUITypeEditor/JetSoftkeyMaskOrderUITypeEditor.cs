/*
 * Editor of a soft-key mask's order. The property's JetStringListConverter lists the choices, so
 * the editor adds no window of its own.
 */
using System.Drawing.Design;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetSoftkeyMaskOrderUITypeEditor : UITypeEditor
    {
    }
}
