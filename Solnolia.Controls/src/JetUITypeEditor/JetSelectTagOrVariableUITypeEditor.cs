/*
 * Picks a tag or variable for a property of an object on a mask. The attribute's InParam names
 * the mask as the IDE's dialog parameters do ("MaskGuid:{...}"); the project is the mask's. An
 * indirect property gets the choice with a leading '@'.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;
using Solnolia.Controls.Dialogs.DlgSelectDynVariable;
using Solnolia.JVWorkspace;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetSelectTagOrVariableUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var attr = context.PropertyDescriptor.Attributes[typeof(JetSelectTagOrVariableAttribute)] as JetSelectTagOrVariableAttribute;
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (attr == null || editorService == null || Model.Instance == null)
            {
                return value;
            }

            Guid maskGuid = new JVParamString(attr.InParam).GetAsGuid("MaskGuid");
            JVFileItem mask = Model.Instance.GetFileItemFromGuid(maskGuid);
            JVProjectItem project = Model.Instance.GetProjectFromGuid(Model.Instance.GetProjectGuidFromChildGuid(maskGuid));
            using (var dialog = new SelectDynVariableDialog(project, mask, Convert.ToString(value).TrimStart('@')))
            {
                if (editorService.ShowDialog(dialog) == DialogResult.OK && !string.IsNullOrEmpty(dialog.ReturnValue))
                {
                    return (attr.IsIndirect ? "@" : "") + dialog.ReturnValue;
                }
            }
            return value;
        }
    }
}
