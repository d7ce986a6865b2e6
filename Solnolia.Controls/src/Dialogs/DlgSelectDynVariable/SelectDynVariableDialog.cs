/*
 * Dialog around the tag and variable picker of a project's mask: OK, a double click or Enter on a
 * tag or variable closes it with the choice in ReturnValue; Cancel or Escape close it without one.
 */
using System;
using System.Windows.Forms;
using Solnolia.JVWorkspace;

namespace Solnolia.Controls.Dialogs.DlgSelectDynVariable
{
    public class SelectDynVariableDialog : Form
    {
        private readonly SelectDynVariableUserControl _selectControl = new SelectDynVariableUserControl();

        public SelectDynVariableDialog(JVProjectItem project, JVFileItem mask, string currentValue)
        {
            Text = "Select Tag or Variable";
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = _selectControl.Size;
            _selectControl.Dock = DockStyle.Fill;
            _selectControl.Init(project, mask, currentValue, false);
            _selectControl.OKAction += delegate { DialogResult = DialogResult.OK; };
            _selectControl.UserTakenAction += delegate
            {
                if (DialogResult != DialogResult.OK)
                {
                    DialogResult = DialogResult.Cancel;
                }
            };
            Controls.Add(_selectControl);
        }

        public string ReturnValue
        {
            get { return _selectControl.RetDialogParam; }
        }
    }
}
