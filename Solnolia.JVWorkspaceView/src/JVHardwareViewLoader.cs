/*
 * COM-visible loader that creates a JVHardwareView control wired to the loader's sink, and sets up
 * its host form as a borderless child window titled "Hardware".
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;

namespace Solnolia.JVWorkspaceView
{
    [Guid("11B2FAB4-3A97-4AB7-AEDC-5542AC322318")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class JVHardwareViewLoader : WindowFormsLoader, IJVHardwareViewLoader
    {
        public JVHardwareViewLoader()
        {
        }

        public IJVHardwareViewLoaderSink ComSink
        {
            get
            {
                // The 'as' cast returns null instead of throwing when the stored sink does not
                // implement this interface.
                return _comSink as IJVHardwareViewLoaderSink;
            }
        }

        protected override Control OnCreateControl()
        {
            return new JVHardwareView(ComSink);
        }

        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
        {
            // The caller's appText and type are ignored; the title and form type are fixed.
            if (!base.InitApplicationBaseForm(out form, "Hardware", ApplicationBaseFormTypes.CPPChildWindowForm))
            {
                return false;
            }
            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
            // Shortcuts the form does not handle are kept from reaching the parent window.
            form.SendUnhandledShortcutsToParent = false;
            return true;
        }
    }
}
