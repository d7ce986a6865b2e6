/*
 * Builds alarm trees of an AlarmServiceFile in memory and checks the rules the tree keeps. These
 * cover which item kinds may stand under which, unique names among siblings, ordering by priority
 * and by name, and the priority list. They also cover the modified flag, deep copies, XML round
 * trips and trigger comparison. InsertChild reports a refused child with a negative index. No test
 * touches a window, so the class needs no GUI collection.
 */
using System.Linq;
using System.Xml;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Xunit;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// The rules of the alarm tree that the alarm creator and the compiler rest on.
  /// </summary>
  public class AlarmTreeRuleTests
  {
    /// <summary>
    /// Names the priority after the category, for example "Alarms priority", so its name differs
    /// from the category's.
    /// </summary>
    private static CategoryItem Category(AlarmServiceFile file, string name, uint prio)
    {
      return new CategoryItem(file) { Name = name, Priority = new Priority(prio) { Name = name + " priority" } };
    }

    [Fact]
    public void Items_go_only_where_their_kind_may_stand_and_a_name_is_taken_once_among_siblings()
    {
      var file = new AlarmServiceFile();
      RootItem root = file.Root;
      // An event may not stand directly under the root.
      Assert.True(root.InsertChild(new EventItem(file) { Name = "Orphan" }) < 0);
      CategoryItem alarms = Category(file, "Alarms", 1);
      Assert.True(root.InsertChild(alarms) >= 0);
      // A second Alarms is refused among the root's children, even with the same priority.
      Assert.True(root.InsertChild(Category(file, "Alarms", 1)) < 0);

      var directory = new DirectoryItem(file) { Name = "Motors" };
      Assert.True(alarms.InsertChild(directory) >= 0);
      var overheat = new EventItem(file) { Name = "Overheat" };
      Assert.True(directory.InsertChild(overheat) >= 0);
      Assert.True(overheat.InsertChild(new TriggerItem(file) { Name = "Hot" }) >= 0);
      // A category may not stand under an event.
      Assert.True(overheat.InsertChild(Category(file, "Inner", 2)) < 0);

      // Category walks up past the directory to the nearest category.
      Assert.Same(alarms, overheat.Category);
      Assert.Same(root, overheat.Root);
      // The full path joins names from the category down with the given separator; the root adds
      // no part.
      Assert.Equal("Alarms.Motors.Overheat.Hot", ((TriggerItem)overheat.FindDescendant("Hot")).GetFullPathName("."));
      // Events are found at any depth; the trigger under Overheat is not an EventItem and is left
      // out.
      Assert.Equal(new[] { "Overheat" }, alarms.GetDescendands<EventItem>().Select(item => item.Name));
    }

    [Fact]
    public void Categories_are_ordered_by_their_priority_which_joins_the_roots_list_and_a_rename_orders_siblings_again()
    {
      var file = new AlarmServiceFile();
      RootItem root = file.Root;
      // Warnings is inserted before Alarms, so the check below shows the order comes from
      // priority, 1 before 128, and not from insertion.
      root.InsertChild(Category(file, "Warnings", 128));
      root.InsertChild(Category(file, "Alarms", 1));
      var info = new EventItem(file) { Name = "Zulu" };
      CategoryItem warnings = (CategoryItem)root.FindDescendant("Warnings");
      warnings.InsertChild(info);
      warnings.InsertChild(new EventItem(file) { Name = "Mike" });

      Assert.Equal(new[] { "Alarms", "Warnings" }, root.Children.Select(item => item.Name));
      // Each category's priority joins the root's list, which is sorted by number.
      Assert.Equal(new uint[] { 1, 128 }, root.PriorityList.Select(prio => prio.Prio));
      // The rename alone moves Alpha ahead of Mike.
      info.Name = "Alpha";
      Assert.Equal(new[] { "Alpha", "Mike" }, warnings.Children.Select(item => item.Name));
    }

    [Fact]
    public void Priority_list_read_out_of_order_is_sorted_without_doubles_and_a_priority_added_later_is_removed()
    {
      var doc = new XmlDocument();
      // The priorities come in descending order with 300 twice; Id is read as the number.
      doc.LoadXml("<PriorityList><Priority Name='C' Id='300'/><Priority Name='B' Id='200'/><Priority Name='A' Id='100'/><Priority Name='C' Id='300'/></PriorityList>");
      var list = new PriorityList();
      Assert.True(list.ReadFromXml(doc, doc.DocumentElement));
      // Read back sorted, with the second 300 dropped.
      Assert.Equal(new uint[] { 100, 200, 300 }, list.Select(prio => prio.Prio));

      // Added as 300, 100, 200, the list holds them sorted.
      list = new PriorityList { new Priority(300), new Priority(100), new Priority(200) };
      // A new instance with number 300 removes the stored one, so removal matches by number rather
      // than by reference.
      Assert.True(list.Remove(new Priority(300)));
      Assert.Equal(new uint[] { 100, 200 }, list.Select(prio => prio.Prio));
    }

    [Fact]
    public void A_changed_item_marks_its_file_modified_and_a_copy_keeps_the_members_under_a_new_id()
    {
      var file = new AlarmServiceFile();
      CategoryItem alarms = Category(file, "Alarms", 1);
      StringValue stops = StringValue.Create("Stops {1}");
      stops.SetNestedValue(1, ResourceValue.Create("Resource: 12"));
      alarms.Description = new Description(stops);
      file.Root.InsertChild(alarms);
      var macro = Solnolia.JetComponentFactory.Managed.MacroItem.Get(5, new Solnolia.Tests.ComponentFactory.ProjectPool().Pool);
      var overheat = new EventItem(file) { Name = "Overheat", Description = new Description(StringValue.Create("Too hot")), AckMacro = macro };
      alarms.InsertChild(overheat);
      overheat.InsertChild(new TriggerItem(file) { Name = "Hot" });
      // Building the tree marks the file modified, so the flag is cleared before the checks.
      file.Modified = false;
      Assert.False(file.Modified);
      // A description equal in value to the old one does not mark the file.
      overheat.Description = new Description(StringValue.Create("Too hot"));
      Assert.False(file.Modified);

      overheat.Description = new Description(StringValue.Create("Much too hot"));
      Assert.True(file.Modified);

      // Deep clone: the copy gets a new Guid but still equals the original, so equality leaves the
      // Guid out.
      var copy = (CategoryItem)alarms.Clone(true);
      Assert.NotEqual(alarms.Guid, copy.Guid);
      Assert.Equal(alarms, copy);
      // The nested resource value is carried into the copy's description.
      Assert.Equal(ResourceValue.Create("Resource: 12"), ((StringValue)copy.Description.Value).GetNestedValue(1));
      EventItem copiedEvent = (EventItem)copy.FindDescendant("Overheat");
      Assert.NotSame(overheat, copiedEvent);
      Assert.Equal("Much too hot", copiedEvent.Description.Value.Value);
      // The macro is shared by reference, not copied.
      Assert.Same(macro, copiedEvent.AckMacro);
      Assert.NotNull(copiedEvent.FindDescendant("Hot"));
    }

    [Fact]
    public void Alarm_file_without_a_modal_dialog_still_reads_the_information_dialog_size()
    {
      var file = new AlarmServiceFile();
      // The text has a NonModalEventDialog but no modal dialog element, and the size sits in a
      // Size element nested in another Size.
      file.OnReadFile(new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("<EventHandling><EventControlList/><NonModalEventDialog>"
        + "<EventControl Id='0' Inactive='False' Type='History'><EventFilter/></EventControl></NonModalEventDialog>"
        + "<EventInformationDialog><Size><Size><Width>400</Width><Height>300</Height></Size></Size></EventInformationDialog></EventHandling>")),
        new XmlReaderSettings());
      Assert.Equal(new System.Drawing.Size(400, 300), file.EventInformationSize);
    }

    [Fact]
    public void Trigger_values_typed_without_a_type_keep_their_precision()
    {
      // Assert.Equal compares boxed values, so the first value must be a float and the second a
      // double; 3.14159265358979 has more digits than a float keeps.
      Assert.Equal(0.5f, ValueItem.Create("0.5", null).Value);
      Assert.Equal(3.14159265358979, ValueItem.Create("3.14159265358979", null).Value);
    }

    [Fact]
    public void Trigger_comparer_compares_plain_texts_but_not_texts_with_dynamics()
    {
      var equals = new TriggerComparer(TriggerComparerType.Equals, false);
      Assert.True(equals.Match(StringValue.Create("Open"), StringValue.Create("Open")));
      StringValue withDynamic = StringValue.Create("Open {1}");
      withDynamic.SetNestedValue(1, ResourceValue.Create("Resource: 12"));
      // The same template text with a resource nested at 1 does not match the plain text.
      Assert.False(equals.Match(withDynamic, StringValue.Create("Open {1}")));
    }

    [Fact]
    public void Trigger_comparer_set_to_no_case_matches_texts_that_differ_in_case_only()
    {
      // The second argument makes Equals ignore case: true matches Open with OPEN, false does not.
      Assert.True(new TriggerComparer(TriggerComparerType.Equals, true).Match(StringValue.Create("Open"), StringValue.Create("OPEN")));
      Assert.False(new TriggerComparer(TriggerComparerType.Equals, false).Match(StringValue.Create("Open"), StringValue.Create("OPEN")));
    }

    [Fact]
    public void Tree_written_to_xml_reads_back_with_names_ids_descriptions_and_priorities()
    {
      var file = new AlarmServiceFile();
      CategoryItem alarms = Category(file, "Alarms", 1);
      alarms.Description = new Description(StringValue.Create("Stops the machine"));
      file.Root.InsertChild(alarms);
      StringValue speed = StringValue.Create("Speed {rpm}: {1}");
      speed.SetNestedValue(1, ResourceValue.Create("Resource: 12"));
      alarms.InsertChild(new DirectoryItem(file) { Name = "Motors", Description = new Description(speed) });

      var doc = new XmlDocument();
      // WriteToXml writes under the EventService element and returns the root's element. In it,
      // each category is a Category child carrying Name and its Guid as Id.
      XmlElement rootElement = file.Root.WriteToXml(doc, doc.AppendChild(doc.CreateElement("EventService")) as XmlElement, false);
      XmlElement category = (XmlElement)rootElement.SelectSingleNode("Category");
      Assert.Equal("Alarms", category.GetAttribute("Name"));
      Assert.Equal(alarms.Guid.ToString(), category.GetAttribute("Id"));

      var read = new AlarmServiceFile();
      Assert.True(read.Root.ReadFromXml(doc, rootElement));
      CategoryItem readAlarms = (CategoryItem)read.Root.FindDescendant("Alarms");
      Assert.Equal(alarms.Guid, readAlarms.Guid);
      Assert.Equal("Stops the machine", readAlarms.Description.Value.Value);
      Assert.Equal(1u, readAlarms.Priority.Prio);
      // The read category's priority is the very object in the root's list, not a copy.
      Assert.Same(readAlarms.Priority, read.Root.PriorityList.Single());
      Assert.IsType<DirectoryItem>(readAlarms.FindDescendant("Motors"));
      Assert.Equal(ResourceValue.Create("Resource: 12"), ((StringValue)readAlarms.FindDescendant("Motors").Description.Value).GetNestedValue(1));
      // Reading does not leave the tree marked modified.
      Assert.False(read.Root.Modified);
    }
  }
}
