namespace Solnolia.JVDotNetApplications.Dialogs.Properties
{
  partial class DlgUCProperties
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.m_ButtonOK = new System.Windows.Forms.Button();
      this.m_ButtonCancel = new System.Windows.Forms.Button();
      this.m_PropertyPageTree = new Solnolia.Controls.PropertyPageTree.PropertyPageTree();
      this.m_ButtonApply = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // buttonOK
      // 
      this.m_ButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.m_ButtonOK.Location = new System.Drawing.Point(394, 349);
      this.m_ButtonOK.Name = "m_ButtonOK";
      this.m_ButtonOK.Size = new System.Drawing.Size(75, 23);
      this.m_ButtonOK.TabIndex = 1;
      this.m_ButtonOK.Text = "&OK";
      this.m_ButtonOK.UseVisualStyleBackColor = true;
      // 
      // buttonCancel
      // 
      this.m_ButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonCancel.CausesValidation = false;
      this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_ButtonCancel.Location = new System.Drawing.Point(475, 349);
      this.m_ButtonCancel.Name = "m_ButtonCancel";
      this.m_ButtonCancel.Size = new System.Drawing.Size(75, 23);
      this.m_ButtonCancel.TabIndex = 2;
      this.m_ButtonCancel.Text = "&Cancel";
      this.m_ButtonCancel.UseVisualStyleBackColor = true;
      // 
      // m_PropertyPageTree
      // 
      this.m_PropertyPageTree.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.m_PropertyPageTree.Location = new System.Drawing.Point(12, 12);
      this.m_PropertyPageTree.MinimumSize = new System.Drawing.Size(530, 242);
      this.m_PropertyPageTree.Name = "m_PropertyPageTree";
      this.m_PropertyPageTree.Size = new System.Drawing.Size(619, 331);
      this.m_PropertyPageTree.TabIndex = 0;
      // 
      // buttonApply
      // 
      this.m_ButtonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ButtonApply.Enabled = false;
      this.m_ButtonApply.Location = new System.Drawing.Point(556, 349);
      this.m_ButtonApply.Name = "m_ButtonApply";
      this.m_ButtonApply.Size = new System.Drawing.Size(75, 23);
      this.m_ButtonApply.TabIndex = 3;
      this.m_ButtonApply.Text = "&Apply";
      this.m_ButtonApply.UseVisualStyleBackColor = true;
      this.m_ButtonApply.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // DlgUCProperties
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(643, 384);
      this.Controls.Add(this.m_ButtonApply);
      this.Controls.Add(this.m_PropertyPageTree);
      this.Controls.Add(this.m_ButtonCancel);
      this.Controls.Add(this.m_ButtonOK);
      this.MinimumSize = new System.Drawing.Size(562, 296);
      this.Name = "DlgUCProperties";
      this.ShowInTaskbar = false;
      this.Text = "Properties";
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// Describes general properties.
    /// </summary>
    private Common.DataTypes.Properties.PropertiesDotNetParameter m_sPropertiesDotNetParameter;
    /// <summary>
    /// Describes deployment options.
    /// </summary>
    private Common.JetViewSystem.Deployment.DeploymentOptions m_sDeploymentOptions;
    /// <summary>
    /// A PropertiesDeployment instance.
    /// </summary>
    private Properties.Deployment.PropertiesDeployment m_PropertiesDeployment;
    /// <summary>
    /// A JetUserManagement instance.
    /// </summary>
    private Solnolia.JetUserManagementDotNet.JetUserManagement m_JetUserManagement;
    /// <summary>
    /// Allows a message whenever a site (e.g. text field) has been modified.
    /// </summary>
    private Controls.PropertyPageTree.PropertyChangedNotifier m_PropertyChangedNotifier;

    /// <summary>
    /// The main control of property pages.
    /// </summary>
    private Solnolia.Controls.PropertyPageTree.PropertyPageTree m_PropertyPageTree;
    /// <summary>
    /// Button to accept changings.
    /// </summary>
    public System.Windows.Forms.Button m_ButtonOK;
    /// <summary>
    /// Button to discard changings.
    /// </summary>
    public System.Windows.Forms.Button m_ButtonCancel;
    /// <summary>
    /// Button to save the current state of property pages.
    /// </summary>
    public System.Windows.Forms.Button m_ButtonApply;
  }
}
