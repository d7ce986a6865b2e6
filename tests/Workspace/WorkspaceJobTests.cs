/*
 * Runs the workspace Model through whole jobs. Most tests take a WorkspaceFixture, add projects,
 * controllers, displays, masks, files and services through the Model, then save and reload. They
 * check the result through the Model's lookups and events, the files on disk and the calls the
 * sink records. One test instead runs the host assembly, reached through the IdeHost extern alias,
 * as a separate mono process to create a sample workspace and later build it, reopening it in
 * between with that assembly's ModelSink. Small helpers turn the Model's non-generic enumerators
 * into typed arrays and add controllers and data masks.
 */
extern alias IdeHost;

using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Solnolia.Common.Components.Tracing;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem.Hardware;
using Solnolia.Jet32DotNet;
using Solnolia.JVWorkspace;
using Xunit;

namespace Solnolia.Tests.Workspace
{
  /// <summary>
  /// Keeps no state; each test makes and disposes its own fixture or model.
  /// </summary>
  public class WorkspaceJobTests
  {
    /// <summary>
    /// Drains a non-generic enumerator in order; Cast throws InvalidCastException if any element is
    /// not a boxed Guid.
    /// </summary>
    private static Guid[] Guids(IEnumerator enumerator)
    {
      var list = new ArrayList();
      while (enumerator.MoveNext())
      {
        list.Add(enumerator.Current);
      }
      return list.Cast<Guid>().ToArray();
    }

    /// <summary>
    /// Reloads the file from disk on each call, so it shows what was last saved.
    /// </summary>
    private static XmlElement XmlDocumentElement(string file)
    {
      var doc = new XmlDocument();
      doc.Load(file);
      return doc.DocumentElement;
    }

    /// <summary>
    /// As Guids, but for string elements.
    /// </summary>
    private static string[] Strings(IEnumerator enumerator)
    {
      var list = new ArrayList();
      while (enumerator.MoveNext())
      {
        list.Add(enumerator.Current);
      }
      return list.Cast<string>().ToArray();
    }

    /// <summary>
    /// Looks up the Ethernet communication service template and asserts it exists before the
    /// controller is added with it.
    /// </summary>
    internal static JVControllerItem AddController(WorkspaceFixture ws, JVProjectItem project, string name)
    {
      JVCommServiceTemplate service;
      Assert.True(JVCommServiceTemplates.GetCommunicationServiceTemplate(Jet32.JET32INTERFACEDotNet.INTERFACE_ETHERNET, out service));
      return ws.Model.AddHardwareController(project, name, service);
    }

    /// <summary>
    /// Creates a data mask file, named after the mask, in the project folder and places it under
    /// the project's visu folder item.
    /// </summary>
    internal static JVFileItem AddMask(WorkspaceFixture ws, JVProjectItem project, string name)
    {
      return ws.Model.AddNewMask(project, project.VisuFolderItem, Path.Combine(project.ProjectPath, name + ".jvi"), MaskType.DataMask, name, 10);
    }

    [Fact]
    public void workspace_is_created_loaded_saved_and_closed_and_another_file_is_refused()
    {
      using (var ws = new WorkspaceFixture())
      {
        Assert.True(ws.Model.IsValidWorkspace());
        Assert.Equal(ws.WorkspaceFile, ws.Model.GetWorkspacePath());
        Assert.Contains("OnAfterOpenWorkspace", ws.Sink.Calls);
        // Saving writes the workspace file, whose root element and Name attribute are read back;
        // the name is the file name without extension.
        Assert.True(ws.Model.SaveWorkspace(true, true));
        Assert.Equal("JetView-Workspace", XmlDocumentElement(ws.WorkspaceFile).Name);
        Assert.Equal("Test", XmlDocumentElement(ws.WorkspaceFile).GetAttribute("Name"));

        // Closing invalidates the model's workspace and is reported to the sink.
        ws.Model.CloseWorkspace();
        Assert.False(ws.Model.IsValidWorkspace());
        Assert.Contains("OnAfterCloseWorkspace", ws.Sink.Calls);

        string created = Path.Combine(ws.Folder, "Created.jvw");
        // CreateWorkspace writes the file and also leaves it as the current workspace.
        ws.Model.CreateWorkspace(created);
        Assert.Equal(created, ws.Model.GetWorkspacePath());
        Assert.Equal("Created", XmlDocumentElement(created).GetAttribute("Name"));
        ws.Model.CloseWorkspace();

        // A file whose root is a project element rather than a workspace is refused, and no
        // workspace stays open.
        string other = ws.File("Other.jvw", "<JetView-Project ProductVersion='3.3.6.2966' />");
        Assert.False(ws.Model.LoadWorkspace(other, false));
        Assert.False(ws.Model.IsValidWorkspace());
      }
    }

    [Fact]
    public void project_is_created_with_its_files_saved_loaded_and_made_active()
    {
      using (var ws = new WorkspaceFixture())
      {
        // AddProject creates a Demo folder holding these files, adds the default window mask
        // WindowMask1.jvi and makes the new project active, each step reported to the sink.
        JVProjectItem project = ws.AddProject();
        string folder = Path.Combine(ws.Folder, "Demo");
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jvp")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jhw")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jsr")));
        Assert.True(File.Exists(Path.Combine(folder, "Demo.jpuo")));
        Assert.True(File.Exists(Path.Combine(folder, "JVERDevicePC.xml")));
        Assert.Equal("Display1", project.HardwareItem.DisplayListItem.ActiveDisplay.DisplayName);
        Assert.Contains("OnCreateNewObjectPool", ws.Sink.Calls);
        Assert.Contains("OnCreateNewMaskFile WindowMask1.jvi", ws.Sink.Calls);
        Assert.Equal(project.Guid, ws.Model.GetActiveProjectGuid());
        Assert.Contains("OnActiveProjectChanged " + project.Guid, ws.Sink.Calls);

        // The file must exist before AddFile is called; null gives no folder item to add it under.
        File.WriteAllText(Path.Combine(folder, "Api.h"), "");
        ws.Model.AddFile(project, null, Path.Combine(folder, "Api.h"));
        Assert.True(ws.Model.SaveProject(project.Guid, true, true));
        ws.Reload();
        JVProjectItem loaded = ws.Model.GetProjectFromGuid(project.Guid);
        // The stored item path ends in a forward slash and the file name.
        Assert.Contains(loaded.Items.OfType<JVFileItem>(), item => item.ItemPath.EndsWith("/Api.h"));
        Assert.Equal(PlatformType.pfJVER_PC, loaded.Platform);
        Assert.Equal(MaskType.WindowMask, loaded.GetAllMasks().Single().MaskType);
        Assert.Equal("Display1", loaded.HardwareItem.DisplayListItem.Items.Single().Name);
        Assert.Equal(project.Guid, ws.Model.GetActiveProjectGuid());

        // Marking the project modified and saving clears the flag and has the sink save the object
        // pool and masks.
        loaded.IsModified = true;
        Assert.True(ws.Model.SaveProject(loaded.Guid, true, true));
        Assert.False(ws.Model.IsProjectModified(loaded.Guid));
        Assert.Contains("OnSaveObjectPoolAndMasks", ws.Sink.Calls);

        // The active project chosen here is written by SaveWorkspace and restored on reload.
        JVProjectItem second = ws.AddProject("Second");
        ws.Model.WorkspaceItem.ActiveProject = second;
        Assert.Contains("OnActiveProjectChanged " + second.Guid, ws.Sink.Calls);
        Assert.True(ws.Model.SaveWorkspace(false, true));
        ws.Reload();
        Assert.Equal(second.Guid, ws.Model.GetActiveProjectGuid());
      }
    }
  
    [Fact]
    public void controllers_and_displays_are_added_renamed_and_read_back()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        // Setting Name on the returned item renames the controller before it is saved.
        AddController(ws, project, "PLC1").Name = "PLC2";
        JVDisplayItem display;
        ws.Model.AddNewDisplay(project, JVDisplayTemplates.Items.First(), "Display2", out display);
        Assert.Contains("NewDisplayAdded Display2", ws.Sink.Calls);
        // The display is found by the project path and its current name.
        ws.Model.ChangeDisplayName(project.ItemPath, "Display2", "Panel");
        Assert.True(ws.Model.SaveProject(project.Guid, true, true));

        ws.Reload();
        // After reload only the renamed controller is listed, with its XML and service ID path.
        Assert.Equal(new[] { "PLC2" }, Strings(ws.Model.GetControllerNames(project.Guid, false)));
        Assert.Contains("<Property", ws.Model.GetControllerXmlNode(project.Guid, "PLC2"));
        // Built with Path.Combine, so the expected separator is the platform's own.
        Assert.Equal(Path.Combine("Jet32STX", "Jet32STX.xml"), ws.Model.GetControllerServiceID(project.Guid, "PLC2"));
        JVHardwareItem hardware = ws.Model.GetProjectFromGuid(project.Guid).HardwareItem;
        Assert.Equal(new[] { "Display1", "Panel" }, hardware.DisplayListItem.Items.Select(item => item.Name).ToArray());
        // The added display keeps its service ID path across save and reload.
        Assert.Equal(display.ServiceID_RelativePath, ((JVDisplayItem)hardware.DisplayListItem.Items[1]).ServiceID_RelativePath);
      }
    }

    [Fact]
    public void masks_files_and_folders_are_added_and_removed_and_a_wrong_tag_database_is_refused()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        JVFileItem mask = AddMask(ws, project, "Start");
        Assert.Equal(MaskType.DataMask, mask.MaskType);
        // Making the mask active also makes it the project's start page.
        Assert.True(ws.Model.SetActiveMask(mask));
        Assert.Equal(mask.Guid, ws.Model.GetStartPage(project.Guid));

        string existing = Path.Combine(project.ProjectPath, "Old.jvi");
        // A copy of the Start mask is added as an existing mask; with the default WindowMask1 the
        // project then has three.
        File.Copy(mask.ItemPath, existing);
        Assert.True(ws.Model.AddExistingMask(project.Guid, existing, MaskType.DataMask));
        Assert.Equal(3, Guids(ws.Model.GetMasksFromProject(project.Guid)).Length);

        ws.Model.AddFolder(project.VisuFolderItem, "Pictures");
        JVFileItem folder = project.VisuFolderItem.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        // With the last argument true, the file is copied from the workspace folder into the
        // folder's directory under the project.
        JVFileItem file = ws.Model.AddFile(folder, ws.File("logo.png", "png"), true);
        Assert.True(File.Exists(Path.Combine(project.ProjectPath, "Pictures", "logo.png")));
        // a file that already lies in the project folder is added in place
        Assert.NotNull(ws.Model.AddFile(project.VisuFolderItem, ws.File(Path.Combine("Demo", "Notes.txt"), "notes"), true));
        // A folder that still holds a file is not removed.
        Assert.False(ws.Model.RemoveFolder(folder));
        // Removing with true deletes the file on disk and has the sink close its document. After
        // that the empty folder can go, with its directory and its GUID entry.
        ws.Model.RemoveFile(file, true);
        Assert.False(File.Exists(file.ItemPath));
        Assert.Contains("OnCloseDocument logo.png", ws.Sink.Calls);
        Assert.True(ws.Model.RemoveFolder(folder));
        Assert.False(Directory.Exists(folder.ItemPath));
        Assert.Null(ws.Model.GetItemFromGuid(folder.Guid));

        string tags = ws.File("Tags.jde", "<?xml version='1.0'?><JetSym-Other />");
        // Assert.Throws matches the exact type, so the refusal is a plain Exception whose message
        // names the TagDB check.
        Exception refused = Assert.Throws<Exception>(() => ws.Model.AddTagDBFile(project.VisuFolderItem, tags, false));
        Assert.Contains("not a valid TagDB", refused.Message);
      }
    }

    /// <summary>Runs the IDE stand-in (Host.exe) with the given command and returns its exit code and output.</summary>
    private static Tuple<int, string> RunIde(string arguments)
    {
      // Runs the host assembly under mono, its path taken from a type in the aliased assembly and
      // quoted in case it has spaces. Both streams are redirected into one buffer.
      var start = new ProcessStartInfo("mono", "\"" + typeof(IdeHost::Solnolia.Host.ModelSink).Assembly.Location + "\" " + arguments)
      {
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };
      var output = new StringBuilder();
      using (Process process = Process.Start(start))
      {
        // Output and error events arrive on other threads, possibly at once, so appends are
        // locked. The null Data sent at the end of each stream adds an empty line.
        DataReceivedEventHandler read = (sender, e) => { lock (output) output.AppendLine(e.Data); };
        process.OutputDataReceived += read;
        process.ErrorDataReceived += read;
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // Waits two minutes at most; a hung process is killed instead of blocking the run.
        if (!process.WaitForExit(120000))
        {
          process.Kill();
        }
        // The wait with no timeout also waits until the redirected streams have been read to their
        // end, so the buffer is complete.
        process.WaitForExit();
        lock (output)
        {
          return Tuple.Create(process.ExitCode, output.ToString());
        }
      }
    }

    [Fact]
    public void a_mask_added_in_a_folder_and_an_added_display_are_saved_reopened_and_built_with_the_IDE_stand_in()
    {
      // Uses its own folder rather than a fixture, since the host process creates the workspace.
      string folder = Path.Combine(Path.GetTempPath(), "sol002_" + Guid.NewGuid().ToString("N"));
      string workspace = Path.Combine(folder, "Sample.jvw");
      var sink = new IdeHost::Solnolia.Host.ModelSink();
      var model = new Model();
      try
      {
        // The sample command creates the workspace file; the test requires exit code 0.
        Assert.Equal(0, RunIde("sample \"" + workspace + "\"").Item1);
        model.Initialize();
        // Same setup as the fixture but with the host's ModelSink; the component factory is then
        // created from the native instance.
        model.SetComSink(Marshal.GetIUnknownForObject(sink));
        unsafe
        {
          Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(Solnolia.JetComponentFactory.NativeComponentFactory.Instance.Native);
        }
        // Each opening loads the workspace and takes its single project. The sink loads the
        // project's object pool before the masks are initialized.
        Func<JVProjectItem> open = () =>
        {
          Assert.True(model.LoadWorkspace(workspace, false));
          JVProjectItem opened = model.WorkspaceItem.Projects.Single();
          sink.LoadPool(opened);
          model.InitAllProjectMasks(opened.Guid);
          return opened;
        };

        // as the workspace view adds them: a folder on the project, a mask in it, then a display, each saved
        JVProjectItem project = open();
        model.AddFolder(project, "Screens");
        JVFileItem screens = project.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        string name;
        int id;
        // The sink supplies the name and ID of the new data mask; its file goes into the Screens
        // folder.
        sink.GetNewMaskInfo(project.Guid, MaskType.DataMask, out name, out id);
        string maskFile = Path.Combine(screens.ItemPath, name + ".jvi");
        model.AddNewMask(project, screens, maskFile, MaskType.DataMask, name, id);
        // Saved after the mask and again after the display, then closed, so the reopening reads
        // both from disk.
        Assert.True(model.SaveProject(project.Guid, true, true));
        JVDisplayItem display;
        model.AddNewDisplay(project, JVDisplayTemplates.Items.First(), "Display2", out display);
        Assert.True(model.SaveProject(project.Guid, true, true));
        model.CloseWorkspace();

        project = open();
        // The mask is found by its file path and keeps the name it was given.
        Assert.Equal(name, project.GetAllMasks().Single(mask => mask.ItemPath == maskFile).ObjectName);
        Assert.Equal(new[] { "Display1", "Display2" }, project.HardwareItem.DisplayListItem.Items.Select(item => item.Name).ToArray());
        model.CloseWorkspace();

        Tuple<int, string> build = RunIde("compile \"" + workspace + "\""); // ends with 1 unless the build has 0 errors
        Assert.True(build.Item1 == 0, build.Item2);
      }
      finally
      {
        // Runs even when an assert fails, so the model is released and the folder removed.
        model.Dispose();
        Directory.Delete(folder, true);
      }
    }

    [Fact]
    public void masks_take_their_objects_from_the_project_object_pool_and_object_edits_go_to_the_ide()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        JVFileItem mask = project.GetAllMasks().Single();
        // Writes an object pool in which the data mask Main (ID 1) points at the project's
        // WindowMask1.jvi. Through proxy 10 it holds the 40 by 20 picture Logo (ID 2).
        File.WriteAllText(Path.Combine(project.ProjectPath, "Demo.jop"), "<JetView-ObjectPool><Objects>"
          + "<Object Class='CDataMask' ObjectName='Main' JVS-ID='1'><PropertySheet Name='Model'><Property Name='Path'><Value>WindowMask1.jvi</Value></Property></PropertySheet>"
          + "<Objects><Object JVS-ID='10' /></Objects></Object>"
          + "<Object Class='CProxy' ObjectName='' JVS-ID='10'><Objects><Object JVS-ID='2' /></Objects></Object>"
          + "<Object Class='CPicture' ObjectName='Logo' JVS-ID='2'><PropertySheet Name='Picture'><Property Name='Width'><Value>40</Value></Property>"
          + "<Property Name='Height'><Value>20</Value></Property></PropertySheet></Object></Objects></JetView-ObjectPool>");
        unsafe
        {
          Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(Solnolia.JetComponentFactory.NativeComponentFactory.Instance.Native);
        }
        // The pool is loaded with a map from the mask's GUID to its file before
        // InitAllProjectMasks reads the mask objects from it.
        Solnolia.JetComponentFactory.NativeComponentFactory.Instance.ObjectPoolManager.Load(project.Guid, project.ItemPath,
          new System.Collections.Generic.Dictionary<Guid, string> { { mask.Guid, mask.ItemPath } });

        ws.Model.InitAllProjectMasks(project.Guid);
        Assert.Equal("Main", mask.ObjectName);
        Assert.Equal("1", mask.ObjectID);
        // The mask's single child object is the picture, not the proxy between them.
        var picture = new JVObjectItem(mask, ws.Model.GetChildObjects(mask).Single());
        Assert.Equal(JVObjectItem.NativeObjectType.Picture, picture.ObjectType);
        Assert.Equal("Logo", picture.Name);
        // Size formatted from the Width and Height properties as width x height.
        Assert.Equal("40 x 20", picture.ObjectSize);
        Assert.Same(project, picture.Project);
        Assert.True(ws.Model.ChangingObjectIDorNameIsEditEnabled(picture));
        string error;
        // Renaming, the events check and the removal are passed to the IDE through the sink, as
        // the last three recorded calls show.
        Assert.True(ws.Model.SetObjectName(picture, "Brand", out error));
        Assert.True(ws.Model.ItemCanAddEvents(picture));
        ws.Model.RemoveObjectFromParentItem(picture);
        Assert.Equal(new[] { "SetObjectName", "OnObjectItemCanAddEvents", "OnRemoveObjectFromParentItem" }, ws.Sink.Calls.Skip(ws.Sink.Calls.Count - 3));
      }
    }

    [Fact]
    public void a_new_communication_service_is_written_an_existing_one_added_and_one_set_active()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        JVControllerItem controller = AddController(ws, project, "PLC1");
        JVFileItem mask = AddMask(ws, project, "Start");
        string file = Path.Combine(project.ProjectPath, "Services.jcs");
        // Writes a new services file for the given controller, with a default group and a tree
        // state keyed by the lower-cased controller name. It also makes that file the mask's
        // communication service.
        JVFileItem service = ws.Model.AddNewCommunicationService(project.VisuFolderItem, file, new[] { controller.ControllerData }.ToList());
        var doc = new XmlDocument();
        doc.Load(file);
        Assert.Equal("1.2", doc.DocumentElement.GetAttribute("Version"));
        Assert.NotNull(doc.SelectSingleNode("/JetView-Communication-Services/Service[@Name='PLC1']/Groups/Group[@Name='NewGroup1']"));
        Assert.Equal("plc1", doc.SelectSingleNode("//Layout/TreeState/@TopItemKey").Value);
        Assert.Equal(service.Guid, ws.Model.GetMaskCommService(mask.Guid, true));

        string copy = Path.Combine(project.ProjectPath, "Other.jcs");
        File.Copy(file, copy);
        // Adding an existing copy, with no controller list, makes that copy the mask's service
        // instead.
        JVFileItem other = ws.Model.AddNewCommunicationService(project.VisuFolderItem, copy);
        Assert.Equal(other.Guid, ws.Model.GetMaskCommService(mask.Guid, true));
        // Setting one service active clears the other; the choice is saved and restored on reload.
        ws.Model.SetActiceCommService(service);
        Assert.True(service.IsActive);
        Assert.False(other.IsActive);

        Assert.True(ws.Model.SaveProject(project.Guid, true, false));
        ws.Reload();
        Assert.Equal(service.Guid, ws.Model.GetMaskCommService(mask.Guid, true));
      }
    }

    [Fact]
    public void the_guid_lookups_answer_for_projects_masks_and_hardware()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        AddController(ws, project, "PLC1");
        JVFileItem mask = AddMask(ws, project, "Start");
        ws.Model.SetActiveMask(mask);
        Assert.True(ws.Model.SaveProject(project.Guid, true, true));
        ws.Reload();

        Assert.Equal(new[] { project.Guid }, Guids(ws.Model.GetAllProjectGuids()));
        Assert.Contains(mask.Guid, Guids(ws.Model.GetMasksFromProject(project.Guid)));
        Assert.Equal(WorkspaceItemType.Page, ws.Model.GetItemType(mask.Guid));
        Assert.Equal(MaskType.DataMask, ws.Model.GetMaskType(mask.Guid));
        // Compared without regard to case.
        Assert.Equal(mask.ItemPath, ws.Model.GetPathFromGuid(mask.Guid), StringComparer.OrdinalIgnoreCase);
        Assert.Equal(mask.Guid, ws.Model.GetGuidFromPath(project.Guid, mask.ItemPath));
        Assert.Equal(project.Guid, ws.Model.GetProjectGuidFromChildGuid(mask.Guid));
        Assert.Equal(project.Guid, ws.Model.GetGuidFromProjectPath(project.ItemPath));
        Assert.Equal(mask.Guid, ws.Model.GetStartPage(project.Guid));
        Assert.Equal(PlatformType.pfJVER_PC, ws.Model.GetProjectPlatform(project.Guid));
        Assert.Equal("JetView ER (PC)", ws.Model.GetProjectPlatformName(project.Guid));
        Assert.StartsWith("<Hardware Name=\"PLC1\"", ws.Model.GetControllerXmlNode(project.Guid, "PLC1"));
        Assert.NotNull(ws.Model.GetDeploymentSettings(project.Guid));
        // The expected output folder is ProjectPath with output appended by plain concatenation.
        Assert.Equal(project.ProjectPath + "output", ws.Model.GetProjectOutputFolder(project.Guid));
      }
    }

    [Fact]
    public void trace_events_are_saved_to_a_text_file()
    {
      using (var ws = new WorkspaceFixture())
      {
        // Records a warning with event ID 7.
        ws.Model.TraceEvent(JVTraceEventType.Warning, 7, "Tank level low");
        string log = Path.Combine(ws.Folder, "Logs", "events.txt");
        string missing = Path.Combine(ws.Folder, "Missing.jvw");
        // The failed load of a missing file is traced as well.
        Assert.False(ws.Model.LoadWorkspace(missing, false));
        // The test never creates Logs; SaveTraceEventsToFile writes one event per line there.
        ws.Model.SaveTraceEventsToFile(log);
        string[] lines = File.ReadAllLines(log);
        Assert.Contains("Tank level low", lines);
        Assert.Contains("Cannot find file " + missing + " open workspace failed.", lines);
      }
    }

    [Fact]
    public void compatibility_info_is_recorded_and_scanned_over_the_project_files()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        JVFileItem first = AddMask(ws, project, "First");
        JVFileItem second = AddMask(ws, project, "Second");
        File.WriteAllText(second.ItemPath, "<JetView-Mask><Gradient /></JetView-Mask>");
        // Each call records, in CompatibilityInfo.xml, a key ID with a relevance and an XPath for
        // one file. The file appears there by its name relative to the project.
        ws.Model.AddDocFormatCompatibilityInfo(project.Guid, first.ItemPath, 12, 2, "//PropertySheets");
        ws.Model.AddDocFormatCompatibilityInfo(project.Guid, second.ItemPath, 13, 1, "//Gradient");
        string info = Path.Combine(project.ProjectPath, "CompatibilityInfo.xml");
        var doc = new XmlDocument();
        doc.Load(info);
        Assert.Equal("2", doc.SelectSingleNode("//File[@Path='First.jvi']/Key[@ID='12']/@Relevance").Value);

        // First now holds a Gradient element and no PropertySheets.
        File.WriteAllText(first.ItemPath, "<JetView-Mask><Gradient /></JetView-Mask>");
        // The scan applies the recorded XPaths to the project files again. Key 12 leaves First,
        // key 13 is added there and stays on Second, and key 12 is found in the default
        // WindowMask1.jvi.
        ws.Model.ScanAllProjectFilesForCompatibilityInfo(project.Guid);
        doc.Load(info);
        Assert.Null(doc.SelectSingleNode("//File[@Path='First.jvi']/Key[@ID='12']"));
        Assert.NotNull(doc.SelectSingleNode("//File[@Path='First.jvi']/Key[@ID='13']"));
        Assert.NotNull(doc.SelectSingleNode("//File[@Path='Second.jvi']/Key[@ID='13']"));
        Assert.NotNull(doc.SelectSingleNode("//File[@Path='WindowMask1.jvi']/Key[@ID='12']"));
      }
    }

    [Fact]
    public void the_events_of_the_views_fire()
    {
      using (var ws = new WorkspaceFixture())
      {
        var events = new System.Collections.Generic.List<string>();
        ws.Model.ItemLoaded += item => events.Add("loaded " + item.GetType().Name);
        ws.Model.ItemAdded += item => events.Add("added " + item.GetType().Name);
        ws.Model.ItemRemoved += item => events.Add("removed " + item.GetType().Name);
        ws.Model.ItemSaved += item => events.Add("saved " + item.GetType().Name);
        ws.Model.OnNeedItemUpdate += (sender, e) => events.Add("update " + (e.Item == null ? "" : e.Item.GetType().Name));

        // Adding a project raises the added event, saves the workspace and asks for an update of
        // the project item.
        JVProjectItem project = ws.AddProject();
        Assert.Contains("added JVProjectItem", events);
        Assert.Contains("saved JVWorkspaceItem", events);
        Assert.Contains("update JVProjectItem", events);
        JVFileItem mask = AddMask(ws, project, "Start");
        Assert.Contains("added JVFileItem", events);
        // Removing the mask raises the removed event and an update of the visu folder.
        Assert.True(ws.Model.RemoveMask(project, mask));
        Assert.Contains("removed JVFileItem", events);
        Assert.Contains("update JVVisuFolderItem", events);

        // Reload raises the loaded event for the workspace item.
        ws.Reload();
        Assert.Contains("loaded JVWorkspaceItem", events);
        // Clearing the active project sends the empty GUID to the sink.
        ws.Model.WorkspaceItem.ActiveProject = null;
        Assert.Contains("OnActiveProjectChanged " + Guid.Empty, ws.Sink.Calls);
      }
    }
  }
}
