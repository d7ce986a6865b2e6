using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.JVER {
    partial class UCPropertyPageJVER {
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
            this.m_PropertyGridJVER = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // m_PropertyGridJVER
            // 
            this.m_PropertyGridJVER.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.m_PropertyGridJVER.Location = new System.Drawing.Point(0, 0);
            this.m_PropertyGridJVER.Name = "m_PropertyGridJVER";
            this.m_PropertyGridJVER.PropertySort = global::System.Windows.Forms.PropertySort.Categorized;
            this.m_PropertyGridJVER.Size = new global::System.Drawing.Size(364, 220);
            this.m_PropertyGridJVER.TabIndex = 0;
            this.m_PropertyGridJVER.ToolbarVisible = false;
            this.m_PropertyGridJVER.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_PropertyGridJVER_PropertyValueChanged);
            // 
            // UCPropertyPageJVER
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_PropertyGridJVER);
            this.Name = "UCPropertyPageJVER";
            this.Size = new global::System.Drawing.Size(364, 220);
            this.ResumeLayout(false);
        }

        #endregion

        public global::System.Windows.Forms.PropertyGrid m_PropertyGridJVER;
    }
}
