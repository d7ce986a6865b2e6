namespace Solnolia.JVDotNetApplications.Dialogs.EventHandling
{
    partial class DlgAddJVEREvent
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listBoxEvents = new System.Windows.Forms.ListBox();
            this.listBoxMacros = new System.Windows.Forms.ListBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxKeyFlags = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxKeyCodes = new System.Windows.Forms.ComboBox();
            this.panelKeyboard = new System.Windows.Forms.Panel();
            this.panelNoParams = new System.Windows.Forms.Panel();
            this.labelNoParams = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panelTags = new System.Windows.Forms.Panel();
            this.comboBoxTags = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.panelVariables = new System.Windows.Forms.Panel();
            this.label8 = new System.Windows.Forms.Label();
            this.comboBoxVariables = new System.Windows.Forms.ComboBox();
            this.htmlPanelMacroPreview = new System.Windows.Forms.HtmlPanel();
            this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.label12 = new System.Windows.Forms.Label();
            this.panelPreview = new System.Windows.Forms.Panel();
            this.labelCodePreview = new System.Windows.Forms.Label();
            this.panelKeyboard.SuspendLayout();
            this.panelNoParams.SuspendLayout();
            this.panelTags.SuspendLayout();
            this.panelVariables.SuspendLayout();
            this.panelPreview.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(511, 10);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 22);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(511, 39);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 22);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // listBoxEvents
            // 
            this.listBoxEvents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.listBoxEvents.FormattingEnabled = true;
            this.listBoxEvents.Location = new System.Drawing.Point(13, 23);
            this.listBoxEvents.Name = "listBoxEvents";
            this.listBoxEvents.Size = new System.Drawing.Size(199, 173);
            this.listBoxEvents.Sorted = true;
            this.listBoxEvents.TabIndex = 0;
            this.listBoxEvents.SelectedIndexChanged += new System.EventHandler(this.listBoxEvents_SelectedIndexChanged);
            this.listBoxEvents.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listBoxEvents_MouseMove);
            // 
            // listBoxMacros
            // 
            this.listBoxMacros.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxMacros.FormattingEnabled = true;
            this.listBoxMacros.Location = new System.Drawing.Point(218, 23);
            this.listBoxMacros.Name = "listBoxMacros";
            this.listBoxMacros.Size = new System.Drawing.Size(277, 173);
            this.listBoxMacros.Sorted = true;
            this.listBoxMacros.TabIndex = 1;
            this.listBoxMacros.SelectedIndexChanged += new System.EventHandler(this.listBoxMacros_SelectedIndexChanged);
            this.listBoxMacros.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxMacros_MouseDoubleClick);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(215, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 23;
            this.label4.Text = "Macros:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 13);
            this.label5.TabIndex = 23;
            this.label5.Text = "Events:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(13, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 14);
            this.label2.TabIndex = 22;
            this.label2.Text = "KeyFlags";
            // 
            // comboBoxKeyFlags
            // 
            this.comboBoxKeyFlags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeyFlags.FormattingEnabled = true;
            this.comboBoxKeyFlags.Location = new System.Drawing.Point(83, 42);
            this.comboBoxKeyFlags.Name = "comboBoxKeyFlags";
            this.comboBoxKeyFlags.Size = new System.Drawing.Size(95, 21);
            this.comboBoxKeyFlags.TabIndex = 1;
            this.comboBoxKeyFlags.SelectedIndexChanged += new System.EventHandler(this.comboBoxKeyFlags_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(13, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 17);
            this.label1.TabIndex = 21;
            this.label1.Text = "KeyCode:";
            // 
            // comboBoxKeyCodes
            // 
            this.comboBoxKeyCodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxKeyCodes.FormattingEnabled = true;
            this.comboBoxKeyCodes.Location = new System.Drawing.Point(83, 12);
            this.comboBoxKeyCodes.Name = "comboBoxKeyCodes";
            this.comboBoxKeyCodes.Size = new System.Drawing.Size(95, 21);
            this.comboBoxKeyCodes.TabIndex = 0;
            // 
            // panelKeyboard
            // 
            this.panelKeyboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelKeyboard.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelKeyboard.Controls.Add(this.label2);
            this.panelKeyboard.Controls.Add(this.label1);
            this.panelKeyboard.Controls.Add(this.comboBoxKeyFlags);
            this.panelKeyboard.Controls.Add(this.comboBoxKeyCodes);
            this.panelKeyboard.Location = new System.Drawing.Point(516, 238);
            this.panelKeyboard.Name = "panelKeyboard";
            this.panelKeyboard.Size = new System.Drawing.Size(199, 79);
            this.panelKeyboard.TabIndex = 2;
            this.panelKeyboard.Visible = false;
            // 
            // panelNoParams
            // 
            this.panelNoParams.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelNoParams.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelNoParams.Controls.Add(this.labelNoParams);
            this.panelNoParams.Location = new System.Drawing.Point(13, 221);
            this.panelNoParams.Name = "panelNoParams";
            this.panelNoParams.Size = new System.Drawing.Size(200, 79);
            this.panelNoParams.TabIndex = 23;
            // 
            // labelNoParams
            // 
            this.labelNoParams.Location = new System.Drawing.Point(3, 20);
            this.labelNoParams.Name = "labelNoParams";
            this.labelNoParams.Size = new System.Drawing.Size(192, 33);
            this.labelNoParams.TabIndex = 21;
            this.labelNoParams.Text = "No conditional parameter available.";
            this.labelNoParams.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(13, 204);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(124, 13);
            this.label7.TabIndex = 23;
            this.label7.Text = "Conditional Parameter(s):";
            // 
            // panelTags
            // 
            this.panelTags.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelTags.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTags.Controls.Add(this.comboBoxTags);
            this.panelTags.Controls.Add(this.label6);
            this.panelTags.Location = new System.Drawing.Point(516, 153);
            this.panelTags.Name = "panelTags";
            this.panelTags.Size = new System.Drawing.Size(199, 79);
            this.panelTags.TabIndex = 3;
            this.panelTags.Visible = false;
            // 
            // comboBoxTags
            // 
            this.comboBoxTags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTags.FormattingEnabled = true;
            this.comboBoxTags.Location = new System.Drawing.Point(14, 37);
            this.comboBoxTags.Name = "comboBoxTags";
            this.comboBoxTags.Size = new System.Drawing.Size(169, 21);
            this.comboBoxTags.TabIndex = 22;
            this.comboBoxTags.SelectedIndexChanged += new System.EventHandler(this.comboBoxTags_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(11, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(34, 21);
            this.label6.TabIndex = 23;
            this.label6.Text = "Tag:";
            // 
            // panelVariables
            // 
            this.panelVariables.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panelVariables.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelVariables.Controls.Add(this.label8);
            this.panelVariables.Controls.Add(this.comboBoxVariables);
            this.panelVariables.Location = new System.Drawing.Point(516, 68);
            this.panelVariables.Name = "panelVariables";
            this.panelVariables.Size = new System.Drawing.Size(199, 79);
            this.panelVariables.TabIndex = 4;
            this.panelVariables.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 18);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(110, 14);
            this.label8.TabIndex = 23;
            this.label8.Text = "Variable:";
            // 
            // comboBoxVariables
            // 
            this.comboBoxVariables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVariables.FormattingEnabled = true;
            this.comboBoxVariables.Location = new System.Drawing.Point(15, 35);
            this.comboBoxVariables.Name = "comboBoxVariables";
            this.comboBoxVariables.Size = new System.Drawing.Size(168, 21);
            this.comboBoxVariables.TabIndex = 22;
            this.comboBoxVariables.SelectedIndexChanged += new System.EventHandler(this.comboBoxVariables_SelectedIndexChanged);
            // 
            // htmlPanelMacroPreview
            // 
            this.htmlPanelMacroPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.htmlPanelMacroPreview.AutoScroll = true;
            this.htmlPanelMacroPreview.AutoScrollMinSize = new System.Drawing.Size(277, 0);
            this.htmlPanelMacroPreview.BackColor = System.Drawing.SystemColors.Window;
            this.htmlPanelMacroPreview.Location = new System.Drawing.Point(-1, -1);
            this.htmlPanelMacroPreview.Name = "htmlPanelMacroPreview";
            this.htmlPanelMacroPreview.Size = new System.Drawing.Size(277, 81);
            this.htmlPanelMacroPreview.TabIndex = 24;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(218, 203);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(52, 15);
            this.label12.TabIndex = 25;
            this.label12.Text = "Preview:";
            // 
            // panelPreview
            // 
            this.panelPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelPreview.Controls.Add(this.htmlPanelMacroPreview);
            this.panelPreview.Location = new System.Drawing.Point(221, 221);
            this.panelPreview.Name = "panelPreview";
            this.panelPreview.Size = new System.Drawing.Size(277, 79);
            this.panelPreview.TabIndex = 26;
            // 
            // labelCodePreview
            // 
            this.labelCodePreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelCodePreview.Location = new System.Drawing.Point(267, 204);
            this.labelCodePreview.Name = "labelCodePreview";
            this.labelCodePreview.Size = new System.Drawing.Size(228, 14);
            this.labelCodePreview.TabIndex = 25;
            this.labelCodePreview.Text = "Preview:";
            // 
            // DlgAddJVEREvent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelPreview);
            this.Controls.Add(this.labelCodePreview);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.panelNoParams);
            this.Controls.Add(this.panelKeyboard);
            this.Controls.Add(this.panelVariables);
            this.Controls.Add(this.panelTags);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.listBoxMacros);
            this.Controls.Add(this.listBoxEvents);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.MinimumSize = new System.Drawing.Size(600, 321);
            this.Name = "DlgAddJVEREvent";
            this.Size = new System.Drawing.Size(600, 321);
            this.Load += new System.EventHandler(this.DlgAddJVEREvent_Load);
            this.panelKeyboard.ResumeLayout(false);
            this.panelNoParams.ResumeLayout(false);
            this.panelTags.ResumeLayout(false);
            this.panelVariables.ResumeLayout(false);
            this.panelPreview.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListBox listBoxEvents;
        private System.Windows.Forms.ListBox listBoxMacros;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxKeyFlags;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxKeyCodes;
        private System.Windows.Forms.Panel panelKeyboard;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelTags;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox comboBoxTags;
        private System.Windows.Forms.Panel panelVariables;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox comboBoxVariables;
        private System.Windows.Forms.Panel panelNoParams;
        private System.Windows.Forms.Label labelNoParams;
        private System.Windows.Forms.HtmlPanel htmlPanelMacroPreview;
        private System.Windows.Forms.ToolTip myToolTip;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panelPreview;
        private System.Windows.Forms.Label labelCodePreview;
    }
}
