/*
 * Collects type, name, object ID and start-page flag for a new mask; the caller reads MaskType,
 * MaskName, ObjectID and IsSetAsStartPage after DialogResult.OK. _maskInfos holds the offered
 * MaskInfo entries in the same order as the combo box items, so a selected index maps straight to
 * its MaskInfo. Selecting a type asks Model.Instance for a proposed name and ID, which the user
 * may edit before OK checks them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.JVWorkspace;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    /// <summary>
    /// Asks for the type, name and object ID of a new mask of the item's project. The types come
    /// from the project's platform, less the unique ones the project has already; choosing a type
    /// proposes the name and ID the host gives for it. Only types allowed as start page can be set
    /// as start page.
    /// </summary>
    public class DlgAddMask : Form
    {
        private readonly JVProjectItem _project;
        private readonly List<MaskInfo> _maskInfos = new List<MaskInfo>();
        private ComboBox comboBoxMaskType;
        private TextBox textBoxName;
        private TextBox textBoxObjectID;
        private CheckBox checkBoxStartPage;

        public DlgAddMask(JVItemBase item)
        {
            InitializeComponent();
            var workspaceItem = item as JVWorkspaceItemBase;
            _project = (workspaceItem != null) ? workspaceItem.Project : null;
            if (_project == null)
            {
                // Without a project the list stays empty and nothing is selected, so OK can only
                // refuse with the mask-type message.
                return;
            }
            var masks = new List<JVWorkspaceItemBase>();
            _project.FindChildItems(WorkspaceItemType.Page, true, masks);
            foreach (MaskInfo info in JVPlatformMgr.GetPlatformTemplate(_project.Platform).MaskInfoList)
            {
                // Non-unique types are always offered; a unique type is offered only if no
                // existing Page item of the project already has that mask type.
                if (!info.IsUnique || !masks.OfType<JVFileItem>().Any(mask => mask.MaskType == info.MaskType))
                {
                    _maskInfos.Add(info);
                    comboBoxMaskType.Items.Add(info.Name);
                }
            }
            int defaultIndex = _maskInfos.FindIndex(info => info.IsDefault);
            // The default type is preselected, else the first one: a default at index 2 gives 2,
            // no default among 3 types gives 0, no types at all keeps -1; selecting a valid index
            // runs the change handler, which fills in name and ID.
            comboBoxMaskType.SelectedIndex = (defaultIndex < 0 && _maskInfos.Count > 0) ? 0 : defaultIndex;
        }

        public MaskType MaskType { get; private set; }

        public string MaskName
        {
            get { return textBoxName.Text.Trim(); }
        }

        public int ObjectID { get; private set; }

        public bool IsSetAsStartPage
        {
            get { return checkBoxStartPage.Checked; }
        }

        private void comboBoxMaskType_SelectedIndexChanged(object sender, EventArgs e)
        {
            MaskInfo info = _maskInfos[comboBoxMaskType.SelectedIndex];
            MaskType = info.MaskType;
            string name;
            int objectID;
            // If the host gives no proposal, the name and ID boxes keep their previous text.
            if (Model.Instance.GetNewMaskInfo(_project.Guid, info.MaskType, out name, out objectID))
            {
                textBoxName.Text = name;
                textBoxObjectID.Text = objectID.ToString();
            }
            checkBoxStartPage.Enabled = info.AllowedAsStartPage;
            // The &= clears the check when the new type may not be a start page and otherwise
            // keeps the user's choice.
            checkBoxStartPage.Checked &= info.AllowedAsStartPage;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            int objectID;
            if (comboBoxMaskType.SelectedIndex < 0)
            {
                MessageBox.Show(this, "Please select a mask type!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MaskName.Length == 0 || MaskName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                MessageBox.Show(this, "Please enter a valid mask name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The ID must parse as a non-negative int, so "-5" or "abc" is refused.
            if (!int.TryParse(textBoxObjectID.Text.Trim(), out objectID) || objectID < 0)
            {
                MessageBox.Show(this, textBoxObjectID.Text + " is an invalid object ID", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // ObjectID is stored only on acceptance, while MaskType was already set on selection
            // and MaskName is read live from the text box.
            ObjectID = objectID;
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            comboBoxMaskType = new ComboBox { Name = "comboBoxMaskType", Location = new Point(95, 10), Size = new Size(220, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            textBoxName = new TextBox { Name = "textBoxName", Location = new Point(95, 38), Size = new Size(220, 20) };
            textBoxObjectID = new TextBox { Name = "textBoxObjectID", Location = new Point(95, 66), Size = new Size(100, 20) };
            checkBoxStartPage = new CheckBox { Name = "checkBoxStartPage", Text = "&Set as start page", Location = new Point(95, 94), AutoSize = true };
            var buttonOK = new Button { Name = "buttonOK", Text = "OK", Location = new Point(159, 124), Size = new Size(75, 23) };
            var buttonCancel = new Button { Text = "Cancel", Location = new Point(240, 124), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            comboBoxMaskType.SelectedIndexChanged += comboBoxMaskType_SelectedIndexChanged;
            buttonOK.Click += buttonOK_Click;
            Controls.AddRange(new Control[] {
                new Label { Text = "Mask &type:", Location = new Point(10, 13), AutoSize = true }, comboBoxMaskType,
                new Label { Text = "&Name:", Location = new Point(10, 41), AutoSize = true }, textBoxName,
                new Label { Text = "Object &ID:", Location = new Point(10, 69), AutoSize = true }, textBoxObjectID,
                checkBoxStartPage, buttonOK, buttonCancel });
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(325, 157);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add mask";
        }
    }
}
