/*
 * Adds a communication service to a workspace item: either a new file beside the item, serving the
 * controllers checked in Selection, or a copy of an existing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVWorkspace;

namespace Solnolia.Controls.Dialogs.DlgAddNewCommunicationService
{
    /// <summary>
    /// Modal dialog: the caller sets Selection before showing it, and once it has closed each
    /// entry's Selected holds its check state, while ShouldAddExistingFile decides whether
    /// ExistingFilePath or CommServiceFullFileName is the file to use.
    /// </summary>
    public class DlgAddNewCommunicationService : Form
    {
        private readonly JVWorkspaceItemBase _workspaceItem;
        /// <summary>
        /// Both radio buttons sit directly in the form's Controls, so WinForms treats them as one
        /// group and checking one unchecks the other; only _existingFile is read back.
        /// </summary>
        private readonly RadioButton _newFile = new RadioButton { Text = "New communication service", Checked = true, Dock = DockStyle.Top };
        private readonly TextBox _name = new TextBox { Dock = DockStyle.Top };
        /// <summary>
        /// DisplayMember "Name" shows ControllerSelection.Name, so an entry with a null Controller
        /// is listed as "Any".
        /// </summary>
        private readonly CheckedListBox _controllers = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Name" };
        private readonly RadioButton _existingFile = new RadioButton { Text = "Existing file", Dock = DockStyle.Bottom };
        private readonly TextBox _existingPath = new TextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// Row i of _controllers is always _selection[i], because the Selection setter rebuilds the
        /// items in list order; FormClosing depends on that index match.
        /// </summary>
        private List<ControllerSelection> _selection = new List<ControllerSelection>();

        public DlgAddNewCommunicationService(JVWorkspaceItemBase wsItem)
        {
            _workspaceItem = wsItem;
            Text = "Add Communication Service";
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // The default name is the item's own file name without its extension, e.g. "Main" for
            // an item path ending in "Main.xyz".
            _name.Text = Path.GetFileNameWithoutExtension(wsItem.ItemPath);

            var browse = new Button { Text = "...", Dock = DockStyle.Right, Width = 30 };
            browse.Click += delegate
            {
                using (var openDialog = new OpenFileDialog { Filter = "Communication services (*" + ResFile.EXT_JCS + ")|*" + ResFile.EXT_JCS })
                {
                    if (openDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _existingPath.Text = openDialog.FileName;
                        // Picking a file also switches the choice to the existing file, so the
                        // path is not ignored on OK.
                        _existingFile.Checked = true;
                    }
                }
            };
            // The panel is exactly one text box high, so the path box and the "..." button share a
            // single row.
            var existing = new Panel { Dock = DockStyle.Bottom, Height = _existingPath.Height };
            existing.Controls.Add(_existingPath);
            existing.Controls.Add(browse);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            // Docking runs from the last control in the collection to the first, so buttons, the
            // path row and _existingFile take the bottom edge first, _newFile then _name take the
            // top, and _controllers, first in the list, fills what is left.
            Controls.AddRange(new Control[] { _controllers, _name, _newFile, _existingFile, existing, buttons });
            AcceptButton = ok;
            CancelButton = cancel;
            // Runs on every close, Cancel included, so the caller's ControllerSelection objects
            // are updated even when the dialog is cancelled.
            FormClosing += delegate
            {
                for (int i = 0; i < _selection.Count; i++)
                {
                    _selection[i].Selected = _controllers.GetItemChecked(i);
                }
            };
        }

        /// <summary>
        /// The getter returns the same list the caller passed in; the setter shows each entry
        /// checked or unchecked according to its Selected.
        /// </summary>
        public List<ControllerSelection> Selection
        {
            get { return _selection; }
            set
            {
                _selection = value;
                _controllers.Items.Clear();
                foreach (var controller in _selection)
                {
                    _controllers.Items.Add(controller, controller.Selected);
                }
            }
        }

        public bool ShouldAddExistingFile
        {
            get { return _existingFile.Checked; }
        }

        public string ExistingFilePath
        {
            get { return _existingPath.Text; }
        }

        public string CommServiceFullFileName
        {
            // The directory comes from the workspace item and the extension is always EXT_JCS: for
            // the name "Comm.old", ChangeExtension replaces ".old", giving "Comm" plus EXT_JCS in
            // the item's folder.
            get { return Path.ChangeExtension(Path.Combine(Path.GetDirectoryName(_workspaceItem.ItemPath), _name.Text), ResFile.EXT_JCS); }
        }
    }
}
