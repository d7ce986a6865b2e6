/*
 * Lays out the level editor: a grid of levels with Add, Remove and Close buttons to its right. The
 * grid allows no user-added or user-deleted rows and selects single whole rows. Its
 * CellValidating, CellValidated, CellEndEdit and RowPrePaint events drive level editing. Close is
 * both AcceptButton and CancelButton and carries DialogResult.Cancel, so Enter and Escape both
 * close the form.
 */
namespace Solnolia.JetUserManagementDotNet {
    partial class EditLevelForm {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.m_DataGridViewLevels = new System.Windows.Forms.DataGridView();
            this.m_ButtonAdd = new System.Windows.Forms.Button();
            this.m_ButtonRemove = new System.Windows.Forms.Button();
            this.m_ButtonClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewLevels)).BeginInit();
            this.SuspendLayout();
            // 
            // m_DataGridViewLevels
            // 
            this.m_DataGridViewLevels.AllowUserToAddRows = false;
            this.m_DataGridViewLevels.AllowUserToDeleteRows = false;
            this.m_DataGridViewLevels.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.m_DataGridViewLevels.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.m_DataGridViewLevels.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_DataGridViewLevels.Location = new System.Drawing.Point(12, 12);
            this.m_DataGridViewLevels.MultiSelect = false;
            this.m_DataGridViewLevels.Name = "m_DataGridViewLevels";
            this.m_DataGridViewLevels.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_DataGridViewLevels.Size = new System.Drawing.Size(279, 155);
            this.m_DataGridViewLevels.TabIndex = 0;
            this.m_DataGridViewLevels.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewLevels_CellValidated);
            this.m_DataGridViewLevels.RowPrePaint += new System.Windows.Forms.DataGridViewRowPrePaintEventHandler(this.m_DataGridViewLevels_RowPrePaint);
            this.m_DataGridViewLevels.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.m_DataGridViewLevels_CellValidating);
            this.m_DataGridViewLevels.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.m_DataGridViewLevels_CellEndEdit);
            // 
            // m_ButtonAdd
            // 
            this.m_ButtonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonAdd.Location = new System.Drawing.Point(297, 12);
            this.m_ButtonAdd.Name = "m_ButtonAdd";
            this.m_ButtonAdd.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonAdd.TabIndex = 1;
            this.m_ButtonAdd.Text = "&Add";
            this.m_ButtonAdd.UseVisualStyleBackColor = true;
            this.m_ButtonAdd.Click += new System.EventHandler(this.m_ButtonAdd_Click);
            // 
            // m_ButtonRemove
            // 
            this.m_ButtonRemove.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonRemove.Location = new System.Drawing.Point(297, 41);
            this.m_ButtonRemove.Name = "m_ButtonRemove";
            this.m_ButtonRemove.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonRemove.TabIndex = 2;
            this.m_ButtonRemove.Text = "&Remove";
            this.m_ButtonRemove.UseVisualStyleBackColor = true;
            this.m_ButtonRemove.Click += new System.EventHandler(this.m_ButtonRemove_Click);
            // 
            // m_ButtonClose
            // 
            this.m_ButtonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonClose.Location = new System.Drawing.Point(297, 144);
            this.m_ButtonClose.Name = "m_ButtonClose";
            this.m_ButtonClose.Size = new System.Drawing.Size(75, 23);
            this.m_ButtonClose.TabIndex = 3;
            this.m_ButtonClose.Text = "&Close";
            this.m_ButtonClose.UseVisualStyleBackColor = true;
            // 
            // EditLevelForm
            // 
            this.AcceptButton = this.m_ButtonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonClose;
            this.ClientSize = new System.Drawing.Size(380, 175);
            this.Controls.Add(this.m_ButtonClose);
            this.Controls.Add(this.m_ButtonRemove);
            this.Controls.Add(this.m_ButtonAdd);
            this.Controls.Add(this.m_DataGridViewLevels);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditLevelForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "List of User Levels";
            ((System.ComponentModel.ISupportInitialize)(this.m_DataGridViewLevels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The grid's columns come from data binding, not from this layout.
        /// </summary>
        private System.Windows.Forms.DataGridView m_DataGridViewLevels;
        private System.Windows.Forms.Button m_ButtonAdd;
        private System.Windows.Forms.Button m_ButtonRemove;
        private System.Windows.Forms.Button m_ButtonClose;
    }
}
