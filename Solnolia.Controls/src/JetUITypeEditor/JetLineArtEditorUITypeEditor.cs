/*
 * Edits a line-art pattern: the value is one '1' or '0' per bit of the 16-bit dash pattern, bit 0
 * first, and the drop-down is the line-art control with its check boxes and preview.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Text;
using System.Windows.Forms.Design;
using Solnolia.Controls.Dialogs.EditLineArt;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetLineArtEditorUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                return value;
            }

            string pattern = Convert.ToString(value);
            // All bits start set, so any pattern that cannot be read gives a solid line.
            var bits = new BitArray(EditLineArtControl.MaxBits, true);
            // Only a string exactly MaxBits long is read; a shorter or longer one, including the
            // empty string from null, keeps all bits set.
            if (pattern.Length == bits.Length)
            {
                for (int i = 0; i < bits.Length; i++)
                {
                    // Any character other than '1' counts as a cleared bit.
                    bits[i] = pattern[i] == '1';
                }
            }

            using (var lineArt = new EditLineArtControl { Bits = bits })
            {
                // Blocks until the drop-down closes; whatever the control holds then is returned,
                // so there is no cancel.
                editorService.DropDownControl(lineArt);
                var result = new StringBuilder();
                // The result follows the control's bits in order, bit 0 first: set, cleared,
                // cleared, set, … gives "1001…".
                for (int i = 0; i < lineArt.Bits.Length; i++)
                {
                    result.Append(lineArt.Bits[i] ? '1' : '0');
                }
                return result.ToString();
            }
        }
    }
}
