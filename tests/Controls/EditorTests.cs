/*
 * Tests of UI type editors run through EditorHost, which plays the property grid. It shows the
 * editor's drop-down control or dialog without blocking and hands it to a callback that acts as
 * the user, after which EditValue returns the edited value. The cases cover the controller
 * connection test against a live and a closed TCP port, the colour palette and colour mapping
 * editors, and the DynIO overview. They also cover the line art bit editor, macro extern variables
 * and the polygon point list with its context menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Controls.Dialogs;
using Solnolia.Controls.Dialogs.DlgConfigMacroExternVars;
using Solnolia.Controls.Dialogs.DlgEditPoints;
using Solnolia.Controls.Dialogs.EditLineArt;
using Solnolia.Controls.JetUITypeEditor;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.Controls.UserControls;
using Xunit;

namespace Solnolia.Tests.Controls
{
  [Collection("GuiThread")]
  public class EditorTests
  {
    private static string TestConnection(string port)
    {
      JVCommServiceTemplate service;
      JVCommServiceTemplates.GetCommunicationServiceTemplate("Jet32STX", out service);
      var controller = new JVControllerData();
      controller.InitNew(service, "PLC 1");
      controller.IP_Address = "127.0.0.1";
      controller.PortSend = port;
      var property = TypeDescriptor.GetProperties(controller)["TestConnection"];
      string shown = null;
      var host = new EditorHost(controller, property, dialog =>
      {
        var label = dialog.Controls["labelInfo"];
        // PumpUntil waits at most its 10 second default, keeping the dialog's messages flowing
        // while the test runs.
        Gui.PumpUntil(() => label.Text != "Testing connection...");
        shown = label.Text;
      });
      // EditValue runs on the GUI thread; the callback above runs inside it, from the host's
      // ShowDialog.
      Gui.Run(() => ((UITypeEditor) property.GetEditor(typeof(UITypeEditor))).EditValue(host, host, "Test connection ..."));
      return shown;
    }

    [Fact]
    public void The_connection_test_reports_the_controller_that_answers_and_the_error_when_none_does()
    {
      // Port 0 lets the system pick a free port; a started listener completes TCP connects even
      // though nothing accepts them.
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      string port = ((IPEndPoint) listener.LocalEndpoint).Port.ToString();
      try
      {
        Assert.StartsWith("Successfully connected to ", TestConnection(port));
      }
      finally
      {
        // Stopping the listener before the second run leaves the same port closed, so the test
        // must fail there.
        listener.Stop();
      }
      string failed = TestConnection(port);
      Assert.StartsWith("No connection possible!", failed);
      // The message must be longer than its heading plus one character, so an error detail has to
      // follow the heading.
      Assert.True(failed.Length > "No connection possible!".Length + 1, failed);
    }

    [Fact]
    public void Colour_picker_returns_the_palette_colour_clicked()
    {
      var attribute = new JetColorListAttribute("Colors", JetColorListAttribute.eColorType.eISOColors16);
      var host = EditorHost.ForValue(attribute, null);
      var picked = Gui.Run(() =>
      {
        // EditValue does not return while the colour dialog is open, so a timer on the same thread
        // polls every 50 ms for the dialog. Once it exists, the timer clicks the fifth palette
        // button (index 4).
        var timer = new Timer { Interval = 50 };
        timer.Tick += (sender, e) =>
        {
          var dialog = Application.OpenForms.OfType<JetColorDialog>().FirstOrDefault();
          var button = dialog == null ? null : Gui.Find<FlowLayoutPanel>(dialog).Controls.OfType<Button>().ElementAtOrDefault(4);
          if (button != null)
          {
            timer.Stop();
            button.PerformClick();
          }
        };
        timer.Start();
        return (JetColor) new JetCustomColorUITypeEditor().EditValue(host, host, new JetColor(Color.Black));
      });
      // The picked colour must equal entry 4 of the same 16-colour ISO palette.
      Assert.Equal(ISOColorTable.GetISOColorTable(ISOColorTable.ColorType.ISOColors16)[4].GetColor().ToArgb(), picked.GetColor().ToArgb());
      // Objects with differing colours are painted with no value.
      using (var bitmap = new Bitmap(16, 16))
      using (var graphics = Graphics.FromImage(bitmap))
        new JetCustomColorUITypeEditor().PaintValue(new PaintValueEventArgs(null, null, graphics, new Rectangle(0, 0, 16, 16)));
    }

    [Fact]
    public void Colour_mapping_shows_the_mapping_and_returns_it_with_the_colour_set()
    {
      // One '#000000' entry per ISO colour, joined by '|'.
      var mapping = string.Join("|", Enumerable.Range(0, ISOColorTable.MaxColors).Select(i => "#000000"));
      var host = EditorHost.ForValue(new JetColorMappingAttribute(JetColorMappingAttribute.ColorMappingType.colorMappingType256To16), control =>
      {
        var tree = Gui.Find<TreeViewAdv>(control);
        Assert.Equal(ISOColorTable.MaxColors, tree.Root.Children.Count);
        // Sets entry 20 to red through the tree's dotted-button column, as the user would.
        tree.NodeControls.OfType<NodeTextWithDottedButton>().Single().SetValue(tree.Root.Children[20], new JetColor(Color.Red));
      });
      var result = (string) Gui.Run(() => new JetColorMappingUITypeEditor().EditValue(host, host, mapping));
      var colors = result.Split('|');
      Assert.Equal(ISOColorTable.MaxColors, colors.Length);
      // Only entry 20 changes; its neighbour 19 stays black and the count stays MaxColors.
      Assert.Equal(new JetColor(Color.Red).ToHtmlColorString(), colors[20]);
      Assert.Equal(new JetColor(Color.Black).ToHtmlColorString(), colors[19]);
    }

    [Fact]
    public void DynIO_overview_lists_each_item_with_its_rows()
    {
      // One DynIO item, Level, with three properties: Tag, TargetProperty and Factor.
      const string xml = "<Object><DynIOItems><DynIOItem Name='Level' IncludeMask='4'>" +
        "<Property Name='Tag'><Value>TankLevel</Value></Property><Property Name='TargetProperty'><Value>Value</Value></Property>" +
        "<Property Name='Factor'><Value>2</Value></Property></DynIOItem></DynIOItems></Object>";
      var rows = new List<string>();
      var host = EditorHost.ForValue(new JetDynIOOverviewAttribute(xml), control =>
      {
        var item = Gui.Find<TreeViewAdv>(control).Root.Children.Single();
        // Each child node of the item carries a JVDynIOItemProperty in its Tag.
        rows.AddRange(item.Children.Select(node => node.Tag).Cast<Solnolia.Controls.Dialogs.DlgSelectDynVariable.JVDynIOItemProperty>()
          .Select(property => property.Name + "=" + property.Value));
      });
      // The overview only shows the items: the edited value comes back unchanged.
      Assert.Equal("1 dynamic IO", Gui.Run(() => new JetDynIOOverviewUITypeEditor().EditValue(host, host, "1 dynamic IO")));
      // The Tag property is shown under the name 'Tag Name'.
      Assert.Equal(new[] { "Tag Name=TankLevel", "TargetProperty=Value", "Factor=2" }, rows);
    }

    [Fact]
    public void Line_art_turns_the_bit_string_into_check_boxes_and_back()
    {
      // 16 characters, one per bit; the check boxes are numbered from 0, so Bit1 is the second
      // character '1' and Bit2 the third '0'.
      const string dashed = "1100110011001100";
      var host = EditorHost.ForValue(null, control =>
      {
        Assert.True(((CheckBox) control.Controls.Find("checkBox_Bit1", true)[0]).Checked);
        Assert.False(((CheckBox) control.Controls.Find("checkBox_Bit2", true)[0]).Checked);
        ((CheckBox) control.Controls.Find("checkBox_Bit15", true)[0]).Checked = true;
      });
      // Ticking Bit15 turns the last character from 0 to 1: 1100110011001100 becomes
      // 1100110011001101.
      Assert.Equal("1100110011001101", Gui.Run(() => new JetLineArtEditorUITypeEditor().EditValue(host, host, dashed)));
    }

    [Fact]
    public void Macro_extern_variables_are_shown_by_name_and_written_back()
    {
      var control = new ConfigMacroExternVarsControl();
      // The CDATA value a<b must come back as plain text.
      control.SetExtVars("<Macro-ExtVars><vars><var name='speed'>10</var><var name='limit'><![CDATA[a<b]]></var></vars></Macro-ExtVars>");
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml(control.GetExtVars());
      var vars = doc.DocumentElement.SelectNodes("vars/var").Cast<System.Xml.XmlElement>().Select(v => v.GetAttribute("name") + "=" + v.InnerText);
      // Variables come back sorted by name, limit before speed.
      Assert.Equal(new[] { "limit=a<b", "speed=10" }, vars);
    }

    [Fact]
    public void Macro_extern_variables_of_text_that_is_no_xml_are_written_back_as_an_empty_list()
    {
      var control = new ConfigMacroExternVarsControl();
      // Text that is no XML gives no variables, yet GetExtVars still returns a loadable document.
      control.SetExtVars("speed=10");
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml(control.GetExtVars());
      Assert.Equal(0, doc.DocumentElement.SelectNodes("vars/var").Count);
    }

    [Fact]
    public void Polygon_points_are_moved_added_removed_copied_and_pasted()
    {
      // Four corner points of a square plus the object's name and id, which must survive the edit.
      const string value = "<InParam><PolyPointObject ObjectName='Poly' ObjectID='7' /><Points>" +
        "<Point x='0' y='0' /><Point x='10' y='0' /><Point x='10' y='10' /><Point x='0' y='10' /></Points></InParam>";
      var host = EditorHost.ForValue(null, control =>
      {
        var editor = (EditPointListUserControl) control;
        var list = Gui.Find<PointListUserControl>(editor);
        var tree = Gui.Find<TreeViewAdv>(list);
        // With no point selected, remove and both moves change nothing.
        list.RemovePoints();
        list.MovePointUp();
        list.MovePointDown();
        Assert.Equal(4, editor.Points.Count);
        tree.SelectedNode = tree.Root.Children[1];
        // Moving the second point (10,0) up makes it first: 10,0 / 0,0 / 10,10 / 0,10.
        list.MovePointUp();
        Assert.Equal(new Point(10, 0), editor.Points[0]);

        tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Copy").PerformClick();
        // Copy puts x and y on the clipboard separated by a tab.
        Assert.Equal("10\t0", Clipboard.GetText());
        tree.SelectedNode = tree.Root.Children[3];
        // Pasting with the fourth point selected puts a copy of 10,0 at index 3 and shifts 0,10 to
        // index 4.
        tree.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "Paste").PerformClick();
        Assert.Equal(new Point(10, 0), editor.Points[3]);
        Assert.Equal(5, editor.Points.Count);

        tree.SelectedNode = tree.Root.Children[4];
        // Removing the fifth point and adding a new one leaves five points; the expected XML below
        // shows the new point as 0,0 ahead of the pasted 10,0.
        list.RemovePoints();
        list.AddNewPoint();
        Assert.Equal(5, editor.Points.Count);
      });
      var doc = new System.Xml.XmlDocument();
      doc.LoadXml((string) Gui.Run(() => new JetPointListUITypeEditor().EditValue(host, host, value)));
      // The PolyPointObject element with its name is written back unchanged.
      Assert.Equal("Poly", doc.SelectSingleNode("InParam/PolyPointObject/@ObjectName").Value);
      var points = doc.SelectNodes("InParam/Points/Point").Cast<System.Xml.XmlElement>().Select(p => p.GetAttribute("x") + "," + p.GetAttribute("y")).ToList();
      Assert.Equal(new[] { "10,0", "0,0", "10,10", "0,0", "10,0" }, points);
    }
  }
}
