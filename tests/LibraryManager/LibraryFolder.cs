using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Solnolia.Common.Components.Configuration;
using Solnolia.Controls.GuiThread;
using Xunit;

namespace Solnolia.Tests.LibraryManager
{
  using Solnolia.JetUtilityServer.LibraryManager;
  using Solnolia.JetUtilityServer.LibraryManager.Classes;
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using LibraryManager = Solnolia.JetUtilityServer.LibraryManager.LibraryManager;

  /// <summary>
  /// The one library manager of the test run, started on a temp library folder that the
  /// manager's config file (beside its assembly) names as the user library folder; the config
  /// file is restored once the manager has read it. Test runs of the same build take turns at the
  /// file under a lock, as one would else start on another's folder; each writes through its own
  /// working folder, as the manager's one in the temp folder is shared by them. The folder holds
  /// a version 1.0 and two version 2.0 libraries when Initialize runs. The dialogs keep their
  /// bounds in a dialog settings file under a temp config home, which is given up again at the end.
  /// </summary>
  public sealed class LibraryFolder : IDisposable
  {
    public LibraryFolder()
    {
      Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sol006_" + Guid.NewGuid().ToString("N"));
      System.IO.Directory.CreateDirectory(Path);
      _configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(Path, "config"));
      System.IO.File.WriteAllText(File("Pumps"), LibraryXml.Version1("Pumps", "Valves", "Ball valve"));
      System.IO.File.WriteAllText(File("Motors"), LibraryXml.Version2("Motors", "Drives", "Servo"));
      System.IO.File.WriteAllText(File("Gears"), LibraryXml.Version2("Gears", "Spur", "Pinion"));
      string config = typeof(LibraryManager).Assembly.Location + ".config";
      var turn = new FileStream(config + ".lock", FileMode.OpenOrCreate);
      Outside(() => turn.Lock(0, 1));
      string oldConfig = System.IO.File.Exists(config) ? System.IO.File.ReadAllText(config) : null;
      System.IO.File.WriteAllText(config, "<configuration><appSettings>"
        + "<add key=\"UserLibraryPath\" value=\"" + Path + "\"/><add key=\"BackupLibraries\" value=\"false\"/>"
        + "</appSettings></configuration>");
      try
      {
        LibraryManager.Instance.Initialize();
      }
      finally
      {
        if (oldConfig == null) System.IO.File.Delete(config);
        else System.IO.File.WriteAllText(config, oldConfig);
        turn.Dispose();
      }
      typeof(LibraryFileInfo).GetProperty("WorkingFolder", BindingFlags.NonPublic | BindingFlags.Static)
        .SetValue(null, System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Path, "work")).FullName);
    }

    private readonly string _configHome;

    public string Path { get; private set; }

    public string File(string libraryName)
    {
      return System.IO.Path.Combine(Path, libraryName + ".jlib");
    }

    public void Dispose()
    {
      Assert.True(Task.Run(() => LibraryManager.Instance.Dispose()).Wait(TimeSpan.FromSeconds(40)), "the library manager did not end");
      typeof(XmlConfig).GetField("_dialogInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
      System.IO.Directory.Delete(Path, true);
    }

    /// <summary>
    /// The text of the library file, read by another process, as another program would: a reader in this process
    /// would hold the file against the manager's writes (which Mono checks in-process only), and the write is lost.
    /// A file read while the manager writes it is read again.
    /// </summary>
    public string Text(string libraryName)
    {
      string text = null;
      WaitUntil(() =>
      {
        using (Process cat = Process.Start(new ProcessStartInfo("cat", "\"" + File(libraryName) + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
        {
          text = cat.StandardOutput.ReadToEnd();
          if (!cat.WaitForExit(20000) || cat.ExitCode != 0) return false;
        }
        try
        {
          System.Xml.Linq.XDocument.Parse(text.TrimStart('\uFEFF'));
          return true;
        }
        catch (System.Xml.XmlException)
        {
          return false;
        }
      });
      return text;
    }

    /// <summary>
    /// Does what another program does to a library file, again while the manager holds the file.
    /// </summary>
    public static void Outside(Action action)
    {
      WaitUntil(() =>
      {
        try
        {
          action();
          return true;
        }
        catch (IOException)
        {
          return false;
        }
      });
    }

    /// <summary>
    /// Writes the library file from another process, as another program does: a writer in this
    /// process would hold the file against the manager's reads, which Mono checks in-process only.
    /// </summary>
    public void WriteOutside(string libraryName, string text)
    {
      string temp = System.IO.Path.GetTempFileName();
      System.IO.File.WriteAllText(temp, text);
      using (Process copy = Process.Start(new ProcessStartInfo("cp", "\"" + temp + "\" \"" + File(libraryName) + "\"") { UseShellExecute = false }))
      {
        Assert.True(copy.WaitForExit(20000) && copy.ExitCode == 0, "the file was not written");
      }
      System.IO.File.Delete(temp);
    }

    public static JvsContext Context
    {
      get { return new JvsContext { Author = "Tester", Company = "Test company", PathSeparator = "\\" }; }
    }

    public static Library Library(string name)
    {
      Library library = null;
      WaitUntil(() => (library = LibraryManager.Instance.Libraries.FirstOrDefault(lib => lib.Name == name)) != null);
      return library;
    }

    public static void WaitUntil(Func<bool> condition)
    {
      DateTime end = DateTime.Now.AddSeconds(20);
      while (!condition())
      {
        Assert.True(DateTime.Now < end, "timed out");
        Thread.Sleep(50);
      }
    }

    /// <summary>
    /// Waits for the dialog of the given class that the library manager shows and answers it on its own thread.
    /// </summary>
    public static void Answer(string formClass, Action<Form> answer)
    {
      Form form = null;
      WaitUntil(() =>
      {
        try
        {
          form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formClass && f.Visible);
        }
        catch (InvalidOperationException)
        {
        }
        return form != null;
      });
      form.Invoke((MethodInvoker)(() => answer(form)));
    }

    public static T Run<T>(Func<T> call, string formClass, Action<Form> answer)
    {
      Task<T> task = Task.Run(call);
      Answer(formClass, answer);
      Assert.True(task.Wait(TimeSpan.FromSeconds(20)), "the call did not return");
      return task.Result;
    }

    /// <summary>
    /// Answers a file dialog with the file path.
    /// </summary>
    public static void ChooseFile(Form dialog, string path)
    {
      dialog.Controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
      Click(dialog, dialog.Controls.OfType<Button>().Any(button => button.Text == "Save") ? "Save" : "Open");
    }

    public static Library NewLibrary(string name, params Component[] children)
    {
      Assert.True(Run(() => LibraryManager.Instance.CreateNewLibrary(Context, children), "DlgSelectNewText", dlg =>
      {
        EnterName(dlg, name);
        Click(dlg, "&OK");
      }));
      return Library(name);
    }

    public static void Click(Form form, string buttonName)
    {
      form.Controls.OfType<Button>().First(button => button.Name == buttonName || button.Text == buttonName).PerformClick();
    }

    public static void EnterName(Form form, string name, string textBox = "textBoxName")
    {
      form.Controls.Find(textBox, true)[0].Text = name;
    }
  }

  /// <summary>
  /// The library manager's dialogs run on the program's GUI thread: after the tests the manager ends,
  /// then that thread, as at the program's end (whichever fixture ends first).
  /// </summary>
  [CollectionDefinition("LibraryManager")]
  public class LibraryManagerCollection : ICollectionFixture<LibraryFolder>, ICollectionFixture<LibraryManagerCollection>, IDisposable
  {
    public void Dispose()
    {
      LibraryManager.Instance.Dispose();
      GuiThread.WaitWhileDispose(TimeSpan.FromSeconds(30));
    }
  }
}
