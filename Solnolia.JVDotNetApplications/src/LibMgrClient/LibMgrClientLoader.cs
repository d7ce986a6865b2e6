/*
 * COM-visible loader that supplies a LibraryClientView as its hosted control and sets up the base
 * form as a borderless child window.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.LibMgrClient
{
  using Solnolia.Controls.GuiThread;
  using JVDotNetApplications.ComInterfaces;
  using JVDotNetApplications.Properties;

  /// <summary>
  /// Represents the COM interface of the LibMgrClient.
  /// <para>The public methods are visible for COM.</para>
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("5AEE63D3-F486-41a4-A5A5-74D65366C37F")]
  public sealed class LibMgrClientLoader : WindowFormsLoader, ILibMgrClientLoader
  {
    #region Overrides

    protected override Control OnCreateControl()
    {
      // The view receives the loader itself.
      return new ViewClasses.LibraryClientView(this);
    }

    protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
    {
      // The passed title and form type are ignored; the title is always "Library Manager" and the
      // type is always a C++ child window form.
      if (!base.InitApplicationBaseForm(out form, "Library Manager", ApplicationBaseFormTypes.CPPChildWindowForm))
        return false;
      form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
      // Shortcuts the form does not handle go on to the parent window.
      form.SendUnhandledShortcutsToParent = true;
      return true;
    }

    #endregion
  }
}
