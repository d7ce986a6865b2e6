/*
 * Adds the tree node and its control bounds to a key event. Only KeyData is copied from args, so
 * KeyCode and Modifiers follow from it, Handled starts false, and Node and ControlBounds stay
 * empty until assembly code sets them.
 */
using System.Windows.Forms;
using System.Drawing;
using Solnolia.Controls.TreeListView.Tree.NodeControls;

namespace Solnolia.Controls.TreeListView.Tree
{
  public class TreeNodeAdvKeyEventArgs : KeyEventArgs
  {
    protected TreeNodeAdv _node;
    public TreeNodeAdv Node
    {
      get { return _node; }
      internal set { _node = value; }
    }

    protected Rectangle _controlBounds;
    public Rectangle ControlBounds
    {
      get { return _controlBounds; }
      internal set { _controlBounds = value; }
    }



    public TreeNodeAdvKeyEventArgs(KeyEventArgs args)
      :
      base(args.KeyData)
    {
    }
  }
}
