using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using Solnolia.JVDotNetApplications.LibMgrClient;
using Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses;
using Solnolia.JVWorkspace;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Dialogs;
using Solnolia.Tests.LibraryManager;
using Xunit;

namespace Solnolia.Tests.WorkspaceView
{
  /// <summary>
  /// The workspace view and the library pane (demo version) as the IDE shows them, on 006's test library folder:
  /// the IDE hands the drag-drop info of a copied object and turns it into the component data.
  /// </summary>
  [Collection("GuiThread")]
  public class LibraryCopyTests : IClassFixture<LibraryFolder>
  {
    private readonly LibraryFolder m_Folder;

    public LibraryCopyTests(LibraryFolder folder)
    {
      m_Folder = folder;
    }

    /// <summary>The default library with the folder Drives holding Servo, and no client state of an earlier run.</summary>
    private void WriteLibrary()
    {
      m_Folder.WriteOutside("JetStdLibrary", LibraryXml.Version2("JetStdLibrary", "Drives", "Servo"));
      LibraryFolder.WaitUntil(() => LibraryFolder.Library("JetStdLibrary").HasChildren);
      Solnolia.JVDotNetApplications.Properties.Settings.Default.Reset();
    }

    private static TreeNode Drives(LibraryClientView view)
    {
      return view.TreeView.tree.Nodes.Cast<TreeNode>().SelectMany(library => { library.Expand(); return library.Nodes.Cast<TreeNode>(); })
        .FirstOrDefault(node => node.FullPath == "JetStdLibrary\\Drives");
    }

    /// <summary>
    /// Opens the library pane in the workspace view's frame, as the IDE stand-in docks every pane in its one frame, with
    /// the tree dropped down from the scope box, once the tree shows the folder Drives.
    /// </summary>
    private static LibraryClientView OpenPane(ViewFixture f, LibMgrClientLoader loader)
    {
      new HostSink().Connect(loader);
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      var view = Gui.Run(() =>
      {
        Control pane = Control.FromHandle(window);
        f.View.TopLevelControl.Controls.Add(pane);
        var found = Gui.Find<LibraryClientView>(pane);
        found.ComboboxTree.ToggleTreeView(null, EventArgs.Empty);
        return found;
      });
      Host.WaitUntil(() => Gui.Run(() => Drives(view)) != null);
      return view;
    }

    [Fact]
    public void An_object_copied_in_the_workspace_tree_is_pasted_into_a_library_directory_and_saved_there()
    {
      WriteLibrary();
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        WorkspaceViewJobTests.LoadObjectPool(f, mask);
        f.Command(f.View, WorkspaceViewJobTests.Child(f.View, mask, "Logo"), "Copy");

        var loader = new LibMgrClientLoader();
        LibraryClientView view = OpenPane(f, loader);
        Task pasted = Task.Run(() => Gui.Run(() =>
        {
          view.TreeView.tree.SelectedNode = Drives(view);
          view.TreeView.PasteClick(null, EventArgs.Empty);
        }));
        LibraryFolder.Answer("JvLibControlConfiguration", dialog =>
        {
          LibraryFolder.EnterName(dialog, "Logo");
          LibraryFolder.Click(dialog, "&OK");
        });
        Assert.True(pasted.Wait(TimeSpan.FromSeconds(20)), "the paste did not return");

        // the control holds what the IDE gave for the copy; the IDE here hands no picture of it
        LibraryFolder.WaitUntil(() => m_Folder.Text("JetStdLibrary").Contains("Name=\"Logo\""));
        XElement logo = XDocument.Parse(m_Folder.Text("JetStdLibrary").Trim('\uFEFF')).Descendants("JVLibControl").Single(control => (string)control.Attribute("Name") == "Logo");
        Assert.Equal("Drives", (string)logo.Ancestors("JVLibDirectory").First().Attribute("Name"));
        Assert.Equal("<DragInfo />", (string)logo.Element("ControlData"));
        Assert.Equal("", (string)logo.Element("ImageData"));
        loader.Dispose();
      }
    }

    [Fact]
    public void A_shortcut_typed_into_the_workspace_tree_runs_its_own_menu_item_and_none_of_the_library_pane_beside_it()
    {
      WriteLibrary();
      string library = m_Folder.Text("JetStdLibrary");
      using (var f = new ViewFixture())
      {
        var loader = new LibMgrClientLoader();
        LibraryClientView view = OpenPane(f, loader);
        Gui.Run(() => view.TreeView.tree.SelectedNode = Drives(view));
        ListView list = view.ImageView.list;
        Host.WaitUntil(() => Gui.Run(() => list.Items.Cast<ListViewItem>().Any(item => item.Text == "Servo")));
        // Servo selected in the library's object view, whose menu is worked out as it opens
        Gui.Run(() =>
        {
          list.Items.Cast<ListViewItem>().Single(item => item.Text == "Servo").Selected = true;
          list.ContextMenuStrip.Show(list, System.Drawing.Point.Empty);
          list.ContextMenuStrip.Close();
        });

        // F7 and Delete typed into the workspace tree with the project selected
        var captions = Gui.Run(() =>
        {
          var tree = ViewFixture.Tree(f.View);
          tree.SelectedNode = tree.FindNodeByTag(f.Project);
          using (var answers = new Answers(form => form.DialogResult = DialogResult.Cancel))
          {
            Gui.Type(tree, Keys.F7);
            Gui.Type(tree, Keys.Delete);
            return answers.Captions;
          }
        });
        Assert.Contains("OnCompile", f.Ws.Sink.Calls);
        Assert.Equal(new[] { "Remove: Demo" }, captions);
        Assert.Equal(library, m_Folder.Text("JetStdLibrary"));
        loader.Dispose();
      }
    }
  }
}
