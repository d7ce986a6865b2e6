/*
 * Collects the name and template for a new display. The constructor keeps only the templates that
 * support the given platform, shows their names in the combo box and proposes the first free
 * "DisplayN" name. TryGetNewDisplay checks both entries. buttonOK_Click closes with OK only when
 * that check passes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the name of a new display, which must differ from the project's other displays,
    /// and for its template among those that support the project's platform.
    /// </summary>
    public class DlgAddNewHardwareDisplay : Form
    {
        private readonly List<string> _displayNames;
        private readonly List<JVDisplayTemplate> _templates;
        private TextBox textBoxName;
        private ComboBox comboBoxDisplay;

        public DlgAddNewHardwareDisplay(List<string> displayNames, PlatformType platform)
        {
            InitializeComponent();
            _displayNames = displayNames;
            // Index i in the combo box shows _templates[i].Name, so the selection indexes this
            // list directly.
            _templates = JVDisplayTemplates.Items.Where(template => template.DoesSupportPlatform(platform)).ToList();
            comboBoxDisplay.Items.AddRange(_templates.Select(template => (object)template.Name).ToArray());
            // When no template supports the platform, nothing is selected and OK always fails.
            comboBoxDisplay.SelectedIndex = (_templates.Count > 0) ? 0 : -1;
            // The lowest free suffix wins. With "Display1" taken, the proposal is "Display2"; case
            // is ignored.
            int index = 1;
            while (IsNameTaken("Display" + index))
            {
                index++;
            }
            textBoxName.Text = "Display" + index;
        }

        private bool IsNameTaken(string name)
        {
            return _displayNames.Any(other => string.Equals(other, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The name and display template entered, when both are valid.
        /// </summary>
        public bool TryGetNewDisplay(ref string name, ref JVDisplayTemplate displayTemplate)
        {
            // When the check fails, the ref arguments are left as the caller passed them.
            string newName = textBoxName.Text.Trim();
            if (newName.Length == 0 || IsNameTaken(newName) || comboBoxDisplay.SelectedIndex < 0)
            {
                return false;
            }
            name = newName;
            displayTemplate = _templates[comboBoxDisplay.SelectedIndex];
            return true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = null;
            JVDisplayTemplate displayTemplate = null;
            if (!TryGetNewDisplay(ref name, ref displayTemplate))
            {
                MessageBox.Show(this, "Please enter a name no other display has and select a display!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(100, 10), Size = new Size(230, 20) };
            comboBoxDisplay = new ComboBox { Name = "comboBoxDisplay", Location = new Point(100, 38), Size = new Size(230, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(174, 72), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(255, 72), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Display &name:", Location = new Point(10, 13), AutoSize = true }, textBoxName,
                new Label { Text = "&Display:", Location = new Point(10, 41), AutoSize = true }, comboBoxDisplay,
                buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(340, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add display";
        }
    }
}
