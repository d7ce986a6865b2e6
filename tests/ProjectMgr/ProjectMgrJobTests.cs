/*
 * Tests the project manager's jobs in a program process of its own. The ProgramFact attribute
 * skips each test unless the runner process started by ProgramProcessTests sets its variable.
 * SingletonsTests builds and disposes its own ProgramHost, so the singletons' start and end can be
 * asserted within one test. ProjectMgrJobTests share one host through the class fixture, created
 * on first use and disposed after the class. Each test opens a temp workspace with OpenWorkspace
 * and closes it on leaving its using block; controls are touched only inside Gui.Run, and state
 * the manager builds in the background is polled with ProgramHost.WaitUntil.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JVDotNetApplications.JetTagDB.ViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.Tests.PropertyGrid;
using Solnolia.JVDotNetApplications.AlarmService;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.Tests.Controls;
using System.Xml;
using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.JetTagDB;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.DllFunctionHeader;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVWorkspace;
using Xunit;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// The singletons in a program process of its own: they start and end with it.
  /// </summary>
  public class SingletonsTests
  {
    /// <summary>
    /// Runs alone in its runner process, as only this class is passed to it, so the host built here
    /// is the first and only one of the process.
    /// </summary>
    [ProgramFact]
    public void Singletons_start_follow_the_workspace_model_and_end_with_the_program()
    {
      var host = new ProgramHost();
      // WaitOne(0) returns at once, so this asserts the event was already set by the time the
      // host's constructor returned.
      Assert.True(Solnolia.JetUtilityServer.LibraryManager.LibraryManager.Instance.Initialized.WaitOne(0));
      Assert.Equal("127.0.0.1", JvSingletonHandler.GetDefaultValueMgr().TryGetCommServiceTemplateValue(@"Jet32STX\Jet32STX.xml", "IP Address"));
      // The handler is kept in a local so it can still be asked after Dispose, when the singleton
      // handler no longer gives it out.
      JvsProjectHandler handler = JvSingletonHandler.GetProjectHandler();
      // Waits up to 5 s for the handler to finish initializing.
      Assert.True(handler.IsInitialized(5000));
      // Reports the flag the host sink passed to CreateDotNetSingletons; it is asserted again
      // after disposal.
      Assert.True(JvSingletonHandler.IsDemoVersion());

      // Both paths are taken before the workspace is closed and reopened, so the reloaded project
      // can be compared with the one first added.
      string workspaceFile;
      string projectFile;
      using (var ws = new OpenWorkspace(host))
      {
        workspaceFile = ws.WorkspaceFile;
        projectFile = ws.ProjectItem.ItemPath;
        Assert.Same(ws.Project, ws.Workspace.ActiveProject);

        // Adding a header makes the project manager add a DllFunctionHeader child; the model's
        // changes are followed in the background, hence the wait.
        string header = TestFiles.Write(ws.ProjectFile("Api.h"), TestFiles.Header);
        host.Model.AddFile(ws.ProjectItem, null, header);
        Assert.True(ProgramHost.WaitUntil(() => ws.Project.FindChild(header) is DllFunctionHeader));

        // Deleting the alarm file and marking it modified means saving the workspace must write it
        // anew; the wait ends once the file exists and Modified is cleared.
        File.Delete(ws.ProjectFile("Demo.jas"));
        ws.Project.AlarmServiceFile.Modified = true;
        Assert.True(host.Model.WorkspaceItem.Save(true, true));
        Assert.True(ProgramHost.WaitUntil(() => File.Exists(ws.ProjectFile("Demo.jas")) && !ws.Project.AlarmServiceFile.Modified));

        Assert.True(ws.ProjectItem.RemoveFileItem(ws.ProjectItem.Items.OfType<JVFileItem>().First(item => item.ItemPath == header), false));
        Assert.True(ProgramHost.WaitUntil(() => ws.Project.FindChild(header) == null));

        // ws.Project looks the project up by path on each read, so after the reload it returns the
        // new Project object, whose FilePath must match the saved one.
        host.Model.CloseWorkspace();
        Assert.True(ProgramHost.WaitUntil(() => ws.Workspace == null));
        Assert.True(host.Model.LoadWorkspace(workspaceFile, false));
        Assert.True(ProgramHost.WaitUntil(() => ws.Workspace != null && ws.Project != null && ws.Workspace.ActiveProject == ws.Project));
        Assert.Equal(projectFile, ws.Project.FilePath);
      }

      // The using block has already closed the workspace; disposing the host ends the singletons,
      // and the handler kept earlier must then report itself uninitialized.
      host.Dispose();
      Assert.Null(JvSingletonHandler.Instance);
      Assert.Null(JvSingletonHandler.GetFileEventHandler());
      Assert.True(JvSingletonHandler.IsDemoVersion());
      Assert.False(handler.IsInitialized(0));
    }
  }

  /// <summary>
  /// The project manager's other jobs in one program process, whose singletons the fixture starts and ends.
  /// </summary>
  public class ProjectMgrJobTests : IClassFixture<ProgramHostFixture>
  {
    /// <summary>
    /// Shared by all tests of the class; its host is created on the first read of Host.
    /// </summary>
    private readonly ProgramHostFixture _program;

    public ProjectMgrJobTests(ProgramHostFixture program)
    {
      _program = program;
    }

    [ProgramFact]
    public void Project_files_of_each_type_are_loaded_and_a_tag_file_changed_on_disk_is_reloaded()
    {
      using (var ws = new OpenWorkspace(_program.Host))
      {
        Project project = ws.Project;
        // Opening the project gives it a hardware list and writes its .jhw file.
        Assert.NotNull(project.HardwareList);
        Assert.True(File.Exists(ws.ProjectFile("Demo.jhw")));

        ws.AddTagFile("Speed");
        string users = ws.ProjectFile("Demo.jsr");
        new JetUserManagement(users).CreateJSRFile();
        _program.Host.Model.AddFile(ws.ProjectItem, null, users);
        string header = TestFiles.Write(ws.ProjectFile("Api.h"), TestFiles.Header);
        _program.Host.Model.AddFile(ws.ProjectItem, null, header);
        // An empty .dll is enough: the assertion below expects it as a DllFile child.
        string dll = TestFiles.Write(ws.ProjectFile("Api.dll"), "");
        _program.Host.Model.AddFile(ws.ProjectItem, null, dll);
        // Six initialized children covers the four files added here besides those the project held
        // before.
        Assert.True(ProgramHost.WaitUntil(() => project.Children.Length == 6 && project.Children.All(child => child.IsInitialized(0))));

        TagDBFile tags = project.TagDbFileList.Single();
        Assert.Equal("Machine", tags.ProjectNamespace);
        // The addresses come from the tag file TestFiles.Jde writes; a namespace path alone names
        // no item and returns null.
        Assert.Equal(1000100, project.FindTagDbItemFromPath("Machine.Speed").AbsoluteRegisterAddress);
        Assert.Equal(1000201, project.FindTagDbItemFromPath("Machine.Axis.Target").AbsoluteRegisterAddress);
        Assert.Null(project.FindTagDbItemFromPath("Machine"));
        Assert.NotNull(project.UserManagement.JetUserManagement.JetLevelList);
        // Parameter types are compared after Trim, so spacing kept from the header does not
        // matter.
        Assert.Equal(new[] { "int", "float" }, ((DllFunctionHeader)project.FindChild(header)).GetDllFunction("Add").ParameterTypeArray.Select(type => type.Trim()));
        Assert.IsType<DllFile>(project.FindChild(dll));

        // Rewriting the tag file on disk with another first tag makes the project reload it: the
        // new tag appears and the old one is gone.
        TestFiles.Write(tags.FilePath, TestFiles.Jde("Velocity"));
        Assert.True(ProgramHost.WaitUntil(() => project.FindTagDbItemFromPath("Machine.Velocity") != null));
        Assert.Null(project.FindTagDbItemFromPath("Machine.Speed"));

        // a hardware file changed into one that can't be read is reported invalid on its reload, not loaded
        string state = null;
        // Each handler records its event; the wait ends on either, and the assertion then requires
        // the invalid one, as the unfinished XML can't be read.
        project.HardwareList.AfterItemLoaded += item => state = "loaded";
        project.HardwareList.AfterItemInvalid += item => state = "invalid";
        File.WriteAllText(project.HardwareList.FilePath, "<Hardware");
        project.HardwareList.Reload();
        Assert.True(ProgramHost.WaitUntil(() => state != null));
        Assert.Equal("invalid", state);
      }
    }

    [ProgramFact]
    public void Compiler_helper_rewrites_tag_definitions_into_register_addresses_of_the_project()
    {
      using (var ws = new OpenWorkspace(_program.Host))
      {
        ws.AddTagFile("Speed");
        var helper = new JvTagDbCompilerHelper();
        // Passing the project path selects the project, which GetActiveProject then reports; the
        // later calls without a path resolve tags in it.
        Assert.Equal("<JW:DTAG name='R1000100'>", helper.GetTagSource("<JW:DTAG name='%[Machine].Speed'>", ws.ProjectItem.ItemPath));
        Assert.Equal(ws.ProjectItem.ItemPath, helper.GetActiveProject());
        // The P prefix stays before the rewritten R name and other attributes are kept.
        Assert.Equal("<JW:DTAG name='PR1000201' dim='[2]'>", helper.GetTagSource("<JW:DTAG name='P%[Machine].Axis.Target' dim='[2]'>"));
        // A type attribute is added from the tag's type: REAL for Temperature, and BOOL with an F
        // name for Ready; an unknown tag gives null.
        Assert.Equal("<JW:DTAG name='R1000102' type='REAL'>", helper.GetTagSource("<JW:DTAG name='%[Machine].Temperature'>"));
        Assert.Equal("<JW:DTAG name='F100' type='BOOL'>", helper.GetTagSource("<JW:DTAG name='%[Machine].Ready'>"));
        Assert.Null(helper.GetTagSource("<JW:DTAG name='%[Machine].Missing'>"));
      }
    }

    private static TreeNodeAdv Node(EventView view, string name)
    {
      // Expanding first puts nodes under collapsed categories into AllNodes; First throws if no
      // node has the name.
      view.TreeListView.ExpandAll();
      return view.TreeListView.AllNodes.First(node => ((TreeBaseItem)node.Tag).Name == name);
    }

    /// <summary>Clicks a menu item of the alarm tree with the node of the given name selected.</summary>
    private static void Click(EventView view, ToolStripMenuItem menuItem, string selectedName = null)
    {
      // The menu handler runs on the GUI thread with the tree active and the named node selected;
      // a null name clears the selection, as for adding a top-level category.
      Gui.Run(() =>
      {
        view.TreeListView.SelectedNode = selectedName == null ? null : Node(view, selectedName);
        view.ActiveControl = view.TreeListView;
        menuItem.PerformClick();
      });
    }

    /// <summary>
    /// Must be called before the Click that shows the dialog: the click runs on the GUI thread,
    /// where the modal dialog then loops, and the timer queued here answers it from within that
    /// loop.
    /// </summary>
    private static void AnswerName(string name)
    {
      ProgramHost.Answer<DlgNewItem>(dialog =>
      {
        dialog.Controls.OfType<TextBox>().Single().Text = name;
        dialog.buttonOk.PerformClick();
      });
    }

    [ProgramFact]
    public void Alarm_creator_edits_the_alarm_tree_and_settings_and_saves_a_file_that_reads_back_the_same()
    {
      ProgramHost host = _program.Host;
      var loader = new AlarmCreatorLoader();
      loader.Initialize();
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      EventView view = Gui.Run(() => Gui.Find<EventView>(Control.FromHandle(window)));
      using (var ws = new OpenWorkspace(host))
      {
        ws.AddTagFile("Speed");
        AlarmServiceFile file = ws.Project.AlarmServiceFile;
        // The alarm file starts with three categories, shown in the tree before any edit.
        Assert.True(ProgramHost.WaitUntil(() => Gui.Run(() => view.TreeListView.Root.Children.Count) == 3));
        Assert.Equal(new[] { "Alarm", "Warning", "Information" }, file.Root.Children.Select(item => item.Name));
        Assert.False(loader.IsModified());

        AnswerName("Faults");
        Click(view, view.ToolStripMenuItemAddCategory);
        AnswerName("Overheat");
        Click(view, view.ToolStripMenuItemAddEvent, "Faults");
        // The trigger dialog's answer is queued before the click on Overheat that opens it; Tag:
        // Machine.Speed refers to the tag file added above.
        ProgramHost.Answer<DlgTrigger>(dialog =>
        {
          dialog.textBoxName.Text = "Hot";
          dialog.comboBoxSource.Text = "Tag: Machine.Speed";
          dialog.comboBoxComparer.SelectedItem = ">";
          dialog.comboBoxTrigger.Text = "100";
          dialog.buttonOk.PerformClick();
        });
        Click(view, view.ToolStripMenuItemAddTrigger, "Overheat");
        AnswerName("Overheating");
        // Return on the selected Overheat node opens the name dialog answered just above, renaming
        // it Overheating; OnKeyDown is protected, so it is called by reflection.
        Gui.Run(() =>
        {
          view.TreeListView.SelectedNode = Node(view, "Overheat");
          typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view.TreeListView, new object[] { new KeyEventArgs(Keys.Return) });
        });
        // The event is moved under Alarm and the now empty Faults category removed; the assertions
        // below check both on the file's item tree.
        Click(view, view.ToolStripMenuItemCut, "Overheating");
        Click(view, view.ToolStripMenuItemPaste, "Alarm");
        Click(view, view.ToolStripMenuItemRemove, "Faults");

        // The settings controls are found by name and set on the GUI thread; their values are
        // checked after the file is saved and reloaded.
        Gui.Run(() =>
        {
          ((CheckBox)view.Controls.Find("checkBoxLogEvents", true)[0]).Checked = true;
          ((TextBox)view.Controls.Find("textBoxEventFilePath", true)[0]).Text = "alarms.csv";
          ((ComboBox)view.Controls.Find("comboBoxEventList", true)[0]).SelectedIndex = 0;
          ((RadioButton)view.Controls.Find("radioButtonStateList", true)[0]).Checked = true;
          ((NumericUpDown)view.Controls.Find("numericUpDownWidth", true)[0]).Value = 400;
        });

        EventItem alarm = file.Root.FindDescendant("Overheating") as EventItem;
        Assert.Equal("Alarm", alarm.Category.Name);
        TriggerItem trigger = (TriggerItem)alarm.FindDescendant("Hot");
        Assert.Equal("Machine.Speed", trigger.Source.Value);
        Assert.Equal(TriggerComparerType.Greater, trigger.Comparer.Type);
        Assert.Null(file.Root.FindDescendant("Faults"));
        Assert.True(loader.IsModified());

        // Saving clears the modified state; the reload must give the same trigger and list
        // settings, and saving again must write the same text, so the file reads back unchanged.
        loader.SaveAlarmXmlFile();
        Assert.False(loader.IsModified());
        string saved = File.ReadAllText(file.FilePath);
        Assert.Contains("alarms.csv", saved);
        file.ForceReload();
        Assert.True(ProgramHost.WaitUntil(() => file.IsInitialized(0)));
        Assert.Equal("Machine.Speed", ((TriggerItem)file.Root.FindDescendant("Hot")).Source.Value);
        Assert.Equal(400, file.ModalEventList.Size.Width);
        Assert.Equal(EventListType.State, file.ModalEventList.ListType);
        file.Modified = true;
        file.Save();
        Assert.Equal(saved, File.ReadAllText(file.FilePath));
      }
      loader.Dispose();
    }

    private static object Invoke(Control control, string method, params object[] args)
    {
      // Finds the non-public instance method on the control's runtime type, such as ProcessCmdKey,
      // and calls it with the given arguments.
      return control.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, args);
    }

    private static string[] Column(TreeViewAdv tree, string property)
    {
      BindableControl control = tree.NodeControls.OfType<BindableControl>().First(c => c.DataPropertyName == property);
      tree.ExpandAll();
      // Reads the column for the children of the root's single child, the tag file node; Single
      // throws while the tree is empty, which Rows catches.
      return tree.Root.Children.Single().Children.Select(node => Convert.ToString(control.GetValue(node))).ToArray();
    }

    /// <summary>
    /// The rows' names, or none while the sorting thread reads the rows again (the tree is briefly empty or half read).
    /// </summary>
    private static string[] Rows(TreeViewAdv tree)
    {
      try
      {
        return Gui.Run(() => Column(tree, "DisplayName"));
      }
      catch (Exception)
      {
        return new string[0];
      }
    }

    private static void ClickHeader(TreeViewAdv tree, string header)
    {
      // x lands 5 pixels into the header: e.g. with visible columns of 120 and 80 before it, x =
      // 205; hidden columns take no width, and y = 3 is in the header row.
      int x = tree.Columns.TakeWhile(column => column.Header != header).Where(column => column.IsVisible).Sum(column => column.Width) + 5;
      typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 3, 0) });
    }

    private static string[] Selected(TreeViewAdv tree)
    {
      // The selected nodes' names, read on the GUI thread.
      return Gui.Run(() => tree.SelectedNodes.Select(node => ((StxBaseItem)node.Tag).Name).ToArray());
    }

    [ProgramFact]
    public void Tag_database_window_shows_each_projects_tag_files_in_columns_sorted_searched_and_copied()
    {
      ProgramHost host = _program.Host;
      var loader = new JvTagDbLoader();
      loader.Initialize();
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      JvTagDbView view = Gui.Run(() => Gui.Find<JvTagDbView>(Control.FromHandle(window)));
      using (var ws = new OpenWorkspace(host))
      {
        ws.AddTagFile("Speed");
        JdeItemView jdeView = null;

        // The item view exists only once the tag file is shown, hence the wait.
        Assert.True(ProgramHost.WaitUntil(() => (jdeView = Gui.Run(() => Gui.Find<JdeItemView>(view))) != null));
        TreeViewAdv tree = jdeView.JDEItemTreeView;
        // a search typed while the file has no items is run again once it has them
        TestFiles.Write(ws.Project.TagDbFileList[0].FilePath, TestFiles.Jde("Speed").Replace("STXItems", "Empty"));
        Assert.True(ProgramHost.WaitUntil(() => ws.Project.FindTagDbItemFromPath("Machine.Speed") == null));
        Gui.Run(() => view.richTextBoxSearchText.Text = "e");
        Thread.Sleep(1600); // the file checker takes no change of the file it reloaded in the last 1.5 s
        TestFiles.Write(ws.Project.TagDbFileList[0].FilePath, TestFiles.Jde("Speed"));
        Assert.True(ProgramHost.WaitUntil(() => ws.Project.FindTagDbItemFromPath("Machine.Speed") != null));
        Gui.Run(() =>
        {
          Assert.Equal("Demo", Gui.Find<JVTagDBProjectTabPage>(view).Text);
          // Before any sort the rows come in name order, with addresses and types in the same
          // order.
          Assert.Equal(new[] { "Axis", "Label", "Ready", "Speed", "Temperature" }, Column(tree, "DisplayName"));
          Assert.Equal(new[] { "1000200", "1000300", "100", "1000100", "1000102" }, Column(tree, "RegisterAddress"));
          Assert.Equal(new[] { "Struct", "String", "Flag", "Int", "Float" }, Column(tree, "Type"));
          ClickHeader(tree, "Address");
        });
        // Ascending by address: 100, 1000100, 1000102, 1000200, 1000300 gives Ready, Speed,
        // Temperature, Axis, Label; the second click reverses it. Sorting runs on another thread,
        // so the rows are polled.
        string[] byAddress = { "Ready", "Speed", "Temperature", "Axis", "Label" };
        Assert.True(ProgramHost.WaitUntil(() => Rows(tree).SequenceEqual(byAddress)));
        Gui.Run(() => ClickHeader(tree, "Address"));
        Assert.True(ProgramHost.WaitUntil(() => Rows(tree).SequenceEqual(new[] { "Label", "Axis", "Temperature", "Speed", "Ready" })));

        // Matches are taken in the shown order: Label, then Temperature and Speed on F3, skipping
        // Axis, which has no e; Shift+F3 steps back to Temperature.
        Gui.Run(() => view.richTextBoxSearchText.Text = "*e");
        Assert.True(ProgramHost.WaitUntil(() => Selected(tree).SequenceEqual(new[] { "Label" })));
        Gui.Run(() => Invoke(view, "ProcessCmdKey", new Message(), Keys.F3));
        Assert.True(ProgramHost.WaitUntil(() => Selected(tree).SequenceEqual(new[] { "Temperature" })));
        Gui.Run(() => Invoke(view, "ProcessCmdKey", new Message(), Keys.F3));
        Assert.True(ProgramHost.WaitUntil(() => Selected(tree).SequenceEqual(new[] { "Speed" })));
        Gui.Run(() => Invoke(view, "ProcessCmdKey", new Message(), Keys.Shift | Keys.F3));
        Assert.True(ProgramHost.WaitUntil(() => Selected(tree).SequenceEqual(new[] { "Temperature" })));

        // The clipboard is read on the GUI thread, where Ctrl+C was sent; the copied text holds
        // the namespace and the selected item.
        string copied = Gui.Run(() =>
        {
          Invoke(jdeView, "ProcessCmdKey", new Message(), Keys.Control | Keys.C);
          return Clipboard.GetText();
        });
        Assert.Contains("Machine", copied);
        Assert.Contains("Temperature", copied);
      }
      loader.Dispose();
    }

    [ProgramFact]
    public void A_deleted_projects_tab_leaves_the_tag_database_window_though_never_shown()
    {
      ProgramHost host = _program.Host;
      var loader = new JvTagDbLoader();
      loader.Initialize();
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      JvTagDbView view = Gui.Run(() => Gui.Find<JvTagDbView>(Control.FromHandle(window)));
      using (var ws = new OpenWorkspace(host))
      {
        // A second project gets its own tab beside Demo's.
        JVProjectItem second = host.Model.WorkspaceItem.AddProject(Path.Combine(ws.Folder, "ProjJ", "ProjJ.jvp"), PlatformType.pfJVER_PC,
          JVDisplayTemplates.Items.First(), "Display1", false, true);
        Func<string[]> tabs = () => Gui.Run(() =>
        {
          JVTagDBProjectTabPage page = Gui.Find<JVTagDBProjectTabPage>(view);
          return page == null ? new string[0] : ((TabControl)page.Parent).TabPages.Cast<TabPage>().Select(tab => tab.Text).ToArray();
        });
        Assert.True(ProgramHost.WaitUntil(() => tabs().SequenceEqual(new[] { "Demo", "ProjJ" })));
        // Demo's tab stays selected, so ProjJ's tab is never shown before its project is removed.
        Assert.Equal("Demo", Gui.Run(() => ((TabControl)Gui.Find<JVTagDBProjectTabPage>(view).Parent).SelectedTab.Text));

        host.Model.RemoveProject(second, false);
        Assert.True(ProgramHost.WaitUntil(() => tabs().SequenceEqual(new[] { "Demo" })));
      }
      loader.Dispose();
    }

    [ProgramFact]
    public void Property_grid_of_an_alarm_control_gets_the_alarm_list_rows()
    {
      using (var ws = new OpenWorkspace(_program.Host))
      {
        PropertyGridLoader grid = _program.Host.PropertyGrid.Loader;
        // The grid is filled from a buffer with one category, then bound to the native pointer of
        // the pool object with JVS-ID 4, the alarm control in the object pool OpenWorkspace wrote.
        grid.ClearGrid();
        int general = grid.AddBufferedGridCategory("General");
        grid.AddBufferedGridItem(general, "Type", ePropertyType.TYPE_TEXT, null, "AlarmControl", 1, ePropertyFlags.FLAG_NONE, "", null);
        grid.InitFromBuffer(1, ws.Pool.Objects.Single(o => o.Id == 4).Ptr, 4);

        var rows = GridHost.Rows();
        // The alarm control's own rows are added under AlarmControl beside the buffered
        // General/Type row.
        Assert.Equal("AlarmControl", rows["General/Type"].Value);
        Assert.Equal(new[] { "AlarmControl/Columns", "AlarmControl/Filter", "AlarmControl/List type", "AlarmControl/Show inactive alarms" },
          rows.Keys.Where(row => row.StartsWith("AlarmControl/")).OrderBy(row => row));
        // The alarm service file's single event control is tied to that pool object's id.
        Assert.Equal(4u, ws.Project.AlarmServiceFile.EventControls.Single().ObjectPoolObject.ObjectId);
      }
    }
  }
}
