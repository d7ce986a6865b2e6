/*
 * Parses the typed ID when Go to is clicked. It stores the ID in _data, resets the search state
 * and raises FindNext.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.JVWorkspaceView.Dialogs.FindObject
{
    /// <summary>
    /// Modeless dialog that asks for an object ID; "Go to" raises FindNext for a valid ID, and the
    /// workspace view selects the node with FindObjectByIDData.
    /// </summary>
    public class DlgGotoObjectID : Form
    {
        private readonly JVFindObjectByID _data = new JVFindObjectByID();
        private TextBox textBoxObjectID;
        private Button buttonGoto;
        private Button buttonClose;

        public event EventHandler FindNext;

        public DlgGotoObjectID()
        {
            InitializeComponent();
        }

        public JVFindObjectByID FindObjectByIDData
        {
            get { return _data; }
        }

        private void buttonGoto_Click(object sender, EventArgs e)
        {
            uint id;
            // uint parsing rejects negatives, signs other than plus, hex and values above
            // 4294967295.
            if (!uint.TryParse(textBoxObjectID.Text.Trim(), out id))
            {
                // The message shows the text as typed, before trimming.
                MessageBox.Show(this, textBoxObjectID.Text + " is an invalid object ID", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            _data.ObjectID = id;
            // Each click restarts the search, even for the same ID.
            _data.WasStartedOnce = false;
            if (FindNext != null)
            {
                FindNext(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            var label = new Label { Text = "Object &ID:", Location = new Point(10, 14), AutoSize = true };
            textBoxObjectID = new TextBox { Location = new Point(80, 10), Size = new Size(120, 20), TabIndex = 0 };
            buttonGoto = new Button { Text = "&Go to", Location = new Point(210, 9), Size = new Size(75, 23), TabIndex = 1 };
            buttonClose = new Button { Text = "Close", Location = new Point(210, 38), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            buttonGoto.Click += buttonGoto_Click;
            buttonClose.Click += (sender, e) => Close();
            Controls.AddRange(new Control[] { label, textBoxObjectID, buttonGoto, buttonClose });
            AcceptButton = buttonGoto;
            CancelButton = buttonClose;
            ClientSize = new Size(295, 70);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Goto Object";
        }
    }
}
