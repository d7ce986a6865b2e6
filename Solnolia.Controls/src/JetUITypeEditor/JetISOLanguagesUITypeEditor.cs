/*
 * Picks languages from the ISO 639-1 list; the value is their codes joined by ';'.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Solnolia.Controls.UserControls.ISOLanguage;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetISOLanguagesUITypeEditor : UITypeEditor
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
                // Without the editor service there is no drop-down to show, so the value is left
                // unchanged.
                return value;
            }

            // The control is preset from the current ';'-joined codes; null becomes an empty
            // string.
            using (var languages = new UCSelectISOLanguage { SelectedLanguages = Convert.ToString(value) })
            {
                // DropDownControl blocks until the drop-down closes.
                editorService.DropDownControl(languages);
                // The control's selection at that moment is returned, so closing the drop-down
                // keeps any change; there is no cancel path.
                return languages.SelectedLanguages;
            }
        }
    }
}
