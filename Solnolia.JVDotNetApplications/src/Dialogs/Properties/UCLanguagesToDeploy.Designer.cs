namespace Solnolia.JVDotNetApplications.Dialogs.Properties {
    partial class UCLanguagesToDeploy {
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
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle localeIdStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_DataGridViewLanguagesToDeploy = new System.Windows.Forms.DataGridView();
            this.Deploy = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Language = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LocaleID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Default = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewLanguagesToDeploy)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataGridViewLanguagesToDeploy
            // 
            this.m_DataGridViewLanguagesToDeploy.AllowUserToAddRows = false;
            this.m_DataGridViewLanguagesToDeploy.AllowUserToDeleteRows = false;
            this.m_DataGridViewLanguagesToDeploy.AllowUserToResizeRows = false;
            alternatingRowsStyle.BackColor = System.Drawing.Color.Gainsboro;
            this.m_DataGridViewLanguagesToDeploy.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.m_DataGridViewLanguagesToDeploy.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            columnHeadersStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.m_DataGridViewLanguagesToDeploy.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.m_DataGridViewLanguagesToDeploy.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewLanguagesToDeploy.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Deploy,
            this.Language,
            this.LocaleID,
            this.Default});
            this.m_DataGridViewLanguagesToDeploy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridViewLanguagesToDeploy.Location = new System.Drawing.Point(3, 3);
            this.m_DataGridViewLanguagesToDeploy.MultiSelect = false;
            this.m_DataGridViewLanguagesToDeploy.Name = "m_DataGridViewLanguagesToDeploy";
            this.m_DataGridViewLanguagesToDeploy.RowHeadersVisible = false;
            this.m_DataGridViewLanguagesToDeploy.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_DataGridViewLanguagesToDeploy.Size = new System.Drawing.Size(394, 194);
            this.m_DataGridViewLanguagesToDeploy.StandardTab = true;
            this.m_DataGridViewLanguagesToDeploy.TabIndex = 0;
            // 
            // Deploy
            // 
            this.Deploy.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Deploy.HeaderText = "Deploy";
            this.Deploy.Name = "Deploy";
            this.Deploy.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Deploy.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Deploy.Width = 50;
            // 
            // Language
            // 
            this.Language.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Language.HeaderText = "Language";
            this.Language.Name = "Language";
            this.Language.ReadOnly = true;
            // 
            // LocaleID
            // 
            this.LocaleID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            localeIdStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.LocaleID.DefaultCellStyle = localeIdStyle;
            this.LocaleID.HeaderText = "Locale ID";
            this.LocaleID.Name = "LocaleID";
            this.LocaleID.ReadOnly = true;
            this.LocaleID.Width = 63;
            // 
            // Default
            // 
            this.Default.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            defaultStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.Default.DefaultCellStyle = defaultStyle;
            this.Default.HeaderText = "Default";
            this.Default.Name = "Default";
            this.Default.ReadOnly = true;
            this.Default.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Default.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Default.Width = 47;
            // 
            // UCLanguagesToDeploy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.m_DataGridViewLanguagesToDeploy);
            this.MinimumSize = new System.Drawing.Size(360, 180);
            this.Name = "UCLanguagesToDeploy";
            this.Padding = new System.Windows.Forms.Padding(3);
            this.Size = new System.Drawing.Size(400, 200);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewLanguagesToDeploy)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.DataGridViewCheckBoxColumn Deploy;
        private System.Windows.Forms.DataGridViewTextBoxColumn Language;
        private System.Windows.Forms.DataGridViewTextBoxColumn LocaleID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Default;
        private System.Windows.Forms.DataGridView m_DataGridViewLanguagesToDeploy;
    }
}
