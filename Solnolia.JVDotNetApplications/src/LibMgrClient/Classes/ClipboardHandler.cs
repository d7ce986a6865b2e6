/*
 * Moves library components to and from the Windows clipboard for the library tree view. Copy and
 * cut store the selection as a JvDataObject under the "LibMgrClientDataObject" format. The handler
 * also keeps that object, and it adds the first selected control's data as plain text. Paste first
 * checks for the two JetViewSoft drag formats and inserts from them. Otherwise it takes the stored
 * library object and passes it to CopyOrMoveComponentsHandler, where a cut becomes a move.
 */
namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.Drawing;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Threading.Tasks;
  using System.Windows.Forms;
  using Solnolia.Common.Components.CommandTaskHandler;
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using Solnolia.JVDotNetApplications.LibMgrClient.Commands;
  using Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses;
  using Control = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control;

  /// <summary>
  /// Class present the clipboard handler of the TreeView.
  /// </summary>
  [Serializable]
  [ComVisible(false)]
  internal class ClipboardHandler : MarshalByRefObject, IDisposable
  {
    #region Persistent Members

    private bool _disposed;

    /// <summary>
    /// The data object from the last copy or cut, used again when the clipboard still holds an
    /// equal object.
    /// </summary>
    private JvDataObject _actClipboardSource;

    private LibraryClientView _libMgrView;

    #endregion Persistent Members

    #region Constructor

    /// <summary>
    /// Prevents a default instance of the ClipboardHandler class from being created.
    /// </summary>
    private ClipboardHandler()
    {
      //do not use
    }

    /// <summary>
    /// Initializes a new instance of the ClipboardHandler class.
    /// </summary>
    /// <param name="libMgrClient">The library client handler.</param>
    internal ClipboardHandler(LibraryClientView libMgrClient)
    {
      _libMgrView = libMgrClient;
    }
    #endregion Constructor

    #region Public Methods

    /// <summary>
    /// Returning null gives the remoting lease no expiry, so the proxy stays usable for as long as
    /// the handler lives.
    /// </summary>
    public override object InitializeLifetimeService()
    {
      return null;
    }

    /// <summary>
    /// Disposes the item, all unmanaged or managed objects can be garbage collected.
    /// </summary>
    public void Dispose()
    {
      // A second Dispose does nothing, because the flag is already set.
      if (_disposed == false)
      {
        _disposed = true;
        _actClipboardSource = null;
        _libMgrView = null;
      }
    }

    /// <summary>
    /// Sets a IDataObject who contains the "clipboard functionality" depend on the boolean.
    /// </summary>
    /// <param name="selectedComponents">IEnumerable of selected components.</param>
    /// <param name="cutComponents">To cut or copy to the clipboard.</param>
    /// <returns>True if the IDataObject is created.</returns>
    public bool SetClipboardDataObject(IEnumerable<Component> selectedComponents, bool cutComponents)
    {
      try
      {
        if (selectedComponents == null)
        {
          return false;
        }

        // Keeps its own reference before the clipboard receives the object, so a later paste can
        // recognise it.
        _actClipboardSource = new JvDataObject
                                  {
                                      Components = selectedComponents,
                                      CuttedComponents = cutComponents,
                                  };

        DataObject dataObject = new DataObject();
        dataObject.SetData("LibMgrClientDataObject", _actClipboardSource);

        // Only the first Control in the selection supplies text; other component types add none.
        // For a selection of a group, control A and control B, the text is A's ControlData.
        var firstControl = (from comp in selectedComponents
                            where comp is Control
                            select (Control)comp).FirstOrDefault();

        string xmlCode;
        if (firstControl != null)
        {
          xmlCode = firstControl.ControlData;
          // Empty control data adds no text format, so the clipboard holds only the custom object.
          if (xmlCode.Length > 0)
          {
            dataObject.SetText(xmlCode);
          }
        }

        // With false, the data is not left on the clipboard after the application exits.
        Clipboard.SetDataObject(dataObject, false);

        return true;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// Pastes the content of the clipboard into the selected group.
    /// </summary>
    /// <param name="selectedComposite">The selected group node.</param>
    /// <param name="clipboardCompList">Always null.</param>
    /// <returns>True if the clipboard content was pasted.</returns>
    public bool GetClipboardDataObject(Composite selectedComposite, out Component[] clipboardCompList)
    {
      clipboardCompList = null;
      try
      {
        if (selectedComposite == null)
        {
          return false;
        }

        // The order of these checks sets the priority when the clipboard holds several formats:
        // managed XML first, then JetViewSoft XML, then the library object.
        if (Clipboard.ContainsData("JetViewSoft-DragInfo-Managed-XML"))
        {
          PasteFromManaged(selectedComposite);
          // Returns true as soon as the insert is handed off; the outcome of the insert itself is
          // not checked here.
          return true;
        }

        if (Clipboard.ContainsData("JetViewSoft-DragInfo-XML"))
        {
          PasteFromJvs(selectedComposite);
          // The insert runs as a started task, so true means it was started, not that it finished.
          return true;
        }

        if (Clipboard.ContainsData("LibMgrClientDataObject"))
        {
          JvDataObject pasteData;
          if (PasteFromLibMgr(out pasteData))
          {
            if (pasteData == null)
            {
              return false;
            }

            // Materialises the stored enumerable, because the copy or move API takes a List.
            var list = pasteData.Components.ToList();

            if (list.Count < 1)
            {
              return false;
            }

            // The cut flag captured at copy time decides between a move and a copy.
            return CopyOrMoveComponentsHandler.CopyOrMoveComponents(
              selectedComposite,
              list,
              pasteData.CuttedComponents,
              _libMgrView.LibraryManager);
          }
        }

        return false;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToString());
        return false;
      }
    }

    #endregion Public Methods

    #region Private Methods

    private bool PasteFromLibMgr(out JvDataObject pasteData)
    {
      pasteData = null;
      // The cast throws if another type is stored under this format; the caller's catch turns that
      // into false.
      var clipData = (JvDataObject)Clipboard.GetData("LibMgrClientDataObject");
      if (clipData == null)
      {
        return false;
      }

      // An equal stored object takes precedence over the instance the clipboard returns.
      if (_actClipboardSource != null && _actClipboardSource.Equals(clipData))
      {
        pasteData = _actClipboardSource;
      }
      else
      {
        pasteData = clipData;
      }

      return true;
    }

    private void PasteFromJvs(Composite selectedComposite)
    {
      TaskFactoryExtensions.StartNew(Task.Factory, new CmdInsertInLibrary
      {
        LibraryMgr = _libMgrView.LibraryManager,
        Parent = selectedComposite,
        Data = Clipboard.GetData("JetViewSoft-DragInfo-XML") as MemoryStream,
        ImageData = Control.GetPictureData(Clipboard.GetData("Bitmap") as Bitmap)
      });
    }

    private void PasteFromManaged(Composite selectedComposite)
    {
      string xml = Clipboard.GetData("JetViewSoft-DragInfo-Managed-XML") as string;
      Image bitmap = Clipboard.GetImage();
      // Creation runs synchronously, and its result is not passed back to the caller.
      _libMgrView.LibraryManager.CreateControl(xml, bitmap, selectedComposite);
    }

    #endregion Private Methods
  }
}
