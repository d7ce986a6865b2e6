/*
 * Tests the library manager's settings page, embedded through its loader, against the shared
 * Settings.Default. Settings are reset before and after each test so values from other tests or
 * runs don't leak in. Open connects the sink, creates the window under a native parent and finds
 * the page on the GUI thread, where all control access then runs. The test seeds settings, checks
 * the page shows them, edits the controls, saves through the loader and waits for the stored
 * values. It then reloads the settings and opens a second loader to check the values read back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Controls.ViewClasses;
using Solnolia.Controls.ViewClasses.ShortCutSelection;
using Solnolia.JVDotNetApplications.LibMgrClientConfiguration;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The library manager's settings page as the IDE embeds it through JVLibMgrConfigurationLoader.
  /// </summary>
  [Collection("GuiThread")]
  public class LibraryConfigurationTests : IDisposable
  {
    /// <summary>
    /// Connected to each loader in Open, which then answers the loader's host calls.
    /// </summary>
    private readonly HostSink m_Sink = new HostSink();

    public LibraryConfigurationTests()
    {
      Settings.Default.Reset();
    }

    public void Dispose()
    {
      Settings.Default.Reset();
    }

    /// <summary>Embeds the page in a window of the test, as the IDE does, and returns it.</summary>
    private JVLibMgrConfiguration Open(JVLibMgrConfigurationLoader loader)
    {
      // Connect initializes the loader and hands it the sink before the window is created.
      m_Sink.Connect(loader);
      IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
      Assert.NotEqual(IntPtr.Zero, window);
      return Gui.Run(() =>
      {
        // The returned handle belongs to a Form; the cast throws if it does not.
        Form form = (Form)Control.FromHandle(window);
        form.Size = new System.Drawing.Size(480, 420);
        var page = Gui.Find<JVLibMgrConfiguration>(form);
        page.Show();
        return page;
      });
    }

    /// <summary>A mouse click on a button.</summary>
    private static void Click(Control button)
    {
      // Raises Click through the protected OnClick instead of PerformClick.
      typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
    }

    private static T Row<T>(Control page, string name) where T : Control
    {
      // Searches nested controls too; Single throws if the name is missing or occurs twice.
      return (T)page.Controls.Find(name, true).Single();
    }

    [Fact]
    public void Settings_and_shortcuts_are_shown_changed_saved_and_read_back_and_Default_restores_the_saved_ones()
    {
      Settings.Default.Author = "Ann";
      Settings.Default.DeleteKey = new JVShortcut("Ctrl+D");
      using (var loader = new JVLibMgrConfigurationLoader())
      {
        var page = Open(loader);
        Gui.Run(() =>
        {
          Assert.Equal("Ann", Row<TextBox>(page, "Author").Text);
          Assert.Equal("Ctrl+D", Row<JVExtendedTextBox>(page, "DeleteKey").Text);
          Row<TextBox>(page, "Author").Text = "Bob";
          // Default puts back the saved settings, so the unsaved "Bob" reverts to "Ann".
          page.Controls.Find("bDefaultConfig", true).OfType<Button>().Single().PerformClick();
          Assert.Equal("Ann", Row<TextBox>(page, "Author").Text);

          Row<TextBox>(page, "Author").Text = "Bob";
          Row<TextBox>(page, "Company").Text = "ACME";
          Row<TextBox>(page, "SearchForCounter").Text = "500";
          Row<CheckBox>(page, "DescendingOrder").Checked = true;
          // Flipped from its current value, so the change shows whatever the default is; the
          // expected value is taken again before saving.
          Row<CheckBox>(page, "OpenControlConfigAutomatically").Checked = !Settings.Default.OpenControlConfigAutomatically;

          // the "..." button of the delete key opens the shortcut pop-up, where Shift is added
          var deleteKey = Row<JVExtendedTextBox>(page, "DeleteKey");
          // Ctrl+D with Shift added gives Ctrl+Shift+D.
          Click(deleteKey.Controls.OfType<Button>().Single());
          var popup = Application.OpenForms.OfType<JVShortcutSelection>().Single(form => form.Visible);
          popup.Controls.Find("checkboxShift", true).OfType<CheckBox>().Single().Checked = true;
          Click(popup.Controls.Find("bOK", true).OfType<Button>().Single());
          Assert.Equal("Ctrl+Shift+D", deleteKey.Text);
        });
        // Read before saving, while Settings still holds the old value.
        bool open = !Settings.Default.OpenControlConfigAutomatically;
        loader.SaveConfiguration();
        Host.WaitUntil(() => Settings.Default.Author == "Bob");
        Gui.Run(() => { }); // the page saves on the GUI thread: wait until the file is written
        Assert.Equal("ACME", Settings.Default.Company);
        Assert.Equal(10, Settings.Default.SearchForComboBoxItemsCounter);
        Assert.True(Settings.Default.LastClientState.SortingOrder.DescendingOrder);
        Assert.Equal(open, Settings.Default.OpenControlConfigAutomatically);
        Assert.Equal("Ctrl+Shift+D", Settings.Default.DeleteKey.ToString());
      }

      // Re-reads the stored settings, so the second page shows what was written rather than what
      // is held in memory.
      Settings.Default.Reload();
      using (var loader = new JVLibMgrConfigurationLoader())
      {
        var page = Open(loader);
        Gui.Run(() =>
        {
          Assert.Equal("Bob", Row<TextBox>(page, "Author").Text);
          Assert.True(Row<CheckBox>(page, "DescendingOrder").Checked);
          Assert.Equal("Ctrl+Shift+D", Row<JVExtendedTextBox>(page, "DeleteKey").Text);
        });
      }
    }
  }
}
