namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
	{
	partial class DlgStringValue
		{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
			{
			if (disposing && (components != null))
				{
				components.Dispose();
				}
			base.Dispose(disposing);
			if (disposing && _boldFont != null)
				_boldFont.Dispose();
			}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			this.labelDescription = new System.Windows.Forms.Label();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.richTextBoxString = new System.Windows.Forms.RichTextBox();
			this.flowLayoutPanelDynamics = new System.Windows.Forms.FlowLayoutPanel();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(12, 9);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(37, 13);
			this.labelDescription.TabIndex = 0;
			this.labelDescription.Text = "&String:";
			// 
			// bOk
			// 
			this.bOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Location = new System.Drawing.Point(421, 226);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(75, 23);
			this.bOk.TabIndex = 1;
			this.bOk.Text = "&Ok";
			this.bOk.UseVisualStyleBackColor = true;
			this.bOk.Click += new System.EventHandler(this.BOkClick);
			// 
			// bCancel
			// 
			this.bCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bCancel.Location = new System.Drawing.Point(502, 226);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(75, 23);
			this.bCancel.TabIndex = 2;
			this.bCancel.Text = "&Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// splitContainer
			// 
			this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer.Location = new System.Drawing.Point(15, 25);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.richTextBoxString);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.flowLayoutPanelDynamics);
			this.splitContainer.Panel2Collapsed = true;
			this.splitContainer.Size = new System.Drawing.Size(562, 195);
			this.splitContainer.SplitterDistance = 131;
			this.splitContainer.SplitterWidth = 5;
			this.splitContainer.TabIndex = 1;
			// 
			// richTextBoxString
			// 
			this.richTextBoxString.AcceptsTab = true;
			this.richTextBoxString.Dock = System.Windows.Forms.DockStyle.Fill;
			this.richTextBoxString.Location = new System.Drawing.Point(0, 0);
			this.richTextBoxString.Name = "richTextBoxString";
			this.richTextBoxString.Size = new System.Drawing.Size(562, 195);
			this.richTextBoxString.TabIndex = 0;
			this.richTextBoxString.Text = "";
			// 
			// flowLayoutPanelDynamics
			// 
			this.flowLayoutPanelDynamics.AutoScroll = true;
			this.flowLayoutPanelDynamics.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.flowLayoutPanelDynamics.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanelDynamics.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanelDynamics.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanelDynamics.Name = "flowLayoutPanelDynamics";
			this.flowLayoutPanelDynamics.Size = new System.Drawing.Size(150, 46);
			this.flowLayoutPanelDynamics.TabIndex = 0;
			this.flowLayoutPanelDynamics.WrapContents = false;
			// 
			// DlgStringValue
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bCancel;
			this.ClientSize = new System.Drawing.Size(589, 261);
			this.Controls.Add(this.splitContainer);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.labelDescription);
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 250);
			this.Name = "DlgStringValue";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create a string";
			this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.DlgStringValue_HelpButtonClicked);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
			}

		#endregion

		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.SplitContainer splitContainer;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelDynamics;
		private System.Windows.Forms.RichTextBox richTextBoxString;
		}
	}
