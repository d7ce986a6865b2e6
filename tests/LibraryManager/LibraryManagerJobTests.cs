/*
 * Exercises the shared library manager through its public jobs: loading, creating, copying,
 * moving, renaming, removing, exporting, importing, searching and picking up outside file changes.
 * The manager does its work asynchronously and asks through its own dialogs. So each step either
 * answers the expected form through LibraryFolder.Run or Answer, or polls with WaitUntil until the
 * component tree or the library file shows the change. All tests share one manager and one library
 * folder, so each uses library names of its own. Files are read through LibraryFolder.Text, which
 * reads them from another process.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solnolia.Common.Components.Keywords;
using Solnolia.Common.JetViewSystem;
using Xunit;

namespace Solnolia.Tests.LibraryManager
{
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using LibraryManager = Solnolia.JetUtilityServer.LibraryManager.LibraryManager;

  /// <summary>
  /// The collection gives every test here the same LibraryFolder, and with it the one manager,
  /// which the fixture has already initialized.
  /// </summary>
  [Collection("LibraryManager")]
  public class LibraryManagerJobTests
  {
    private readonly LibraryFolder _folder;

    public LibraryManagerJobTests(LibraryFolder folder)
    {
      _folder = folder;
    }

    private static LibraryManager Manager
    {
      get { return LibraryManager.Instance; }
    }

    [Fact]
    public void Initialize_loads_the_libraries_of_both_formats_and_the_standard_library_is_created_where_there_is_none()
    {
      // WaitOne(0) checks the event without waiting, so Initialize must already have finished.
      Assert.True(Manager.Initialized.WaitOne(0));
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      // The descendants are the Valves directory and then the control, so Skip(1) leaves only the
      // control. Its ToString is its backslash path from the library.
      Assert.Equal("Pumps\\Valves\\Ball valve", string.Join(",", pumps.GetEnumerableDescendants().Select(c => c.ToString()).Skip(1)));
      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => motors.HasChildren);
      var servo = (Control)motors.GetEnumerableDescendants().Last();
      Assert.Equal("Motors\\Drives\\Servo", servo.ToString());
      // The version 2.0 file gives the control its control data and its keywords.
      Assert.Equal(LibraryXml.ControlData, servo.ControlData);
      Assert.Contains("Servo keyword", servo.UserKeywords);

      // With no standard library in the folder, exactly one is created, named JetStdLibrary; its
      // file is written later, so the test waits for it.
      Library standard = Manager.GetOrCreateDefaultLibrary().Single();
      Assert.Equal("JetStdLibrary", standard.Name);
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("JetStdLibrary")));
    }

    [Fact]
    public void A_library_a_directory_and_a_control_are_created_and_a_clashing_control_saved_as_copy()
    {
      Library sensors = LibraryFolder.NewLibrary("Sensors");
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("Sensors")));
      // The author comes from the Context passed to the manager.
      Assert.Equal("Tester", sensors.Author);

      Assert.True(LibraryFolder.Run(() => Manager.CreateNewDirectory(LibraryFolder.Context, sensors), "DlgSelectNewText", dlg =>
      {
        LibraryFolder.EnterName(dlg, "Pressure");
        LibraryFolder.Click(dlg, "&OK");
      }));
      LibraryFolder.WaitUntil(() => sensors.HasChildren);
      var pressure = (Directory)sensors.GetEnumerableChildren().Single();

      // The control is created twice with the same name. The first time it is saved as Gauge; the
      // second time the clash shows DlgCopy, and its Save button keeps both by naming the new one
      // Copy_of_Gauge.
      for (int i = 0; i < 2; i++)
      {
        LibraryFolder.Run(() => { Manager.CreateNewControl(LibraryFolder.Context, pressure, LibraryXml.ControlData, Convert.FromBase64String(LibraryXml.Png)); return 0; },
          "JvLibControlConfiguration", dlg =>
          {
            LibraryFolder.EnterName(dlg, "Gauge");
            // Keywords are entered one per line.
            LibraryFolder.EnterName(dlg, "bar" + Environment.NewLine + "psi", "textBoxKeywords");
            LibraryFolder.Click(dlg, "&OK");
          });
        // Waiting until the file holds Gauge makes sure the first control is saved before the
        // second one is created.
        if (i == 0) LibraryFolder.WaitUntil(() => _folder.Text("Sensors").Contains("Gauge"));
        else LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonSave"));
      }
      LibraryFolder.WaitUntil(() => pressure.GetEnumerableChildren().Count() == 2);
      Assert.Equal("Copy_of_Gauge,Gauge", string.Join(",", pressure.GetEnumerableChildren().Select(c => c.Name).OrderBy(n => n)));
      var gauge = (Control)pressure.GetEnumerableChildren().First(c => c.Name == "Gauge");
      Assert.Equal(new[] { "bar", "psi" }, gauge.UserKeywords.OrderBy(k => k));
      Assert.Equal(3, gauge.CountJvsObjects(-1));
      LibraryFolder.WaitUntil(() => _folder.Text("Sensors").Contains("Copy_of_Gauge"));
    }

    [Fact]
    public void Components_are_copied_moved_renamed_and_removed_and_a_removed_library_loses_its_file()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      // Children passed to NewLibrary are copied: the new library gets its own Valves directory,
      // and Pumps keeps its children.
      Library workshop = LibraryFolder.NewLibrary("Workshop", pumps.GetEnumerableChildren().ToArray());
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("Workshop")));
      var valves = (Directory)workshop.GetEnumerableChildren().Single();
      Assert.Equal("Workshop\\Valves\\Ball valve", valves.GetEnumerableChildren().Single().ToString());
      Assert.True(pumps.HasChildren);

      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => motors.HasChildren);
      Component servo = motors.GetEnumerableDescendants().Last();
      // Copying Servo into a directory without a clash adds a new object of the same name.
      Assert.True(Manager.Copy(LibraryFolder.Context, valves, new[] { servo }));
      LibraryFolder.WaitUntil(() => valves.GetEnumerableChildren().Count() == 2);
      Component copy = valves.GetEnumerableChildren().Last();
      Assert.Equal("Servo", copy.Name);
      Assert.NotSame(servo, copy);

      Assert.True(Manager.Copy(LibraryFolder.Context, valves, new[] { servo }));
      // The second copy clashes, and Replace swaps the earlier copy for a new object, so the count
      // stays 2.
      LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonReplace"));
      // The copy and its replacement have the same name, so the replacement is detected by the old
      // object leaving the directory.
      LibraryFolder.WaitUntil(() => !valves.GetEnumerableChildren().Any(c => ReferenceEquals(c, copy)));
      Assert.Equal(2, valves.GetEnumerableChildren().Count());
      copy = valves.GetEnumerableChildren().Last();

      // Move reparents the copy from the Valves directory to the library root.
      Assert.True(Manager.Move(LibraryFolder.Context, workshop, new[] { copy }));
      LibraryFolder.WaitUntil(() => workshop.GetEnumerableChildren().Count() == 2);
      Assert.Same(workshop, copy.Parent);
      Assert.Single(valves.GetEnumerableChildren());

      Manager.ChangeComponentName(LibraryFolder.Context, copy, "Stepper");
      LibraryFolder.WaitUntil(() => _folder.Text("Workshop").Contains("Stepper"));
      Assert.Equal("Workshop\\Stepper", copy.ToString());

      // Remove asks for confirmation in a message box, answered Yes. Removing a whole library
      // below also deletes its .jlib file.
      Assert.True(LibraryFolder.Run(() => Manager.Remove(LibraryFolder.Context, new[] { copy }), "MessageBoxForm", dlg => LibraryFolder.Click(dlg, "Yes")));
      LibraryFolder.WaitUntil(() => !_folder.Text("Workshop").Contains("Stepper"));
      Assert.Single(workshop.GetEnumerableChildren());

      Assert.True(LibraryFolder.Run(() => Manager.Remove(LibraryFolder.Context, new[] { workshop }), "MessageBoxForm", dlg => LibraryFolder.Click(dlg, "Yes")));
      LibraryFolder.WaitUntil(() => !File.Exists(_folder.File("Workshop")));
      Assert.DoesNotContain(workshop, Manager.Libraries);
    }

    [Fact]
    public void A_library_exported_and_imported_back_gets_a_new_name_and_new_ids_and_a_newer_version_is_refused()
    {
      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => motors.HasChildren);
      string exportFolder = Path.Combine(_folder.Path, "export");
      System.IO.Directory.CreateDirectory(exportFolder);
      string exported = Path.Combine(exportFolder, "Motors.jlib");
      // ActualFolder is saved and restored in finally, so whatever the export and import dialogs
      // leave in it does not carry over to the other tests that share the manager.
      string actualFolder = JVEnvironment.ActualFolder;
      try
      {
        Assert.True(LibraryFolder.Run(() => Manager.ExportLibrary(LibraryFolder.Context, motors), "DialogForm", dlg => LibraryFolder.ChooseFile(dlg, exported)));
        LibraryFolder.WaitUntil(() => File.Exists(exported));

        // ImportLibrary shows a file dialog and then a name dialog, so it runs as a task while
        // each dialog is answered in turn.
        var import = Task.Run(() => Manager.ImportLibrary(LibraryFolder.Context));
        LibraryFolder.Answer("DialogForm", dlg => LibraryFolder.ChooseFile(dlg, exported));
        LibraryFolder.Answer("DlgSelectNewText", dlg =>
        {
          LibraryFolder.EnterName(dlg, "Motors imported");
          LibraryFolder.Click(dlg, "&OK");
        });
        Assert.True(import.Result);
        Library imported = LibraryFolder.Library("Motors imported");
        LibraryFolder.WaitUntil(() => imported.HasChildren);
        Assert.Equal("Motors imported\\Drives\\Servo", imported.GetEnumerableDescendants().Last().ToString());
        Assert.Contains("Motors imported", imported.UserKeywords);
        // Import gives the library and each of its components new ids, so no id is shared with the
        // exported library.
        Assert.Empty(imported.GetEnumerableDescendants().Concat(new[] { imported }).Select(c => c.Id)
          .Intersect(motors.GetEnumerableDescendants().Concat(new[] { motors }).Select(c => c.Id)));
        Assert.Contains("Name=\"Motors imported\"", _folder.Text("Motors imported"));

        string future = Path.Combine(exportFolder, "Future.jlib");
        // A file with version 3.0 is imported, and it loads as a library without children.
        File.WriteAllText(future, LibraryXml.Version2("Future", "Drives", "Servo", "3.0"));
        var loaded = new ManualResetEvent(false);
        // An empty library brings no HasChildren change to wait for, so the ComponentsAdded
        // handler signals when the Future library is added.
        Manager.LibraryMgrObserver.ComponentsAdded += (set, components) =>
        {
          if (components.OfType<Library>().Any(library => library.Name == "Future")) loaded.Set();
        };
        Assert.True(LibraryFolder.Run(() => Manager.ImportLibrary(LibraryFolder.Context), "DialogForm", dlg => LibraryFolder.ChooseFile(dlg, future)));
        Assert.True(loaded.WaitOne(TimeSpan.FromSeconds(20)));
        Assert.False(LibraryFolder.Library("Future").HasChildren);
      }
      finally
      {
        JVEnvironment.ActualFolder = actualFolder;
      }
    }

    [Fact]
    public void Components_are_found_by_keyword_and_by_path()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      KeywordSet keywordSet = Manager.GetKeywordSet("\"Ball valve keyword\" OR Vent*");
      Assert.Equal("Ball valve", keywordSet.GetMatchedDescendants(pumps).Single().Name);
      Form view = null;
      // ShowKeywordSet blocks until its view closes, so it runs as a task. The view captured by
      // Answer is used through Invoke, because its controls belong to the manager's GUI thread.
      var show = Task.Run(() => Manager.ShowKeywordSet(LibraryFolder.Context, keywordSet, pumps, null));
      LibraryFolder.Answer("KeywordSetView", dlg => view = dlg);
      // The navigation label reads "1/ 1 Controls" once the view shows its single match.
      LibraryFolder.WaitUntil(() => (string)view.Invoke(new Func<string>(() => view.Controls.Find("lNavigate", true)[0].Text)) == "1/ 1 Controls");
      view.Invoke((MethodInvoker)(() => LibraryFolder.Click(view, "bOk")));
      Assert.True(show.Wait(TimeSpan.FromSeconds(20)));

      Assert.Equal("Pumps\\Valves\\Ball valve", LibraryManager.FindComponent("Pumps\\Valves\\Ball valve").ToString());
      // A path that names no component gives null.
      Assert.Null(LibraryManager.FindComponent("Pumps\\Valves\\Gate valve"));
      Directory found = null;
      var done = new ManualResetEvent(false);
      // This overload looks the directory up by its path parts and reports it through the
      // callback, with 5 seconds passed as its limit; the event lets the test wait for the
      // callback.
      LibraryManager.FindComponent<Directory>(new[] { "Pumps", "Valves" }, directory => { found = directory; done.Set(); }, TimeSpan.FromSeconds(5));
      Assert.True(done.WaitOne(TimeSpan.FromSeconds(20)));
      Assert.Same(pumps.GetEnumerableChildren().Single(), found);
    }

    [Fact]
    public void A_library_file_added_changed_or_deleted_outside_is_loaded_reloaded_or_dropped()
    {
      // Files are written from another process. The manager loads a new file, reloads a changed
      // one and drops a deleted one.
      _folder.WriteOutside("Filters", LibraryXml.Version1("Filters", "Oil", "Cartridge"));
      Library filters = LibraryFolder.Library("Filters");
      LibraryFolder.WaitUntil(() => filters.GetEnumerableDescendants().Any(c => c.Name == "Cartridge"));

      _folder.WriteOutside("Filters", LibraryXml.Version1("Filters", "Oil", "Mesh"));
      LibraryFolder.WaitUntil(() => filters.GetEnumerableDescendants().Any(c => c.Name == "Mesh"));
      Assert.Equal("Filters\\Oil\\Mesh", filters.GetEnumerableDescendants().Last().ToString());

      // Outside retries the delete for as long as the manager still holds the file.
      LibraryFolder.Outside(() => File.Delete(_folder.File("Filters")));
      LibraryFolder.WaitUntil(() => Manager.Libraries.All(library => library.Name != "Filters"));
    }
  }
}
