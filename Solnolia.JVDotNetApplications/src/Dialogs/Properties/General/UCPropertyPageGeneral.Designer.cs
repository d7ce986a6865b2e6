using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.General {
    partial class UCPropertyPageGeneral {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.m_LabelTargetPlatform = new System.Windows.Forms.Label();
            this.m_LabelLocation = new System.Windows.Forms.Label();
            this.m_LabelLastModified = new System.Windows.Forms.Label();
            this.m_GroupBoxGeneral = new System.Windows.Forms.GroupBox();
            this.m_LineSeparator2 = new Solnolia.Controls.LineSeparator.LineSeparator();
            this.m_LineSeparator1 = new Solnolia.Controls.LineSeparator.LineSeparator();
            this.m_TextBoxLastModified = new System.Windows.Forms.TextBox();
            this.m_TextBoxLocation = new System.Windows.Forms.TextBox();
            this.m_TextBoxTargetPlatform = new System.Windows.Forms.TextBox();
            this.m_GroupBoxGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_LabelTargetPlatform
            // 
            this.m_LabelTargetPlatform.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_LabelTargetPlatform.AutoSize = true;
            this.m_LabelTargetPlatform.Location = new System.Drawing.Point(6, 36);
            this.m_LabelTargetPlatform.Name = "m_LabelTargetPlatform";
            this.m_LabelTargetPlatform.Size = new System.Drawing.Size(82, 13);
            this.m_LabelTargetPlatform.TabIndex = 0;
            this.m_LabelTargetPlatform.Text = "Target Platform:";
            // 
            // m_LabelLocation
            // 
            this.m_LabelLocation.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_LabelLocation.AutoSize = true;
            this.m_LabelLocation.Location = new System.Drawing.Point(6, 83);
            this.m_LabelLocation.Name = "m_LabelLocation";
            this.m_LabelLocation.Size = new System.Drawing.Size(51, 13);
            this.m_LabelLocation.TabIndex = 3;
            this.m_LabelLocation.Text = "Location:";
            // 
            // m_LabelLastModified
            // 
            this.m_LabelLastModified.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_LabelLastModified.AutoSize = true;
            this.m_LabelLastModified.Location = new System.Drawing.Point(6, 130);
            this.m_LabelLastModified.Name = "m_LabelLastModified";
            this.m_LabelLastModified.Size = new System.Drawing.Size(73, 13);
            this.m_LabelLastModified.TabIndex = 6;
            this.m_LabelLastModified.Text = "Last Modified:";
            // 
            // m_GroupBoxGeneral
            // 
            this.m_GroupBoxGeneral.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_GroupBoxGeneral.Controls.Add(this.m_LineSeparator2);
            this.m_GroupBoxGeneral.Controls.Add(this.m_LineSeparator1);
            this.m_GroupBoxGeneral.Controls.Add(this.m_LabelLastModified);
            this.m_GroupBoxGeneral.Controls.Add(this.m_TextBoxLastModified);
            this.m_GroupBoxGeneral.Controls.Add(this.m_TextBoxLocation);
            this.m_GroupBoxGeneral.Controls.Add(this.m_TextBoxTargetPlatform);
            this.m_GroupBoxGeneral.Controls.Add(this.m_LabelTargetPlatform);
            this.m_GroupBoxGeneral.Controls.Add(this.m_LabelLocation);
            this.m_GroupBoxGeneral.Location = new System.Drawing.Point(0, 0);
            this.m_GroupBoxGeneral.Name = "m_GroupBoxGeneral";
            this.m_GroupBoxGeneral.Size = new System.Drawing.Size(372, 187);
            this.m_GroupBoxGeneral.TabIndex = 0;
            this.m_GroupBoxGeneral.TabStop = false;
            this.m_GroupBoxGeneral.Text = "General";
            // 
            // m_LineSeparator2
            // 
            this.m_LineSeparator2.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator2.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator2.Location = new System.Drawing.Point(9, 118);
            this.m_LineSeparator2.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator2.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator2.Name = "m_LineSeparator2";
            this.m_LineSeparator2.Size = new System.Drawing.Size(348, 2);
            this.m_LineSeparator2.TabIndex = 5;
            // 
            // m_LineSeparator1
            // 
            this.m_LineSeparator1.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_LineSeparator1.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_LineSeparator1.Location = new System.Drawing.Point(9, 71);
            this.m_LineSeparator1.MaximumSize = new System.Drawing.Size(2000, 2);
            this.m_LineSeparator1.MinimumSize = new System.Drawing.Size(0, 2);
            this.m_LineSeparator1.Name = "m_LineSeparator1";
            this.m_LineSeparator1.Size = new System.Drawing.Size(348, 2);
            this.m_LineSeparator1.TabIndex = 2;
            // 
            // m_TextBoxLastModified
            // 
            this.m_TextBoxLastModified.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBoxLastModified.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_TextBoxLastModified.Location = new System.Drawing.Point(9, 146);
            this.m_TextBoxLastModified.Name = "m_TextBoxLastModified";
            this.m_TextBoxLastModified.ReadOnly = true;
            this.m_TextBoxLastModified.Size = new System.Drawing.Size(348, 13);
            this.m_TextBoxLastModified.TabIndex = 7;
            this.m_TextBoxLastModified.TabStop = false;
            // 
            // m_TextBoxLocation
            // 
            this.m_TextBoxLocation.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBoxLocation.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_TextBoxLocation.Location = new System.Drawing.Point(9, 99);
            this.m_TextBoxLocation.Name = "m_TextBoxLocation";
            this.m_TextBoxLocation.ReadOnly = true;
            this.m_TextBoxLocation.Size = new System.Drawing.Size(348, 13);
            this.m_TextBoxLocation.TabIndex = 4;
            this.m_TextBoxLocation.TabStop = false;
            // 
            // m_TextBoxTargetPlatform
            // 
            this.m_TextBoxTargetPlatform.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_TextBoxTargetPlatform.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_TextBoxTargetPlatform.Location = new System.Drawing.Point(9, 52);
            this.m_TextBoxTargetPlatform.Name = "m_TextBoxTargetPlatform";
            this.m_TextBoxTargetPlatform.ReadOnly = true;
            this.m_TextBoxTargetPlatform.Size = new System.Drawing.Size(348, 13);
            this.m_TextBoxTargetPlatform.TabIndex = 1;
            this.m_TextBoxTargetPlatform.TabStop = false;
            // 
            // UCPropertyPageGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_GroupBoxGeneral);
            this.Name = "UCPropertyPageGeneral";
            this.Size = new System.Drawing.Size(372, 220);
            this.m_GroupBoxGeneral.ResumeLayout(false);
            this.m_GroupBoxGeneral.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private TextBox m_TextBoxLastModified;
        private TextBox m_TextBoxLocation;
        private TextBox m_TextBoxTargetPlatform;
        private Label m_LabelTargetPlatform;
        private Label m_LabelLocation;
        private Label m_LabelLastModified;
        private GroupBox m_GroupBoxGeneral;
        private global::Solnolia.Controls.LineSeparator.LineSeparator m_LineSeparator2;
        private global::Solnolia.Controls.LineSeparator.LineSeparator m_LineSeparator1;
    }
}
