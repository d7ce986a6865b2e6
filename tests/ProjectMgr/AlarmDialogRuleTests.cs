/*
 * Checks the name, priority, description and priority-list dialogs and the priority filter text by
 * driving them as the user would. Each dialog is built inside Gui.Run and shown modeless with
 * Show, so PerformClick on OK runs the dialog's checks and returns at once. A DialogResult of None
 * then means OK was refused. PriorityChecker is checked without a window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.AlarmService.View_Classes;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// The checks of the alarm creator's name and priority dialogs, answered as the user.
  /// </summary>
  [Collection("GuiThread")]
  public class AlarmDialogRuleTests
  {
    [Fact]
    public void New_name_must_be_free_among_the_siblings_but_an_item_keeps_its_own_name()
    {
      Gui.Run(() =>
      {
        // The dialog's own name, Overheat, is in UsedNames as well.
        using (var dialog = new DlgNewItem { NewItemName = "Overheat", UsedNames = new[] { "Overheat", "Underrun" } })
        {
          dialog.Show();
          TextBox name = dialog.Controls.OfType<TextBox>().Single();
          // Keeping the unchanged own name is accepted.
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.OK, dialog.DialogResult);

          // The form keeps its last result, so it is reset to None before each further click;
          // otherwise a refusal would still read OK.
          dialog.DialogResult = DialogResult.None;
          // Refused because Underrun is used; the check ignores case.
          name.Text = "underrun";
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.None, dialog.DialogResult);
          name.Text = " ";
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.None, dialog.DialogResult);
          // Accepted and stored trimmed, as "Overflow".
          name.Text = " Overflow ";
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.OK, dialog.DialogResult);
          Assert.Equal("Overflow", dialog.NewItemName);
        }
      });
    }

    [Fact]
    public void Priority_number_must_be_free_in_the_list_and_is_taken_on_ok_only()
    {
      var alarm = new Priority(1) { Name = "Alarm" };
      var warning = new Priority(128) { Name = "Warning" };
      Gui.Run(() =>
      {
        using (var dialog = new DlgPriority(new List<Priority> { alarm, warning }, warning))
        {
          dialog.Show();
          // 1 belongs to Alarm, so OK is refused and warning keeps 128.
          dialog.numericUpDownPrio.Value = 1;
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.None, dialog.DialogResult);
          Assert.Equal(128u, warning.Prio);

          // 64 is free, so OK writes both the number and the name into warning.
          dialog.numericUpDownPrio.Value = 64;
          dialog.textBoxName.Text = "Notice";
          dialog.buttonOk.PerformClick();
          Assert.Equal(DialogResult.OK, dialog.DialogResult);
          Assert.Equal(64u, warning.Prio);
          Assert.Equal("Notice", warning.Name);
        }
      });
    }

    [Fact]
    public void Priority_filter_text_is_sorted_into_ranges_and_refused_where_a_part_cannot_be_read()
    {
      var file = new AlarmServiceFile();
      // The category's priority 203 is the highest in the file, and the open range >=200 runs up
      // to it.
      file.Root.InsertChild(new CategoryItem(file) { Name = "Info", Priority = new Priority(203) { Name = "Info" } });
      var checker = new PriorityChecker { AlarmServiceFile = file };
      string sorted;
      // Spaces are dropped, the parts sorted and >=200 closed at 203, so "7, 1-3, >=200" becomes
      // "1-3,7,200-203".
      Assert.True(checker.Compute("7, 1-3, >=200", out sorted));
      Assert.Equal("1-3,7,200-203", sorted);
      // The empty part between the two commas cannot be read.
      Assert.False(checker.Compute("1,,2", out sorted));
      // The range ends at the uint maximum, 4294967295, without overflow; its two numbers come
      // back listed one by one.
      Assert.True(checker.Compute("4294967294-4294967295", out sorted));
      Assert.Equal("4294967294,4294967295", sorted);
    }

    [Fact]
    public void A_description_keeps_its_text_and_values_when_ok_is_refused_for_a_dynamic_without_value()
    {
      StringValue text = StringValue.Create("Too hot {1}");
      text.SetNestedValue(1, DynamicValue.CreateActiveEventDynamic(ActiveEventDynamic.EventName));
      Gui.Run(() =>
      {
        using (var dialog = new DlgStringValue { Project = new Project(), String = text })
        using (var timer = new Timer { Interval = 50 })
        {
          dialog.Show();
          // {2} has no value, so OK is refused with a message.
          dialog.Controls.Find("richTextBoxString", true).Single().Text = "Too hot {1} at {2}";
          // Every 50 ms the timer closes a visible modal form; the dialog itself is modeless, so
          // only the message is closed, which lets PerformClick return.
          timer.Tick += delegate
          {
            Form message = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Modal);
            if (message != null)
            {
              message.Close();
            }
          };
          timer.Start();
          ((Button)dialog.Controls.Find("bOk", true).Single()).PerformClick();
          // The refused OK left the text and the dynamic at 1 as they were.
          Assert.Equal("Too hot {1}", text.Text);
          Assert.NotNull(text.GetNestedValue(1));
        }
      });
    }

    [Fact]
    public void New_priority_goes_into_an_empty_list_and_the_next_one_takes_the_following_id()
    {
      var priorities = new List<Priority>();
      Gui.Run(() =>
      {
        using (var dialog = new ConfigureList<Priority> { Data = priorities })
        {
          dialog.Show();
          var buttonNew = (Button)dialog.Controls.Find("buttonConfigNew", true).Single();
          // Two clicks on an empty list add two priorities with consecutive ids.
          buttonNew.PerformClick();
          buttonNew.PerformClick();
          Assert.Equal(2, priorities.Count);
          Assert.Equal(priorities[0].Id + 1, priorities[1].Id);
        }
      });
    }
  }
}
