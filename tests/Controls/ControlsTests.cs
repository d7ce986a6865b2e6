/*
 * GUI tests for controls, each run on the program's GUI thread through Gui.Run. They check the
 * order in which a property page tree loads and saves pages, and that a context menu built again
 * from its strip keeps one popup handler. They also check which controls a removed configuration
 * row takes away, when Return in a list editor adds a row, and the parsing, formatting and picking
 * of shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.Controls.ViewClasses;
using Solnolia.Controls.ViewClasses.JVListControl;
using Solnolia.Controls.ViewClasses.ShortCutSelection;
using Xunit;

namespace Solnolia.Tests.Controls
{
  /// <summary>
  /// Joins the GuiThread collection, whose fixture ends the GUI thread after all its tests; xUnit
  /// runs the tests of one collection one after another.
  /// </summary>
  [Collection("GuiThread")]
  public class ControlsTests
  {
    /// <summary>
    /// A page that logs each load and save with its name and owns an empty UserControl for the tree
    /// to host.
    /// </summary>
    private class Page : PropertyPageBase
    {
      private readonly List<string> _log;
      private readonly string _name;

      public Page(string name, List<string> log) : base(new PropertiesDotNetParameter())
      {
        _name = name;
        _log = log;
        PropertyPageControl = new UserControl();
      }

      public override void LoadData() { _log.Add("load " + _name); }
      public override void SaveData() { _log.Add("save " + _name); }
      public override void ValidateData() { }
      public override string PropertyPageName { get { return _name; } }
    }

    private class OpenedMenu : ContextMenu
    {
      /// <summary>
      /// OnPopup is protected, so this opens the menu as if shown, raising Popup without a real
      /// window.
      /// </summary>
      public void Open() { OnPopup(EventArgs.Empty); }
    }

    [Fact]
    public void Property_pages_load_once_show_their_control_when_selected_and_save_parent_first()
    {
      var log = new List<string>();
      var general = new Page("General", log);
      var compiler = new Page("Compiler", log);
      // Output is a sub page of General, so it sits between General and Compiler in both the load
      // and the save order.
      general.AddSubPage(new Page("Output", log));
      Gui.Run(() =>
      {
        var tree = new PropertyPageTree();
        using (var dialog = new Form { Controls = { tree } })
        {
          dialog.Show();
          // General and Output are never selected, yet both are expected in the load log, so
          // loading does not wait for selection.
          tree.AddFirstLevelPropertyPages(new List<PropertyPageBase> { general, compiler });
          tree.SelectPropertyPage(compiler);
          // The page's control is placed in an inner container whose parent is the tree.
          Assert.Same(tree, compiler.PropertyPageControl.Parent.Parent);
          tree.SavePropertyPages();
        }
      });
      // Each page is loaded and saved exactly once, both times in tree order with parents first.
      Assert.Equal(new[] { "load General", "load Output", "load Compiler", "save General", "save Output", "save Compiler" }, log);
    }

    [Fact]
    public void A_menu_updated_from_its_strip_again_and_again_calls_its_popup_handler_once_a_popup()
    {
      int popups = 0;
      Gui.Run(() =>
      {
        var strip = new ContextMenuStrip();
        strip.Items.Add("Open");
        var menu = new OpenedMenu();
        EventHandler popup = (sender, e) => popups++;
        // Updating twice with the same handler must not attach it twice: one popup below gives one
        // call.
        ContextMenuHelper.UpdateContextMenuFromStrip(menu, strip, null, popup);
        ContextMenuHelper.UpdateContextMenuFromStrip(menu, strip, null, popup);
        menu.Open();
      });
      Assert.Equal(1, popups);
    }

    [Fact]
    public void A_removed_row_after_a_group_row_without_description_takes_only_its_own_controls()
    {
      var texts = Gui.Run(() =>
      {
        var table = new JVConfigurationTLP(new System.Drawing.Size(300, 200), new[] { new ColumnStyle(SizeType.Percent, 65), new ColumnStyle(SizeType.Percent, 35) });
        // The group row has a caption and a null description; it counts as row 0, so RemoveRow(1)
        // takes the row 'First'.
        table.StartGroupRow("Common", null);
        table.AddRow(SupportedRowControls.LabelRow, new Label { Text = "1" }, "First", null);
        table.AddRow(SupportedRowControls.LabelRow, new Label { Text = "2" }, "Second", null);
        table.RemoveRow(1);
        return table.Controls.Cast<Control>().Select(control => control.Text).ToArray();
      });
      // Only the label '1' and the caption of 'First' leave; rows under a group show their caption
      // indented by two spaces.
      Assert.Equal(new[] { "Common", "  Second", "2" }, texts);
    }

    [Fact]
    public void Return_in_the_editor_of_the_last_row_adds_no_row_unless_auto_insertion_is_allowed()
    {
      // Runs the same scenario on a fresh form, once with and once without
      // AllowAutoInsertNewItems.
      Func<bool, string[]> edit = allow => Gui.Run(() =>
      {
        var editor = new TextBox();
        var list = new JVListControl { Dock = DockStyle.Fill, AllowAutoInsertNewItems = allow };
        // The column's Tag holds the editor control that SetColumnControls puts in place for that
        // column.
        list.Columns.Add(new ColumnHeader { Text = "Name", Width = 100, Tag = editor });
        list.Items.Add(new ListViewItem(new[] { "" }));
        using (var form = new Form { Controls = { list } })
        {
          form.Show();
          list.SetColumnControls();
          form.ActiveControl = list;
          // Return on the list opens the editor of the single row; Return in the editor then
          // commits 'Speed'.
          Gui.Type(list, Keys.Return);
          editor.Text = "Speed";
          Gui.Type(editor, Keys.Return);
          return list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }
      });
      Assert.Equal(new[] { "Speed" }, edit(false));
      // Only with auto insertion allowed does committing the last row append an empty row.
      Assert.Equal(new[] { "Speed", "" }, edit(true));
    }

    [Fact]
    public void Shortcut_text_is_parsed_and_formatted_and_the_picker_returns_the_chosen_keys()
    {
      // Parsing ignores case and spaces around '+', and D5 is shown as the digit 5.
      var shortcut = new JVShortcut("ctrl + Shift+D5");
      Assert.Equal(Keys.Control | Keys.Shift | Keys.D5, shortcut.GetKeys());
      Assert.Equal("Ctrl+Shift+5", shortcut.ToString());
      Assert.Equal("Alt+F7", new JVShortcut(Keys.Alt | Keys.F7).ToString());
      // A text with a modifier but no key yields this message instead of a shortcut.
      Assert.Equal("No valid Key selected", new JVShortcut("Ctrl+").ToString());

      var chosen = Gui.Run(() =>
      {
        using (var picker = new JVShortcutSelection())
        {
          // The Alt of the default Alt+F7 is kept, so choosing F2 and ticking Ctrl gives
          // Ctrl+Alt+F2.
          picker.SetDefaultShortcut(new JVShortcut("Alt+F7"));
          picker.Show();
          ((ComboBox) picker.Controls.Find("cbKeySelection", true)[0]).SelectedItem = "F2";
          ((CheckBox) picker.Controls.Find("checkboxCtrl", true)[0]).Checked = true;
          ((Button) picker.Controls.Find("bOK", true)[0]).PerformClick();
          return picker.GetCreatedShortcut();
        }
      });
      Assert.Equal("Ctrl+Alt+F2", chosen.ToString());
    }

    [Fact]
    public void A_digit_default_shortcut_is_preselected_in_the_picker()
    {
      var chosen = Gui.Run(() =>
      {
        using (var picker = new JVShortcutSelection())
        {
          // Reset restores the default, which is expected to preselect the digit 5 in the key list
          // so that OK returns Ctrl+5 unchanged.
          picker.SetDefaultShortcut(new JVShortcut("Ctrl+5"));
          picker.Show();
          ((Button) picker.Controls.Find("bReset", true)[0]).PerformClick();
          ((Button) picker.Controls.Find("bOK", true)[0]).PerformClick();
          return picker.GetCreatedShortcut();
        }
      });
      Assert.Equal("Ctrl+5", chosen.ToString());
    }
  }
}
