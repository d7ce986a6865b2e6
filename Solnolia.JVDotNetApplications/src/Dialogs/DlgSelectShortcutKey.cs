/*
 * Wraps the JVShortcutSelection form as the content of a sink-backed dialog. On load the sink's
 * parameter string, if any, becomes the default shortcut. When the embedded form reports a
 * selection, its shortcut text is written back through the sink and the dialog closes with OK;
 * when it reports an abort, the dialog cancels. The OK and Cancel buttons are taken from the
 * embedded form.
 */
using System;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.Controls.ViewClasses.ShortCutSelection;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    /// <summary>
    /// Class that is keyboard tester and Shortcut parameter for the JetVa script 'A_SelectShortcutKey'
    /// This dialog is a envelop for to the control  ShortCutSelection/JVShortcutSelection
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgSelectShortcutKey : DlgUserControlBase
    {
        JVShortcutSelection _ShorcutSelection;
        /// <summary>
        /// Constructor 
        /// </summary>
        public DlgSelectShortcutKey()
        {
            InitializeComponent();
            //
            // Create Shortcut Selection User Control
            //
            _ShorcutSelection = new Solnolia.Controls.ViewClasses.ShortCutSelection.JVShortcutSelection();
            // A Form can be added to another control's Controls only when it is not top-level;
            // with no border and Fill docking it appears as the body of this dialog.
            _ShorcutSelection.TopLevel = false;
            _ShorcutSelection.Dock = DockStyle.Fill;
            _ShorcutSelection.FormBorderStyle = FormBorderStyle.None;
            this.Controls.Add(_ShorcutSelection);
            // The dialog takes the embedded form's size once, at construction.
            this.ClientSize = _ShorcutSelection.Size;
            _ShorcutSelection.Visible = true;
            _ShorcutSelection.ShortCutSelected += new Action(_ShorcutSelection_ShortCutSelected);
            _ShorcutSelection.ShortCutSelectionAborted += new Action(_ShorcutSelection_ShortCutSelectionAborted);
        }
        /// <summary>
        ///  Set Title Property
        /// </summary>
        public override string Text
        {
            get { return "Select a Shortcut"; }
        }
        /// <summary>
        /// Set the OK Button.
        /// </summary>
        public override IButtonControl OKButton
        {
            get { return _ShorcutSelection.AcceptButton; }
        }
        /// <summary>
        ///  Set the cancel Button
        /// </summary>
        public override IButtonControl CancelButton
        {
            get { return _ShorcutSelection.CancelButton; }
        }

        /// <summary>
        ///  Event Handler for Selection Abort
        ///  Handles the ShortCutSelectionAborted event from JVShortcutSelection
        /// </summary>
        void _ShorcutSelection_ShortCutSelectionAborted()
        {
            OnCancel();
        }
        /// <summary>
        /// Event Handler for a valid Shortcut.
        /// Handles the collected JVSShortcut event from JVShortcutSelection
        /// </summary>
        void _ShorcutSelection_ShortCutSelected()
        {
            JVShortcut jvs = _ShorcutSelection.GetCreatedShortcut();
            if (jvs != null)
            {
                // When no shortcut was created, the sink's parameter keeps its previous value, yet
                // the dialog still closes with OK.
                m_CallbackSink.SetDlgParam(jvs.ToString());
            }
            OnOK();
        }
        /// <summary>
        /// Event is called prior of show the User Interface
        /// load the parameter from the jvs dlg callback -object.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            if (m_CallbackSink == null)
            {
                // A missing sink is an error here, not a cancel as in DlgCreateSTXCommand.
                throw new ApplicationException("DlgSelectShortcutKey: Cannot open dilaog with no Sink");
            }
            string param = m_CallbackSink.GetDlgParam();
            if (!string.IsNullOrEmpty(param))
            {
                // The default is set before base.OnLoad runs; the string is parsed by the
                // JVShortcut constructor, while ShortCutSelected stores JVShortcut.ToString text
                // through the same sink.
                _ShorcutSelection.SetDefaultShortcut(new JVShortcut(param));
            }
            base.OnLoad(e);
            // Mono's ShowDialog disables every open form before the dialog shows, the embedded one too
            _ShorcutSelection.Enabled = true;
        }
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DlgSelectShortcutKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "DlgSelectShortcutKey";
            this.ResumeLayout(false);

        }
    }

}
