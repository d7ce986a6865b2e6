/*
 * Tests the device update dialog as UpdateDeviceLoader opens it, against an update tree on disk
 * that the constructor builds afresh for each test. That tree holds one device, PanelA, with a
 * complete version 2.1.0 and a version 1.0.0 that has no JVSetup.cab, plus an empty Card folder to
 * copy into. Open stores the loader, the view and the running ShowDialog task in fields. Dispose
 * uses them to close a dialog that a failed test left open, dispose the loader, reset the settings
 * and delete the folder. The tests cover copying to a storage card, FTP upload over Ethernet, and
 * a version without the setup being refused.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.DeviceUpdater;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.Dialogs
{
  /// <summary>
  /// The device update dialog as the IDE opens it through UpdateDeviceLoader, on an update folder of
  /// the test (one device, a complete version and one without JVSetup.cab) that the setting names.
  /// </summary>
  [Collection("GuiThread")]
  public class DeviceUpdaterTests : IDisposable
  {
    /// <summary>One folder for the run: the dialog takes the update folder from the setting once.</summary>
    private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "upd013");
    /// <summary>
    /// Connected to every loader that Open creates; the Ethernet test reads the host calls it has
    /// recorded.
    /// </summary>
    private readonly HostSink m_Sink = new HostSink();
    /// <summary>
    /// These three fields are set only by Open and stay null when a test never opens the dialog,
    /// which Dispose checks before using them.
    /// </summary>
    private UpdateDeviceLoader m_Loader;
    private UpdateDeviceView m_View;
    private System.Threading.Tasks.Task<int> m_Shown;

    public DeviceUpdaterTests()
    {
      // The folder name is fixed, so a run that stopped before Dispose could leave old files
      // behind; deleting first keeps them out of the dialog's lists.
      if (Directory.Exists(m_Folder)) Directory.Delete(m_Folder, true);
      // 5000 'c' characters make the cab easy to tell apart from every other file, so later
      // content checks prove that this version's setup was the one copied or uploaded.
      Write("Updates/PanelA/2.1.0/JVSetup.cab", new string('c', 5000));
      Write("Updates/PanelA/2.1.0/AutoRun.exe", "exe");
      Write("Updates/PanelA/2.1.0/AutoRun.dat", "dat");
      // Version 1.0.0 gets no JVSetup.cab; the third test expects this version to be refused.
      Write("Updates/PanelA/1.0.0/AutoRun.exe", "exe");
      // An empty destination for copying; the third test asserts that it is still empty after a
      // failed copy.
      Directory.CreateDirectory(Path.Combine(m_Folder, "Card"));
      // Reset comes before setting the path, so values left by an earlier test cannot leak in
      // while the update path still points here.
      Settings.Default.Reset();
      Settings.Default.UpdateDevicePath = Path.Combine(m_Folder, "Updates");
    }

    public void Dispose()
    {
      Host.CloseMessages();
      // True only when a test ended before the dialog closed, for example after a failed
      // assertion.
      if (m_Shown != null && !m_Shown.IsCompleted)
      {
        // The parent form is closed on the GUI thread, then the wait gives the modal call at most
        // 20 seconds to return.
        Host.On(m_View, () => m_View.ParentForm.Close());
        m_Shown.Wait(TimeSpan.FromSeconds(20));
      }
      if (m_Loader != null) m_Loader.Dispose();
      Settings.Default.Reset();
      Directory.Delete(m_Folder, true);
    }

    private void Write(string file, string content)
    {
      string path = Path.Combine(m_Folder, file);
      // Creates every missing parent directory, so callers can pass nested paths such as
      // "Updates/PanelA/2.1.0/JVSetup.cab".
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      File.WriteAllText(path, content);
    }

    /// <summary>Opens the dialog as the IDE does and returns it with the running call.</summary>
    private UpdateDeviceView Open(out System.Threading.Tasks.Task<int> shown)
    {
      var loader = m_Loader = new UpdateDeviceLoader();
      m_Sink.Connect(loader);
      // The task's result is the dialog result as an int; WaitForControl then blocks until the
      // view exists on the GUI thread.
      shown = m_Shown = Host.ShowDialog(() => loader.CreateAndShowDotNetDialog(Gui.NativeParent()));
      return m_View = Host.WaitForControl<UpdateDeviceView>();
    }

    private static void Close(UpdateDeviceView view, System.Threading.Tasks.Task<int> shown)
    {
      // Clicks Cancel on the GUI thread and expects the modal call to return DialogResult.Cancel.
      Host.On(view, () => view.btnCancel.PerformClick());
      Assert.Equal((int)DialogResult.Cancel, Host.Result(shown));
    }

    private static void Click(Button button)
    {
      // The click is queued with BeginInvoke rather than run at once, so the test thread stays
      // free to answer the message boxes the click raises.
      button.BeginInvoke((Action)button.PerformClick);
    }

    private static void Select(ComboBox combo, string text)
    {
      // Device items are matched by DirectoryInfo.Name and other items by ToString(); if no item
      // matches, FindIndex gives -1 and the selection is cleared.
      combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(item => (item is DirectoryInfo ? ((DirectoryInfo)item).Name : item.ToString()) == text);
    }

    [Fact]
    public void Storage_card_gets_the_setup_of_the_chosen_version_its_version_file_and_the_autorun_files()
    {
      System.Threading.Tasks.Task<int> shown;
      var view = Open(out shown);
      // Controls are set on the GUI thread, and the Install button is returned so that its click
      // can be queued outside the lambda.
      Button install = Host.On(view, () =>
      {
        Select(Host.Find<ComboBox>(view, "cbDevice"), "PanelA");
        Select(Host.Find<ComboBox>(view, "cbVersion"), "2.1.0");
        Host.Find<RadioButton>(view, "CopyFilesToConn").Checked = true;
        Host.Find<TextBox>(view, "tbFolder").Text = Path.Combine(m_Folder, "Card");
        return view.btnInstall;
      });
      Click(install);
      // The Card folder is not a drive root, so the dialog asks first; answering Yes lets the copy
      // go on.
      Assert.Contains("is not a Drive", Host.AnswerMessage(DialogResult.Yes));
      Assert.Contains("Successfully created Storage Card", Host.AnswerMessage(DialogResult.OK));

      // Files go into a "1207" subfolder of the chosen folder, not straight into it.
      string card = Path.Combine(m_Folder, "Card", "1207");
      Assert.Equal(new string('c', 5000), File.ReadAllText(Path.Combine(card, "JVSetup.cab")));
      // The version file is named after the version and holds "Version: 2.1.0".
      Assert.Equal("Version: 2.1.0", File.ReadAllText(Path.Combine(card, "2.1.0.txt")).Trim());
      Assert.Equal("exe", File.ReadAllText(Path.Combine(card, "AutoRun.exe")));
      Assert.Equal("dat", File.ReadAllText(Path.Combine(card, "AutoRun.dat")));

      Assert.Equal((int)DialogResult.OK, Host.Result(shown));
      // After a successful copy the chosen version is stored in the setting, ending in the version
      // folder's name.
      Assert.EndsWith("2.1.0", Settings.Default.UpdateDeviceSelectedVersion);
    }

    [Fact]
    public void Ethernet_uploads_the_setup_to_the_device_by_FTP_and_installs_it_there()
    {
      // The device's file system as LoopbackFtp serves it: a wceload.exe and an older JVSetup.cab
      // already in place.
      Write("Device/Windows/wceload.exe", "loader");
      Write("Device/JVSetup.cab", "old setup");
      // A single stored address whose user and password match those of the FTP server below.
      Settings.Default.UpdateDeviceLastIPList = new JVIPAdressList { IPAdressArray = new[] { new JVIPAdress("admin", "secret", "127.0.0.1") } };
      Settings.Default.UpdateDeviceEthernetConn = true;
      using (new LoopbackFtp(Path.Combine(m_Folder, "Device"), "admin", "secret"))
      {
        System.Threading.Tasks.Task<int> shown;
        var view = Open(out shown);
        Host.On(view, () =>
        {
          Select(Host.Find<ComboBox>(view, "cbDevice"), "PanelA");
          Select(Host.Find<ComboBox>(view, "cbVersion"), "2.1.0");
        });
        // The connection is made in the background, so the test polls until Install is enabled and
        // the status reads "Connected via Ethernet".
        Host.WaitUntil(() => Host.On(view, () => view.btnInstall.Enabled && Host.Find<Label>(view, "lblConnectionStatus").Text == "Connected via Ethernet"));
        Click(view.btnInstall);
        // The old JVSetup.cab on the device raises an overwrite question; Yes replaces it.
        Assert.Contains("The device contains the file: ftp://127.0.0.1/JVSetup.cab", Host.AnswerMessage(DialogResult.Yes));
        Assert.Equal("Update done!", Host.AnswerMessage(DialogResult.OK));
        Assert.Equal(new string('c', 5000), File.ReadAllText(Path.Combine(m_Folder, "Device", "JVSetup.cab")));
        // The install on the device is an ExecuteApp call through the host, running wceload.exe
        // with /noui on the uploaded cab.
        Assert.Contains("ExecuteApp 127.0.0.1 \\Windows\\wceload.exe /noui \"\\JVSetup.cab\"", m_Sink.Calls);
        Close(view, shown);
      }
    }

    [Fact]
    public void A_version_without_the_setup_is_refused_and_ActiveSync_without_a_device_falls_back_to_copying()
    {
      // ActiveSync is chosen in the settings, but with no device attached the test expects that
      // option disabled and the button to read "&Copy".
      Settings.Default.UpdateDeviceActiveSyncConn = true;
      System.Threading.Tasks.Task<int> shown;
      var view = Open(out shown);
      Host.On(view, () =>
      {
        Assert.False(Host.Find<RadioButton>(view, "ActiveSyncConn").Enabled);
        Assert.Equal("&Copy", view.btnInstall.Text);
        Select(Host.Find<ComboBox>(view, "cbDevice"), "PanelA");
        Host.Find<TextBox>(view, "tbFolder").Text = Path.Combine(m_Folder, "Card");
      });
      var version = Host.Find<ComboBox>(view, "cbVersion");
      // Choosing 1.0.0 raises a message right away, so the selection is queued and the test
      // answers the message itself.
      version.BeginInvoke((Action)(() => Select(version, "1.0.0")));
      Assert.Contains("does not contain all necessary files", Host.AnswerMessage(DialogResult.OK));
      Click(view.btnInstall);
      // With no setup in the chosen version, Install raises two messages in turn, and nothing is
      // copied.
      Assert.Equal("Could not find JVSetup.CAB!", Host.AnswerMessage(DialogResult.OK));
      Assert.Equal("Cannot copy the files to the destination", Host.AnswerMessage(DialogResult.OK));
      Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(m_Folder, "Card")));
      Close(view, shown);
    }
  }
}
