/*
 * Modal form that asks what to do when a copied component meets one with the same name in the
 * target folder. Each button's Click handler stores a CopyAction in Result, and the button's own
 * DialogResult then closes the form. The caller therefore reads the ShowDialog return value and
 * Result together. Target and Component are set before the form is shown and only fill the two
 * path labels in OnLoad.
 */
using System;
using System.Windows.Forms;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Solnolia.JetUtilityServer.Properties;
using Solnolia.Controls.Configuration;


namespace Solnolia.JetUtilityServer.LibraryManager.ViewClasses
{
    /// <summary>
    /// The dialog to select actions when copy over exiting components
    /// </summary>
    /// <seealso cref="Solnolia.Controls.Configuration.StorableForm" />
    class DlgCopy : StorableForm
    {
        #region Designer Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonSaveAll;
        private System.Windows.Forms.Button buttonReplace;
        private System.Windows.Forms.Button buttonReplaceAll;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label labelStatic;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDiscard;
        private System.Windows.Forms.Button buttonDiscardAll;
        private System.Windows.Forms.Label labelTargetFolder;
        private System.Windows.Forms.Label labelComponent;

        #endregion
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the Copy dialog
        /// </summary>
        public DlgCopy()
        {
            InitializeComponent();
            // The resource is converted to a bitmap for the picture box, whose CenterImage mode
            // centres it in the 75x79 area.
            pictureBox.Image = Resources.CopyComponents.ToBitmap();
            // Closing through the title bar or Alt+F4 runs no button handler, so Result stays
            // CancelCopy.
            Result = CopyAction.CancelCopy;
            // The handlers are attached here rather than in InitializeComponent. Each one only
            // sets Result, and the form closes because of the button's DialogResult.
            buttonCancel.Click += ButtonCancelClick;
            buttonDiscard.Click += ButtonDiscardClick;
            buttonDiscardAll.Click += ButtonDiscardAllClick;
            buttonReplace.Click += ButtonReplaceClick;
            buttonReplaceAll.Click += ButtonReplaceAllClick;
            buttonSave.Click += ButtonSaveClick;
            buttonSaveAll.Click += ButtonSaveAllClick;
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the current component
        /// </summary>
        public Component Component { private get; set; }

        /// <summary>
        /// Gets or sets the current target folder
        /// </summary>
        public Composite Target { private get; set; }

        /// <summary>
        /// Gets the result of the dialog
        /// </summary>
        public CopyAction Result { get; private set; }

        #endregion

        /// <summary>
        /// Raises the <see cref="Form.Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // The base load handling runs first, then the labels are filled.
            base.OnLoad(e);
            if (Target != null)
            {
                // Appends the full path to the designer caption, giving Targetfolder: followed by
                // the path; a null Target leaves the bare caption.
                labelTargetFolder.Text += Target.Path.GetFullPath();
            }
            if (Component != null)
            {
                labelComponent.Text += Component.Path.GetFullPath();
            }
        }

        #region Control Events

        /// <summary>
        /// Handles the Click event of the CancelButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonCancelClick(object sender, EventArgs e)
        {
            // Also reached by Escape, because buttonCancel is the form's CancelButton.
            Result = CopyAction.CancelCopy;
        }

        /// <summary>
        /// Handles the Click event of the DiscardButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonDiscardClick(object sender, EventArgs e)
        {
            Result = CopyAction.DiscardSingle;
        }

        /// <summary>
        /// Handles the Click event of the DiscardAllButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonDiscardAllClick(object sender, EventArgs e)
        {
            Result = CopyAction.DiscardAll;
        }

        /// <summary>
        /// Handles the Click event of the ReplaceButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonReplaceClick(object sender, EventArgs e)
        {
            // Replace and Replace all close with DialogResult.OK, so CopyDlg passes their Result
            // on.
            Result = CopyAction.ReplaceSingle;
        }

        /// <summary>
        /// Handles the Click event of the ReplaceAllButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonReplaceAllClick(object sender, EventArgs e)
        {
            Result = CopyAction.ReplaceAll;
        }

        /// <summary>
        /// Handles the Click event of the SaveButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonSaveClick(object sender, EventArgs e)
        {
            // Also reached by Enter, because buttonSave is the form's AcceptButton.
            Result = CopyAction.SaveBothSingle;
        }

        /// <summary>
        /// Handles the Click event of the SaveAllButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ButtonSaveAllClick(object sender, EventArgs e)
        {
            Result = CopyAction.SaveBothAll;
        }

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The base Dispose also disposes the child controls added in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a row of seven 75x23 buttons at y=94, in tab order Save both, Save all,
        /// Replace, Replace all, Discard new, Discard all, Cancel. The Save and Replace buttons
        /// close with DialogResult.OK, while Discard new, Discard all and Cancel close with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonSaveAll = new System.Windows.Forms.Button();
            this.buttonReplace = new System.Windows.Forms.Button();
            this.buttonReplaceAll = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelStatic = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDiscard = new System.Windows.Forms.Button();
            this.buttonDiscardAll = new System.Windows.Forms.Button();
            this.labelTargetFolder = new System.Windows.Forms.Label();
            this.labelComponent = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSaveAll
            // 
            this.buttonSaveAll.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSaveAll.Location = new System.Drawing.Point(94, 94);
            this.buttonSaveAll.Name = "buttonSaveAll";
            this.buttonSaveAll.Size = new System.Drawing.Size(75, 23);
            this.buttonSaveAll.TabIndex = 4;
            this.buttonSaveAll.Text = "Save &all";
            this.buttonSaveAll.UseVisualStyleBackColor = true;
            // 
            // buttonReplace
            // 
            this.buttonReplace.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonReplace.Location = new System.Drawing.Point(175, 94);
            this.buttonReplace.Name = "buttonReplace";
            this.buttonReplace.Size = new System.Drawing.Size(75, 23);
            this.buttonReplace.TabIndex = 5;
            this.buttonReplace.Text = "&Replace";
            this.buttonReplace.UseVisualStyleBackColor = true;
            // 
            // buttonReplaceAll
            // 
            this.buttonReplaceAll.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonReplaceAll.Location = new System.Drawing.Point(256, 94);
            this.buttonReplaceAll.Name = "buttonReplaceAll";
            this.buttonReplaceAll.Size = new System.Drawing.Size(75, 23);
            this.buttonReplaceAll.TabIndex = 6;
            this.buttonReplaceAll.Text = "R&eplace all";
            this.buttonReplaceAll.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(499, 94);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // pictureBox
            // 
            this.pictureBox.Location = new System.Drawing.Point(13, 9);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(75, 79);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 5;
            this.pictureBox.TabStop = false;
            // 
            // labelStatic
            // 
            this.labelStatic.AutoSize = true;
            this.labelStatic.Location = new System.Drawing.Point(94, 62);
            this.labelStatic.Name = "labelStatic";
            this.labelStatic.Size = new System.Drawing.Size(378, 26);
            this.labelStatic.TabIndex = 2;
            this.labelStatic.Text = "Dou you want to replace the old, discard the new or save both Component(s)? \r\nSavi" +
    "ng both will add the Extension (Copy_of_ ) to the new Component(s)";
            // 
            // buttonSave
            // 
            this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSave.Location = new System.Drawing.Point(13, 94);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 3;
            this.buttonSave.Text = "Save &both ";
            this.buttonSave.UseVisualStyleBackColor = true;
            // 
            // buttonDiscard
            // 
            this.buttonDiscard.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonDiscard.Location = new System.Drawing.Point(337, 94);
            this.buttonDiscard.Name = "buttonDiscard";
            this.buttonDiscard.Size = new System.Drawing.Size(75, 23);
            this.buttonDiscard.TabIndex = 7;
            this.buttonDiscard.Text = "&Discard new";
            this.buttonDiscard.UseVisualStyleBackColor = true;
            // 
            // buttonDiscardAll
            // 
            this.buttonDiscardAll.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonDiscardAll.Location = new System.Drawing.Point(418, 94);
            this.buttonDiscardAll.Name = "buttonDiscardAll";
            this.buttonDiscardAll.Size = new System.Drawing.Size(75, 23);
            this.buttonDiscardAll.TabIndex = 8;
            this.buttonDiscardAll.Text = "D&iscard all";
            this.buttonDiscardAll.UseVisualStyleBackColor = true;
            // 
            // labelTargetFolder
            // 
            this.labelTargetFolder.AutoSize = true;
            this.labelTargetFolder.Location = new System.Drawing.Point(94, 9);
            this.labelTargetFolder.Name = "labelTargetFolder";
            this.labelTargetFolder.Size = new System.Drawing.Size(70, 13);
            this.labelTargetFolder.TabIndex = 0;
            this.labelTargetFolder.Text = "Targetfolder: ";
            // 
            // labelComponent
            // 
            this.labelComponent.AutoSize = true;
            this.labelComponent.Location = new System.Drawing.Point(94, 31);
            this.labelComponent.Name = "labelComponent";
            this.labelComponent.Size = new System.Drawing.Size(67, 13);
            this.labelComponent.TabIndex = 1;
            this.labelComponent.Text = "Component: ";
            // 
            // DlgCopy
            // 
            this.AcceptButton = this.buttonSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(586, 124);
            this.Controls.Add(this.labelComponent);
            this.Controls.Add(this.labelTargetFolder);
            this.Controls.Add(this.buttonDiscardAll);
            this.Controls.Add(this.buttonDiscard);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.labelStatic);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonReplaceAll);
            this.Controls.Add(this.buttonReplace);
            this.Controls.Add(this.buttonSaveAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCopy";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "The targetfolder contains Component(s) with the same name. ";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
