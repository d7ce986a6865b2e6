/*
 * Asks whether a file changed outside the editor should be reloaded and records the answer. The
 * caller sets FilePathText and DescriptionText before showing the dialog, because OnLoad copies
 * them into the labels once. Every button closes the dialog with DialogResult.OK, so the choice
 * must be read from ModificationResult.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Solnolia.Controls.Configuration;
using Solnolia.JVDotNetApplications.ProjectMgr;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Dlgs
{
  [ComVisible(false)]
  public partial class FilesModifiedDlg : StorableForm
  {
    //========CLASS-MEMBERS=========================================================
    private FilesModification _ModificationResult;
    #region CLASS-MEMBERS

    string _FilePathText = string.Empty;
    /// <summary>
    /// The default prompt. It matches the designer text and replaces it at load unless it is
    /// changed first.
    /// </summary>
    string _DescriptionText = "This file has been modified outside of the editor."
                              + Environment.NewLine +
                              "Do you want to reload it?";
    #endregion
    //========CLASS-METHODS=========================================================
    #region CLASS-METHODS
    #region Public Methods
    //--------------------------------------------------------------------------------------
    public FilesModifiedDlg()
    {
      InitializeComponent();
    }
    //--------------------------------------------------------------------------------------
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      // Copied only here, so changing the properties later does not update a dialog that is
      // already open.
      labelFilePath.Text = FilePathText;
      labelDescription.Text = DescriptionText;
    }
    #endregion

    #region Public Property
    //--------------------------------------------------------------------------------------
    public string FilePathText
    {
      get
      {
        return _FilePathText;
      }
      set
      {
        _FilePathText = value;
      }
    }
    //--------------------------------------------------------------------------------------
    public string DescriptionText
    {
      get
      {
        return _DescriptionText;
      }
      set
      {
        _DescriptionText = value;
      }
    }
    //--------------------------------------------------------------------------------------
    public FilesModification ModificationResult
    {
      // Holds the button that was pressed. If the dialog is closed some other way, it keeps its
      // default value or the value from an earlier showing of the same instance.
      get
      {
        return _ModificationResult;
      }
    }
    //--------------------------------------------------------------------------------------
    #endregion
    #region MEMBER-EVENTS
    //--------------------------------------------------------------------------------------
    private void buttonYes_Click( object sender, EventArgs e )
    {
      // Pressing Enter also ends up here, because Yes is the accept button.
      _ModificationResult = FilesModification.Yes;
    }
    //--------------------------------------------------------------------------------------
    private void buttonYesAll_Click( object sender, EventArgs e )
    {
      _ModificationResult = FilesModification.YesToAll;
    }
    //--------------------------------------------------------------------------------------
    private void buttonNo_Click( object sender, EventArgs e )
    {
      _ModificationResult = FilesModification.No;
    }
    //--------------------------------------------------------------------------------------
    private void buttonNoToAll_Click( object sender, EventArgs e )
    {
      _ModificationResult = FilesModification.NoToAll;
    }
    //--------------------------------------------------------------------------------------
    #endregion
    #endregion
  }
}
