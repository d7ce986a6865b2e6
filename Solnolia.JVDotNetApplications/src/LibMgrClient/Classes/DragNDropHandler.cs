/*
 * Carries library components and editor objects through drag and drop for the library manager's
 * views, which forward their drag events here. HandleItemDrag packs the dragged components into a
 * data object. HandleDragEnter records the source kind found in the data in _sourceType, and
 * HandleDragEnter and HandleDragOver derive the effect from it. HandleDragDrop moves or copies
 * components, or creates controls, under the target composite. _sourceType is cleared on leave and
 * after every drop, so HandleDragOver relies on HandleDragEnter having run for the same drag.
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
  /// Drag and drop of the tree and the image view: components dragged inside the library manager are
  /// moved (copied with Ctrl), objects dragged from the JetViewSoft editor become new controls.
  /// The data formats are those of the clipboard handler.
  /// </summary>
  [ComVisible(false)]
  internal class DragNDropHandler : IDisposable
  {
    /// <summary>
    /// Names of the custom data formats. The first marks components dragged from this client. The
    /// other two mark editor objects: one carries XML as a string, the other as a stream.
    /// </summary>
    private const string LibMgrFormat = "LibMgrClientDataObject";
    private const string JvsFormat = "JetViewSoft-DragInfo-XML";
    private const string JvsManagedFormat = "JetViewSoft-DragInfo-Managed-XML";

    private LibraryClientView _libMgrView;

    /// <summary>
    /// Source kind found on entering. GetEffect and HandleDragOver read it, so it must be set
    /// before they run.
    /// </summary>
    private SupportedDndSourceTypes _sourceType;

    internal DragNDropHandler(LibraryClientView libMgrView)
    {
      _libMgrView = libMgrView;
    }

    public void Dispose()
    {
      _libMgrView = null;
    }

    /// <summary>
    /// Starts dragging the given components, or the component of the dragged tree node.
    /// </summary>
    internal bool HandleItemDrag(object sender, ItemDragEventArgs e, IEnumerable<Component> components)
    {
      var source = sender as System.Windows.Forms.Control;
      if (source == null)
      {
        return false;
      }

      // With no list given, a tree-node drag carries the node's component. Anything else yields
      // nothing, and the drag doesn't start.
      if (components == null)
      {
        var node = e.Item as TreeNode;
        var component = node == null ? null : node.Tag as Component;
        components = component == null ? null : new[] { component };
      }

      // Materialized once, so an empty sequence is caught here and the data object holds a fixed
      // list.
      var list = components == null ? null : components.ToList();
      if (list == null || list.Count < 1)
      {
        return false;
      }

      var dataObject = new DataObject();
      dataObject.SetData(LibMgrFormat, new JvDataObject { Components = list });
      var firstControl = list.OfType<Control>().FirstOrDefault();
      // The first control's data also goes in as plain text, so a target that reads only text
      // still receives something.
      if (firstControl != null && !string.IsNullOrEmpty(firstControl.ControlData))
      {
        dataObject.SetText(firstControl.ControlData);
      }

      // Blocks until the drop or a cancel. The method returns true either way.
      source.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);
      return true;
    }

    internal bool HandleDragEnter(object sender, DragEventArgs e)
    {
      _sourceType = GetSourceType(e.Data);
      e.Effect = GetEffect(e);
      return _sourceType != SupportedDndSourceTypes.None;
    }

    internal void HandleDragLeave(object sender, EventArgs e)
    {
      _sourceType = SupportedDndSourceTypes.None;
    }

    /// <summary>
    /// True while the drag goes on; Escape cancels it.
    /// </summary>
    internal bool HandleQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
    {
      if (e.EscapePressed)
      {
        e.Action = DragAction.Cancel;
      }
      // Returns false once the drag was cancelled, whether by Escape or by the framework, and also
      // after a drop.
      return e.Action == DragAction.Continue;
    }

    /// <summary>
    /// Selects the tree node under the mouse and tells whether the data may be dropped on the composite.
    /// </summary>
    internal bool HandleDragOver(object sender, DragEventArgs e, Component target)
    {
      var tree = sender as System.Windows.Forms.TreeView;
      if (tree != null)
      {
        var node = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
        // Hovering a different node selects it and makes its component the target.
        if (node != null && node != tree.SelectedNode)
        {
          tree.SelectedNode = node;
          target = node.Tag as Component;
        }
      }

      var composite = target as Composite;
      // Only composites accept drops. Anything else shows no effect.
      e.Effect = composite == null ? DragDropEffects.None : GetEffect(e);
      if (e.Effect != DragDropEffects.None && _sourceType == SupportedDndSourceTypes.LibMgrClient)
      {
        var data = e.Data.GetData(LibMgrFormat) as JvDataObject;
        // An internal drag is refused if any dragged component is null, is the target itself, or
        // is an ancestor of it, so a folder can't go into itself or its own subtree. Example:
        // dragging folder A over A/B is refused, because B descends from A.
        if (data != null && data.Components.Any(comp => comp == null || comp.Equals(composite) || composite.IsDescendantOfComponent(comp as Composite)))
        {
          e.Effect = DragDropEffects.None;
        }
      }
      return e.Effect != DragDropEffects.None;
    }

    internal bool HandleDragDrop(object sender, ref DragEventArgs e, Composite parent)
    {
      if (parent == null || _libMgrView == null)
      {
        return false;
      }

      try
      {
        // The kind is read again from the data rather than from _sourceType, so the drop is still
        // handled if no enter event set it.
        switch (GetSourceType(e.Data))
        {
          case SupportedDndSourceTypes.LibMgrClient:
            var data = e.Data.GetData(LibMgrFormat) as JvDataObject;
            if (data == null)
            {
              return false;
            }
            // Moves only when the final effect is Move. Otherwise the components are copied.
            return CopyOrMoveComponentsHandler.CopyOrMoveComponents(parent, data.Components.ToList(),
              e.Effect == DragDropEffects.Move, _libMgrView.LibraryManager);
          case SupportedDndSourceTypes.Jvs:
            // The string format wins when both editor formats are present. The control is created
            // right away, with the dragged bitmap as its picture.
            if (e.Data.GetDataPresent(JvsManagedFormat))
            {
              _libMgrView.LibraryManager.CreateControl(e.Data.GetData(JvsManagedFormat) as string,
                e.Data.GetData(DataFormats.Bitmap) as Image, parent);
              return true;
            }
            // The stream format goes to CmdInsertInLibrary through Task.Factory.StartNew. True is
            // returned without waiting, so errors in that task don't reach the catch below.
            Task.Factory.StartNew(new CmdInsertInLibrary
            {
              LibraryMgr = _libMgrView.LibraryManager,
              Parent = parent,
              Data = e.Data.GetData(JvsFormat) as MemoryStream,
              ImageData = Control.GetPictureData(e.Data.GetData(DataFormats.Bitmap) as Bitmap)
            });
            return true;
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.ToString());
      }
      finally
      {
        // Cleared after every drop, whether it succeeded or not, ready for the next drag.
        _sourceType = SupportedDndSourceTypes.None;
      }
      return false;
    }

    private static SupportedDndSourceTypes GetSourceType(IDataObject data)
    {
      if (data == null)
      {
        return SupportedDndSourceTypes.None;
      }
      // The client format is checked first, so data carrying both kinds counts as an internal
      // drag.
      if (data.GetDataPresent(LibMgrFormat))
      {
        return SupportedDndSourceTypes.LibMgrClient;
      }
      if (data.GetDataPresent(JvsManagedFormat) || data.GetDataPresent(JvsFormat))
      {
        return SupportedDndSourceTypes.Jvs;
      }
      return SupportedDndSourceTypes.None;
    }

    private DragDropEffects GetEffect(DragEventArgs e)
    {
      switch (_sourceType)
      {
        case SupportedDndSourceTypes.LibMgrClient:
          // Gives Copy when bit 8 of the key state is set or the source doesn't allow Move, and
          // Move otherwise. Example: a KeyState of 9 gives Copy, while a KeyState of 1 with
          // Copy|Move allowed gives Move.
          return (e.KeyState & 8) != 0 || (e.AllowedEffect & DragDropEffects.Move) == 0 ? DragDropEffects.Copy : DragDropEffects.Move;
        case SupportedDndSourceTypes.Jvs:
          return DragDropEffects.Copy;
      }
      return DragDropEffects.None;
    }
  }
}
