using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Solnolia.Tests.LibraryManager
{
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using LibraryManager = Solnolia.JetUtilityServer.LibraryManager.LibraryManager;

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
      Assert.True(Manager.Initialized.WaitOne(0));
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      Assert.Equal("Pumps\\Valves\\Ball valve", string.Join(",", pumps.GetEnumerableDescendants().Select(c => c.ToString()).Skip(1)));
      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => motors.HasChildren);
      var servo = (Control)motors.GetEnumerableDescendants().Last();
      Assert.Equal("Motors\\Drives\\Servo", servo.ToString());
      Assert.Equal(LibraryXml.ControlData, servo.ControlData);
      Assert.Contains("Servo keyword", servo.UserKeywords);

      Library standard = Manager.GetOrCreateDefaultLibrary().Single();
      Assert.Equal("JetStdLibrary", standard.Name);
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("JetStdLibrary")));
    }

    [Fact]
    public void A_library_a_directory_and_a_control_are_created_and_a_clashing_control_saved_as_copy()
    {
      Assert.True(LibraryFolder.Run(() => Manager.CreateNewLibrary(LibraryFolder.Context), "DlgSelectNewText", dlg =>
      {
        LibraryFolder.EnterName(dlg, "Sensors");
        LibraryFolder.Click(dlg, "&OK");
      }));
      Library sensors = LibraryFolder.Library("Sensors");
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("Sensors")));
      Assert.Equal("Tester", sensors.Author);

      Assert.True(LibraryFolder.Run(() => Manager.CreateNewDirectory(LibraryFolder.Context, sensors), "DlgSelectNewText", dlg =>
      {
        LibraryFolder.EnterName(dlg, "Pressure");
        LibraryFolder.Click(dlg, "&OK");
      }));
      LibraryFolder.WaitUntil(() => sensors.HasChildren);
      var pressure = (Directory)sensors.GetEnumerableChildren().Single();

      for (int i = 0; i < 2; i++)
      {
        LibraryFolder.Run(() => { Manager.CreateNewControl(LibraryFolder.Context, pressure, LibraryXml.ControlData, Convert.FromBase64String(LibraryXml.Png)); return 0; },
          "JvLibControlConfiguration", dlg =>
          {
            LibraryFolder.EnterName(dlg, "Gauge");
            LibraryFolder.EnterName(dlg, "bar" + Environment.NewLine + "psi", "textBoxKeywords");
            LibraryFolder.Click(dlg, "&OK");
          });
        if (i == 1) LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonSave"));
      }
      LibraryFolder.WaitUntil(() => pressure.GetEnumerableChildren().Count() == 2);
      Assert.Equal("Copy_of_Gauge,Gauge", string.Join(",", pressure.GetEnumerableChildren().Select(c => c.Name).OrderBy(n => n)));
      var gauge = (Control)pressure.GetEnumerableChildren().First(c => c.Name == "Gauge");
      Assert.Equal(new[] { "bar", "psi" }, gauge.UserKeywords.OrderBy(k => k));
      Assert.Equal(3, gauge.CountJvsObjects(-1));
      LibraryFolder.WaitUntil(() => File.ReadAllText(_folder.File("Sensors")).Contains("Copy_of_Gauge"));
    }

    [Fact]
    public void Components_are_copied_moved_renamed_and_removed_and_a_removed_library_loses_its_file()
    {
      Library pumps = LibraryFolder.Library("Pumps");
      LibraryFolder.WaitUntil(() => pumps.HasChildren);
      Assert.True(LibraryFolder.Run(() => Manager.CreateNewLibrary(LibraryFolder.Context, pumps.GetEnumerableChildren().ToList()), "DlgSelectNewText", dlg =>
      {
        LibraryFolder.EnterName(dlg, "Workshop");
        LibraryFolder.Click(dlg, "&OK");
      }));
      Library workshop = LibraryFolder.Library("Workshop");
      LibraryFolder.WaitUntil(() => File.Exists(_folder.File("Workshop")));
      var valves = (Directory)workshop.GetEnumerableChildren().Single();
      Assert.Equal("Workshop\\Valves\\Ball valve", valves.GetEnumerableChildren().Single().ToString());
      Assert.True(pumps.HasChildren);

      Library motors = LibraryFolder.Library("Motors");
      LibraryFolder.WaitUntil(() => motors.HasChildren);
      Component servo = motors.GetEnumerableDescendants().Last();
      Assert.True(Manager.Copy(LibraryFolder.Context, valves, new[] { servo }));
      LibraryFolder.WaitUntil(() => valves.GetEnumerableChildren().Count() == 2);
      Component copy = valves.GetEnumerableChildren().Last();
      Assert.Equal("Servo", copy.Name);
      Assert.NotSame(servo, copy);

      Assert.True(Manager.Copy(LibraryFolder.Context, valves, new[] { servo }));
      LibraryFolder.Answer("DlgCopy", dlg => LibraryFolder.Click(dlg, "buttonReplace"));
      LibraryFolder.WaitUntil(() => !valves.GetEnumerableChildren().Any(c => ReferenceEquals(c, copy)));
      Assert.Equal(2, valves.GetEnumerableChildren().Count());
      copy = valves.GetEnumerableChildren().Last();

      Assert.True(Manager.Move(LibraryFolder.Context, workshop, new[] { copy }));
      LibraryFolder.WaitUntil(() => workshop.GetEnumerableChildren().Count() == 2);
      Assert.Same(workshop, copy.Parent);
      Assert.Single(valves.GetEnumerableChildren());

      Manager.ChangeComponentName(LibraryFolder.Context, copy, "Stepper");
      LibraryFolder.WaitUntil(() => File.ReadAllText(_folder.File("Workshop")).Contains("Stepper"));
      Assert.Equal("Workshop\\Stepper", copy.ToString());

      Assert.True(LibraryFolder.Run(() => Manager.Remove(LibraryFolder.Context, new[] { copy }), "MessageBoxForm", dlg => LibraryFolder.Click(dlg, "Yes")));
      LibraryFolder.WaitUntil(() => !File.ReadAllText(_folder.File("Workshop")).Contains("Stepper"));
      Assert.Single(workshop.GetEnumerableChildren());

      Assert.True(LibraryFolder.Run(() => Manager.Remove(LibraryFolder.Context, new[] { workshop }), "MessageBoxForm", dlg => LibraryFolder.Click(dlg, "Yes")));
      LibraryFolder.WaitUntil(() => !File.Exists(_folder.File("Workshop")));
      Assert.DoesNotContain(workshop, Manager.Libraries);
    }
  }
}
