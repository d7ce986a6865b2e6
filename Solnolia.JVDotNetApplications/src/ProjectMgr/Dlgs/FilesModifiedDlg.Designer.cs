namespace Solnolia.JVDotNetApplications.ProjectMgr.Dlgs
{
  partial class FilesModifiedDlg
  {
    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Verwendete Ressourcen bereinigen.
    /// </summary>
    /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Vom Windows Form-Designer generierter Code

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
    /// </summary>
    private void InitializeComponent()
    {
      this.buttonNoToAll = new System.Windows.Forms.Button();
      this.buttonYes = new System.Windows.Forms.Button();
      this.buttonYesAll = new System.Windows.Forms.Button();
      this.buttonNo = new System.Windows.Forms.Button();
      this.labelFilePath = new System.Windows.Forms.Label();
      this.labelDescription = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // buttonNoToAll
      // 
      this.buttonNoToAll.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonNoToAll.Location = new System.Drawing.Point( 393, 123 );
      this.buttonNoToAll.Name = "buttonNoToAll";
      this.buttonNoToAll.Size = new System.Drawing.Size( 100, 25 );
      this.buttonNoToAll.TabIndex = 3;
      this.buttonNoToAll.Text = "No to All";
      this.buttonNoToAll.UseVisualStyleBackColor = true;
      this.buttonNoToAll.Click += new System.EventHandler( this.buttonNoToAll_Click );
      // 
      // buttonYes
      // 
      this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonYes.Location = new System.Drawing.Point( 63, 123 );
      this.buttonYes.Name = "buttonYes";
      this.buttonYes.Size = new System.Drawing.Size( 100, 25 );
      this.buttonYes.TabIndex = 4;
      this.buttonYes.Text = "Yes";
      this.buttonYes.UseVisualStyleBackColor = true;
      this.buttonYes.Click += new System.EventHandler( this.buttonYes_Click );
      // 
      // buttonYesAll
      // 
      this.buttonYesAll.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonYesAll.Location = new System.Drawing.Point( 173, 123 );
      this.buttonYesAll.Name = "buttonYesAll";
      this.buttonYesAll.Size = new System.Drawing.Size( 100, 25 );
      this.buttonYesAll.TabIndex = 5;
      this.buttonYesAll.Text = "Yes to All";
      this.buttonYesAll.UseVisualStyleBackColor = true;
      this.buttonYesAll.Click += new System.EventHandler( this.buttonYesAll_Click );
      // 
      // buttonNo
      // 
      this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonNo.Location = new System.Drawing.Point( 283, 123 );
      this.buttonNo.Name = "buttonNo";
      this.buttonNo.Size = new System.Drawing.Size( 100, 25 );
      this.buttonNo.TabIndex = 6;
      this.buttonNo.Text = "No";
      this.buttonNo.UseVisualStyleBackColor = true;
      this.buttonNo.Click += new System.EventHandler( this.buttonNo_Click );
      // 
      // labelFilePath
      // 
      this.labelFilePath.Location = new System.Drawing.Point( 12, 9 );
      this.labelFilePath.Name = "labelFilePath";
      this.labelFilePath.Size = new System.Drawing.Size( 533, 36 );
      this.labelFilePath.TabIndex = 7;
      this.labelFilePath.Text = "filePath";
      // 
      // labelDescription
      // 
      this.labelDescription.Location = new System.Drawing.Point( 12, 64 );
      this.labelDescription.Name = "labelDescription";
      this.labelDescription.Size = new System.Drawing.Size( 533, 56 );
      this.labelDescription.TabIndex = 8;
      this.labelDescription.Text = "This file has been modified outside of the editor.\r\nDo you want to reload it?";
      // 
      // FilesModifiedDlg
      // 
      this.AcceptButton = this.buttonYes;
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size( 557, 160 );
      this.Controls.Add( this.labelDescription );
      this.Controls.Add( this.labelFilePath );
      this.Controls.Add( this.buttonNo );
      this.Controls.Add( this.buttonYesAll );
      this.Controls.Add( this.buttonYes );
      this.Controls.Add( this.buttonNoToAll );
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FilesModifiedDlg";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "File(s) modification detected";
      this.ResumeLayout( false );
    }
    #endregion
    //========CLASS-MEMBERS==============================================================
    #region CLASS-MEMBERS
    private System.Windows.Forms.Button buttonNoToAll;
    private System.Windows.Forms.Button buttonYes;
    private System.Windows.Forms.Button buttonYesAll;
    private System.Windows.Forms.Button buttonNo;
    private System.Windows.Forms.Label labelFilePath;
    private System.Windows.Forms.Label labelDescription;

    //========CLASS-PROPERTIES===========================================================
    #region CLASS-PROPERTIES
    #endregion
    #endregion
  }
}
