/*
 * Lets the user pick true or false from a two-entry drop-down next to a description label, and
 * reports the choice as an integer. The constructor fills the list with two boxed bools. OnLoad
 * selects the entry that matches the stored value and only then subscribes to selection changes,
 * so each later pick goes back through Value. The Value getter turns whatever was stored into 1 or
 * 0, while the setter accepts any object. CreateFromXml reads nothing and always reports success.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class BoolParameter : UserControl, IParameter
    {
        #region Constants

        public const string XmlTypeName = "Bool";

        #endregion

        #region Fields

        private object _value;

        private System.ComponentModel.IContainer components;
        private Label labelDescription;
        private ComboBox comboBoxValue;

        #endregion

        #region ...ctor

        public BoolParameter()
        {
            InitializeComponent();
            ParameterType = typeof(bool);
            comboBoxValue.Items.Add(true);
            comboBoxValue.Items.Add(false);
        }

        #endregion

        #region IParameter members

        public Type ParameterType { get; private set; }

        public string Description { private get; set; }

        public object Value
        {
            // Returns a boxed int, not a bool: a stored true gives 1, and a stored false gives 0.
            get { return JVConvert.ConvertTo<bool>(_value, false) ? 1 : 0; }
            set { _value = value; }
        }

        public bool CreateFromXml(System.Xml.Linq.XElement parent)
        {
            return true;
        }

        public Size PreferedSize
        {
            get
            {
                // Width is the combo width plus the measured description width plus 20 px. Height
                // is the text height, raised to MinimumSize.Height. For example, a 71 px combo and
                // 109×13 text give 200×27.
                Size descriptionSize = TextRenderer.MeasureText(Description, Font);
                return new Size(
                    comboBoxValue.Width + descriptionSize.Width + 20,
                    descriptionSize.Height < MinimumSize.Height ? MinimumSize.Height : descriptionSize.Height
                    );
            }
        }
        public bool BoolValue
        {
            // Checks for null before converting, so no stored value reads as false.
            get { return _value != null && JVConvert.ConvertTo<bool>(_value, false); }
        }
        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The selection is set before the handler is attached, so this assignment does not
            // write back through Value. SelectedItem is matched by value against the boxed true
            // and false added in the constructor.
            comboBoxValue.SelectedItem = BoolValue;
            labelDescription.Text = Description;
            comboBoxValue.SelectedValueChanged += ComboBoxValueSelectedValueChanged;
        }

        void ComboBoxValueSelectedValueChanged(object sender, EventArgs e)
        {
            // Stores the boxed bool that was chosen; the Value getter later maps it to 1 or 0.
            Value = comboBoxValue.SelectedItem;
        }
        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            labelDescription = new Label();
            comboBoxValue = new ComboBox();
            SuspendLayout();
            // 
            // labelDescription
            // 
            labelDescription.AutoSize = true;
            labelDescription.Location = new Point(3, 6);
            labelDescription.Name = "labelDescription";
            labelDescription.Size = new Size(109, 13);
            labelDescription.TabIndex = 0;
            labelDescription.Text = "Parameter description";
            // 
            // comboBoxValue
            // 
            comboBoxValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            comboBoxValue.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxValue.FormattingEnabled = true;
            comboBoxValue.Location = new Point(126, 3);
            comboBoxValue.Name = "comboBoxValue";
            comboBoxValue.Size = new Size(71, 21);
            comboBoxValue.TabIndex = 1;
            // 
            // BoolParameter
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(comboBoxValue);
            Controls.Add(labelDescription);
            MinimumSize = new Size(200, 27);
            Name = "BoolParameter";
            Size = new Size(200, 27);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
