/*
 * Checks the rules the workspace model keeps when it loads, opens, removes, saves and fills
 * projects. Each test builds a throwaway folder through WorkspaceFixture, acts on its Model, and
 * checks the results, the files on disk and the calls recorded by the fixture's sink. Some tests
 * reload the workspace to see what survives a save and reopen. Others switch sink flags such as
 * PoolSaveFails or ActiveMaskRefused to make the IDE side refuse or fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVWorkspace;
using Xunit;

namespace Solnolia.Tests.Workspace
{
  public class WorkspaceRuleTests
  {
    /// <summary>
    /// Writes a minimal project file holding only a version and a platform id into its own
    /// subfolder, and returns the path that ws.File gives back. Tests compare that path with the
    /// item paths the model reports.
    /// </summary>
    private static string WriteProject(WorkspaceFixture ws, string name, string version, int platformId)
    {
      Directory.CreateDirectory(Path.Combine(ws.Folder, name));
      return ws.File(Path.Combine(name, name + ".jvp"), string.Format("<JetView-Project ProductVersion='{0}' PlatformID='{1}' />", version, platformId));
    }

    [Fact]
    public void Projects_of_unsupported_versions_or_platforms_are_refused_and_older_formats_answered_with_convert()
    {
      using (var ws = new WorkspaceFixture())
      {
        string tooOld = WriteProject(ws, "TooOld", "2.3.0.973", 5);
        string older = WriteProject(ws, "Older", "3.0.1.1867", 5);
        string current = WriteProject(ws, "Current", "3.3.6.2966", 5);
        string unknownPlatform = WriteProject(ws, "Unknown", "3.3.6.2966", 99);
        // The workspace lists five projects. One of them (Gone) never had a file written, so the
        // load has to cope with a missing project file as well as with refused ones.
        ws.File("Test.jvw", "<JetView-Workspace Name='Test' ActiveProject='Current/Current.jvp'>"
          + "<Project Path='TooOld/TooOld.jvp' /><Project Path='Older/Older.jvp' />"
          + "<Project Path='Current/Current.jvp' /><Project Path='Unknown/Unknown.jvp' /><Project Path='Gone/Gone.jvp' /></JetView-Workspace>");
        ws.Reload();

        // Only the older-format project and the current one survive the load, in their listed
        // order. The too-old project, the unknown platform and the missing file are all dropped.
        Assert.Equal(new[] { older, current }, ws.Model.WorkspaceItem.Projects.Select(project => project.ItemPath));
        Assert.Equal(current, ws.Model.GetProjectPath(ws.Model.GetActiveProjectGuid()));
        // Loading a project item on its own shows why it was dropped or kept: Convert for the
        // older format, and Cancel for the too-old version and for platform 99.
        Assert.Equal(JVOpenResult.Convert, new JVProjectItem(ws.Model.WorkspaceItem, older, Guid.NewGuid()).Load());
        Assert.Equal(JVOpenResult.Cancel, new JVProjectItem(ws.Model.WorkspaceItem, tooOld, Guid.NewGuid()).Load());
        Assert.Equal(JVOpenResult.Cancel, new JVProjectItem(ws.Model.WorkspaceItem, unknownPlatform, Guid.NewGuid()).Load());
      }
    }

    [Fact]
    public void Workspace_keeps_a_loaded_file_refuses_a_second_project_of_a_name_and_opens_a_project_on_its_own()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        // Counts the open notifications so far, so the next assertion can show that reloading adds
        // none.
        int opened = ws.Sink.Calls.Count(call => call == "OnAfterOpenWorkspace");
        // The same workspace file, given with backslashes, counts as the one already loaded. The
        // call still returns true but raises no second OnAfterOpenWorkspace.
        Assert.True(ws.Model.LoadWorkspace(ws.WorkspaceFile.Replace('/', '\\'), false));
        Assert.Equal(opened, ws.Sink.Calls.Count(call => call == "OnAfterOpenWorkspace"));
        // DEMO is refused even though its file would sit in another folder. So the name alone
        // decides, compared without regard to case against the project added above. A new name in
        // that folder is accepted.
        Assert.False(ws.Model.CanAddProject("DEMO", Path.Combine(ws.Folder, "Other", "Demo.jvp")));
        Assert.True(ws.Model.CanAddProject("Other", Path.Combine(ws.Folder, "Other", "Other.jvp")));

        // Opening a project by itself leaves no workspace path and makes that project the active
        // one, and saving still succeeds.
        ws.Model.ShellOpenProject(project.ItemPath);
        Assert.Equal("", ws.Model.GetWorkspacePath());
        Assert.Equal(project.ItemPath, ws.Model.GetProjectPath(ws.Model.GetActiveProjectGuid()));
        Assert.True(ws.Model.SaveWorkspace(false, true));

        // A second, separate fixture is disposed in finally, so its folder and model are released
        // even when an assertion fails.
        var other = new WorkspaceFixture();
        try
        {
          // Adding the existing project file to a fresh workspace gives it exactly one mask, a
          // window mask. The added project becomes active because it is the only one.
          JVProjectItem added = other.Model.WorkspaceItem.AddProject(project.ItemPath, PlatformType.pfNone, null, null, true, false);
          Assert.Equal(MaskType.WindowMask, added.GetAllMasks().Single().MaskType);
          Assert.Equal(added.Guid, other.Model.GetActiveProjectGuid());
        }
        finally
        {
          other.Dispose();
        }
      }
    }

    [Fact]
    public void Removing_the_active_project_closes_its_documents_once_makes_the_next_one_active_and_can_delete_its_folder()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem first = ws.AddProject("First");
        JVProjectItem second = ws.AddProject("Second");
        WorkspaceJobTests.AddMask(ws, second, "Kept");
        // The true argument makes the removal also delete the first project's folder from disk.
        ws.Model.RemoveProject(first, true);
        // Exactly one close is recorded, for the first project's only mask. The sink numbers masks
        // from one, so the first mask created is WindowMask1.jvi. The second project's masks stay
        // open.
        Assert.Equal(new[] { "OnCloseDocument WindowMask1.jvi" }, ws.Sink.Calls.Where(call => call.StartsWith("OnCloseDocument")));
        Assert.False(Directory.Exists(first.ProjectPath));
        Assert.Contains("OnRemoveObjectPool", ws.Sink.Calls);
        // With the first project gone, the second becomes active, and after a reload it is the
        // only project left.
        Assert.Equal(second.Guid, ws.Model.GetActiveProjectGuid());
        ws.Reload();
        Assert.Equal(new[] { second.Guid }, ws.Model.WorkspaceItem.GetAllProjectGuids());
      }
    }

    [Fact]
    public void A_workspace_that_fails_to_load_leaves_later_project_changes_reported()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        // A file whose root is a project rather than a workspace fails to load.
        Assert.False(ws.Model.LoadWorkspace(ws.File("Broken.jvw", "<JetView-Project />"), false));
        ws.Model.ShellOpenProject(project.ItemPath);
        ws.Model.SetProjectModified(ws.Model.GetActiveProjectGuid(), true);
        // Even after that failed load, the model still reaches the sink, so the modified change is
        // the last call recorded.
        Assert.Equal("OnProjectModifiedChanged True", ws.Sink.Calls.Last());
      }
    }

    [Fact]
    public void Start_page_is_only_a_mask_of_a_type_the_platform_allows_as_start_page()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject("Iso", PlatformType.pfISO_11783_6_L3_2004);
        JVFileItem workingSet = project.GetAllMasks().Single(mask => mask.MaskType == MaskType.WorkingSet);
        JVFileItem dataMask = project.GetAllMasks().Single(mask => mask.MaskType == MaskType.DataMask);
        // A working set mask is refused as active by the model itself, before the sink is asked.
        Assert.False(ws.Model.SetActiveMask(workingSet));
        // Now the sink refuses the change, so setting the data mask fails and the start page stays
        // Guid.Empty.
        ws.Sink.ActiveMaskRefused = true;
        Assert.False(ws.Model.SetActiveMask(dataMask));
        ws.Sink.ActiveMaskRefused = false;
        Assert.Equal(Guid.Empty, ws.Model.GetStartPage(project.Guid));
        // Once the sink accepts, the data mask becomes active and is also the start page.
        Assert.True(ws.Model.SetActiveMask(dataMask));
        Assert.True(dataMask.IsActive);

        JVFileItem keyGroup = ws.Model.AddNewMask(project, project.VisuFolderItem, Path.Combine(project.ProjectPath, "Keys.jvi"), MaskType.KeyGroup, "Keys", 9);
        // A key group mask cannot be active. SetActiveMask ends in an ArgumentNullException for
        // it.
        Assert.Throws<ArgumentNullException>(() => ws.Model.SetActiveMask(keyGroup));
        // The hardware item is not a mask, so it cannot be the start page, and the data mask
        // stays.
        Assert.False(ws.Model.SetStartPage(project.Guid, project.HardwareItem.Guid));
        Assert.Equal(dataMask.Guid, ws.Model.GetStartPage(project.Guid));
      }
    }

    [Fact]
    public void A_project_whose_pool_the_IDE_fails_to_save_reports_the_failure_and_stays_modified()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        project.IsModified = true;
        // The sink now throws a COMException from the pool save. SaveProject reports that as false
        // instead of letting it escape, and the modified flag is kept.
        ws.Sink.PoolSaveFails = true;
        Assert.False(ws.Model.SaveProject(project.Guid, true, true));
        Assert.True(ws.Model.IsProjectModified(project.Guid));
      }
    }

    [Fact]
    public void Hardware_resource_of_an_iso_project_is_asked_of_the_ide_and_taken_in_when_it_is_written()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject("Iso", PlatformType.pfISO_11783_6_L3_2004);
        // Creating an ISO project asks the IDE to create the hardware resource document. This sink
        // only records that request, so the test writes the file itself.
        Assert.Contains("OnCreateNewDocument Iso_Hardware.jrc", ws.Sink.Calls);
        string resource = Path.Combine(project.ProjectPath, "Iso_Hardware.jrc");
        File.WriteAllText(resource, "<JetView-Resources><Languages><Language Name='English' LocaleId='1033' /></Languages></JetView-Resources>");
        // Reporting the written file as created makes the model read it: its one language, locale
        // 1033, ends up on the hardware item's resource.
        ws.Model.NewDocumentCreated(project.ItemPath, resource);
        Assert.Equal(1033, project.HardwareItem.ResourceItem.Languages.Single().LocaleId);
        Assert.True(project.IsHardwareResource(project.HardwareItem.ResourceItem));
      }
    }

    [Fact]
    public void Tag_database_needs_its_extension_and_root_and_is_copied_into_the_project()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        string wrongExtension = ws.File("Tags.xml", "<JetSym-DeclarationExport />");
        // A file without the .jde extension is rejected with a plain Exception whose message names
        // the expected extension.
        Assert.Contains(".jde", Assert.Throws<Exception>(() => ws.Model.AddTagDBFile(project.VisuFolderItem, wrongExtension, false)).Message);

        string tags = ws.File("Tags.jde", "<?xml version='1.0' encoding='utf-8'?><JetSym-DeclarationExport />");
        // With true, the file is copied into the project folder. Adding the same file again throws
        // ArgumentException.
        JVFileItem item = ws.Model.AddTagDBFile(project.VisuFolderItem, tags, true);
        Assert.Equal(WorkspaceItemType.TagDBFile, item.ItemType);
        Assert.True(File.Exists(Path.Combine(project.ProjectPath, "Tags.jde")));
        Assert.Throws<ArgumentException>(() => ws.Model.AddTagDBFile(project.VisuFolderItem, tags, true));
      }
    }

    [Fact]
    public void A_mask_in_a_subfolder_points_at_the_project_pool_one_level_up_and_a_lost_comm_service_is_dropped()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        ws.Model.AddFolder(project.VisuFolderItem, "Sub");
        JVFileItem folder = project.VisuFolderItem.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        JVFileItem mask = ws.Model.AddNewMask(project, folder, Path.Combine(folder.ItemPath, "Deep.jvi"), MaskType.DataMask, "Deep", 3);
        // The sink wrote the mask with an empty RelatedObjectPool. Recalculating fills in a path
        // relative to the mask file: one level up from Sub reaches the project's Demo.jop.
        ws.Model.RecalcMaskRelatedObjectPool(mask);
        var doc = new XmlDocument();
        doc.Load(mask.ItemPath);
        Assert.Equal("./../Demo.jop", doc.SelectSingleNode("//Property[@Name='RelatedObjectPool']/Value").InnerText);

        string service = Path.Combine(project.ProjectPath, "Services.jcs");
        File.WriteAllText(service, "<JetView-Communication-Services Version='1.2' />");
        ws.Model.AddNewCommunicationService(project.VisuFolderItem, service);
        Assert.True(ws.Model.SaveProject(project.Guid, true, false));
        // The service file is deleted after the save. On reload the model drops the missing
        // service and marks the project modified, since its saved state no longer matches.
        File.Delete(service);
        ws.Reload();
        Assert.Null(ws.Model.GetProjectFromGuid(project.Guid).VisuFolderItem.CommServiceFile);
        Assert.True(ws.Model.IsProjectModified(project.Guid));
      }
    }

    [Fact]
    public void A_folder_keeps_its_own_comm_service_when_the_project_is_reopened()
    {
      using (var ws = new WorkspaceFixture())
      {
        JVProjectItem project = ws.AddProject();
        ws.Model.AddFolder(project.VisuFolderItem, "Sub");
        JVFileItem folder = project.VisuFolderItem.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        // The service sits in the subfolder and is attached to that folder rather than to the
        // project's visu folder.
        string service = Path.Combine(folder.ItemPath, "Services.jcs");
        File.WriteAllText(service, "<JetView-Communication-Services Version='1.2' />");
        ws.Model.AddNewCommunicationService(folder, service);
        Assert.True(ws.Model.SaveProject(project.Guid, true, false));
        ws.Reload();
        // The reload builds new items, so the folder has to be looked up again before checking
        // that it still points at its own service file.
        folder = ws.Model.GetProjectFromGuid(project.Guid).VisuFolderItem.Items.OfType<JVFileItem>().Single(item => item.ItemType == WorkspaceItemType.Folder);
        Assert.Equal(service, folder.CommServiceFile.ItemPath);
      }
    }
  }
}
