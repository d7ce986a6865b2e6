/*
 * Dialog that copies a component's fields into its boxes in OnLoad and writes them back in
 * OnFormClosing. The write happens only when the dialog closes with OK and closing was not
 * cancelled, and it runs under Component.Gate. The caller sets Component and CanChangeUserType
 * before showing the dialog. OK stays enabled only while the name is valid.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.Components.Reflection;
using Solnolia.JetUtilityServer.LibraryManager.Classes;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.Properties;
using Control = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control;

namespace Solnolia.JetUtilityServer.LibraryManager.ViewClasses
{
    /// <summary>
    /// Edits the name, user type, description and user keywords (one a line) of a library component.
    /// The user type belongs to controls and may be changed only where CanChangeUserType is set;
    /// a control without one is offered the default component type. OK writes the values back.
    /// </summary>
    internal class JvLibControlConfiguration : Form
    {
        private readonly TextBox textBoxName = new TextBox { Name = "textBoxName" };
        private readonly TextBox textBoxUserType = new TextBox { Name = "textBoxUserType" };
        private readonly TextBox textBoxDescription = new TextBox { Name = "textBoxDescription", Multiline = true };
        private readonly TextBox textBoxKeywords = new TextBox { Name = "textBoxKeywords", Multiline = true };
        private readonly PictureBox pictureBoxPreview = new PictureBox { SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
        private readonly Button buttonOk = new Button { Text = "&OK", DialogResult = DialogResult.OK };
        private readonly Button buttonCancel = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel };

        public JvLibControlConfiguration()
        {
            InitializeComponent();
            // Only name validity is checked here; clashes with other names are not.
            textBoxName.TextChanged += (sender, e) => buttonOk.Enabled = ComponentNameHandler.IsValidComponentName(textBoxName.Text);
        }

        /// <summary>
        /// The component to configure.
        /// </summary>
        public Component Component { private get; set; }

        /// <summary>
        /// Whether the user type may be changed.
        /// </summary>
        public bool CanChangeUserType { private get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // With no component, the boxes stay empty and closing writes nothing.
            if (Component == null) return;
            var control = Component as Control;
            Text = Component.ToDescription() + " configuration";
            textBoxName.Text = Component.Name;
            // A non-control shows an empty, disabled user type. A control with no user type shows
            // the default type text, and OK writes that text back as its user type.
            textBoxUserType.Text = control == null ? string.Empty
                : string.IsNullOrEmpty(control.UserType) ? Resources.LibConfiguration_DefaultComponentType : control.UserType;
            textBoxUserType.Enabled = control != null && CanChangeUserType;
            textBoxDescription.Text = Component.Description;
            // Keywords are shown one per line.
            textBoxKeywords.Lines = Component.UserKeywords.ToArray();
            // Controls and directories show their picture; any other component shows none.
            pictureBoxPreview.Image = control != null ? control.Picture : (Component as Directory)?.Picture;
            buttonOk.Enabled = ComponentNameHandler.IsValidComponentName(textBoxName.Text);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // e.Cancel is checked after the base call, so a handler that cancels closing also
            // stops the write.
            if (e.Cancel || DialogResult != DialogResult.OK || Component == null) return;
            lock (Component.Gate)
            {
                // The name is validated untrimmed but saved trimmed: " Pump " is saved as "Pump".
                Component.Name = textBoxName.Text.Trim();
                var control = Component as Control;
                if (control != null) control.UserType = textBoxUserType.Text.Trim();
                Component.Description = textBoxDescription.Text;
                // Lines are trimmed and blank ones dropped: " a", "", "b " become "a", "b".
                Component.UserKeywords = textBoxKeywords.Lines.Select(line => line.Trim()).Where(line => line.Length > 0);
            }
        }

        private void InitializeComponent()
        {
            var labels = new[] { "Name:", "User type:", "Description:", "Keywords (one a line):" }
                .Select((text, i) => new Label { Text = text, Left = 12, Top = 12 + i * 30, Width = 120 }).ToArray();
            textBoxName.SetBounds(140, 12, 220, 20);
            textBoxUserType.SetBounds(140, 42, 220, 20);
            textBoxDescription.SetBounds(140, 72, 220, 26);
            textBoxKeywords.SetBounds(140, 102, 220, 80);
            pictureBoxPreview.SetBounds(372, 12, 96, 96);
            buttonOk.SetBounds(312, 192, 75, 23);
            buttonCancel.SetBounds(393, 192, 75, 23);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(480, 224);
            Controls.AddRange(labels);
            Controls.AddRange(new System.Windows.Forms.Control[] { textBoxName, textBoxUserType, textBoxDescription, textBoxKeywords, pictureBoxPreview, buttonOk, buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
