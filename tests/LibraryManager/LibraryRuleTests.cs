/*
 * Checks the library manager's copy, move, rename-and-write and object-count rules against library
 * files in a folder held by the LibraryFolder fixture. Each test opens or creates a library and
 * polls with WaitUntil until its content has loaded. It then acts through the one shared manager
 * and polls again until the result shows, because loading and the jobs finish outside the test's
 * own calls. Clash dialogs raised by a copy are answered by clicking their buttons through
 * LibraryFolder.Answer. The Collection attribute makes xUnit run these tests one after another
 * with the collection's other classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Solnolia.Tests.LibraryManager
{
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using LibraryManager = Solnolia.JetUtilityServer.LibraryManager.LibraryManager;

  /// <summary>
  /// The rules the library jobs rest on: the name clash choices, the file layout written, the
  /// own writes the folder watcher leaves out, and the object count the demo limit reads.
  /// </summary>
  [Collection("LibraryManager")]
  public class LibraryRuleTests
  {
    /// <summary>
    /// Read through Text to check what the manager wrote into a library file on disk.
    /// </summary>
    private readonly LibraryFolder _folder;

    public LibraryRuleTests(LibraryFolder folder)
    {
      _folder = folder;
    }

    /// <summary>
    /// One instance serves every test, so each test that changes content works in a library it
    /// creates itself, Clashes or Moves, rather than in the shared ones.
    /// </summary>
    private static LibraryManager Manager
    {
      get { return LibraryManager.Instance; }
    }

    /// <summary>
    /// Sorting makes the joined names independent of the order the children were loaded or added;
    /// children Servo and Ball valve give "Ball valve,Servo".
    /// </summary>
    private static string Names(Composite composite)
    {
      return string.Join(",", composite.GetEnumerableChildren().Select(c => c.Name).OrderBy(n => n));
    }

    [Fact]
    public void A_clash_choice_for_all_holds_for_the_rest_cancel_stops_and_each_further_copy_is_counted()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => pumps.HasChildren && motors.HasChildren);
      Library clashes = LibraryFolder.NewLibrary("Clashes", pumps.GetEnumerableChildren().Single());
      LibraryFolder.WaitUntil(() => clashes.HasChildren);
      var valves = (Directory)clashes.GetEnumerableChildren().Single();
      Component[] both = { valves.GetEnumerableChildren().Single(), motors.GetEnumerableDescendants().Last() };
      // Skip(1) copies only the Motors item, Servo, whose name is not yet in valves, so no dialog
      // is raised and the count goes from 1 to 2.
      Assert.True(Manager.Copy(LibraryFolder.Context, valves, both.Skip(1)));
      LibraryFolder.WaitUntil(() => valves.GetEnumerableChildren().Count() == 2);

      // Both names now exist in valves; one SaveAll click keeps both copies under Copy_of_ names,
      // so the count goes from 2 to 4 with a single answer.
      Assert.True(Manager.Copy(LibraryFolder.Context, valves, both));
      LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonSaveAll"));
      LibraryFolder.WaitUntil(() => valves.GetEnumerableChildren().Count() == 4);
      Assert.Equal("Ball valve,Copy_of_Ball valve,Copy_of_Servo,Servo", Names(valves));

      Assert.True(Manager.Copy(LibraryFolder.Context, valves, both));
      // The cancelled copy adds nothing: the next copy of one item brings the count only from 4 to
      // 5.
      LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonCancel"));
      Assert.True(Manager.Copy(LibraryFolder.Context, valves, both.Take(1)));
      LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonSave"));
      LibraryFolder.WaitUntil(() => valves.GetEnumerableChildren().Count() == 5);
      // With Copy_of_Ball valve already taken, the second copy of the same name is numbered
      // Copy(2)_of_.
      Assert.Equal("Ball valve,Copy(2)_of_Ball valve,Copy_of_Ball valve,Copy_of_Servo,Servo", Names(valves));
    }

    [Fact]
    public void A_component_moved_into_its_own_folder_stays_there()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      Library moves = LibraryFolder.NewLibrary("Moves", pumps.GetEnumerableChildren().Single());
      LibraryFolder.WaitUntil(() => moves.HasChildren);
      var valves = (Directory)moves.GetEnumerableChildren().Single();
      Component ball = valves.GetEnumerableChildren().Single();
      bool moved = false;
      // The flag is or-ed so that a later event lacking ball cannot clear it; the wait then proves
      // the move was reported before the names are checked.
      Manager.LibraryMgrObserver.ComponentsChanged += (set, components) => moved |= components.Contains(ball);

      Assert.True(Manager.Move(LibraryFolder.Context, valves, new[] { ball }));
      LibraryFolder.WaitUntil(() => moved);
      // Moving into the folder it already stands in leaves one child with its name unchanged,
      // neither a duplicate nor a renamed copy.
      Assert.Equal("Ball valve", Names(valves));
    }

    [Fact]
    public void A_library_is_written_in_the_version_1_layout_and_not_reloaded_for_its_own_write()
    {
      Library gears = LibraryFolder.Library("Gears");
      LibraryFolder.WaitUntil(() => gears.HasChildren);
      int reloads = 0;
      Manager.LibraryMgrObserver.ComponentsChanged += (set, components) =>
      {
        // Interlocked is used because the event may be raised on a thread other than the test's.
        if (components.Contains(gears)) Interlocked.Increment(ref reloads);
      };
      Manager.ChangeComponentName(LibraryFolder.Context, gears.GetEnumerableDescendants().Last(), "Bevel");
      LibraryFolder.WaitUntil(() => _folder.Text("Gears").Contains("Bevel"));
      string written = _folder.Text("Gears");
      // Substring starts the check at the Library element, skipping anything written before it,
      // such as an XML declaration.
      Assert.StartsWith("<Library Type=\"JVLibrary\" Version=\"1.0\">", written.Substring(written.IndexOf("<Library")));
      Assert.Contains("<SubElement Type=\"JVLibControl\">", written);
      // The pause gives the folder watcher time to report the write; a zero count then means the
      // manager left its own write out.
      Thread.Sleep(1000);
      Assert.Equal(0, reloads);
    }

    [Fact]
    public void The_object_count_takes_nested_objects_and_stops_at_the_maximum()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      // A cap of -1 counts every object: with LibraryXml.ControlData as the control's data that is
      // Frame, the Text nested in it and Button, 3; a cap of 2 stops the count at 2.
      Assert.Equal(3, pumps.CountJvsObjects(-1));
      Assert.Equal(2, pumps.CountJvsObjects(2));
    }
  }
}
