/*
 * Collects the name and communication service for a new controller. The constructor lists every
 * interface ID that has a template in the combo box and proposes the first free "ControllerN"
 * name. TryGetNewController reads both controls and checks them. buttonOK_Click closes the dialog
 * with OK only when that check passes, so calling TryGetNewController after an OK result yields
 * valid values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Hardware;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the name of a new controller, which must differ from the project's other
    /// controllers, and for the communication service it is reached through.
    /// </summary>
    public class DlgAddNewHardwareController : Form
    {
        private readonly List<string> _controllerNames;
        /// <summary>
        /// Holds only the templates that were found, in combo box order, so the selected index maps
        /// straight to a template.
        /// </summary>
        private readonly List<JVCommServiceTemplate> _templates = new List<JVCommServiceTemplate>();
        private TextBox textBoxName;
        private ComboBox comboBoxCommService;

        public DlgAddNewHardwareController(List<string> controllerNames)
        {
            InitializeComponent();
            _controllerNames = controllerNames;
            // An interface ID without a template is skipped in both lists, which keeps them
            // aligned.
            foreach (var interfaceID in JVCommServiceTemplates.InterfaceIDs)
            {
                JVCommServiceTemplate template;
                if (JVCommServiceTemplates.GetCommunicationServiceTemplate(interfaceID, out template))
                {
                    _templates.Add(template);
                    comboBoxCommService.Items.Add(interfaceID.ToString());
                }
            }
            // With no templates nothing is selected (-1), so OK can never succeed.
            comboBoxCommService.SelectedIndex = (_templates.Count > 0) ? 0 : -1;
            // Takes the lowest free suffix. If "Controller1" and "controller2" are taken, the loop
            // tries 1 and 2, then proposes "Controller3".
            int index = 1;
            while (IsNameTaken("Controller" + index))
            {
                index++;
            }
            textBoxName.Text = "Controller" + index;
        }

        private bool IsNameTaken(string name)
        {
            // The comparison ignores case, so "CONTROLLER1" clashes with "Controller1".
            return _controllerNames.Any(other => string.Equals(other, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The name and communication service entered, when both are valid.
        /// </summary>
        public bool TryGetNewController(out string name, out JVCommServiceTemplate commService)
        {
            // Both out values are set even when the method returns false. Trimming makes a name of
            // only spaces count as empty.
            name = textBoxName.Text.Trim();
            commService = (comboBoxCommService.SelectedIndex < 0) ? null : _templates[comboBoxCommService.SelectedIndex];
            return name.Length > 0 && !IsNameTaken(name) && commService != null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name;
            JVCommServiceTemplate commService;
            if (!TryGetNewController(out name, out commService))
            {
                MessageBox.Show(this, "Please enter a name no other controller has and select a communication service!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(130, 10), Size = new Size(200, 20) };
            comboBoxCommService = new ComboBox { Name = "comboBoxCommService", Location = new Point(130, 38), Size = new Size(200, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(174, 72), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(255, 72), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Controller &name:", Location = new Point(10, 13), AutoSize = true }, textBoxName,
                new Label { Text = "&Communication:", Location = new Point(10, 41), AutoSize = true }, comboBoxCommService,
                buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(340, 105);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add controller";
        }
    }
}
