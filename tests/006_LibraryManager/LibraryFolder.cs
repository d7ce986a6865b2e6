using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Solnolia.Tests.LibraryManager
{
  using Solnolia.JetUtilityServer.LibraryManager;
  using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
  using LibraryManager = Solnolia.JetUtilityServer.LibraryManager.LibraryManager;

  /// <summary>
  /// The one library manager of the test run, started on a temp library folder that the
  /// manager's config file (beside its assembly) names as the user library folder; the config
  /// file is restored once the manager has read it. The folder holds a version 1.0 and a
  /// version 2.0 library when Initialize runs.
  /// </summary>
  public sealed class LibraryFolder : IDisposable
  {
    public LibraryFolder()
    {
      Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sol006_" + Guid.NewGuid().ToString("N"));
      System.IO.Directory.CreateDirectory(Path);
      System.IO.File.WriteAllText(File("Pumps"), LibraryXml.Version1("Pumps", "Valves", "Ball valve"));
      System.IO.File.WriteAllText(File("Motors"), LibraryXml.Version2("Motors", "Drives", "Servo"));
      string config = typeof(LibraryManager).Assembly.Location + ".config";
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
      }
    }

    public string Path { get; private set; }

    public string File(string libraryName)
    {
      return System.IO.Path.Combine(Path, libraryName + ".jlib");
    }

    public void Dispose()
    {
      LibraryManager.Instance.Dispose();
      System.IO.Directory.Delete(Path, true);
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

    public static void Click(Form form, string buttonName)
    {
      form.Controls.OfType<Button>().First(button => button.Name == buttonName || button.Text == buttonName).PerformClick();
    }

    public static void EnterName(Form form, string name, string textBox = "textBoxName")
    {
      form.Controls.Find(textBox, true)[0].Text = name;
    }
  }

  [CollectionDefinition("LibraryManager")]
  public class LibraryManagerCollection : ICollectionFixture<LibraryFolder>
  {
  }
}
