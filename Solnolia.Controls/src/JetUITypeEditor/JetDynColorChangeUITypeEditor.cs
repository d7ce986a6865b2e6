/*
 * Edits the limits of a dynamic colour change, "(limit;#rrggbb;blink)..."; a limit may name a tag
 * or variable of the mask that the attribute's InParam names ("MaskGuid:{...}").
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits;
using Solnolia.JVWorkspace;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetDynColorChangeUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without this attribute, or without Model.Instance, project and mask stay null and
            // the limits control is given nulls.
            var attr = context.PropertyDescriptor.Attributes[typeof(JetSelectTagOrVariableAttribute)] as JetSelectTagOrVariableAttribute;
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without the editor service no dialog can be shown, so the value is returned
            // unchanged.
            if (editorService == null)
            {
                return value;
            }

            JVFileItem mask = null;
            JVProjectItem project = null;
            if (attr != null && Model.Instance != null)
            {
                // The project is found through the mask: its guid is resolved as a child to get
                // the owning project's guid.
                Guid maskGuid = new JVParamString(attr.InParam).GetAsGuid("MaskGuid");
                mask = Model.Instance.GetFileItemFromGuid(maskGuid);
                project = Model.Instance.GetProjectFromGuid(Model.Instance.GetProjectGuidFromChildGuid(maskGuid));
            }

            // The control starts from the current text; Convert.ToString turns a null value into
            // an empty string.
            var limits = new DynColorChangeLimitsControl(project, mask, Convert.ToString(value)) { Dock = DockStyle.Fill };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            // The client height is the limits control's height plus the OK button's, so the
            // control fills the area above the bottom-docked button. There is no Cancel button;
            // closing the window any other way does not give OK.
            using (var dialog = new Form { Text = "Color Change Limits", ShowInTaskbar = false, AcceptButton = ok, ClientSize = new Size(limits.Width, limits.Height + ok.Height) })
            {
                dialog.Controls.Add(limits);
                dialog.Controls.Add(ok);
                // Only OK takes the control's ReturnValue; any other result keeps the original
                // value object.
                return editorService.ShowDialog(dialog) == DialogResult.OK ? limits.ReturnValue : value;
            }
        }
    }
}
