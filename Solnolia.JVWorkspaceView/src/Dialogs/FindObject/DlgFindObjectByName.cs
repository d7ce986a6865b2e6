/*
 * Raises FindNext on each click and keeps the search settings in _data. Editing the name or
 * changing the direction updates _data and resets it, so the next click starts a new search
 * instead of continuing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.JVWorkspaceView.Dialogs.FindObject
{
    /// <summary>
    /// Modeless dialog that asks for an object name and a direction; each click on "Find next"
    /// raises FindNext, and the workspace view searches with FindObjectByNameData. Changing the
    /// name or the direction starts a new search.
    /// </summary>
    public class DlgFindObjectByName : Form
    {
        /// <summary>
        /// One instance lives as long as the dialog, so the search state persists between clicks.
        /// </summary>
        private readonly JVFindObjectByName _data = new JVFindObjectByName();
        private TextBox textBoxName;
        private RadioButton radioButtonUp;
        private RadioButton radioButtonDown;
        private Button buttonFindNext;
        private Button buttonClose;

        public event EventHandler FindNext;

        public DlgFindObjectByName()
        {
            InitializeComponent();
        }

        public JVFindObjectByName FindObjectByNameData
        {
            get { return _data; }
        }

        /// <summary>
        /// Only the Up button's CheckedChanged is wired, which still fires on every direction
        /// change because Up flips either way.
        /// </summary>
        private void OnSearchChanged(object sender, EventArgs e)
        {
            _data.ObjectName = textBoxName.Text.Trim();
            _data.Direction = radioButtonUp.Checked ? JVFindObjectBase.SearchDirection.Backward : JVFindObjectBase.SearchDirection.Forward;
            _data.WasStartedOnce = false;
            // An empty name disables Find next, and Enter with it.
            buttonFindNext.Enabled = _data.ObjectName.Length > 0;
        }

        private void buttonFindNext_Click(object sender, EventArgs e)
        {
            if (FindNext != null)
            {
                FindNext(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            var label = new Label { Text = "Object &name:", Location = new Point(10, 14), AutoSize = true };
            textBoxName = new TextBox { Location = new Point(95, 10), Size = new Size(200, 20), TabIndex = 0 };
            var groupDirection = new GroupBox { Text = "Direction", Location = new Point(10, 40), Size = new Size(180, 45) };
            radioButtonUp = new RadioButton { Text = "&Up", Location = new Point(10, 18), AutoSize = true };
            radioButtonDown = new RadioButton { Text = "&Down", Location = new Point(80, 18), AutoSize = true, Checked = true };
            groupDirection.Controls.Add(radioButtonUp);
            groupDirection.Controls.Add(radioButtonDown);
            buttonFindNext = new Button { Text = "&Find next", Location = new Point(305, 9), Size = new Size(80, 23), Enabled = false, TabIndex = 1 };
            buttonClose = new Button { Text = "Close", Location = new Point(305, 38), Size = new Size(80, 23), DialogResult = DialogResult.Cancel };
            textBoxName.TextChanged += OnSearchChanged;
            radioButtonUp.CheckedChanged += OnSearchChanged;
            buttonFindNext.Click += buttonFindNext_Click;
            buttonClose.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { label, textBoxName, groupDirection, buttonFindNext, buttonClose });
            AcceptButton = buttonFindNext;
            CancelButton = buttonClose;
            ClientSize = new Size(395, 95);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Find by Name";
        }
    }
}
