namespace Solnolia.JVDotNetApplications.Dialogs
{
    using Solnolia.JVDotNetApplications.Dialogs.Base;
    using System.Windows.Forms;

    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgUCSetCmdVariable : DlgUserControlBase
    {
        #region Constanten

        public const string FixedValMarker = @"""";

        public const string RootElement = @"CmdVariableXml";
        public const string LastValueAttribute = @"LastValue";
        public const string FixedValTypeAttribute = @"FixedValueType";
        public const string DialogTitleAttribute = @"DlgTitle";
        public const string LocalVarListElement = @"LocalVarList";
        public const string LocalVarElement = @"LocalVar";
        public const string TagVarListElement = @"TagVarList";
        public const string TagVarElement = @"TagVar";
        public const string ValueAttributeName = @"Name";
        #endregion Constanten

        #region Fields

        private PossibleFixedValTypes m_FixedValType;
        private string m_LastValue = string.Empty;
        private string m_DialogTitle = "Set Commando variable";

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxSource;
        private System.Windows.Forms.CheckBox checkBoxTagVar;
        private System.Windows.Forms.CheckBox checkBoxLocalVar;
        private System.Windows.Forms.CheckBox checkBoxFixedVal;
        private System.Windows.Forms.TextBox textBoxFixedVal;
        private System.Windows.Forms.ComboBox comboBoxTagVar;
        private System.Windows.Forms.ComboBox comboBoxLocalVar;
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Button btnCancel;

        #endregion Fields

        #region Properties
        public override IButtonControl CancelButton
        {
            get
            {
                return btnCancel;
            }
        }

        public override IButtonControl OKButton
        {
            get
            {
                return btnOK;
            }
        }

        public override string Text
        {
            get
            {
                return m_DialogTitle;
            }
        }
        #endregion Properties

        #region Constructor
        public DlgUCSetCmdVariable()
        {
            this.InitializeComponent();
        }
        #endregion Constructor

        #region Methods

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // initialisiere Dialog
            this.checkBoxFixedVal.Checked = true;

            // prüfe, ob Callback Sink vorhanden ist
            if (this.m_CallbackSink == null)
            {
                return;
            }

            // prüfe, ob Daten gefüllt sind
            string xmlData = this.m_CallbackSink.GetDlgParam();
            if (string.IsNullOrEmpty(xmlData))
            {
                return;
            }

            // und verarbeite sie
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(xmlData);
            if (doc.DocumentElement == null)
            {
                return;
            }

            System.Xml.XmlNode rootNode = doc.LastChild;

            if (rootNode.Attributes != null)
            {
                System.Xml.XmlNode lastValueAttr = rootNode.Attributes.GetNamedItem(DlgUCSetCmdVariable.LastValueAttribute);
                if (lastValueAttr != null)
                {
                    this.m_LastValue = lastValueAttr.Value;
                }

                System.Xml.XmlNode fixedValAttr = rootNode.Attributes.GetNamedItem(DlgUCSetCmdVariable.FixedValTypeAttribute);
                if (fixedValAttr != null)
                {
                    this.m_FixedValType = (PossibleFixedValTypes)System.Enum.Parse(typeof(PossibleFixedValTypes), fixedValAttr.Value, true);
                }

                System.Xml.XmlNode dialogTitle = rootNode.Attributes.GetNamedItem(DlgUCSetCmdVariable.DialogTitleAttribute);
                if (dialogTitle != null)
                {
                    this.m_DialogTitle = dialogTitle.Value;
                }
            }

            foreach (System.Xml.XmlNode node in rootNode.ChildNodes)
            {
                switch (node.Name)
                {
                    case DlgUCSetCmdVariable.LocalVarListElement:
                        {
                            if (node.HasChildNodes)
                            {
                                foreach (System.Xml.XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(DlgUCSetCmdVariable.LocalVarElement) && (child.Attributes != null))
                                    {
                                        System.Xml.XmlNode newValueObj = child.Attributes.GetNamedItem(DlgUCSetCmdVariable.ValueAttributeName);
                                        if (newValueObj != null)
                                        {
                                            this.comboBoxLocalVar.Items.Add(newValueObj.Value);
                                        }
                                    }
                                }
                            }
                        }
                        break;

                    case DlgUCSetCmdVariable.TagVarListElement:
                        {
                            if (node.HasChildNodes)
                            {
                                foreach (System.Xml.XmlNode child in node.ChildNodes)
                                {
                                    if (child.Name.Equals(DlgUCSetCmdVariable.TagVarElement) && (child.Attributes != null))
                                    {
                                        System.Xml.XmlNode newValueObj = child.Attributes.GetNamedItem(DlgUCSetCmdVariable.ValueAttributeName);
                                        if (newValueObj != null)
                                        {
                                            this.comboBoxTagVar.Items.Add(newValueObj.Value);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            this.SetLastValue();
        }

        private void SetLastValue()
        {
            if (this.m_LastValue.Contains(DlgUCSetCmdVariable.FixedValMarker))
            {
                this.textBoxFixedVal.Text = m_LastValue.Trim(DlgUCSetCmdVariable.FixedValMarker.ToCharArray());
                return;
            }

            int i = 0;
            foreach (object item in this.comboBoxLocalVar.Items)
            {
                if (this.m_LastValue.Equals(item.ToString(), System.StringComparison.OrdinalIgnoreCase))
                {
                    this.comboBoxLocalVar.SelectedIndex = i;
                    this.checkBoxFixedVal.Checked = false;
                    this.checkBoxLocalVar.Checked = true;
                    this.checkBoxTagVar.Checked = false;
                    return;
                }

                i++;
            }

            i = 0;
            foreach (object item in this.comboBoxTagVar.Items)
            {
                if (this.m_LastValue.Equals(item.ToString(), System.StringComparison.OrdinalIgnoreCase))
                {
                    this.comboBoxTagVar.SelectedIndex = i;
                    this.checkBoxFixedVal.Checked = false;
                    this.checkBoxLocalVar.Checked = false;
                    this.checkBoxTagVar.Checked = true;
                    return;
                }

                i++;
            }
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            string result = string.Empty;

            if (this.checkBoxFixedVal.Checked)
            {
                if (!this.CheckFixedValueForType())
                {
                    Form parentForm = this.FindForm();
                    if (parentForm != null)
                    {
                        parentForm.DialogResult = DialogResult.None;
                    }

                    return;
                }

                result = DlgUCSetCmdVariable.FixedValMarker + this.textBoxFixedVal.Text + DlgUCSetCmdVariable.FixedValMarker;
            }
            else if (this.checkBoxLocalVar.Checked)
            {
                result = this.comboBoxLocalVar.Text;
            }
            else if (this.checkBoxTagVar.Checked)
            {
                result = this.comboBoxTagVar.Text;
            }

            if (this.m_CallbackSink != null)
            {
                this.m_CallbackSink.SetDlgParam(result);
            }
        }

        private bool CheckFixedValueForType()
        {
            string validationResult = string.Empty;
            switch (this.m_FixedValType)
            {
                case PossibleFixedValTypes.Number:
                    {
                        int number = -1;
                        if (!int.TryParse(this.textBoxFixedVal.Text, out number))
                        {
                            validationResult = "Only real Numbers (without fraction) are allowed!";
                        }
                    }
                    break;

                case PossibleFixedValTypes.FractionNumber:
                    {
                        double number = -1;
                        if (!double.TryParse(this.textBoxFixedVal.Text, out number))
                        {
                            validationResult = "Only Numbers (with fraction)are allowed!";
                        }
                    }
                    break;

                case PossibleFixedValTypes.NaturalNumber:
                    {
                        double number = -1;
                        if (!double.TryParse(this.textBoxFixedVal.Text, out number) || number < 0 || number != System.Math.Floor(number))
                        {
                            validationResult = "Only natural Numbers (without fraction and greater or equal zero) are allowed!";
                        }
                    }
                    break;

                case PossibleFixedValTypes.String:
                case PossibleFixedValTypes.AllTypesAllowed:
                    break;

                default:
                    {
                        System.Windows.Forms.MessageBox.Show("No Type was selected for the Fixed Value", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
            }

            if (!validationResult.Equals(string.Empty))
            {
                System.Windows.Forms.MessageBox.Show(validationResult, "Information!", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (this.m_CallbackSink != null)
            {
                this.m_CallbackSink.SetDlgParam(string.Empty);
            }
        }

        private void checkBoxFixedVal_CheckedChanged(object sender, System.EventArgs e)
        {
            // set focus when selecting
            if (this.checkBoxFixedVal.Checked)
            {
                this.textBoxFixedVal.Focus();
            }
        }

        private void checkBoxLocalVar_CheckedChanged(object sender, System.EventArgs e)
        {
            // set focus when selecting
            if (this.checkBoxLocalVar.Checked)
            {
                this.comboBoxLocalVar.Focus();
            }
        }

        private void checkBoxTagVar_CheckedChanged(object sender, System.EventArgs e)
        {
            // set focus when selecting
            if (this.checkBoxTagVar.Checked)
            {
                this.comboBoxTagVar.Focus();
            }
        }

        private void textBoxFixedVal_Enter(object sender, System.EventArgs e)
        {
            this.checkBoxFixedVal.Checked = true;
            this.checkBoxLocalVar.Checked = false;
            this.checkBoxTagVar.Checked = false;
        }

        private void comboBoxLocalVar_Enter(object sender, System.EventArgs e)
        {
            this.checkBoxFixedVal.Checked = false;
            this.checkBoxLocalVar.Checked = true;
            this.checkBoxTagVar.Checked = false;
        }

        private void comboBoxTagVar_Enter(object sender, System.EventArgs e)
        {
            this.checkBoxFixedVal.Checked = false;
            this.checkBoxLocalVar.Checked = false;
            this.checkBoxTagVar.Checked = true;
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxSource = new System.Windows.Forms.GroupBox();
            this.textBoxFixedVal = new System.Windows.Forms.TextBox();
            this.comboBoxTagVar = new System.Windows.Forms.ComboBox();
            this.comboBoxLocalVar = new System.Windows.Forms.ComboBox();
            this.checkBoxTagVar = new System.Windows.Forms.CheckBox();
            this.checkBoxLocalVar = new System.Windows.Forms.CheckBox();
            this.checkBoxFixedVal = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSource
            // 
            this.groupBoxSource.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxSource.Controls.Add(this.textBoxFixedVal);
            this.groupBoxSource.Controls.Add(this.comboBoxTagVar);
            this.groupBoxSource.Controls.Add(this.comboBoxLocalVar);
            this.groupBoxSource.Controls.Add(this.checkBoxTagVar);
            this.groupBoxSource.Controls.Add(this.checkBoxLocalVar);
            this.groupBoxSource.Controls.Add(this.checkBoxFixedVal);
            this.groupBoxSource.Location = new System.Drawing.Point(3, 3);
            this.groupBoxSource.Name = "groupBoxSource";
            this.groupBoxSource.Size = new System.Drawing.Size(196, 221);
            this.groupBoxSource.TabIndex = 0;
            this.groupBoxSource.TabStop = false;
            this.groupBoxSource.Text = "Select a source";
            // 
            // textBoxFixedVal
            // 
            this.textBoxFixedVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxFixedVal.Location = new System.Drawing.Point(23, 50);
            this.textBoxFixedVal.Name = "textBoxFixedVal";
            this.textBoxFixedVal.Size = new System.Drawing.Size(165, 20);
            this.textBoxFixedVal.TabIndex = 3;
            this.textBoxFixedVal.Enter += new System.EventHandler(this.textBoxFixedVal_Enter);
            // 
            // comboBoxTagVar
            // 
            this.comboBoxTagVar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxTagVar.FormattingEnabled = true;
            this.comboBoxTagVar.Location = new System.Drawing.Point(23, 188);
            this.comboBoxTagVar.Name = "comboBoxTagVar";
            this.comboBoxTagVar.Size = new System.Drawing.Size(165, 21);
            this.comboBoxTagVar.TabIndex = 5;
            this.comboBoxTagVar.Enter += new System.EventHandler(this.comboBoxTagVar_Enter);
            // 
            // comboBoxLocalVar
            // 
            this.comboBoxLocalVar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxLocalVar.FormattingEnabled = true;
            this.comboBoxLocalVar.Location = new System.Drawing.Point(23, 117);
            this.comboBoxLocalVar.Name = "comboBoxLocalVar";
            this.comboBoxLocalVar.Size = new System.Drawing.Size(165, 21);
            this.comboBoxLocalVar.TabIndex = 4;
            this.comboBoxLocalVar.Enter += new System.EventHandler(this.comboBoxLocalVar_Enter);
            // 
            // checkBoxTagVar
            // 
            this.checkBoxTagVar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxTagVar.AutoSize = true;
            this.checkBoxTagVar.Location = new System.Drawing.Point(8, 166);
            this.checkBoxTagVar.Name = "checkBoxTagVar";
            this.checkBoxTagVar.Size = new System.Drawing.Size(85, 17);
            this.checkBoxTagVar.TabIndex = 2;
            this.checkBoxTagVar.Text = "&Tag variable";
            this.checkBoxTagVar.UseVisualStyleBackColor = true;
            this.checkBoxTagVar.CheckedChanged += new System.EventHandler(this.checkBoxTagVar_CheckedChanged);
            // 
            // checkBoxLocalVar
            // 
            this.checkBoxLocalVar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxLocalVar.AutoSize = true;
            this.checkBoxLocalVar.Location = new System.Drawing.Point(8, 95);
            this.checkBoxLocalVar.Name = "checkBoxLocalVar";
            this.checkBoxLocalVar.Size = new System.Drawing.Size(92, 17);
            this.checkBoxLocalVar.TabIndex = 1;
            this.checkBoxLocalVar.Text = "&Local variable";
            this.checkBoxLocalVar.UseVisualStyleBackColor = true;
            this.checkBoxLocalVar.CheckedChanged += new System.EventHandler(this.checkBoxLocalVar_CheckedChanged);
            // 
            // checkBoxFixedVal
            // 
            this.checkBoxFixedVal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxFixedVal.AutoSize = true;
            this.checkBoxFixedVal.Location = new System.Drawing.Point(8, 28);
            this.checkBoxFixedVal.Name = "checkBoxFixedVal";
            this.checkBoxFixedVal.Size = new System.Drawing.Size(80, 17);
            this.checkBoxFixedVal.TabIndex = 0;
            this.checkBoxFixedVal.Text = "&Fixed value";
            this.checkBoxFixedVal.UseVisualStyleBackColor = true;
            this.checkBoxFixedVal.CheckedChanged += new System.EventHandler(this.checkBoxFixedVal_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(43, 231);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(124, 231);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DlgUCSetCmdVariable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxSource);
            this.MinimumSize = new System.Drawing.Size(205, 260);
            this.Name = "DlgUCSetCmdVariable";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(205, 260);
            this.groupBoxSource.ResumeLayout(false);
            this.groupBoxSource.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion Component Designer generated code

        #endregion Methods
    }
}
