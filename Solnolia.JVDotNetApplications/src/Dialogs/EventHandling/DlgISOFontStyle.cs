/*
 * Edits a seven-bit text style mask. On load, the value from m_CallbackSink is turned into an
 * integer and bits 0 to 6 set one checkbox each, labelled Bold, CrossedOut, Underline, Italic,
 * Inverted, FlashInverted and FlashHidden. OK rebuilds the mask from the boxes and writes it back
 * as a decimal string. Cancel has no click handler here, so it writes nothing back.
 */
using System;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.CommonUtilities;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVDotNetApplications.Dialogs.Base;

namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgISOFontStyle : DlgUserControlBase
    {
        private System.ComponentModel.IContainer components;

        // protected, interfaces hatten andere internal members hier reingemagelt
        public System.Windows.Forms.Button btnOK;
        public System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.CheckBox checkBoxBit_1;
        private System.Windows.Forms.CheckBox checkBoxBit_2;
        private System.Windows.Forms.CheckBox checkBoxBit_4;
        private System.Windows.Forms.CheckBox checkBoxBit_5;
        private System.Windows.Forms.CheckBox checkBoxBit_6;
        private System.Windows.Forms.CheckBox checkBoxBit_0;
        private System.Windows.Forms.CheckBox checkBoxBit_3;

        // Contructor
        public DlgISOFontStyle()
        {
            InitializeComponent();
            SetComponents(components);
        }

        public void Dispose()
        {
            base.Dispose();

        }
        protected override void Dispose(bool disposing)
        { 
            base.Dispose(disposing);
        }

        public override IButtonControl OKButton { get { return this.btnOK; } }
        public override IButtonControl CancelButton { get { return this.btnCancel; } }

        /// <summary>
        /// The title is fixed and does not depend on the loaded value.
        /// </summary>
        public override string Text     {   get { return "Select Font-Style"; } }

        private void MyInit()
        {
            // Without a callback sink the boxes keep their designer state, all unchecked.
            if (null == m_CallbackSink)
                return;
            string strParam = m_CallbackSink.GetDlgParam();

            Int32 i32Param = MyConvert.toInteger(strParam);

            // Each box mirrors one bit. For example, 13 (0x0D = 8 + 4 + 1) checks Bold, Underline
            // and Italic. Bits above 0x40 have no box.
            checkBoxBit_0.Checked = (0 != (i32Param & 0x01));
            checkBoxBit_1.Checked = (0 != (i32Param & 0x02));
            checkBoxBit_2.Checked = (0 != (i32Param & 0x04));
            checkBoxBit_3.Checked = (0 != (i32Param & 0x08));
            checkBoxBit_4.Checked = (0 != (i32Param & 0x10));
            checkBoxBit_5.Checked = (0 != (i32Param & 0x20));
            checkBoxBit_6.Checked = (0 != (i32Param & 0x40));

        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the boxes are filled once, when the control is
        /// first shown.
        /// </summary>
        private void DlgISOFontStyle_Load(object sender, System.EventArgs e)
        {
            MyInit();
        }

        private void btnOK_Click(object sender, System.EventArgs e)                                         
        {
            if (null != m_CallbackSink)
            {
                // Starting from zero means only the seven box bits survive. For example, Bold plus
                // Italic gives 0x09, written as "9".
                Int32 i32Param = 0;

                if (checkBoxBit_0.Checked)
                    i32Param |= 0x01;
                if (checkBoxBit_1.Checked)
                    i32Param |= 0x02;
                if (checkBoxBit_2.Checked)
                    i32Param |= 0x04;
                if (checkBoxBit_3.Checked)
                    i32Param |= 0x08;
                if (checkBoxBit_4.Checked)
                    i32Param |= 0x10;
                if (checkBoxBit_5.Checked)
                    i32Param |= 0x20;
                if (checkBoxBit_6.Checked)
                    i32Param |= 0x40;

                m_CallbackSink.SetDlgParam(i32Param.ToString());
            }
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.checkBoxBit_1 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_2 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_4 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_5 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_6 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_0 = new System.Windows.Forms.CheckBox();
            this.checkBoxBit_3 = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(159, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 7;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(159, 36);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_1
            // 
            this.checkBoxBit_1.AutoSize = true;
            this.checkBoxBit_1.Location = new System.Drawing.Point(17, 37);
            this.checkBoxBit_1.Name = "checkBoxBit_1";
            this.checkBoxBit_1.Size = new System.Drawing.Size(81, 17);
            this.checkBoxBit_1.TabIndex = 1;
            this.checkBoxBit_1.Text = "&CrossedOut";
            this.checkBoxBit_1.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_2
            // 
            this.checkBoxBit_2.AutoSize = true;
            this.checkBoxBit_2.Location = new System.Drawing.Point(17, 60);
            this.checkBoxBit_2.Name = "checkBoxBit_2";
            this.checkBoxBit_2.Size = new System.Drawing.Size(71, 17);
            this.checkBoxBit_2.TabIndex = 2;
            this.checkBoxBit_2.Text = "&Underline";
            this.checkBoxBit_2.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_4
            // 
            this.checkBoxBit_4.AutoSize = true;
            this.checkBoxBit_4.Location = new System.Drawing.Point(17, 106);
            this.checkBoxBit_4.Name = "checkBoxBit_4";
            this.checkBoxBit_4.Size = new System.Drawing.Size(65, 17);
            this.checkBoxBit_4.TabIndex = 4;
            this.checkBoxBit_4.Text = "In&verted";
            this.checkBoxBit_4.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_5
            // 
            this.checkBoxBit_5.AutoSize = true;
            this.checkBoxBit_5.Location = new System.Drawing.Point(17, 129);
            this.checkBoxBit_5.Name = "checkBoxBit_5";
            this.checkBoxBit_5.Size = new System.Drawing.Size(90, 17);
            this.checkBoxBit_5.TabIndex = 5;
            this.checkBoxBit_5.Text = "&FlashInverted";
            this.checkBoxBit_5.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_6
            // 
            this.checkBoxBit_6.AutoSize = true;
            this.checkBoxBit_6.Location = new System.Drawing.Point(17, 152);
            this.checkBoxBit_6.Name = "checkBoxBit_6";
            this.checkBoxBit_6.Size = new System.Drawing.Size(85, 17);
            this.checkBoxBit_6.TabIndex = 6;
            this.checkBoxBit_6.Text = "Flash&Hidden";
            this.checkBoxBit_6.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_0
            // 
            this.checkBoxBit_0.AutoSize = true;
            this.checkBoxBit_0.Location = new System.Drawing.Point(17, 14);
            this.checkBoxBit_0.Name = "checkBoxBit_0";
            this.checkBoxBit_0.Size = new System.Drawing.Size(47, 17);
            this.checkBoxBit_0.TabIndex = 0;
            this.checkBoxBit_0.Text = "&Bold";
            this.checkBoxBit_0.UseVisualStyleBackColor = true;
            // 
            // checkBoxBit_3
            // 
            this.checkBoxBit_3.AutoSize = true;
            this.checkBoxBit_3.Location = new System.Drawing.Point(17, 83);
            this.checkBoxBit_3.Name = "checkBoxBit_3";
            this.checkBoxBit_3.Size = new System.Drawing.Size(48, 17);
            this.checkBoxBit_3.TabIndex = 3;
            this.checkBoxBit_3.Text = "&Italic";
            this.checkBoxBit_3.UseVisualStyleBackColor = true;
            // 
            // DlgISOFontStyle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxBit_6);
            this.Controls.Add(this.checkBoxBit_5);
            this.Controls.Add(this.checkBoxBit_4);
            this.Controls.Add(this.checkBoxBit_3);
            this.Controls.Add(this.checkBoxBit_2);
            this.Controls.Add(this.checkBoxBit_0);
            this.Controls.Add(this.checkBoxBit_1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "DlgISOFontStyle";
            this.Size = new System.Drawing.Size(246, 184);
            this.Load += new System.EventHandler(this.DlgISOFontStyle_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


    }
}
