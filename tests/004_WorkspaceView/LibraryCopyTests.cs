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

    [Fact]
    public void An_object_copied_in_the_workspace_tree_is_pasted_into_a_library_directory_and_saved_there()
    {
      m_Folder.WriteOutside("JetStdLibrary", LibraryXml.Version2("JetStdLibrary", "Drives", "Servo"));
      LibraryFolder.WaitUntil(() => LibraryFolder.Library("JetStdLibrary").HasChildren);
      Solnolia.JVDotNetApplications.Properties.Settings.Default.Reset(); // no client state of an earlier run
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        WorkspaceViewJobTests.LoadObjectPool(f, mask);
        f.Command(f.View, WorkspaceViewJobTests.Child(f.View, mask, "Logo"), "Copy");

        var loader = new LibMgrClientLoader();
        new HostSink().Connect(loader);
        IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
        var tree = Gui.Run(() =>
        {
          var view = Gui.Find<LibraryClientView>(Control.FromHandle(window));
          view.ComboboxTree.ToggleTreeView(null, EventArgs.Empty);
          return view.TreeView;
        });
        Func<TreeNode> drives = () => tree.tree.Nodes.Cast<TreeNode>().SelectMany(library => { library.Expand(); return library.Nodes.Cast<TreeNode>(); })
          .FirstOrDefault(node => node.FullPath == "JetStdLibrary\\Drives");
        Host.WaitUntil(() => Gui.Run(drives) != null);
        Task pasted = Task.Run(() => Gui.Run(() =>
        {
          tree.tree.SelectedNode = drives();
          tree.PasteClick(null, EventArgs.Empty);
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
  }
}
