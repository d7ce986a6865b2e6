/*
 * Carries a mouse event together with the tree node, node control, view location, modifier keys
 * and control bounds it applies to, plus a Handled flag. The internal setters let only code in the
 * same assembly fill in the tree fields, while any handler can write Handled. Through the copy
 * constructor, CancelTreeNodeAdvMouseEventArgs wraps an existing argument object and adds a Cancel
 * flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
  [System.Runtime.InteropServices.ComVisible(false)]
  public class TreeNodeAdvMouseEventArgs : MouseEventArgs
  {
    protected TreeNodeAdv _node;
    public TreeNodeAdv Node
    {
      get { return _node; }
      internal set { _node = value; }
    }

    protected NodeControl _control;
    public NodeControl Control
    {
      get { return _control; }
      internal set { _control = value; }
    }


    protected Point _viewLocation;
    public Point ViewLocation
    {
      get { return _viewLocation; }
      internal set { _viewLocation = value; }
    }

    protected Keys _modifierKeys;
    public Keys ModifierKeys
    {
      get { return _modifierKeys; }
      internal set { _modifierKeys = value; }
    }

    protected bool _handled = false;
    public bool Handled
    {
      get { return _handled; }
      set { _handled = value; }
    }

    protected Rectangle _controlBounds;
    public Rectangle ControlBounds
    {
      get { return _controlBounds; }
      internal set { _controlBounds = value; }
    }

    /// <summary>
    /// Copies only the mouse state; Node and Control stay null, the location and bounds stay empty,
    /// ModifierKeys stays None and Handled stays false until the caller sets them.
    /// </summary>
    public TreeNodeAdvMouseEventArgs(MouseEventArgs args)
      : 
      base(args.Button, args.Clicks, args.X, args.Y, args.Delta)
    {
    }

    /// <summary>
    /// Copies every field and shares the same Node and Control references, so a wrapper starts in
    /// the same state as args.
    /// </summary>
    public TreeNodeAdvMouseEventArgs(TreeNodeAdvMouseEventArgs args)
      :
      base(args.Button, args.Clicks, args.X, args.Y, args.Delta)
    {
      Node = args.Node;
      Control = args.Control;
      ViewLocation = args.ViewLocation;
      ModifierKeys = args.ModifierKeys;
      Handled = args.Handled;
      ControlBounds = args.ControlBounds;
    }
  }

  [System.Runtime.InteropServices.ComVisible(false)]
  public class CancelTreeNodeAdvMouseEventArgs : TreeNodeAdvMouseEventArgs
  {
    protected Boolean _Cancel;
    /// <summary>
    /// Cancel starts false here; it is not taken from args.
    /// </summary>
    public CancelTreeNodeAdvMouseEventArgs(TreeNodeAdvMouseEventArgs args)
      : base(args)
      {
      }

    public Boolean Cancel
    {
      get { return _Cancel; }
      set { _Cancel = value; }
    }
  }
}
