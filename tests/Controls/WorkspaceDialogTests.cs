/*
 * Drives three editing dialogs on the GUI thread and checks what each one hands back. The tag
 * picker test builds a workspace with a controller, a mask and a communication service file, then
 * adds two tags to that file and loads an object pool with two variables. It opens the picker
 * through EditorHost, whose callback inspects the tree and clicks OK. The colour-change test sets
 * one row's limit and checks the string written back. The last test shows the CSV export and
 * communication service dialogs directly and reads their properties afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Controls.Dialogs;
using Solnolia.Controls.Dialogs.DlgAddNewCommunicationService;
using Solnolia.Controls.Dialogs.DlgExportResourceToCSV;
using Solnolia.Controls.JetUITypeEditor;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JetComponentFactory;
using Solnolia.JVWorkspace;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.Controls
{
  [Collection("GuiThread")]
  public class WorkspaceDialogTests
  {
    private const string Jop = "<JetView-ObjectPool Version='1'><Objects>" +
      "<Object Class='CNumberVariable' ObjectName='Speed' JVS-ID='6'><PropertySheet Name='NumberVariable'><Property Name='Value'><Value>42</Value></Property></PropertySheet></Object>" +
      "<Object Class='CStringVariable' ObjectName='Greeting' JVS-ID='7' /></Objects></JetView-ObjectPool>";

    [Fact]
    public void The_picker_lists_the_tags_of_the_masks_service_and_the_pool_variables_and_returns_the_choice()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        var controller = WorkspaceJobTests.AddController(ws, project, "PLC1");
        JVFileItem mask = WorkspaceJobTests.AddMask(ws, project, "Start");
        string services = Path.Combine(project.ProjectPath, "Services.jcs");
        // Writes Services.jcs for the one controller; the test then edits that XML by hand before
        // the picker reads it.
        ws.Model.AddNewCommunicationService(project.VisuFolderItem, services, new[] { controller.ControllerData }.ToList());
        var doc = new XmlDocument();
        doc.Load(services);
        // SelectSingleNode returns the first Group only, so both tags land there, appended as
        // Pressure then Level; the expected rows list them as Level, Pressure.
        XmlNode group = doc.SelectSingleNode("//Service/Groups/Group");
        foreach (string tag in new[] { "Pressure", "Level" })
        {
          ((XmlElement) group.AppendChild(doc.CreateElement("Tag"))).SetAttribute("Name", tag);
        }
        doc.Save(services);
        // The component factory is created from the native instance before the pool file is
        // written and loaded through its ObjectPoolManager.
        unsafe
        {
          Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(NativeComponentFactory.Instance.Native);
        }
        // The pool file sits beside the project file, with the same name and a .jop extension.
        File.WriteAllText(Path.ChangeExtension(project.ItemPath, ".jop"), Jop);
        NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath, new Dictionary<Guid, string>());

        var shown = new List<string>();
        // The first argument ties the picker to the mask by its Guid.
        var attribute = new JetSelectTagOrVariableAttribute("MaskGuid:" + mask.Guid, true);
        var host = EditorHost.ForValue(attribute, dialog =>
        {
          var tree = Gui.Find<TreeView>(dialog);
          // Waits for the dialog to select the incoming value; "@Level" passed at 67 must show up
          // as the selected Level node.
          Gui.PumpUntil(() => tree.SelectedNode != null);
          Assert.Equal("Level", tree.SelectedNode.Text);
          // Each top-level folder becomes "Folder: leaf, leaf" through Leaves, so nested nodes are
          // flattened.
          shown.AddRange(tree.Nodes.Cast<TreeNode>().Select(folder => folder.Text + ": " + string.Join(", ", Leaves(folder))));
          // First child of the second folder, Number Variables, is Speed, which is why the editor
          // returns "@6 - Speed".
          tree.SelectedNode = tree.Nodes[1].Nodes[0];
          ((Button) dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
        });
        Assert.Equal("@6 - Speed", Gui.Run(() => new JetSelectTagOrVariableUITypeEditor().EditValue(host, host, "@Level")));
        Assert.Equal(new[] { "Tags: Level, Pressure", "Number Variables: ObjectID: 6, Name: 'Speed'", "String Variables: ObjectID: 7, Name: 'Greeting'" }, shown);
      }
    }

    /// <summary>
    /// Depth-first: a node without children yields its own text, otherwise the leaves of all its
    /// children in order, so an empty folder lists its own name.
    /// </summary>
    private static IEnumerable<string> Leaves(TreeNode node)
    {
      return node.Nodes.Count == 0 ? new[] { node.Text } : node.Nodes.Cast<TreeNode>().SelectMany(Leaves);
    }

    [Fact]
    public void Colour_change_limits_are_shown_one_a_row_and_written_back_with_the_new_limit()
    {
      // Two entries of three fields each; the second uses a tag reference as its limit and leaves
      // its last field empty.
      const string limits = "(10;#FF0000;500)(@Level;#00FF00;)";
      var host = EditorHost.ForValue(null, dialog =>
      {
        var tree = Gui.Find<TreeViewAdv>(dialog);
        // Six rows for two entries, so the rows after the entries are blank; row 2 is the first
        // blank one, and giving it limit 90 appends a third entry with a white colour and an empty
        // last field.
        Assert.Equal(6, tree.Root.Children.Count);
        tree.NodeControls.OfType<NodeTextWithDottedButton>().First(control => control.DataPropertyName == "Limit").SetValue(tree.Root.Children[2], "90");
        ((Form) dialog).DialogResult = DialogResult.OK;
      });
      // Colours are formatted through JetColor so the expected text matches the editor's own
      // colour strings.
      string white = new JetColor(Color.White).ToHtmlColorString();
      Assert.Equal("(10;" + new JetColor(Color.Red).ToHtmlColorString() + ";500)(@Level;" + new JetColor(Color.Lime).ToHtmlColorString() + ";)(90;" + white + ";)",
        Gui.Run(() => new JetDynColorChangeUITypeEditor().EditValue(host, host, limits)));
    }

    [Fact]
    public void The_export_and_the_communication_service_dialogs_return_what_was_chosen()
    {
      var languages = new List<JVResourceLanguage> { new JVResourceLanguage("English", 1033), new JVResourceLanguage("Deutsch", 1031) };
      var export = Gui.Run(() =>
      {
        using (var dialog = new DlgExportResourceToCSV(languages))
        {
          dialog.Show();
          Gui.Find<CheckedListBox>(dialog).SetItemChecked(1, false);
          Gui.Find<TextBox>(dialog).Text = "/tmp/texts.csv";
          // Builds "Name LocaleID Selected" for each language, followed by the chosen file name,
          // while the dialog is still open.
          return dialog.LanguageSelection.Select(l => l.Name + " " + l.LocaleID + " " + l.Selected).Concat(new[] { dialog.CSVFileName }).ToList();
        }
      });
      Assert.Equal(new[] { "English 1033 True", "Deutsch 1031 False", "/tmp/texts.csv" }, export);

      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        var controller = WorkspaceJobTests.AddController(ws, project, "PLC1");
        JVFileItem mask = WorkspaceJobTests.AddMask(ws, project, "Start");
        // The second selection has no controller; only the first, whose item is checked, must end
        // up selected.
        var selection = new List<ControllerSelection> { new ControllerSelection { Controller = controller.ControllerData }, new ControllerSelection() };
        var chosen = Gui.Run(() =>
        {
          using (var dialog = new DlgAddNewCommunicationService(mask) { Selection = selection })
          {
            dialog.Show();
            Gui.Find<CheckedListBox>(dialog).SetItemChecked(0, true);
            // The dialog is closed before its results are read, so the values checked are the ones
            // it keeps after closing.
            dialog.Close();
            return Tuple.Create(dialog.ShouldAddExistingFile, dialog.CommServiceFullFileName);
          }
        });
        Assert.Equal(new[] { true, false }, selection.Select(s => s.Selected));
        Assert.Equal("PLC1", selection[0].Name);
        Assert.False(chosen.Item1);
        // Nothing existing is to be added, and the proposed service file is named after the mask,
        // in the project folder.
        Assert.Equal(Path.Combine(project.ProjectPath, "Start.jcs"), chosen.Item2);
      }
    }
  }
}
