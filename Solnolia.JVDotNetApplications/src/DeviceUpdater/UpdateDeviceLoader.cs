/*
 * A COM-creatable loader that builds the device update view and configures the window hosting it.
 * OnCreateControl creates the UpdateDeviceView and hands it the callback sink from GuiThread.
 * InitApplicationBaseForm then sets the title, icon, fixed size, default buttons and start
 * position, reading the view's buttons and minimum size. The window position is restored from
 * application settings on start and written back when the window closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;


using Solnolia.Common.COM;

using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.JVDotNetApplications.ComInterfaces;

namespace Solnolia.JVDotNetApplications.DeviceUpdater
{
    /// <summary>
    /// A fixed GUID with no automatic class interface, so COM clients work through the interfaces
    /// the class implements.
    /// </summary>
    [Guid("AFB4AA4C-2747-47a2-BD18-F7CA496B7C6C")]
    [ClassInterface(ClassInterfaceType.None)]
    public class UpdateDeviceLoader : WindowFormsLoader, IUpdateDeviceLoader
    {
        private UpdateDeviceView _view;

        /// <summary>
        /// This function is used to create the real managed control
        /// </summary>
        /// <returns>Windows.Form of the managed control</returns>
        protected override System.Windows.Forms.Control OnCreateControl()
        {
            // Any failure is traced and null is returned instead of a partly set up view. A
            // missing sink leaves the view without one.
            try
            {
                _view = new UpdateDeviceView();
                IJVSCallbackSink sink = GuiThread.JVSCallbackSink;

                if (sink != null)
                    _view.SetCallbackSink(sink);
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
                _view = null;
            }

            return _view;
        }

        /// <summary>
        /// This function is used to initialize the main form
        /// e.g.: title or settings in general
        /// </summary>
        /// <param name="form">the acutal created form</param>
        /// <param name="appText">the window title</param>
        /// <param name="type">Application info which is displayed at the titlebar of the form</param>
        /// <returns>true if the initialization was successfull</returns>
        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText,
                                                 ApplicationBaseFormTypes type)
        {
            //Initialize the System.Windows.Forms.Form
            if (!base.InitApplicationBaseForm(out form, "Device Update",
                                              ApplicationBaseFormTypes.DotNetAppForm))
                return false;

            // The title and form type passed in are ignored and replaced by fixed values in the
            // base call above. The icon is shown only when the DeviceUpdater resource exists.
            if (Properties.Resources.DeviceUpdater != null)
            {
                form.GetWindowsForm().Icon = Properties.Resources.DeviceUpdater;
                form.GetWindowsForm().ShowIcon = true;
            }

            //General settings 
            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.FixedDialog;
            // Uses _view, so OnCreateControl must have produced a view before this runs; with a
            // null view these lines throw.
            form.GetWindowsForm().CancelButton = _view.btnCancel;
            form.GetWindowsForm().AcceptButton = _view.btnInstall;
            // ClientSize is set to the view's minimum size first. The resulting outer window size
            // then becomes the form's minimum, so the window cannot shrink below the view.
            form.GetWindowsForm().ClientSize = _view.MinimumSize;
            form.GetWindowsForm().MinimumSize = new Size(form.GetWindowsForm().Size.Width, form.GetWindowsForm().Size.Height);

            // An empty point, meaning 0,0, centres the window; any other stored point becomes its
            // location. A window last closed exactly at 0,0 therefore opens centred.
            Point position = Settings.Default.UpdateDeviceViewStartPosition;
            if (position.IsEmpty)
            {
                form.GetWindowsForm().StartPosition = FormStartPosition.CenterScreen;
            }
            else
            {
                form.GetWindowsForm().StartPosition = FormStartPosition.Manual;
                form.GetWindowsForm().Location = position;
            }

            form.GetWindowsForm().Closed += new EventHandler(FormClosed);

            return true;
        }

        /// <summary>
        /// Saves only when the sender derives from Form. IsSubclassOf is false for the Form type
        /// itself, so a plain Form instance is not saved.
        /// </summary>
        private static void FormClosed(object sender, EventArgs e)
        {
            if (sender != null && sender.GetType().IsSubclassOf(typeof(Form)))
            {
                Settings.Default.UpdateDeviceViewStartPosition = ((Form)sender).Location;
                Settings.Default.Save();
            }
        }
    }
}
