using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Library = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Library;
using Solnolia.JVDotNetApplications.LibMgrClient;
using Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses;
using Solnolia.Tests.Controls;
using Solnolia.Tests.LibraryManager;
using Solnolia.Tests.ProjectMgr;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The library pane as the IDE docks it through LibMgrClientLoader, on 006's test library folder, in the
  /// demo version, which shows and fills only the default library. The library manager lives once per
  /// process, so these tests run in a program process of their own.
  /// </summary>
  [Collection("GuiThread")]
  public class LibraryPaneTests : IClassFixture<LibraryFolder>
  {
    private readonly LibraryFolder m_Folder;
    private readonly HostSink m_Sink = new HostSink { MaxNumberOfObjects = 5 }; // a control of the test libraries holds three objects

    public LibraryPaneTests(LibraryFolder folder)
    {
      m_Folder = folder;
    }

    private static TreeNode[] Nodes(TreeNodeCollection nodes)
    {
      return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Nodes(node.Nodes))).ToArray();
    }

    /// <summary>Runs a command of the pane on the GUI thread and answers the dialog it opens.</summary>
    private static void Act(Action command, string dialogClass, Action<Form> answer)
    {
      var running = Task.Run(() => Gui.Run(command));
      LibraryFolder.Answer(dialogClass, answer);
      Assert.True(running.Wait(TimeSpan.FromSeconds(20)), "the command did not return");
    }

    private static Action<Form> Name(string name)
    {
      return dialog =>
      {
        LibraryFolder.EnterName(dialog, name);
        LibraryFolder.Click(dialog, "&OK");
      };
    }

    /// <summary>Opens the pane as the IDE does: the returned window embedded in its frame.</summary>
    private static LibraryClientView Open(LibMgrClientLoader loader, HostSink sink)
    {
      sink.Connect(loader);
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      Assert.NotEqual(IntPtr.Zero, window);
      // the IDE embeds the returned window in its frame
      return Gui.Run(() =>
      {
        Control pane = Control.FromHandle(window);
        var frame = new Form { Size = new System.Drawing.Size(420, 640) };
        frame.Controls.Add(pane);
        pane.Dock = DockStyle.Fill;
        frame.Show();
        var found = Gui.Find<LibraryClientView>(pane);
        found.ComboboxTree.ToggleTreeView(null, EventArgs.Empty); // the tree drops down from the scope box
        return found;
      });
    }

    [ProgramFact]
    public void The_default_library_is_shown_searched_by_keyword_and_changed_through_the_pane_commands()
    {
      m_Folder.WriteOutside("JetStdLibrary", LibraryXml.Version2("JetStdLibrary", "Drives", "Servo"));
      foreach (string library in new[] { "Pumps", "JetStdLibrary" })
      {
        Library loaded = LibraryFolder.Library(library);
        LibraryFolder.WaitUntil(() => loaded.HasChildren);
      }
      // no client state of an earlier run; the settings file is written on the GUI thread, as the pane writes it
      Gui.Run(Solnolia.JVDotNetApplications.Properties.Settings.Default.Reset);
      var loader = new LibMgrClientLoader();
      LibraryClientView view = Open(loader, m_Sink);
      var tree = view.TreeView;
      Func<string, TreeNode> node = path => Nodes(tree.tree.Nodes).FirstOrDefault(candidate => candidate.FullPath == path);
      // finds a node as the user does, opening the folders above it; the tree is built anew when the libraries change
      Func<string, TreeNode> reveal = path =>
      {
        string[] names = path.Split('\\');
        for (int depth = 1; depth < names.Length; depth++)
        {
          TreeNode parent = node(string.Join("\\", names.Take(depth)));
          if (parent != null) parent.Expand();
        }
        return node(path);
      };
      Func<string, bool> shown = path => Gui.Run(() => reveal(path) != null);
      Action<string> select = path => tree.tree.SelectedNode = reveal(path);
      Host.WaitUntil(() => shown("JetStdLibrary\\Drives"));
      Assert.Equal(new[] { "JetStdLibrary" }, Gui.Run(() => tree.tree.Nodes.Cast<TreeNode>().Select(library => library.Text).ToArray()));

      // components found by keyword under the selected folder
      var searchBox = (ComboBox)view.SearchView.Controls.Find("ComboBoxSearchFor", true).Single();
      Func<string[]> found = () => Gui.Run(() => view.ImageView.list.Items.Cast<ListViewItem>().Select(item => item.Text).ToArray());
      Action<string, string> search = (path, keyword) => Gui.Run(() =>
      {
        select(path);
        searchBox.Text = keyword;
        view.SearchView.OK.PerformClick();
      });
      search("JetStdLibrary", "Servo keyword");
      Host.WaitUntil(() => found().SequenceEqual(new[] { "Servo" }));
      search("JetStdLibrary", "Ball valve keyword");
      Host.WaitUntil(() => found().Length == 0);

      Act(() => tree.NewLibraryClick(null, EventArgs.Empty), "DlgSelectNewText", Name("Sensors"));
      LibraryFolder.Library("Sensors");
      Act(() => { select("JetStdLibrary"); tree.NewDirectoryClick(null, EventArgs.Empty); }, "DlgSelectNewText", Name("Filters"));
      Host.WaitUntil(() => shown("JetStdLibrary\\Filters"));

      // the default library as the manager holds it after each command of the pane
      Func<Library, string[]> content = library => library.GetEnumerableDescendants().Select(component => component.ToString().Substring(library.Name.Length + 1)).OrderBy(path => path, StringComparer.Ordinal).ToArray();
      Func<string, bool> holds = paths => content(LibraryFolder.Library("JetStdLibrary")).SequenceEqual(paths.Split(','));

      // renamed as the tree's label edit does
      Gui.Run(() => tree.GetType().GetMethod("TreeAfterLabelEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Invoke(tree, new object[] { tree.tree, new NodeLabelEditEventArgs(node("JetStdLibrary\\Filters"), "Strainers") }));
      Host.WaitUntil(() => holds("Drives,Drives\\Servo,Strainers") && shown("JetStdLibrary\\Strainers"));

      // a copy within the demo version's object limit is pasted, one past it refused
      Gui.Run(() => { select("JetStdLibrary\\Drives"); tree.CopyClick(null, EventArgs.Empty); select("JetStdLibrary\\Strainers"); tree.PasteClick(null, EventArgs.Empty); });
      Host.WaitUntil(() => holds("Drives,Drives\\Servo,Strainers,Strainers\\Drives,Strainers\\Drives\\Servo"));
      Act(() => { select("JetStdLibrary\\Strainers"); tree.PasteClick(null, EventArgs.Empty); }, "MessageBoxForm", dialog => LibraryFolder.Click(dialog, "OK"));
      Assert.True(holds("Drives,Drives\\Servo,Strainers,Strainers\\Drives,Strainers\\Drives\\Servo"));

      Gui.Run(() => { select("JetStdLibrary\\Strainers\\Drives"); tree.CutClick(null, EventArgs.Empty); select("JetStdLibrary\\Drives"); tree.PasteClick(null, EventArgs.Empty); });
      // the tree follows the move
      Host.WaitUntil(() => holds("Drives,Drives\\Drives,Drives\\Drives\\Servo,Drives\\Servo,Strainers") && shown("JetStdLibrary\\Drives\\Drives") && !shown("JetStdLibrary\\Strainers\\Drives"));

      // Ctrl+X and Ctrl+V as the object view receives them act on the view's selection and folder, though the tree's menu
      // was last opened on its folder and the view's on its empty area; the view is filled again while the move runs
      Func<Control, Keys, bool> key = (control, keys) => (bool)typeof(Control).GetMethod("ProcessCmdKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
        .Invoke(control, new object[] { Message.Create(control.Handle, 0x100, (IntPtr)(int)(keys & Keys.KeyCode), IntPtr.Zero), keys });
      // both menus opened and closed, which works out their items' state
      Action openMenus = () =>
      {
        foreach (Control control in new Control[] { tree.tree, view.ImageView.list })
          Gui.Run(() => { control.ContextMenuStrip.Show(control, System.Drawing.Point.Empty); control.ContextMenuStrip.Close(); });
      };
      // a folder shown once the one before is shown (a view filled for an earlier folder would follow)
      Action<string, string> show = (path, items) => { Gui.Run(() => select(path)); Host.WaitUntil(() => string.Join(",", found().OrderBy(item => item, StringComparer.Ordinal)) == items); };
      Gui.Run(() => searchBox.Text = "");
      show("JetStdLibrary", "Drives,Strainers");
      show("JetStdLibrary\\Drives", "..,Drives,Servo");
      openMenus();
      Assert.True(Gui.Run(() => { view.ImageView.list.Items.Cast<ListViewItem>().Single(item => item.Text == "Drives").Selected = true; return key(view.ImageView.list, Keys.Control | Keys.X); }));
      show("JetStdLibrary\\Strainers", "..");
      Assert.True(Gui.Run(() => { bool pasted = key(view.ImageView.list, Keys.Control | Keys.V); view.SearchView.OK.PerformClick(); return pasted; }));
      Host.WaitUntil(() => holds("Drives,Drives\\Servo,Strainers,Strainers\\Drives,Strainers\\Drives\\Servo"));

      // Ctrl+C, Ctrl+V and Delete typed into the search box and into a name being renamed in the view and in the tree edit the
      // text only, while an object is selected in the view and both menus are worked out (Mono handed them to the menus)
      show("JetStdLibrary\\Strainers\\Drives", "..,Servo");
      ListViewItem servo = Gui.Run(() => view.ImageView.list.Items.Cast<ListViewItem>().Single(item => item.Text == "Servo"));
      Gui.Run(() => servo.Selected = true);
      openMenus();
      foreach (Func<Control> open in new Func<Control>[]
      {
        () => { searchBox.Text = "flu"; searchBox.SelectAll(); return searchBox; },
        () => { servo.BeginEdit(); return view.ImageView.ActiveControl; },
        () => { tree.ParentForm.Show(); tree.tree.SelectedNode.BeginEdit(); return tree.ActiveControl; } // the tree dropped down
      })
      {
        Assert.Equal("", Gui.Run(() =>
        {
          Control box = open();
          Assert.False(key(box, Keys.Control | Keys.C) || key(box, Keys.Control | Keys.V));
          Gui.Type(box, Keys.Delete); // the selected text goes
          string text = box.Text;
          tree.ParentForm.Show(); // a click into the tree's drop-down, which closed as the focus left the tree, ends a rename
          return text;
        }));
        Assert.True(holds("Drives,Drives\\Servo,Strainers,Strainers\\Drives,Strainers\\Drives\\Servo"));
      }

      Act(() => { select("JetStdLibrary\\Strainers"); tree.DeleteClick(null, EventArgs.Empty); }, "MessageBoxForm", dialog => LibraryFolder.Click(dialog, "Yes"));
      Host.WaitUntil(() => holds("Drives,Drives\\Servo"));

      // exported to a .jlib file and imported back as a library of its own
      string exported = System.IO.Path.Combine(m_Folder.Path, "export", "Standard.jlib");
      System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(exported));
      Act(() => { select("JetStdLibrary"); tree.ExportLibClick(null, EventArgs.Empty); }, "DialogForm", dialog => LibraryFolder.ChooseFile(dialog, exported));
      LibraryFolder.WaitUntil(() => System.IO.File.Exists(exported) && new System.IO.FileInfo(exported).Length == new System.IO.FileInfo(m_Folder.File("JetStdLibrary")).Length);
      Act(() => tree.ImportLibClick(null, EventArgs.Empty), "DialogForm", dialog => LibraryFolder.ChooseFile(dialog, exported));
      Library imported = LibraryFolder.Library("Standard"); // named as its file
      LibraryFolder.WaitUntil(() => imported.HasChildren);
      Assert.Equal(content(LibraryFolder.Library("JetStdLibrary")), content(imported));

      Assert.Equal(new[] { "JetStdLibrary" }, Gui.Run(() => tree.tree.Nodes.Cast<TreeNode>().Select(library => library.Text).ToArray()));

      // a deleted library leaves the tree; the demo version's default library is made anew in its place
      Library deleted = LibraryFolder.Library("JetStdLibrary");
      Act(() => { select("JetStdLibrary"); tree.DeleteClick(null, EventArgs.Empty); }, "MessageBoxForm", dialog => LibraryFolder.Click(dialog, "Yes"));
      Host.WaitUntil(() => Gui.Run(() => tree.tree.Nodes.Count == 1 && tree.tree.Nodes[0].Tag != deleted));
      // Enter as the dropped-down tree gets it where no accept button takes it first, with no node selected: the tree closes
      Assert.False(Gui.Run(() =>
      {
        tree.ParentForm.Show();
        tree.tree.SelectedNode = null;
        typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(tree.tree, new object[] { new KeyEventArgs(Keys.Enter) });
        return tree.ParentForm.Visible;
      }));
      loader.Dispose();
      Gui.Run(Solnolia.JVDotNetApplications.Properties.Settings.Default.Reset);
    }
  }

  /// <summary>Runs the library pane tests in a runner process of their own.</summary>
  public class LibraryPaneProcessTests
  {
    [Fact]
    public void Library_pane_tests_pass_in_a_process_of_their_own()
    {
      var start = new ProcessStartInfo("mono")
      {
        Arguments = string.Format("\"{0}\" \"{1}\" -noshadow -parallel none -class {2}",
          Environment.GetCommandLineArgs()[0], typeof(LibraryPaneTests).Assembly.Location, typeof(LibraryPaneTests).FullName),
        UseShellExecute = false,
        RedirectStandardOutput = true
      };
      start.EnvironmentVariables[ProgramFactAttribute.Variable] = "1";
      var output = new StringBuilder();
      var summary = new ManualResetEvent(false);
      bool ended;
      using (Process process = Process.Start(start))
      {
        process.OutputDataReceived += (sender, e) =>
        {
          lock (output) output.AppendLine(e.Data);
          if (e.Data == null || e.Data.Contains("Total:")) summary.Set();
        };
        process.BeginOutputReadLine();
        // the summary ends the run, which a frozen GUI thread never reaches; a process that then
        // lingers on its GUI thread is ended here
        ended = summary.WaitOne(TimeSpan.FromMinutes(3));
        if (!process.WaitForExit(20000))
        {
          process.Kill();
        }
      }
      string result;
      lock (output) result = output.ToString();
      Assert.True(ended, "the run did not end, as when its GUI thread freezes: " + result);
      Assert.True(result.Contains("Errors: 0, Failed: 0, Skipped: 0") && !result.Contains("Total: 0,"), result);
    }
  }
}
