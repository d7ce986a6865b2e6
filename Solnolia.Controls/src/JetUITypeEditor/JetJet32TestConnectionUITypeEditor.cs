/*
 * Tests the connection to the controller whose settings are edited: opens the connection test
 * dialog for them.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Controls.Dialogs;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetJet32TestConnectionUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Only works when the object being edited is a JVControllerData; the test dialog reads
            // the connection settings from that object.
            var controllerData = context.Instance as JVControllerData;
            var editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (controllerData != null && editorService != null)
            {
                using (var testDialog = new DlgTestJet32Connection(controllerData))
                {
                    // The dialog's result is ignored; the test is run for its own sake.
                    editorService.ShowDialog(testDialog);
                }
            }
            // Every path returns the value unchanged, so this editor never changes the property it
            // is attached to.
            return value;
        }
    }
}
