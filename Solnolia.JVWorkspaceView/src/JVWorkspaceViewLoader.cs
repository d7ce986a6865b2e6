/*
 * COM-creatable loader that builds the workspace view control for the native host and shapes the
 * form that holds it. One override supplies the control and hands it the host's sink, cast to the
 * workspace sink interface. The other sets up the hosting form with a fixed title and style, then
 * removes its border and keeps unhandled shortcuts local.
 */
namespace Solnolia.JVWorkspaceView
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using Solnolia.Common;
    using Solnolia.Common.COM;
    using Solnolia.Controls.GuiThread;

    /// <summary>
    /// COM Object for loading a windows form view
    /// Extends the <see cref="Solnolia.Controls.GuiThread.WindowFormsLoader" /> class
    /// Implements the <see cref="IJVWorkspaceViewLoader" />
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A63B261B-A594-47FD-B5BF-F4F6D83CF233")]
    public class JVWorkspaceViewLoader : WindowFormsLoader, IJVWorkspaceViewLoader
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="JVWorkspaceViewLoader"/> class.
        /// </summary>
        public JVWorkspaceViewLoader()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the COM sink.
        /// </summary>
        /// <value>The COM sink.</value>
        public IJVWorkspaceViewLoaderSink ComSink
        {
            // The cast gives null when no sink was set or when the sink does not implement the
            // workspace sink interface, so the control may receive null.
            get { return this._comSink as IJVWorkspaceViewLoaderSink; }
        }
        #endregion

        #region Methods

        #region Protected Methods

        /// <summary>
        /// Called when control is created.
        /// </summary>
        /// <returns>The created control</returns>
        protected override Control OnCreateControl()
        {
            // A new control is built on each call and gets the sink as it stands at that moment.
            return new JVWorkspaceView(this.ComSink);
        }
        /// <summary>
        /// Initializes the application base form.
        /// </summary>
        /// <param name="form">The created form.</param>
        /// <param name="appText">The application text.</param>
        /// <param name="type">The application base form type.</param>
        /// <returns><c>true</c> when succeded, otherwise <c>false</c></returns>
        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
        {
            // The caller's text and form type are ignored: the form is always titled "Workspace"
            // and uses the variant without a minimize button. If the base setup fails, false is
            // returned and the form is not adjusted.
            if (!base.InitApplicationBaseForm(out form, "Workspace", ApplicationBaseFormTypes.DotNetAppForm))
            {
                return false;
            }
            // The form is changed only after the base setup succeeded, which guarantees it exists
            // here.
            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
            // Shortcuts the view does not handle stay in this form instead of being passed on to
            // the parent window.
            form.SendUnhandledShortcutsToParent = false;
            return true;
        }
        #endregion

        #endregion
    }
}
