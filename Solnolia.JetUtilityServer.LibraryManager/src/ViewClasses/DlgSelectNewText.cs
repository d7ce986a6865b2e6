/*
 * Dialog for a new name. OK is re-evaluated on every text change and on load, against
 * ComponentNameHandler's rules and the used names. The caller sets NewText and UsedTextList before
 * showing it and reads NewText after OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JetUtilityServer.LibraryManager.Classes;

namespace Solnolia.JetUtilityServer.LibraryManager.ViewClasses
{
    /// <summary>
    /// Asks for a new name. OK is enabled only for a valid name that no used name equals, ignoring case.
    /// </summary>
    internal class DlgSelectNewText : Form
    {
        private readonly Label labelInfo = new Label();
        private readonly TextBox textBoxName = new TextBox();
        private readonly Button buttonOk = new Button();
        private readonly Button buttonCancel = new Button();

        public DlgSelectNewText()
        {
            InitializeComponent();
            // An empty default lets IsTextAllowed run before the caller sets a list.
            UsedTextList = Enumerable.Empty<string>();
            textBoxName.TextChanged += (sender, e) => buttonOk.Enabled = IsTextAllowed(textBoxName.Text);
        }

        /// <summary>
        /// The name shown first; after OK the name entered.
        /// </summary>
        public string NewText
        {
            get { return textBoxName.Text; }
            // Null becomes empty, which IsTextAllowed rejects, so OK starts disabled.
            set { textBoxName.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The names already in use.
        /// </summary>
        public IEnumerable<string> UsedTextList { private get; set; }

        private bool IsTextAllowed(string text)
        {
            // The text is checked as entered, without trimming, and compared ignoring case:
            // "Valve" is refused when "valve" is used.
            return ComponentNameHandler.IsValidComponentName(text)
                && !(UsedTextList ?? Enumerable.Empty<string>()).Contains(text, StringComparer.CurrentCultureIgnoreCase);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Recomputed here because TextChanged fires only on text changes, and UsedTextList may
            // be set after NewText.
            buttonOk.Enabled = IsTextAllowed(textBoxName.Text);
        }

        private void InitializeComponent()
        {
            labelInfo.SetBounds(12, 9, 300, 26);
            labelInfo.Text = "The name is empty, not valid or in use already. Please enter a new name:";
            textBoxName.SetBounds(12, 40, 300, 20);
            textBoxName.Name = "textBoxName";
            buttonOk.SetBounds(156, 70, 75, 23);
            buttonOk.Text = "&OK";
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.SetBounds(237, 70, 75, 23);
            buttonCancel.Text = "&Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(324, 102);
            Controls.AddRange(new Control[] { labelInfo, textBoxName, buttonOk, buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Select a new name";
        }
    }
}
