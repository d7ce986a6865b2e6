using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates {
    partial class UCPropertyPageObjectTemplates {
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_DataGridViewObjectTemplates = new System.Windows.Forms.DataGridView();
            this.Type = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.StartID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MaxID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NameFormat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Hidden = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReadOnly = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewObjectTemplates)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataGridViewObjectTemplates
            // 
            this.m_DataGridViewObjectTemplates.AllowUserToAddRows = false;
            this.m_DataGridViewObjectTemplates.AllowUserToDeleteRows = false;
            this.m_DataGridViewObjectTemplates.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = global::System.Drawing.Color.Gainsboro;
            this.m_DataGridViewObjectTemplates.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridViewObjectTemplates.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewObjectTemplates.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Type,
            this.StartID,
            this.MaxID,
            this.NameFormat,
            this.Hidden,
            this.ReadOnly});
            this.m_DataGridViewObjectTemplates.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.m_DataGridViewObjectTemplates.Location = new System.Drawing.Point(0, 0);
            this.m_DataGridViewObjectTemplates.MultiSelect = false;
            this.m_DataGridViewObjectTemplates.Name = "m_DataGridViewObjectTemplates";
            this.m_DataGridViewObjectTemplates.Size = new global::System.Drawing.Size(285, 247);
            this.m_DataGridViewObjectTemplates.StandardTab = true;
            this.m_DataGridViewObjectTemplates.TabIndex = 0;
            this.m_DataGridViewObjectTemplates.VirtualMode = true;
            this.m_DataGridViewObjectTemplates.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.m_DataGridViewObjectTemplates_CellValidating);
            this.m_DataGridViewObjectTemplates.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewObjectTemplates_CellEndEdit);
            // 
            // Type
            // 
            this.Type.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Type.DataPropertyName = "TypeName";
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            this.Type.ReadOnly = true;
            this.Type.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Type.Width = 37;
            // 
            // StartID
            // 
            this.StartID.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.StartID.DataPropertyName = "StartID";
            dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "F0";
            dataGridViewCellStyle2.NullValue = null;
            this.StartID.DefaultCellStyle = dataGridViewCellStyle2;
            this.StartID.HeaderText = "Start ID";
            this.StartID.Name = "StartID";
            this.StartID.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.StartID.Width = 49;
            // 
            // MaxID
            // 
            this.MaxID.DataPropertyName = "MaxID";
            dataGridViewCellStyle3.NullValue = "0";
            this.MaxID.DefaultCellStyle = dataGridViewCellStyle3;
            this.MaxID.HeaderText = "Max. ID";
            this.MaxID.Name = "MaxID";
            this.MaxID.ReadOnly = true;
            this.MaxID.Visible = false;
            // 
            // NameFormat
            // 
            this.NameFormat.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.NameFormat.DataPropertyName = "FmtStr";
            this.NameFormat.HeaderText = "Name Format";
            this.NameFormat.Name = "NameFormat";
            this.NameFormat.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Hidden
            // 
            this.Hidden.DataPropertyName = "Hidden";
            this.Hidden.HeaderText = "Hidden";
            this.Hidden.Name = "Hidden";
            this.Hidden.ReadOnly = true;
            this.Hidden.Visible = false;
            // 
            // ReadOnly
            // 
            this.ReadOnly.DataPropertyName = "ReadOnly";
            this.ReadOnly.HeaderText = "Read Only";
            this.ReadOnly.Name = "ReadOnly";
            this.ReadOnly.ReadOnly = true;
            this.ReadOnly.Visible = false;
            // 
            // UCPropertyPageObjectTemplates
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.m_DataGridViewObjectTemplates);
            this.Name = "UCPropertyPageObjectTemplates";
            this.Size = new global::System.Drawing.Size(285, 247);
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewObjectTemplates)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public global::System.Windows.Forms.DataGridView m_DataGridViewObjectTemplates;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn Type;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn StartID;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn MaxID;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn NameFormat;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn Hidden;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn ReadOnly;
    }
}
