using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment {
    partial class UCPropertyPageDeployment {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.m_LabelDeploymentTarget = new System.Windows.Forms.Label();
            this.m_ComboBoxDeploymentTarget = new System.Windows.Forms.ComboBox();
            this.m_PropertyGridDeployment = new System.Windows.Forms.PropertyGrid();
            Solnolia.Controls.LineSeparator.LineSeparator lineSeparator = new Solnolia.Controls.LineSeparator.LineSeparator();
            this.SuspendLayout();
            // 
            // lineSeparator
            // 
            lineSeparator.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            lineSeparator.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            lineSeparator.Location = new global::System.Drawing.Point(0, 27);
            lineSeparator.MaximumSize = new global::System.Drawing.Size(2000, 2);
            lineSeparator.MinimumSize = new global::System.Drawing.Size(0, 2);
            lineSeparator.Name = "lineSeparator";
            lineSeparator.Size = new global::System.Drawing.Size(444, 2);
            lineSeparator.TabIndex = 2;
            // 
            // m_LabelDeploymentTarget
            // 
            this.m_LabelDeploymentTarget.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_LabelDeploymentTarget.AutoSize = true;
            this.m_LabelDeploymentTarget.Location = new global::System.Drawing.Point(-3, 3);
            this.m_LabelDeploymentTarget.Name = "m_LabelDeploymentTarget";
            this.m_LabelDeploymentTarget.Size = new global::System.Drawing.Size(100, 13);
            this.m_LabelDeploymentTarget.TabIndex = 0;
            this.m_LabelDeploymentTarget.Text = "Deployment Target:";
            // 
            // m_ComboBoxDeploymentTarget
            // 
            this.m_ComboBoxDeploymentTarget.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.m_ComboBoxDeploymentTarget.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxDeploymentTarget.FlatStyle = global::System.Windows.Forms.FlatStyle.Popup;
            this.m_ComboBoxDeploymentTarget.FormattingEnabled = true;
            this.m_ComboBoxDeploymentTarget.Location = new global::System.Drawing.Point(103, 0);
            this.m_ComboBoxDeploymentTarget.Name = "m_ComboBoxDeploymentTarget";
            this.m_ComboBoxDeploymentTarget.Size = new global::System.Drawing.Size(341, 21);
            this.m_ComboBoxDeploymentTarget.TabIndex = 1;
            this.m_ComboBoxDeploymentTarget.SelectionChangeCommitted += new global::System.EventHandler(this.comboBoxDeploymentTarget_DeploymentTargetChanged);
            // 
            // m_PropertyGridDeployment
            // 
            this.m_PropertyGridDeployment.Anchor = ((global::System.Windows.Forms.AnchorStyles)((((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_PropertyGridDeployment.Location = new global::System.Drawing.Point(0, 35);
            this.m_PropertyGridDeployment.Name = "m_PropertyGridDeployment";
            this.m_PropertyGridDeployment.PropertySort = global::System.Windows.Forms.PropertySort.Categorized;
            this.m_PropertyGridDeployment.Size = new global::System.Drawing.Size(444, 218);
            this.m_PropertyGridDeployment.TabIndex = 3;
            this.m_PropertyGridDeployment.ToolbarVisible = false;
            // 
            // UCPropertyPageDeployment
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_PropertyGridDeployment);
            this.Controls.Add(this.m_LabelDeploymentTarget);
            this.Controls.Add(lineSeparator);
            this.Controls.Add(this.m_ComboBoxDeploymentTarget);
            this.Name = "UCPropertyPageDeployment";
            this.Size = new global::System.Drawing.Size(444, 253);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public global::System.Windows.Forms.PropertyGrid m_PropertyGridDeployment;
        public global::System.Windows.Forms.ComboBox m_ComboBoxDeploymentTarget;
        private global::System.Windows.Forms.Label m_LabelDeploymentTarget;
    }
}
