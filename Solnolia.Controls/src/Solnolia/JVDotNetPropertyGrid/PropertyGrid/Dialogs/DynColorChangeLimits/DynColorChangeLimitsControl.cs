/*
 * Edits colour-change rows (limit, colour, blink interval) in place in a three-column tree. Init
 * binds the tree to a DynColorChangeLimitsModel parsed from the incoming string and wires the
 * editor events. ReturnValue serialises the edited model back to the same text form. Only the
 * three-argument constructor calls Init, so an instance built with the parameterless one needs
 * Init before ReturnValue or the handlers are used. The handlers read and write the current row
 * through the node controls' GetValue and SetValue.
 */
using System;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVWorkspace;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits
{
    public partial class DynColorChangeLimitsControl : UserControl
    {
        public DynColorChangeLimitsControl()
        {
            InitializeComponent();
        }

        public DynColorChangeLimitsControl(JVProjectItem project, JVFileItem mask, string currentValue)
        {
            InitializeComponent();
            Init(project, mask, currentValue);
        }

        /// <summary>
        /// We need two CTORs because the designer does not support changing the signature of the CTOR
        ///  using its derived classes.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="mask"></param>
        /// <param name="currentValue"></param>
        public void Init(JVProjectItem project, JVFileItem mask, string currentValue)
        {
            _Project = project;
            _Mask = mask;
            // The model pads the parsed rows to at least six, so empty rows are available for new
            // limits.
            treeViewDynColorChange.Model = new Dialogs.DynColorChangeLimits.DynColorChangeLimitsModel(currentValue, treeViewDynColorChange);
            nodeTextWithDottedButtonLimit.ButtonPressed += new EventHandler<ButtonEventArgs>(nodeTextWithDottedButtonLimit_ButtonPressed);
            nodeColorWithDottedButton.TextChanged += new EventHandler(nodeColorWithDottedButton_TextChanged);
            nodeColorWithDottedButton.ButtonPressed += new EventHandler<ButtonEventArgs>(nodeColorWithDottedButton_ButtonPressed);
            nodeNumericUpDownBlinkInterval.ValueChanged += new EventHandler(nodeNumericUpDownBlinkInterval_ValueChanged);
        }

        public string ReturnValue
        {
            get
            {
                // Rows with an empty limit are dropped during serialisation, so unused padding
                // rows never reach the returned string.
                return treeViewDynColorChange.Model.ToString();
            }
        }

        /// <summary>
        /// Normalises an edited blink interval. Empty stays empty, unparsable text becomes 500,
        /// values outside 50 to 10000 are clamped, and other values are rounded to a multiple of
        /// 10.
        /// </summary>
        void nodeNumericUpDownBlinkInterval_ValueChanged(object sender, EventArgs e)
        {
            // The flag is set while this handler writes the editor's Value, which raises
            // ValueChanged again; checking it here stops that re-entry.
            if (m_bSkipValueChanged)
                return;
            string strValue;
            // While the editor is open, its text is newer than the value stored on the node.
            if (nodeNumericUpDownBlinkInterval.EditorNumericUpDown != null)
            {
                strValue = nodeNumericUpDownBlinkInterval.EditorNumericUpDown.Text;
            }
            else
            {
                strValue = nodeNumericUpDownBlinkInterval.GetValue(treeViewDynColorChange.CurrentNode).ToString();
            }

            if (strValue == string.Empty)
            {
                nodeNumericUpDownBlinkInterval.SetValue(treeViewDynColorChange.CurrentNode, "");
                return;
            }
            decimal val = 500;
            try
            {
                val = Convert.ToDecimal(strValue);
            }
            catch (Exception)
            {
                MessageBox.Show(this, "cannot parse ", "Invalid limit", MessageBoxButtons.OK, MessageBoxIcon.Error);
                nodeNumericUpDownBlinkInterval.SetValue(treeViewDynColorChange.CurrentNode, val.ToString());
                return;
            }
            if ((val < 50) || (val > 10000))
            {
                MessageBox.Show(this, "Please enter a value between 50 and 10000", "Invalid blink interval", MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (val < 50)
                    val = 50;
                if (val > 10000)
                    val = 10000;
                nodeNumericUpDownBlinkInterval.SetValue(treeViewDynColorChange.CurrentNode, val.ToString());
            }
            else if (val % 10 != 0)
            {
                // Math.Round on a decimal rounds halves to even: 1234 becomes 1230, 125 becomes
                // 120 and 135 becomes 140.
                val = 10 * (int)Math.Round(val / 10);
                if (nodeNumericUpDownBlinkInterval.EditorNumericUpDown != null)
                {
                    m_bSkipValueChanged = true;
                    nodeNumericUpDownBlinkInterval.EditorNumericUpDown.Value = val;
                    m_bSkipValueChanged = false;
                }
                else
                {
                    nodeNumericUpDownBlinkInterval.SetValue(treeViewDynColorChange.CurrentNode, val.ToString());
                }
            }
        }

        /// <summary>
        /// Limits picked from the variable dialog are stored with a leading '@'. It is stripped
        /// before the dialog opens with the current value and added back to the result. A cancelled
        /// or empty selection leaves the row unchanged.
        /// </summary>
        void nodeTextWithDottedButtonLimit_ButtonPressed(object sender, ButtonEventArgs e)
        {
            // open Dynvartoken dialog to get a variable assigment:
            object value = nodeTextWithDottedButtonLimit.GetValue(treeViewDynColorChange.CurrentNode);
            string strValue = value!=null ? Convert.ToString(value) : "";
            strValue = strValue.TrimStart('@');
            using (Solnolia.Controls.Dialogs.DlgSelectDynVariable.SelectDynVariableDialog dlg = new Solnolia.Controls.Dialogs.DlgSelectDynVariable.SelectDynVariableDialog(_Project, _Mask, strValue))
            {
                if ((dlg.ShowDialog() == DialogResult.OK) && (!string.IsNullOrEmpty(dlg.ReturnValue)))
                {
                    nodeTextWithDottedButtonLimit.SetValue( treeViewDynColorChange.CurrentNode, "@" + dlg.ReturnValue );
                }
            }
        }

        void nodeColorWithDottedButton_TextChanged(object sender, EventArgs e)
        {
            if (nodeColorWithDottedButton.EditorTextBox != null)
            {
                string strValue = nodeColorWithDottedButton.EditorTextBox.Text;
            }
            else
            {
                string strValue = nodeColorWithDottedButton.GetValue(treeViewDynColorChange.CurrentNode).ToString();
            }
        }

        /// <summary>
        /// The dialog starts from the row's current colour when that value is a JetColor. The row
        /// is updated, and redrawn so the new colour shows, only when the chosen colour's string
        /// form differs from the old value.
        /// </summary>
        void nodeColorWithDottedButton_ButtonPressed(object sender, ButtonEventArgs e)
        {
            // assign color
            ColorDialog dlg = new ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.AnyColor = true;
            object value = e.OldValue;
            if (value != null && (value.GetType() == typeof(Solnolia.Common.DataTypes.JetViewSystem.JetColor)))
                dlg.Color = ((Solnolia.Common.DataTypes.JetViewSystem.JetColor)value).GetColor();
            DialogResult dlgResult = dlg.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                Solnolia.Common.DataTypes.JetViewSystem.JetColor newColor = new Solnolia.Common.DataTypes.JetViewSystem.JetColor(dlg.Color);
                if (newColor.ToString() != value.ToString())
                {
                    nodeColorWithDottedButton.SetValue(treeViewDynColorChange.CurrentNode, newColor);
                    treeViewDynColorChange.RedrawNode(treeViewDynColorChange.CurrentNode);
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// The project and mask are passed on to the variable dialog when a limit is picked.
        /// </summary>
        JVProjectItem _Project;
        JVFileItem _Mask;
        protected bool m_bSkipValueChanged = false;
    }
}
