/*
 * Exercises TreeViewAdv as the project's controls use it. Each test runs inside Gui.Run on its own
 * STA thread and shows a tree in one of two ways: inside a project control, whose tree and node
 * controls are read from private fields with Gui.Field, or built by ShowTree with one column per
 * node control. The tests drive the tree by raising protected mouse and key handlers through
 * Gui.Raise and Gui.Click, using Cell and CellCentre to aim at a given node's cell. Results are
 * read back from the model objects in node Tags, from the models' own text, or from the pixels of
 * a drawn bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Controls.Dialogs.DlgConfigMacroExternVars;
using Solnolia.Controls.Dialogs.DlgEditPoints;
using Solnolia.Controls.Dialogs.DlgSelectDynVariable;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits;
using Xunit;

namespace Solnolia.Tests.TreeListView
{
  /// <summary>
  /// The tree-list control as the project's trees use it: the dynamic-IO overview, the macro
  /// variable list, and trees over the point-list and colour-limit models.
  /// </summary>
  public class TreeListViewTests
  {
    /// <summary>
    /// Two DynIO items; the tree shows Speed with three child rows, and the Factor property is the
    /// third of them.
    /// </summary>
    private const string DynIOXml =
      "<Info><DynIOItems>" +
      "<DynIOItem Name='Speed' IncludeMask='4'><Property Name='Tag'><Value>Motor.Speed</Value></Property>" +
      "<Property Name='Factor'><Value>2.5</Value></Property></DynIOItem>" +
      "<DynIOItem Name='Level'><Property Name='Tag'><Value>Tank.Level</Value></Property></DynIOItem>" +
      "</DynIOItems></Info>";

    /// <summary>
    /// Two macro variables, given as Limit then Alarm.
    /// </summary>
    private const string ExtVarsXml =
      "<Macro-ExtVars><vars><var name='Limit'><![CDATA[10]]></var><var name='Alarm'><![CDATA[off]]></var></vars></Macro-ExtVars>";

    /// <summary>
    /// The cell of a node control in a node's row, in the tree's client coordinates.
    /// </summary>
    private static Rectangle Cell(TreeViewAdv tree, TreeNodeAdv node, NodeControl control)
    {
      // Scans the client area below the header, stepping 2 pixels down and 4 across, and stops at
      // the first point whose hit test returns both the node and the control.
      for (int y = tree.ColumnHeaderHeight; y < tree.ClientSize.Height; y += 2)
        for (int x = 0; x < tree.ClientSize.Width; x += 4)
        {
          NodeControlInfo info = tree.GetNodeControlInfoAt(new Point(x, y));
          if (info.Node == node && info.Control == control)
          {
            Rectangle cell = info.Bounds;
            // The hit test's bounds are shifted by the horizontal scroll and by the header height
            // minus the height of the scrolled rows. With no scrolling and a 20-pixel header, the
            // cell simply moves 20 pixels down.
            cell.Offset(-tree.OffsetX, tree.ColumnHeaderHeight - tree.OffsetY * tree.RowHeight);
            return cell;
          }
        }
      // Fails the test when no scanned point hits the cell, for example when the row is collapsed
      // or scrolled out of view.
      throw new Xunit.Sdk.XunitException("cell not shown");
    }

    private static Point CellCentre(TreeViewAdv tree, TreeNodeAdv node, NodeControl control)
    {
      Rectangle cell = Cell(tree, node, control);
      // Uses integer halves, so a 100 by 17 cell at (100, 37) gives (150, 45).
      return new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
    }

    /// <summary>
    /// A tree with one column per control, over model, shown in a form.
    /// </summary>
    private static TreeViewAdv ShowTree(ITreeModel model, out Form form, params NodeControl[] controls)
    {
      TreeViewAdv tree = new TreeViewAdv();
      // Each node control gets its own 100-pixel column in the order given, so column index
      // matches argument order.
      tree.UseColumns = true;
      foreach (NodeControl control in controls)
      {
        TreeColumn column = new TreeColumn();
        column.Width = 100;
        tree.Columns.Add(column);
        control.ParentColumn = column;
        tree.NodeControls.Add(control);
      }
      // The form is shown before the model is set; the model may be null and attached later by the
      // test.
      form = Gui.Show(tree);
      tree.Model = model;
      return tree;
    }

    private static PointListModel Points(TreeViewAdv tree, params int[] xs)
    {
      PointListModel model = new PointListModel(tree);
      // Each x becomes the point (x, 0); these points are the node Tags, and the tests read them
      // back through X.
      model.SetPoints(xs.Select(x => new Point(x, 0)).ToList());
      return model;
    }

    private static void Type(TextBox editor, string text)
    {
      // Sets the editor's text and presses Enter, which commits the edit.
      editor.Text = text;
      Gui.Raise(editor, "KeyDown", new KeyEventArgs(Keys.Enter));
    }

    [Fact]
    public void ModelNodesShownInColumnsAndExpandedAndCollapsed()
    {
      Gui.Run(() =>
      {
        // The control builds its tree from the XML; the tree and the value column are private
        // fields read by name.
        DynIOOverviewUserControl view = new DynIOOverviewUserControl(DynIOXml);
        TreeViewAdv tree = Gui.Field<TreeViewAdv>(view, "m_TreeView");
        NodeTextBox values = Gui.Field<NodeTextBox>(view, "nodeTextBox2");
        using (Gui.Show(view))
        {
          TreeNodeAdv speed = tree.Root.Children[0];
          Assert.Equal(new[] { "Speed", "Level" }, tree.Root.Children.Select(n => ((JVDynIOItem)n.Tag).Name));
          // Items with children come up expanded.
          Assert.True(speed.IsExpanded);
          Assert.Equal(3, speed.Children.Count);

          TreeNodeAdv factor = speed.Children[2];
          NodeControlInfo cell = tree.GetNodeControlInfoAt(CellCentre(tree, factor, values));
          Assert.Equal("2.5", values.GetValue(cell.Node));
          // The value cell lies to the right of the first column, so it belongs to the second
          // column.
          Assert.True(cell.Bounds.Left >= tree.Columns[0].Width);

          speed.IsExpanded = false;
          // A point in the second visible row: the header, plus one row height, plus 2.
          Point secondRow = new Point(20, tree.ColumnHeaderHeight + tree.RowHeight + 2);
          Assert.Same(tree.Root.Children[1], tree.GetNodeAt(secondRow));
          // Double-clicking the first row (header + 2) expands Speed again, so the second row
          // becomes Speed's first child.
          Gui.Raise(tree, "MouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 30, tree.ColumnHeaderHeight + 2, 0));
          Assert.True(speed.IsExpanded);
          Assert.Same(speed.Children[0], tree.GetNodeAt(secondRow));
        }
      });
    }

    [Fact]
    public void ModelEventsInsertRemoveAndReorderRows()
    {
      Gui.Run(() =>
      {
        Form form;
        // Starting with no model lets the test build a PointListModel against the tree before
        // attaching it.
        TreeViewAdv tree = ShowTree(null, out form, new NodeIntegerTextBox { DataPropertyName = "X" });
        using (form)
        {
          PointListModel model = Points(tree, 1, 2, 3);
          tree.Model = model;
          // Inserting (7,7) at index 1 and then appending a point whose X is 0 gives 1, 7, 2, 3,
          // 0.
          model.TryInsertNodeAt(1, new List<Point> { new Point(7, 7) });
          Gui.Call(model, "Append");
          Assert.Equal(new[] { 1, 7, 2, 3, 0 }, tree.Root.Children.Select(n => ((Point)n.Tag).X));

          TreeNodeAdv three = tree.Root.Children[3];
          tree.SelectedNode = three;
          // Moving the node with X 3 (index 3) up swaps it with the node with X 2, and the
          // selection follows it to index 2.
          Gui.Call(model, "MoveUp", three);
          Assert.Equal(new[] { 1, 7, 3, 2, 0 }, tree.Root.Children.Select(n => ((Point)n.Tag).X));
          Assert.Equal(2, tree.SelectedNode.Index);

          // Removes indexes 0 and 2 (X 1 and X 3); the selected node goes with them, so nothing is
          // selected afterwards.
          Gui.Call(model, "Remove", new List<TreeNodeAdv> { tree.Root.Children[0], tree.Root.Children[2] });
          Assert.Equal(new[] { 7, 2, 0 }, tree.Root.Children.Select(n => ((Point)n.Tag).X));
          Assert.Null(tree.SelectedNode);
        }
      });
    }

    [Fact]
    public void SelectionFollowsMouseAndKeys()
    {
      Gui.Run(() =>
      {
        Form form;
        NodeIntegerTextBox xs = new NodeIntegerTextBox { DataPropertyName = "X" };
        TreeViewAdv tree = ShowTree(null, out form, xs);
        using (form)
        {
          tree.Model = Points(tree, 1, 2, 3, 4);
          tree.SelectionMode = TreeSelectionMode.Multi;
          int changes = 0;
          tree.SelectionChanged += delegate { changes++; };

          // The click selects the row with X 2 and raises one SelectionChanged. Down then moves to
          // X 3, and Shift+Down extends the selection to X 4, making three changes in all.
          Gui.Click(tree, CellCentre(tree, tree.Root.Children[1], xs));
          Assert.Same(tree.Root.Children[1], tree.SelectedNode);
          Assert.Equal(1, changes);

          // Home later reduces the selection to the first row alone.
          Gui.Key(tree, Keys.Down);
          Assert.Same(tree.Root.Children[2], tree.CurrentNode);
          Gui.Key(tree, Keys.Down | Keys.Shift);
          Assert.Equal(new[] { 3, 4 }, tree.SelectedNodes.Select(n => ((Point)n.Tag).X));
          Assert.Equal(3, changes);

          Gui.Key(tree, Keys.Home);
          Assert.Same(tree.Root.Children[0], tree.SelectedNode);
          Assert.Equal(1, tree.SelectedNodes.Count);
        }
      });
    }

    [Fact]
    public void TextCellEditedByClickWritesBackToTheVariables()
    {
      Gui.Run(() =>
      {
        ConfigMacroExternVarsControl control = new ConfigMacroExternVarsControl();
        using (Gui.Show(control))
        {
          control.SetExtVars(ExtVarsXml);
          TreeViewAdv tree = Gui.Field<TreeViewAdv>(control, "treeViewVars");
          NodeTextBox values = Gui.Field<NodeTextBox>(control, "nodeTextBox2");
          // Limit is the second node even though it comes first in the XML.
          TreeNodeAdv limit = tree.Root.Children[1];
          Assert.Equal("Limit", ((ExternVar)limit.Tag).Name);

          // A single click on the value cell opens its text editor, holding the current value.
          Gui.Click(tree, CellCentre(tree, limit, values));
          Assert.Same(values, tree.CurrentEditorOwner);
          Assert.Equal("10", values.EditorTextBox.Text);
          Type(values.EditorTextBox, "25");

          // Enter closed the editor, and the new value appears in the XML the control returns.
          Assert.Null(tree.CurrentEditorOwner);
          Assert.Contains("<var name='Limit'><![CDATA[25]]></var>", control.GetExtVars());
        }
      });
    }

    [Fact]
    public void NameCellWithoutEditingKeepsItsValue()
    {
      Gui.Run(() =>
      {
        ConfigMacroExternVarsControl control = new ConfigMacroExternVarsControl();
        using (Gui.Show(control))
        {
          control.SetExtVars(ExtVarsXml);
          TreeViewAdv tree = Gui.Field<TreeViewAdv>(control, "treeViewVars");
          NodeTextBox names = Gui.Field<NodeTextBox>(control, "nodeTextBox1");
          Point name = CellCentre(tree, tree.Root.Children[0], names);
          // Two clicks on the name cell open no editor.
          Gui.Click(tree, name);
          Gui.Click(tree, name);
          Assert.Null(tree.CurrentEditorOwner);

          // An edit started in code and left with Escape closes the editor and keeps the name
          // Alarm.
          names.BeginEdit(tree.Root.Children[0], true);
          Gui.Raise(names.EditorTextBox, "KeyDown", new KeyEventArgs(Keys.Escape));
          Assert.Null(tree.CurrentEditorOwner);
          Assert.Equal("Alarm", ((ExternVar)tree.Root.Children[0].Tag).Name);
        }
      });
    }

    [Fact]
    public void IntegerCellTakesOnlyIntegers()
    {
      Gui.Run(() =>
      {
        Form form;
        NodeIntegerTextBox xs = new NodeIntegerTextBox { DataPropertyName = "X" };
        TreeViewAdv tree = ShowTree(null, out form, xs);
        using (form)
        {
          tree.Model = Points(tree, 5);
          TreeNodeAdv node = tree.Root.Children[0];
          // A negative integer is written to the point's X.
          xs.BeginEdit(node, false);
          Type(xs.EditorTextBox, "-42");
          Assert.Equal(-42, ((Point)node.Tag).X);

          xs.BeginEdit(node, false);
          // Text that is not an integer leaves X unchanged.
          Type(xs.EditorTextBox, "4x");
          Assert.Equal(-42, ((Point)node.Tag).X);

          xs.AllowNegativeSign = false;
          xs.BeginEdit(node, false);
          KeyPressEventArgs minus = new KeyPressEventArgs('-');
          // With negative signs disallowed, a '-' typed with the caret at the start is marked
          // handled, so the text box does not take it.
          xs.EditorTextBox.SelectionStart = 0;
          Gui.Raise(xs.EditorTextBox, "KeyPress", minus);
          Assert.True(minus.Handled);
        }
      });
    }

    [Fact]
    public void ComboCellWritesTheChosenItemOrTheEditedList()
    {
      Gui.Run(() =>
      {
        // Mode starts with a null value, so the combo shows DefaultObj, which is auto.
        ExternVarsModel model = new ExternVarsModel(null);
        model.SetVars(new List<ExternVar> { new ExternVar("Mode", null) });
        NodeComboBox combo = new NodeComboBox { DataPropertyName = "Value", DefaultObj = "auto", EditObjectListDescription = "Edit list ..." };
        combo.DropDownItems = new[] { "auto", "manual" };
        // This handler runs when the edit-list entry is chosen; it hands back "custom" and reports
        // success only while a node is being edited.
        combo.EditObjectList += (NodeComboBox sender, out object selected) => { selected = "custom"; return sender.EditNode != null; };
        Form form;
        TreeViewAdv tree = ShowTree(model, out form, combo);
        using (form)
        {
          TreeNodeAdv mode = tree.Root.Children[0];
          // With EditOnClick set, one click opens the editor, a ComboBox added to the tree's
          // controls.
          combo.EditOnClick = true;
          Gui.Click(tree, CellCentre(tree, mode, combo));
          ComboBox editor = tree.Controls.OfType<ComboBox>().Single();
          Assert.Equal("auto", editor.SelectedItem);
          editor.SelectedIndex = 1;
          // Committing index 1 writes manual to the variable and closes the editor.
          Gui.Raise(editor, "SelectionChangeCommitted", System.EventArgs.Empty);
          Assert.Equal("manual", ((ExternVar)mode.Tag).Value);
          Assert.Null(tree.CurrentEditorOwner);

          combo.BeginEdit(mode, false);
          editor = tree.Controls.OfType<ComboBox>().Single();
          // Three entries: the two drop-down items, with the edit-list entry last.
          Assert.Equal(3, editor.Items.Count);
          editor.SelectedIndex = 2;
          Gui.Raise(editor, "SelectionChangeCommitted", System.EventArgs.Empty);
          // Choosing the edit-list entry writes the value that EditObjectList handed back.
          Assert.Equal("custom", ((ExternVar)mode.Tag).Value);
        }
      });
    }

    [Fact]
    public void NumericCellWritesTheBlinkIntervalOrEmpty()
    {
      Gui.Run(() =>
      {
        // Accepts values from 50 to 10000 in steps of 10, and allows an empty value.
        NodeNumericUpDown blink = new NodeNumericUpDown { DataPropertyName = "BlinkInterval", Minimum = 50, Maximum = 10000, Increment = 10, AllowEmptyValue = true };
        Form form;
        TreeViewAdv tree = ShowTree(null, out form, blink);
        using (form)
        {
          // The model type is looked up by name in DynColorChangeLimitList's assembly and
          // namespace, then built from a limits string and the tree.
          ITreeModel model = (ITreeModel)System.Activator.CreateInstance(
            typeof(DynColorChangeLimitList).Assembly.GetType(typeof(DynColorChangeLimitList).Namespace + ".DynColorChangeLimitsModel"), "(10;#FF0000;100)", tree);
          tree.Model = model;
          // The test expects six rows from this string.
          Assert.Equal(6, tree.Root.Children.Count);
          TreeNodeAdv first = tree.Root.Children[0];
          int changes = 0;
          blink.ValueChanged += delegate { changes++; };

          blink.BeginEdit(first, false);
          // The first row's blink interval is 100 when editing starts.
          Assert.Equal(100, blink.EditorNumericUpDown.Value);
          blink.EditorNumericUpDown.Value = 500;
          Gui.Raise(blink.EditorNumericUpDown, "KeyDown", new KeyEventArgs(Keys.Enter));
          Assert.Equal(1, changes);
          // Enter commits 500, raising ValueChanged once, and the model's text now ends in
          // ";500)".
          Assert.EndsWith(";500)", model.ToString());

          blink.BeginEdit(first, false);
          // Clearing the NumericUpDown's inner text box and pressing Enter stores an empty value,
          // which AllowEmptyValue permits, so the text ends in ";)".
          blink.EditorNumericUpDown.Controls.OfType<TextBox>().Single().Text = "";
          Gui.Raise(blink.EditorNumericUpDown, "KeyDown", new KeyEventArgs(Keys.Enter));
          Assert.EndsWith(";)", model.ToString());
        }
      });
    }

    [Fact]
    public void CheckBoxIconAndDottedButtonCellsReadAndDrawTheirValues()
    {
      Gui.Run(() =>
      {
        ExternVarsModel model = new ExternVarsModel(null);
        model.SetVars(new List<ExternVar> { new ExternVar("A", "1"), new ExternVar("B", "2") });
        // The check box runs in virtual mode: ValueNeeded reads from checkedVars and ValuePushed
        // writes to it. B starts checked.
        HashSet<object> checkedVars = new HashSet<object> { model.Variables[1] };
        NodeCheckBox check = new NodeCheckBox { VirtualMode = true, HorizontalAlignment = HorizontalAlignment.Center };
        check.ValueNeeded += (s, e) => e.Value = checkedVars.Contains(e.Node.Tag);
        check.ValuePushed += (s, e) => { if ((bool)e.Value) checkedVars.Add(e.Node.Tag); else checkedVars.Remove(e.Node.Tag); };
        Bitmap image = new Bitmap(10, 12);
        using (Graphics g = Graphics.FromImage(image))
          g.Clear(Color.Red);
        NodeIcon icon = new NodeIcon { VirtualMode = true };
        // Only the first row gets the 10 by 12 red image.
        icon.ValueNeeded += (s, e) => e.Value = e.Node.Index == 0 ? image : null;
        NodeTextWithDottedButton dotted = new NodeTextWithDottedButton { DataPropertyName = "Name" };
        Form form;
        TreeViewAdv tree = ShowTree(model, out form, check, icon, dotted);
        using (form)
        {
          Point box = CellCentre(tree, tree.Root.Children[0], check);
          Gui.Click(tree, box);
          // Clicking the box one row lower unchecks B.
          Gui.Click(tree, new Point(box.X, box.Y + tree.RowHeight));
          Assert.Contains(model.Variables[0], checkedVars);
          Assert.DoesNotContain(model.Variables[1], checkedVars);

          // With editing disabled, a click leaves A checked.
          check.EditEnabled = false;
          Gui.Click(tree, box);
          Assert.Contains(model.Variables[0], checkedVars);

          // The icon cell measures to the size of its image.
          Assert.Equal(new Size(10, 12), icon.MeasureSize(tree.Root.Children[0], tree.CreateContext(null)));
          using (Bitmap shot = new Bitmap(tree.Width, tree.Height))
          {
            tree.DrawToBitmap(shot, new Rectangle(Point.Empty, tree.Size));
            Rectangle cell = Cell(tree, tree.Root.Children[0], icon);
            // The pixel 5 into the icon cell, on its middle line, must be red; the same point one
            // row lower has no image.
            Point iconCell = new Point(cell.X + 5, cell.Y + cell.Height / 2);
            Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(iconCell.X, iconCell.Y).ToArgb());
            Assert.NotEqual(Color.Red.ToArgb(), shot.GetPixel(iconCell.X, iconCell.Y + tree.RowHeight).ToArgb());

            // The button's text, black, lies inside the button at the cell's right end.
            DrawContext context = tree.CreateContext(null);
            // The button's bounds come from a context set to the dotted cell. Its inner area, 2
            // pixels in from each edge, must hold at least one dark pixel with brightness under
            // 0.3.
            context.Bounds = Cell(tree, tree.Root.Children[0], dotted);
            Rectangle button = dotted.GetButtonBounds(tree.Root.Children[0], context);
            Assert.True(Enumerable.Range(button.X + 2, button.Width - 4)
              .Any(x => Enumerable.Range(button.Y + 2, button.Height - 4).Any(y => shot.GetPixel(x, y).GetBrightness() < 0.3f)));
          }
        }
      });
    }

    [Fact]
    public void NodesFoundByTagBookmarkedAndDroppedOn()
    {
      Gui.Run(() =>
      {
        DynIOOverviewUserControl view = new DynIOOverviewUserControl(DynIOXml);
        TreeViewAdv tree = Gui.Field<TreeViewAdv>(view, "m_TreeView");
        using (Gui.Show(view))
        {
          TreeNodeAdv level = tree.Root.Children[1];
          JVDynIOItemProperty levelTag = ((JVDynIOItem)level.Tag).Properties[0];
          // Only Level's first child has the Tag of Level's first property.
          Assert.Equal(new[] { level.Children[0] }, tree.FindNodesByTag(levelTag));
          // The path from GetPath finds the same node again.
          Assert.Same(level, tree.FindNode(tree.GetPath(level), false));

          tree.ShowBookmarks = true;
          tree.NodeBookmark.SetValue(level, true);
          Assert.Equal(true, tree.NodeBookmark.GetValue(level));
          Assert.Equal(false, tree.NodeBookmark.GetValue(tree.Root.Children[0]));

          List<DropPosition> seen = new List<DropPosition>();
          tree.DragOver += (s, e) => seen.Add(tree.DropPosition);
          // Row 4 is Level, because Speed and its three expanded children fill rows 0 to 3.
          int top = tree.ColumnHeaderHeight + 4 * tree.RowHeight;
          foreach (int dy in new[] { 1, tree.RowHeight / 2, tree.RowHeight - 2 })
          {
            // DragEventArgs carries screen coordinates, so the point is converted with
            // PointToScreen.
            Point screen = tree.PointToScreen(new Point(30, top + dy));
            Gui.Raise(tree, "DragOver", new DragEventArgs(new DataObject("x"), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
          }
          Assert.All(seen, p => Assert.Same(level, p.Node));
          // Near the top edge the drop goes before Level, in the middle of the row it goes inside,
          // and near the bottom it goes after.
          Assert.Equal("Before Inside After", string.Join(" ", seen.Select(p => p.Position)));
        }
      });
    }

    [Fact]
    public void HeaderClickOnSortableColumnTurnsItsOrder()
    {
      Gui.Run(() =>
      {
        DynIOOverviewUserControl view = new DynIOOverviewUserControl(DynIOXml);
        TreeViewAdv tree = Gui.Field<TreeViewAdv>(view, "m_TreeView");
        using (Gui.Show(view))
        {
          TreeColumn name = tree.Columns[0];
          name.Sortable = true;
          List<SortOrder> seen = new List<SortOrder>();
          tree.ColumnClicked += (s, e) => seen.Add(e.Column.SortOrder);
          // Points at y 3 lie in the header. Two clicks on the sortable first column turn it
          // Ascending, then Descending; a click 20 pixels into the second column, which is not
          // sortable, reports None.
          Gui.Raise(tree, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 3, 0));
          Gui.Raise(tree, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, 20, 3, 0));
          Gui.Raise(tree, "MouseDown", new MouseEventArgs(MouseButtons.Left, 1, name.Width + 20, 3, 0));
          Assert.Equal("Ascending Descending None", string.Join(" ", seen));
        }
      });
    }
  }
}
