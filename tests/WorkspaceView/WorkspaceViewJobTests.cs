/*
 * Runs the workspace view's jobs end to end as xUnit facts that share the GUI-thread collection.
 * Each fact builds a ViewFixture, prepares files and model items, then fires tree commands with
 * f.Command on the workspace or hardware view, answering any dialog through a callback. It then
 * checks the model, the disk, the tree nodes and the call logs kept by the fixture's sinks.
 * Helpers load a pool from a written file, read a node's children, read the selection, save the
 * project, simulate a drag and drop, and run an IDE call while collecting dialog captions. Tree
 * state is only touched inside Gui.Run, and ViewFixture.Pump follows model or controller changes
 * before the tree is read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Solnolia.Common.Contracts.Workspace;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.TreeListView.Tree.NodeControls;
using Solnolia.JetComponentFactory;
using Solnolia.JVWorkspace;
using Solnolia.JVWorkspaceView;
using Solnolia.JVWorkspaceView.Dialogs.FindObject;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.WorkspaceView
{
  /// <summary>
  /// The jobs of the workspace view part, each through the controller, the loaders and the views as
  /// the IDE joins them to the workspace model.
  /// </summary>
  [Collection("GuiThread")]
  public class WorkspaceViewJobTests
  {
    /// <summary>
    /// Gives the project an object pool, loaded as the IDE loads it: its mask holds a window and a
    /// text, each placed by a proxy, and an event.
    /// </summary>
    internal static void LoadObjectPool(ViewFixture f, JVFileItem mask)
    {
      // Nesting of the pool: mask Main (ID 1) holds proxies 10 and 11 and event 4; proxy 10 holds
      // window Logo (2) and proxy 11 holds text Title (3). The mask's Path property carries the
      // mask file's name so the pool refers to the mask item already in the project.
      File.WriteAllText(Path.Combine(f.Project.ProjectPath, "Demo.jop"), "<JetView-ObjectPool><Objects>"
        + "<Object Class='CDataMask' ObjectName='Main' JVS-ID='1'><PropertySheet Name='Model'><Property Name='Path'><Value>" + Path.GetFileName(mask.ItemPath) + "</Value></Property></PropertySheet>"
        + "<Objects><Object JVS-ID='10' /><Object JVS-ID='11' /><Object JVS-ID='4' /></Objects></Object>"
        + "<Object Class='CProxy' ObjectName='' JVS-ID='10'><Objects><Object JVS-ID='2' /></Objects></Object>"
        + "<Object Class='CProxy' ObjectName='' JVS-ID='11'><Objects><Object JVS-ID='3' /></Objects></Object>"
        + "<Object Class='CWindow' ObjectName='Logo' JVS-ID='2' /><Object Class='CText' ObjectName='Title' JVS-ID='3' />"
        + "<Object Class='CEvent' ObjectName='OnShow' JVS-ID='4' /></Objects></JetView-ObjectPool>");
      // Loading comes after the write, so the pool file exists when the project's pool is read.
      f.LoadPool(f.Project);
    }

    /// <summary>
    /// ReadChildren runs on the GUI thread before the children are copied, so the node's children
    /// are built from the model even if it was never expanded, and the caller gets an array it can
    /// use off that thread.
    /// </summary>
    internal static TreeNodeAdv[] ChildNodes(Control view, JVItemBase item)
    {
      TreeNodeAdv node = ViewFixture.Node(view, item);
      return Gui.Run(() =>
      {
        ViewFixture.Tree(view).ReadChildren(node);
        return node.Children.ToArray();
      });
    }

    /// <summary>
    /// Every child's Tag is cast to JVItemBase, so a node tagged with anything else throws here.
    /// </summary>
    internal static string[] Children(Control view, JVItemBase item)
    {
      return ChildNodes(view, item).Select(child => ((JVItemBase)child.Tag).Name).ToArray();
    }

    /// <summary>
    /// Only object items are considered, and Single throws when no child or more than one child has
    /// the name, so a test stops at the first unexpected tree.
    /// </summary>
    internal static JVObjectItem Child(Control view, JVItemBase item, string name)
    {
      return ChildNodes(view, item).Select(child => child.Tag).OfType<JVObjectItem>().Single(child => child.Name == name);
    }

    /// <summary>
    /// Reads the Tag of the selected node; with no node selected SelectedNode is null and this
    /// throws.
    /// </summary>
    internal static object Selected(Control view)
    {
      return Gui.Run(() => ViewFixture.Tree(view).SelectedNode.Tag);
    }

    /// <summary>
    /// Both save flags are passed as true; the returned path is the project file, and tests call
    /// this before reloads or before jobs that expect the project on disk.
    /// </summary>
    internal static string SaveProject(ViewFixture f)
    {
      f.Project.Save(true, true);
      return f.Project.ItemPath;
    }

    [Fact]
    public void the_tree_shows_the_workspace_follows_the_model_and_keeps_its_layout()
    {
      // Builds a project with a loaded pool, a subfolder, a plain file, a controller and a
      // communication service, checks the order of nodes, that a removed file leaves the tree, and
      // that expansion and a bookmark come back after save and reload.
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        f.Ws.Model.AddFolder(f.Project.VisuFolderItem, "Sub");
        f.Ws.Model.AddFile(f.Project, f.Project, f.Ws.File("Notes.txt", "x"));
        JVControllerItem plc = WorkspaceJobTests.AddController(f.Ws, f.Project, "PLC1");
        f.Ws.Model.AddNewCommunicationService(f.Project.VisuFolderItem, Path.Combine(f.Project.ProjectPath, "Services.jcs"), new List<JVControllerData> { plc.ControllerData });
        // The items above went into the model directly, so Refresh rebuilds the view before any
        // node is looked up.
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();

        Assert.Equal(new[] { f.Project.Name }, Children(f.View, f.Ws.Model.WorkspaceItem));
        string[] projectChildren = Children(f.View, f.Project);
        // The system resource is the first child of the project and the visualisation folder the
        // last, with the plain file somewhere between.
        Assert.Equal(f.Project.SystemResource.Name, projectChildren.First());
        Assert.Contains("Notes.txt", projectChildren);
        Assert.Equal(f.Project.VisuFolderItem.Name, projectChildren.Last());
        // Sub, the service and the mask appear in the folder in that order, and the mask shows
        // Logo, Title and OnShow in pool order; the proxies 10 and 11 get no nodes of their own.
        Assert.Equal(new[] { "Sub", "Services.jcs", mask.Name, "Logo", "Title", "OnShow" }, Children(f.View, f.Project.VisuFolderItem).Concat(Children(f.View, mask)));

        // Only a Pump follows this removal, no UpdateViews, so the assertion checks that the tree
        // follows the model's removal on its own.
        f.Ws.Model.RemoveFile(f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Notes.txt"), false);
        ViewFixture.Pump();
        Assert.DoesNotContain("Notes.txt", Children(f.View, f.Project));

        // Expanding the folder and bookmarking the mask give the saved layout an expanded node and
        // a bookmark to store.
        TreeNodeAdv folderNode = ViewFixture.Node(f.View, f.Project.VisuFolderItem);
        Gui.Run(() => folderNode.Expand());
        f.Command(f.View, mask, "BookmarkToggle");
        SaveProject(f);
        f.Ws.Reload();
        ViewFixture.Pump();
        // After Reload the tree holds no model until the controller is told the workspace is
        // loaded.
        Assert.Null(Gui.Run(() => ViewFixture.Tree(f.View).Model));
        var layout = new XmlDocument();
        // The layout lives next to the project file with the .jtl extension; its first column
        // header must be Type and exactly one item must carry Bookmarked='true'.
        layout.Load(Path.ChangeExtension(f.Project.ItemPath, ".jtl"));
        Assert.Equal("Type", layout.SelectSingleNode("/TreeLayout/Workspace/Columns/Column/@Header").Value);
        Assert.Equal(1, layout.SelectNodes("/TreeLayout/Workspace//item[@Bookmarked='true']").Count);

        // WorkspaceLoaded rebuilds the tree from the layout; the project and mask are looked up
        // again from the model instead of reusing f.Project.
        f.Controller.UpdateViews(ViewUpdateHint.WorkspaceLoaded);
        ViewFixture.Pump();
        JVProjectItem project = f.Ws.Model.WorkspaceItem.Projects.Single();
        TreeNodeAdv visu = Gui.Run(() => ViewFixture.Tree(f.View).FindNodeByTag(project.VisuFolderItem));
        TreeNodeAdv maskNode = ViewFixture.Node(f.View, project.GetAllMasks().Single());
        Assert.True(Gui.Run(() => visu.IsExpanded));
        // GetValue returns object, so the bookmark is compared with a boxed true.
        Assert.Equal(true, Gui.Run(() => ViewFixture.Tree(f.View).NodeBookmark.GetValue(maskNode)));
        Assert.True(f.Controller.HasBookmarks());
      }
    }

    [Fact]
    public void masks_folders_resources_files_tag_databases_services_events_and_macros_are_added()
    {
      // Adds every kind of item through tree commands whose dialogs are answered by callbacks,
      // checking the disk, the tree and the sink calls after each.
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        // Clicking OK accepts the dialog's defaults; the new mask is the one that is not the
        // original, its file exists, the IDE is asked to open it and its node becomes selected.
        f.Command(f.View, f.Project.VisuFolderItem, "AddMask", form => Answers.Click(form, "buttonOK"));
        JVFileItem newMask = f.Project.GetAllMasks().Single(item => item != mask);
        Assert.True(File.Exists(newMask.ItemPath));
        Assert.Contains("OnOpenDocument " + Path.GetFileName(newMask.ItemPath), f.Sink.Calls);
        Assert.Same(newMask, Selected(f.View));

        f.Command(f.View, f.Project, "AddFolder", form => { Answers.Type(form, "textBoxName", "Docs"); Answers.Click(form, "buttonOK"); });
        Assert.True(Directory.Exists(Path.Combine(f.Project.ProjectPath, "Docs")));
        Assert.Contains("Docs", Children(f.View, f.Project));

        f.Command(f.View, f.Project, "AddResource", form => { Answers.Type(form, "textBoxName", "Texts"); Answers.Click(form, "buttonOK"); });
        Assert.Contains("OnCreateNewDocument Texts.jrc", f.Ws.Sink.Calls);
        Assert.Contains("Texts.jrc", Children(f.View, f.Project));

        string notes = f.Ws.File("Notes.txt", "x");
        // The message box is answered Yes and the file dialog with the Notes file made in the
        // workspace folder; afterwards a copy must exist in the project folder.
        f.Command(f.View, f.Project, "AddFile", form => { if (Answers.IsMessageBox(form)) form.DialogResult = DialogResult.Yes; else Answers.Choose(form, notes); });
        Assert.True(File.Exists(Path.Combine(f.Project.ProjectPath, "Notes.txt")));
        Assert.Contains("Notes.txt", Children(f.View, f.Project));

        string tags = f.Ws.File("Tags.jde", "<?xml version='1.0'?><JetSym-DeclarationExport />");
        // Here the message box is answered No, and the tag database still appears under the
        // project.
        f.Command(f.View, f.Project, "AddTagDB", form => { if (Answers.IsMessageBox(form)) form.DialogResult = DialogResult.No; else Answers.Choose(form, tags); });
        Assert.Contains("Tags.jde", Children(f.View, f.Project));

        WorkspaceJobTests.AddController(f.Ws, f.Project, "PLC1");
        // A controller is added first so the service dialog has an entry; checking the first and
        // only entry and answering OK creates the service expected as Demo.jcs.
        f.Command(f.View, f.Project, "AddCommService", form =>
        {
          Gui.Find<CheckedListBox>(form).SetItemChecked(0, true);
          form.DialogResult = DialogResult.OK;
        });
        Assert.Contains("OnOpenDocument Demo.jcs", f.Sink.Calls);
        Assert.Contains("Demo.jcs", Children(f.View, f.Project));

        f.Command(f.View, mask, "AddEvent");
        f.Command(f.View, Child(f.View, mask, "OnShow"), "AddMacro");
        // AddEvent and AddMacro only reach the IDE sink; the filter keeps the OnAdd calls and
        // requires exactly these two in this order.
        Assert.Equal(new[] { "OnAddEventToMaskItem", "OnAddMacroToEvent" }, f.Sink.Calls.Where(call => call.StartsWith("OnAdd")));
      }
    }

    [Fact]
    public void a_mask_added_from_the_tree_is_in_the_project_after_save_and_reopen()
    {
      // A mask added through the tree marks the project modified, Save is answered Yes, and after
      // Reload the reloaded project still lists the mask's path.
      using (var f = new ViewFixture())
      {
        f.Command(f.View, f.Project.VisuFolderItem, "AddMask", form => Answers.Click(form, "buttonOK"));
        string added = f.Project.GetAllMasks().Last().ItemPath;
        Assert.True(f.Project.IsModified);
        f.Command(f.View, f.Project, "Save", form => form.DialogResult = DialogResult.Yes);
        f.Ws.Reload();
        Assert.Contains(added, f.Ws.Model.WorkspaceItem.Projects.Single().GetAllMasks().Select(mask => mask.ItemPath));
      }
    }

    [Fact]
    public void the_languages_to_deploy_are_chosen_from_those_the_IDE_lists_for_the_resource_file()
    {
      using (var f = new ViewFixture())
      {
        // The sink returns this list when asked for the resource's languages: English as the
        // default and Deutsch.
        f.Ws.Sink.ResourceLanguages = "<Languages><Language Name='English' LocaleID='1033' IsDefault='1' /><Language Name='Deutsch' LocaleID='1031' IsDefault='0' /></Languages>";
        var rows = new List<string>();
        f.Command(f.View, f.Project.SystemResource, "SelectDeployLanguages", form =>
        {
          DataGridView grid = Gui.Find<DataGridView>(form);
          // Each row is read as column 1 and column 3 joined by a space, giving "English *" for
          // the default and "Deutsch " with an empty mark.
          rows.AddRange(grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].Value + " " + row.Cells[3].Value));
          // Clearing column 0 of the second row leaves Deutsch out, so its LocaleID 1031 is what
          // the options report as not to deploy.
          grid.Rows[1].Cells[0].Value = false;
          form.DialogResult = DialogResult.OK;
        });
        Assert.Equal(new[] { "English *", "Deutsch " }, rows);
        Assert.Equal("1031", f.Project.ProjectUserOptions.DeploymentOptions.GetLanguagesNotToDeploy());
      }
    }

    [Fact]
    public void the_active_project_mask_resource_and_communication_service_are_set()
    {
      using (var f = new ViewFixture())
      {
        // Sets the active project, start mask, resource file and communication service through
        // tree commands and checks each in the model.
        JVProjectItem second = f.Ws.AddProject("Second");
        // The second project went into the model directly and needs a node before the command can
        // target it.
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();
        f.Command(f.View, second, "SetActiveProject");
        Assert.Same(second, f.Ws.Model.WorkspaceItem.ActiveProject);

        JVFileItem dataMask = WorkspaceJobTests.AddMask(f.Ws, f.Project, "Start");
        f.Command(f.View, dataMask, "SetActiveMask");
        Assert.Same(dataMask, f.Project.StartPage);

        f.Command(f.View, f.Project, "AddResource", form => { Answers.Type(form, "textBoxName", "Texts"); Answers.Click(form, "buttonOK"); });
        JVResourceItem texts = f.Project.Items.OfType<JVResourceItem>().Single(item => item.Name == "Texts.jrc");
        f.Command(f.View, texts, "SetActiveResource");
        Assert.Same(texts, f.Project.ResourceFile);

        JVControllerItem plc = WorkspaceJobTests.AddController(f.Ws, f.Project, "PLC1");
        var controllers = new List<JVControllerData> { plc.ControllerData };
        // Two services share the same controller list; activating one must leave the other
        // inactive.
        JVFileItem one = f.Ws.Model.AddNewCommunicationService(f.Project.VisuFolderItem, Path.Combine(f.Project.ProjectPath, "One.jcs"), controllers);
        JVFileItem two = f.Ws.Model.AddNewCommunicationService(f.Project.VisuFolderItem, Path.Combine(f.Project.ProjectPath, "Two.jcs"), controllers);
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();
        f.Command(f.View, one, "SetActiveCommService");
        Assert.True(one.IsActive);
        Assert.False(two.IsActive);
      }
    }

    [Fact]
    public void files_masks_folders_objects_events_and_projects_are_removed_or_deleted()
    {
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        JVFileItem start = WorkspaceJobTests.AddMask(f.Ws, f.Project, "Start");
        string notes = Path.Combine(f.Project.ProjectPath, "Notes.txt");
        File.WriteAllText(notes, "x");
        f.Ws.Model.AddFile(f.Project, f.Project, notes);
        f.Ws.Model.AddFolder(f.Project, "Empty");
        // Saving here puts the added file and folder into the saved project before the delete jobs
        // run.
        SaveProject(f);
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();

        // Checking checkBoxRemoveFromDisk in the delete dialog makes the file leave the disk as
        // well as the tree.
        f.Command(f.View, f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Notes.txt"), "Delete", form =>
        {
          ((CheckBox)form.Controls.Find("checkBoxRemoveFromDisk", true).Single()).Checked = true;
          form.DialogResult = DialogResult.OK;
        });
        Assert.False(File.Exists(notes));
        Assert.DoesNotContain("Notes.txt", Children(f.View, f.Project));

        // The empty folder is deleted with no dialog answer, and its directory is gone afterwards.
        f.Command(f.View, f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Empty"), "Delete");
        Assert.False(Directory.Exists(Path.Combine(f.Project.ProjectPath, "Empty")));

        SaveProject(f);
        // The project is saved again first; deleting the Start mask takes it out of the masks,
        // notifies the sink with its file name and removes its node.
        f.Command(f.View, start, "Delete");
        Assert.DoesNotContain(start, f.Project.GetAllMasks());
        Assert.Contains("OnRemoveMaskFromPool Start.jvi", f.Ws.Sink.Calls);
        Assert.DoesNotContain(start.Name, Children(f.View, f.Project.VisuFolderItem));

        // Removing an event or an object only reaches the sink; the pool in the tree is not
        // checked here.
        f.Command(f.View, Child(f.View, mask, "OnShow"), "RemoveEvent");
        f.Command(f.View, Child(f.View, mask, "Logo"), "RemoveObject");
        Assert.Contains("OnRemoveEventFromMaskItem", f.Ws.Sink.Calls);
        Assert.Contains("OnRemoveObjectFromParentItem", f.Ws.Sink.Calls);

        JVProjectItem second = f.Ws.AddProject("Second");
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();
        // Deleting a project takes it out of the workspace but leaves its file on disk, and the
        // workspace node becomes the selection.
        f.Command(f.View, second, "Delete");
        Assert.DoesNotContain(second, f.Ws.Model.WorkspaceItem.Projects);
        Assert.True(File.Exists(second.ItemPath));
        Assert.Same(f.Ws.Model.WorkspaceItem, Selected(f.View));
      }
    }

    [Fact]
    public void a_new_project_and_folder_reach_the_views_and_a_deleted_project_leaves_them()
    {
      using (var f = new ViewFixture())
      {
        var loaded = new List<JVItemBase>();
        // Every item the model reports as loaded is collected, so the new project can be checked
        // among them.
        f.Ws.Model.ItemLoaded += loaded.Add;
        // In the add-project dialog the first display template is chosen, the name typed and Add
        // clicked; any other form that appears is cancelled.
        Ide(f.Controller.AddNewProject, form =>
        {
          if (form is Solnolia.JVWorkspaceView.Dialogs.DlgAddProject)
          {
            Gui.Find<ListView>(form).Items[0].Selected = true;
            Answers.Type(form, "textBoxProjectName", "Second");
            Answers.Click(form, "btnAdd");
          }
          else
          {
            form.DialogResult = DialogResult.Cancel;
          }
        });
        JVProjectItem second = f.Ws.Model.WorkspaceItem.Projects.Single(project => project.Name == "Second");
        Assert.Contains(second, loaded);
        // The hardware tree also gets a node for the new project.
        Assert.NotNull(Gui.Run(() => ViewFixture.Tree(f.Hardware).FindNodeByTag(second)));

        f.Command(f.View, second, "AddFolder", form => { Answers.Type(form, "textBoxName", "Docs"); Answers.Click(form, "buttonOK"); });
        // A folder added to the new project becomes the selected node.
        Assert.Equal("Docs", ((JVItemBase)Selected(f.View)).Name);

        f.Command(f.View, second, "Delete");
        Assert.Null(Gui.Run(() => ViewFixture.Tree(f.View).FindNodeByTag(second)));
      }
    }

    [Fact]
    public void a_mask_is_renamed_and_given_another_object_ID_in_place_and_a_wrong_ID_is_refused()
    {
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        TreeNodeAdv node = ViewFixture.Node(f.View, mask);
        // The name and ID columns are the NodeTextBox controls bound to ObjectName and ObjectID.
        var controls = Gui.Run(() => ViewFixture.Tree(f.View).NodeControls.OfType<NodeTextBox>().ToList());
        NodeTextBox name = controls.Single(control => control.DataPropertyName == "ObjectName");
        NodeTextBox id = controls.Single(control => control.DataPropertyName == "ObjectID");
        Assert.Equal("Main", Gui.Run(() => name.GetValue(node)));
        var captions = new List<string>();
        Gui.Run(() =>
        {
          // The answers are created with no callback, and the captions they record are read
          // afterwards.
          using (var answers = new Answers(null))
          {
            name.SetValue(node, "Welcome");
            id.SetValue(node, "12");
            id.SetValue(node, "x1");
            // "12" is taken as an ID but "x1" is refused with a message box; PumpUntil waits up to
            // 5000 ms for that caption.
            Gui.PumpUntil(() => answers.Captions.Count > 0, 5000);
            captions.AddRange(answers.Captions);
          }
        });
        // Exactly one SetMaskName and one SetMaskID reach the sink, so the refused ID was never
        // sent.
        Assert.Equal(new[] { "SetMaskName", "SetMaskID" }, f.Ws.Sink.Calls.Where(call => call.StartsWith("SetMask")));
        Assert.Equal(new[] { "Cannot change the ObjectID" }, captions);
      }
    }

    [Fact]
    public void items_are_opened_edited_shown_in_their_folder_saved_shown_in_properties_and_copied()
    {
      using (var f = new ViewFixture())
      using (var opener = new Opener())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        f.Ws.Model.AddFile(f.Project, f.Project, f.Ws.File("Notes.txt", "x"));
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();

        // The mask opens in the IDE while the plain file and the project folder go to the opener;
        // editing Logo goes to the IDE sink.
        f.Command(f.View, mask, "Open");
        f.Command(f.View, f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Notes.txt"), "Open");
        f.Command(f.View, f.Project, "OpenFolder");
        f.Command(f.View, Child(f.View, mask, "Logo"), "Edit");
        Assert.Contains("OnOpenDocument " + Path.GetFileName(mask.ItemPath), f.Sink.Calls);
        Assert.Contains("OnEditObjectItem 1", f.Sink.Calls);
        // Trailing slashes are trimmed on both sides so the folder path compares equal whether or
        // not it ends in one.
        Assert.Equal(new[] { Path.Combine(f.Ws.Folder, "Notes.txt"), f.Project.ProjectPath.TrimEnd('/') }, opener.Opened(2).Select(path => path.TrimEnd('/')));

        // Save clears the modified flag that was set by hand.
        f.Project.IsModified = true;
        f.Command(f.View, f.Project, "Save");
        Assert.False(f.Project.IsModified);

        // A JVER.xml is written into the project folder before Properties opens; the dialog's
        // location box must show the project file path.
        File.WriteAllText(Path.Combine(f.Project.ProjectPath, "JVER.xml"), "<JVER><Controller UseThisController='1' IP-Address='10.0.0.1' Interface='4'/><General ShowInvalidNavigation='0'/></JVER>");
        string location = null;
        f.Command(f.View, f.Project, "Properties", form =>
        {
          location = form.Controls.Find("m_TextBoxLocation", true).Single().Text;
          form.DialogResult = DialogResult.Cancel;
        });
        Assert.Equal(f.Project.ItemPath, location);

        JVFileItem notes = f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Notes.txt");
        f.Command(f.View, notes, "Copy");
        // Mono's X11 clipboard keeps text alone, so what Copy puts there is read from its preparation
        Assert.Same(notes, f.Controller.PrepareDataObject(notes).GetData("JetViewSoft-DragInfo-Workspace-ItemBase"));
      }
    }

    [Fact]
    public void build_clean_and_deploy_go_to_the_model()
    {
      using (var f = new ViewFixture())
      {
        // The output folder is seeded with a file so CleanOutput has something to remove; Build
        // and Deploy must reach the sink as OnCompile then OnDeploy.
        string output = f.Project.OutputFolder;
        Directory.CreateDirectory(output);
        File.WriteAllText(Path.Combine(output, "old.bin"), "x");
        f.Command(f.View, f.Project, "Build");
        f.Command(f.View, f.Project.VisuFolderItem, "CleanOutput");
        f.Command(f.View, f.Project, "Deploy");
        Assert.Equal(new[] { "OnCompile", "OnDeploy" }, f.Ws.Sink.Calls.Where(call => call == "OnCompile" || call == "OnDeploy"));
        Assert.Empty(Directory.GetFiles(output));
      }
    }

    [Fact]
    public void objects_are_found_by_name_going_round_reached_by_ID_and_bookmarked()
    {
      using (var f = new ViewFixture())
      {
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        JVObjectItem logo = Child(f.View, mask, "Logo");
        f.Command(f.View, f.Project, "Find");
        // The Find command leaves its dialog open, so it is fetched from the open forms on the GUI
        // thread.
        var find = Gui.Run(() => Application.OpenForms.OfType<DlgFindObjectByName>().Single());
        var captions = new List<string>();
        Gui.Run(() =>
        {
          // The lowercase text "logo" selects Logo, so the match ignores case.
          find.Controls.OfType<TextBox>().Single().Text = "logo";
          Button findNext = find.Controls.OfType<Button>().First();
          findNext.PerformClick();
          Assert.Equal("Logo", ((JVItemBase)ViewFixture.Tree(f.View).SelectedNode.Tag).Name);
          using (var answers = new Answers(null))
          {
            // A second Find Next with the same text shows a message box captioned Find by Name
            // instead of selecting another object.
            findNext.PerformClick();
            Gui.PumpUntil(() => answers.Captions.Count > 0, 5000);
            captions.AddRange(answers.Captions);
          }
          find.Close();
        });
        Assert.Equal(new[] { "Find by Name" }, captions);

        f.Command(f.View, f.Project, "GotoObject");
        Gui.Run(() =>
        {
          var gotoDialog = Application.OpenForms.OfType<DlgGotoObjectID>().Single();
          // Going to ID 3 selects Title, the text object of the pool.
          gotoDialog.Controls.OfType<TextBox>().Single().Text = "3";
          gotoDialog.Controls.OfType<Button>().First().PerformClick();
          gotoDialog.Close();
        });
        Assert.Equal("Title", ((JVItemBase)Selected(f.View)).Name);

        // With Title and the folder bookmarked, next from the project reaches the folder, the next
        // one Title, and previous from the mask the folder again; clearing leaves none.
        f.Command(f.View, Child(f.View, mask, "Title"), "BookmarkToggle");
        f.Command(f.View, f.Project.VisuFolderItem, "BookmarkToggle");
        f.Command(f.View, f.Project, "BookmarkNext");
        Assert.Same(f.Project.VisuFolderItem, Selected(f.View));
        f.Controller.DoBookmarkNext(true);
        ViewFixture.Pump();
        Assert.Equal("Title", ((JVItemBase)Selected(f.View)).Name);
        f.Command(f.View, mask, "BookmarkPrevious");
        Assert.Same(f.Project.VisuFolderItem, Selected(f.View));
        f.Command(f.View, mask, "BookmarkClear");
        Assert.False(f.Controller.HasBookmarks());
      }
    }

    /// <summary>Drags the node of an item and drops it on the middle of the target's row, or on its lower edge.</summary>
    internal static void DragAndDrop(ViewFixture f, JVItemBase item, JVItemBase target, bool after = false)
    {
      // Drags an item onto another item's row through DragOver and DragDrop raised on the tree.
      TreeNodeAdv targetNode = ViewFixture.Node(f.View, target);
      Gui.Run(() =>
      {
        TreeViewAdv tree = ViewFixture.Tree(f.View);
        tree.EnsureVisible(targetNode);
        // Row is a non-public field read by reflection; it gives the node's row index in the list
        // of shown rows.
        int row = (int)typeof(TreeNodeAdv).GetField("Row", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(targetNode);
        // y is the header height plus the visible row offset times the row height plus either half
        // a row or two pixels short of a full row; with header 20, row 5, scroll 0 and row height
        // 16 that is 20+80+8=108, or 20+80+14=114 with after set.
        int y = tree.ColumnHeaderHeight + (row - tree.ScrollPosition.Y) * tree.RowHeight + (after ? tree.RowHeight - 2 : tree.RowHeight / 2);
        System.Drawing.Point screen = tree.PointToScreen(new System.Drawing.Point(60, y));
        DataObject data = f.Controller.PrepareDataObject(item);
        // The DragOver arguments start with no effect; the tree must set Move for the drop to
        // count as a move.
        var over = new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.None);
        // Any dialog shown during the drag or drop is answered Yes.
        using (new Answers(form => form.DialogResult = DialogResult.Yes))
        {
          Solnolia.Tests.TreeListView.Gui.Raise(tree, "DragOver", over);
          Assert.Equal(DragDropEffects.Move, over.Effect);
          Solnolia.Tests.TreeListView.Gui.Raise(tree, "DragDrop", new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Move | DragDropEffects.Copy, DragDropEffects.Move));
        }
      });
      ViewFixture.Pump();
    }

    [Fact]
    public void a_file_dragged_to_a_folder_moves_there_on_disk_and_objects_are_reordered()
    {
      using (var f = new ViewFixture())
      {
        // A file dragged onto a folder moves on disk and in the tree, and an object dropped on the
        // lower edge of another is reordered.
        JVFileItem mask = f.Project.GetAllMasks().Single();
        LoadObjectPool(f, mask);
        string image = Path.Combine(f.Project.ProjectPath, "Logo.png");
        File.WriteAllText(image, "png");
        f.Ws.Model.AddFile(f.Project, f.Project, image);
        f.Ws.Model.AddFolder(f.Project, "Images");
        SaveProject(f);
        f.Controller.UpdateViews(ViewUpdateHint.Refresh);
        ViewFixture.Pump();

        JVFileItem imageItem = f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Logo.png");
        JVFileItem folder = f.Project.Items.OfType<JVFileItem>().Single(item => item.Name == "Images");
        DragAndDrop(f, imageItem, folder);
        Assert.True(File.Exists(Path.Combine(f.Project.ProjectPath, "Images", "Logo.png")));
        Assert.False(File.Exists(image));
        Assert.Contains("OnFileMoved Logo.png", f.Sink.Calls);
        Assert.Equal(new[] { "Logo.png" }, Children(f.View, folder));

        // Dropping Logo on the lower edge of Title's row sends a z-order change to the sink.
        DragAndDrop(f, Child(f.View, mask, "Logo"), Child(f.View, mask, "Title"), true);
        Assert.Contains("ChangeObjectZOrder", f.Ws.Sink.Calls);
      }
    }

    [Fact]
    public void the_hardware_tree_shows_controllers_and_displays_renames_them_and_shows_the_selection()
    {
      // On this platform the hardware tree lists controllers and displays; renaming and selecting
      // them reach the model, the sink and the property grid.
      using (var f = new ViewFixture(PlatformType.pfISO_11783_6_L3_2004))
      {
        JVHardwareItem hardware = f.Project.HardwareItem;
        f.Command(f.Hardware, hardware.ControllerListItem, "AddController", form => { Answers.Type(form, "textBoxName", "PLC1"); Answers.Click(form, "buttonOK"); });
        // The second controller keeps the default name Controller1 given by the dialog.
        f.Command(f.Hardware, hardware.ControllerListItem, "AddController", form => Answers.Click(form, "buttonOK"));
        f.Command(f.Hardware, hardware.DisplayListItem, "AddDisplay", form => Answers.Click(form, "buttonOK"));
        Assert.False(Gui.Run(() => ViewFixture.Node(f.Hardware, hardware.ControllerListItem).IsLeaf));
        Assert.Equal(new[] { "PLC1", "Controller1" }, Children(f.Hardware, hardware.ControllerListItem));
        // Only one display is added, yet two are listed, so the display list already holds one.
        Assert.Equal(2, Children(f.Hardware, hardware.DisplayListItem).Length);

        JVControllerItem second = (JVControllerItem)hardware.ControllerListItem.Items[1];
        TreeNodeAdv node = ViewFixture.Node(f.Hardware, second);
        // The hardware tree has a single NodeTextBox, used here for both controller and display
        // names.
        NodeTextBox name = Gui.Run(() => ViewFixture.Tree(f.Hardware).NodeControls.OfType<NodeTextBox>().Single());
        var captions = new List<string>();
        Gui.Run(() =>
        {
          using (var answers = new Answers(null))
          {
            // PLC1 already belongs to the first controller, so this rename is refused with a
            // message box; PLC2 is accepted afterwards.
            name.SetValue(node, "PLC1");
            Gui.PumpUntil(() => answers.Captions.Count > 0, 5000);
            captions.AddRange(answers.Captions);
          }
          name.SetValue(node, "PLC2");
        });
        Assert.Equal(new[] { "Cannot change the controller name" }, captions);
        Assert.Equal("PLC2", second.Name);

        JVDisplayItem display = (JVDisplayItem)hardware.DisplayListItem.Items.Last();
        TreeNodeAdv displayNode = ViewFixture.Node(f.Hardware, display);
        // Renaming a display reaches the sink as SetDisplayName and the IDE is told the display
        // was selected.
        Gui.Run(() => name.SetValue(displayNode, "Panel"));
        Assert.Equal("Panel", display.Name);
        Assert.Contains("SetDisplayName", f.Ws.Sink.Calls);
        Assert.Contains("OnDisplaySelected Panel", f.Sink.Calls);

        // Selecting the controller's node puts its ControllerData into the property grid.
        Gui.Run(() => ViewFixture.Tree(f.Hardware).SelectedNode = node);
        Assert.Same(second.ControllerData, Gui.Run(() => Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyGridLoader.PropGridView.PropGridSelectedObject));
        f.Command(f.Hardware, display, "SetActiveDisplay");
        Assert.True(display.IsActiveDisplay);
        // DeleteController removes the second controller and leaves PLC1.
        f.Command(f.Hardware, second, "DeleteController");
        Assert.Equal(new[] { "PLC1" }, Children(f.Hardware, hardware.ControllerListItem));
      }
    }

    /// <summary>Runs a call of the IDE on the GUI thread, where it shows its dialogs, answered by user.</summary>
    internal static List<string> Ide(Action call, Action<Form> user)
    {
      // The answers live only while the call runs, so every dialog it shows is handled by user and
      // its caption recorded; Pump afterwards lets the views catch up.
      List<string> captions = Gui.Run(() =>
      {
        using (var answers = new Answers(user))
        {
          call();
          return answers.Captions;
        }
      });
      ViewFixture.Pump();
      return captions;
    }

    [Fact]
    public void the_IDE_creates_a_workspace_and_adds_a_new_project_and_an_old_one_converted()
    {
      using (var f = new ViewFixture())
      using (var old = new Solnolia.Tests.Common.TempFolder())
      using (var converted = new Solnolia.Tests.Common.TempFolder())
      {
        // An old project is written and added through the IDE, which converts it into another
        // folder; then a new project and a new workspace are created.
        string oldProject = Path.Combine(old.Path, "Old.jvp");
        Solnolia.Tests.Converter.ConverterJobTests.WriteOldProject(old.Path);
        Assert.True(f.Controller.CanAddNewProject());
        int conversionAsked = 0;
        Ide(f.Controller.AddNewProject, form =>
        {
          var addProject = form as Solnolia.JVWorkspaceView.Dialogs.DlgAddProject;
          if (addProject != null)
          {
            // The dialog's private fields are set by reflection to add the existing old project to
            // the current workspace instead of filling in its controls.
            typeof(Solnolia.JVWorkspaceView.Dialogs.DlgAddProject).GetField("m_sProjectPath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, oldProject);
            typeof(Solnolia.JVWorkspaceView.Dialogs.DlgAddProject).GetField("m_AddExisting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, true);
            typeof(Solnolia.JVWorkspaceView.Dialogs.DlgAddProject).GetField("m_AddToCurrentWorkspace", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, true);
            form.DialogResult = DialogResult.OK;
          }
          else if (Answers.IsMessageBox(form))
          {
            // the converter first asks to convert (OK), then whether to show its log (No)
            form.DialogResult = form.Text == "Project Converter" && conversionAsked++ > 0 ? DialogResult.No : DialogResult.OK;
          }
          else
          {
            // Every other form is a folder chooser, answered with the folder that is to receive
            // the converted project.
            Answers.Choose(form, converted.Path);
          }
        });
        JVProjectItem convertedProject = f.Ws.Model.WorkspaceItem.Projects.Single(project => project.Name == "Old");
        Assert.Equal(Path.Combine(converted.Path, "Old.jvp"), convertedProject.ItemPath);
        Assert.True(File.Exists(Path.Combine(converted.Path, "Old.jop")));
        // The converted project's pool is loaded with the WorkspaceLoaded hint.
        Assert.Contains("OnLoadObjectPool WorkspaceLoaded", f.Sink.Calls);

        Ide(f.Controller.AddNewProject, form =>
        {
          if (form is Solnolia.JVWorkspaceView.Dialogs.DlgAddProject)
          {
            ListView displays = Gui.Find<ListView>(form);
            displays.Items[0].Selected = true;
            Answers.Type(form, "textBoxProjectName", "Third");
            Answers.Click(form, "btnAdd");
          }
          else
          {
            form.DialogResult = DialogResult.Cancel;
          }
        });
        JVProjectItem third = f.Ws.Model.WorkspaceItem.Projects.Single(project => project.Name == "Third");
        // A new project gets a folder of its own under the workspace folder, named like the
        // project.
        Assert.Equal(Path.Combine(f.Ws.Folder, "Third", "Third.jvp"), third.ItemPath);
        Assert.Contains("Third", Children(f.View, f.Ws.Model.WorkspaceItem));

        Assert.True(f.Controller.CanCreateNewWorkspace());
        Ide(f.Controller.CreateNewWorkspace, form =>
        {
          Answers.Type(form, "textBoxName", "Other");
          Answers.Type(form, "textBoxLocation", f.Ws.Folder);
          Answers.Click(form, "buttonOK");
        });
        // The new workspace Other is placed at Other/Other.jvw under the given location.
        Assert.Equal(Path.Combine(f.Ws.Folder, "Other", "Other.jvw"), f.Ws.Model.GetWorkspacePath());
      }
    }

    [Fact]
    public void A_new_workspace_gets_its_extension_once_and_keeps_its_name_without_its_own_folder()
    {
      using (var ws = new WorkspaceFixture())
      {
        string project, workspace;
        // With the sixth argument true, "Plant.jvw" yields Plant/Plant.jvw, so the extension is
        // added once and the workspace gets a folder named after itself.
        Assert.True(Solnolia.JVWorkspaceView.Dialogs.NewProjectHelper.ValidateSettings("Display1", JVDisplayTemplates.Items.First(), "Cab", ws.Folder,
          false, true, "Plant.jvw", ws.Folder, PlatformType.pfJVER_PC, out project, out workspace));
        Assert.Equal(Path.Combine(ws.Folder, "Plant", "Plant.jvw"), workspace);
        // With that argument false, "Plant" yields Cab/Plant.jvw, inside the project's folder and
        // still with the extension.
        Assert.True(Solnolia.JVWorkspaceView.Dialogs.NewProjectHelper.ValidateSettings("Display1", JVDisplayTemplates.Items.First(), "Cab", ws.Folder,
          false, false, "Plant", ws.Folder, PlatformType.pfJVER_PC, out project, out workspace));
        Assert.Equal(Path.Combine(ws.Folder, "Cab", "Plant.jvw"), workspace);
      }
    }

    [Fact]
    public void the_IDE_imports_an_ISO_pool_opens_a_project_shows_its_compatibility_and_has_resources_exported_and_imported()
    {
      using (var f = new ViewFixture())
      {
        JVResourceItem resource = f.Project.SystemResource;
        string csv = Path.Combine(f.Ws.Folder, "Texts.csv");
        // The message box is answered OK and the export dialog's text box is given the CSV path.
        f.Command(f.View, resource, "ExportResourceToCSV", form =>
        {
          if (Answers.IsMessageBox(form))
            form.DialogResult = DialogResult.OK;
          else
          {
            Gui.Find<TextBox>(form).Text = csv;
            form.DialogResult = DialogResult.OK;
          }
        });
        // The CSV is overwritten with a header line before it is imported.
        File.WriteAllText(csv, "ID;English");
        List<string> captions = f.Command(f.View, resource, "ImportResourceFromCSV", form =>
        {
          if (Answers.IsMessageBox(form))
            form.DialogResult = DialogResult.OK;
          else
            Answers.Choose(form, csv);
        });
        // The export call carries the file name followed by a languages list.
        Assert.Contains(f.Sink.Calls, call => call.StartsWith("OnExportResourceToCSV Texts.csv <Languages><Language>"));
        Assert.Contains("OnImportResourceFromCSV Texts.csv", f.Sink.Calls);
        Assert.Equal("Import resource file from CSV", captions.Last());

        // After compatibility info is added, the first call shows a dialog captioned with the
        // project's name and the second shows none.
        f.Ws.Model.AddDocFormatCompatibilityInfo(f.Project.Guid, f.Project.GetAllMasks().Single().ItemPath, 7, 2, "//Component");
        Assert.Equal(new[] { "Compatibility information - Demo" }, Ide(() => f.Controller.ShowDocumentCompatibilityInfo(f.Project.Guid), null));
        Assert.Empty(Ide(() => f.Controller.ShowDocumentCompatibilityInfo(f.Project.Guid), null));

        string pool = f.Ws.File("Pool.iop", "iop");
        // Importing an ISO pool asks for a project name; the Iso project is added and the sink is
        // told to import the pool.
        Ide(() => f.Controller.ImportISOObjectFile(pool), form =>
        {
          Answers.Type(form, "textBoxProjectName", "Iso");
          Answers.Click(form, "btnAdd");
        });
        Assert.Contains(f.Ws.Model.WorkspaceItem.Projects, project => project.Name == "Iso");
        Assert.Contains("OnImportISOObjectPool", f.Ws.Sink.Calls);

        string projectFile = f.Project.ItemPath;
        // Opening the project file through the shell makes it the active project, and the last
        // sink call is its pool load with WorkspaceLoaded.
        f.Controller.ShellOpenProject(projectFile);
        Assert.Equal(projectFile, f.Ws.Model.WorkspaceItem.ActiveProject.ItemPath);
        Assert.Equal("OnLoadObjectPool WorkspaceLoaded", f.Sink.Calls.Last());
      }
    }
  }
}
