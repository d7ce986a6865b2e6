/*
 * Shows the dynamic IO items of an object (the DynIOItems XML the attribute carries) read-only in a
 * drop-down; the value stays as it is.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Controls.Dialogs.DlgSelectDynVariable;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetDynIOOverviewUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var attr = context.PropertyDescriptor.Attributes[typeof(JetDynIOOverviewAttribute)] as JetDynIOOverviewAttribute;
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (attr != null && editorService != null)
            {
                using (var overview = new DynIOOverviewUserControl(attr.InParam))
                {
                    editorService.DropDownControl(overview);
                }
            }
            return value;
        }
    }
}
