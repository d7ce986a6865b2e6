/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its start. The command line picks
 * what the IDE opens or runs; each command creates the project's own components and calls them in the
 * order the IDE does.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JVDotNetApplications.DeviceUpdater;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.JVDotNetApplications.LibMgrClientConfiguration;
using Solnolia.JVERCompilerDotNet;
using Solnolia.JVERProjectConverterDotNet;

namespace Solnolia.Host
{
  internal static class Program
  {
    private const string Usage = @"IDE stand-in: starts the hosted parts as the IDE does.
  Host.exe workspace <file.jvw>               open a workspace in the IDE frame with its windows
  Host.exe sample <file.jvw>                  create a workspace with one JVER (PC) project through the model
  Host.exe dialog <TypeName> <param-file> [<file.jvw>]
                                              a dialog of the dialog loader with the parameter in the file;
                                              with a workspace, for its active project
  Host.exe update-device                      the device update dialog
  Host.exe library-settings                   the library manager's settings page, saved with OK
  Host.exe compile <project.jvp|file.jvw>     build a project (or the workspace's active one), log and error count printed
  Host.exe convert <old.jvp|old.jvw> <folder> convert an old project or workspace into an empty folder";

    [STAThread]
    private static int Main(string[] args)
    {
      string command = args.Length == 0 ? "" : args[0];
      if (command == "workspace" && args.Length == 2)
      {
        return OpenWorkspace(args[1]);
      }

      if (command == "sample" && args.Length == 2)
      {
        return CreateSample(Path.GetFullPath(args[1]));
      }

      if (command == "dialog" && (args.Length == 3 || args.Length == 4))
      {
        return Dialog(args[1], File.ReadAllText(args[2]), args.Length == 4 ? Path.GetFullPath(args[3]) : null);
      }

      if (command == "update-device" && args.Length == 1)
      {
        return UpdateDevice();
      }

      if (command == "library-settings" && args.Length == 1)
      {
        return LibrarySettings();
      }

      if (command == "compile" && args.Length == 2)
      {
        return Compile(Path.GetFullPath(args[1]));
      }

      if (command == "convert" && args.Length == 3)
      {
        return Convert(Path.GetFullPath(args[1]), Path.GetFullPath(args[2]));
      }

      Console.WriteLine(Usage);
      return 2;
    }

    private static int OpenWorkspace(string file)
    {
      var ide = new Ide();
      ide.ShowFrame(Path.GetFileName(file));
      ide.DockWindows();
      int result = ide.Open(Path.GetFullPath(file)) ? 0 : 1;
      ide.Run();
      return result;
    }

    /// <summary>
    /// Opens a dialog by its type name as the IDE does, for the active project of the workspace where one is
    /// given; the parameter the dialog returns is printed by the callback sink.
    /// </summary>
    private static int Dialog(string typeName, string parameter, string workspace)
    {
      var ide = new Ide();
      ide.ShowFrame(typeName);
      bool opened = workspace == null || ide.Open(workspace);
      if (opened)
      {
        Guid project = workspace == null ? Guid.Empty : ide.Model.WorkspaceItem.ActiveProject.Guid;
        ide.CallbackSink.DlgParam = parameter;
        var loader = new DlgLoader();
        Console.WriteLine("dialog result: " + ide.ShowDialog(loader, parent => loader.CreateAndShowDotNetDialogWithItemGUID(typeName, parent, project)));
      }

      ide.OnFrame(ide.Frame.Close);
      ide.Run();
      return opened ? 0 : 1;
    }

    private static int UpdateDevice()
    {
      var ide = new Ide();
      ide.ShowFrame("Device update");
      Console.WriteLine("dialog result: " + ide.ShowDialog(new UpdateDeviceLoader()));
      ide.OnFrame(ide.Frame.Close);
      ide.Run();
      return 0;
    }

    /// <summary>The settings page in the frame, as in the IDE's options dialog, whose OK saves it.</summary>
    private static int LibrarySettings()
    {
      var ide = new Ide();
      ide.ShowFrame("Library settings");
      var loader = new JVLibMgrConfigurationLoader();
      ide.Dock(loader, null, "Library Manager", DockStyle.Fill);
      loader.BringWindowToFront();
      ide.OnFrame(() => ide.Frame.AddButton("OK", () =>
      {
        loader.SaveConfiguration();
        ide.OnFrame(ide.Frame.Close);
      }));
      ide.Run();
      return 0;
    }

    /// <summary>
    /// A new workspace with one JVER (PC) project, its display and the masks its platform needs, made as
    /// the IDE's "new workspace" and "add project" make them; the mask gets a rectangle, as if drawn in it,
    /// and is made the start page.
    /// </summary>
    private static int CreateSample(string file)
    {
      var ide = new Ide();
      if (!ide.Model.CreateNewWorkspace(file) || !ide.Model.LoadWorkspace(file, false))
      {
        return 1;
      }

      var project = ide.Model.WorkspaceItem.AddProject(Path.Combine(Path.GetDirectoryName(file), "Demo", "Demo.jvp"),
        PlatformType.pfJVER_PC, JVDisplayTemplates.Items.First(), "Display1", false, true);
      var pool = ide.ModelSink.Pools[project.Guid];
      var rectangle = pool.Add("<Object Class=\"CRectangle\" ObjectName=\"Rectangle1\" JVS-ID=\"3000\"><PropertySheet Name=\"Rectangle\">"
        + "<Property Name=\"Width\"><Value>120</Value></Property><Property Name=\"Height\"><Value>40</Value></Property></PropertySheet></Object>", null);
      pool.Add("<Object Class=\"CProxy\" ObjectName=\"\" JVS-ID=\"3001\"><PropertySheet Name=\"Proxy\"><Property Name=\"Top\"><Value>20</Value></Property>"
        + "<Property Name=\"Left\"><Value>20</Value></Property></PropertySheet><Objects><Object JVS-ID=\"" + rectangle.Id + "\" /></Objects></Object>",
        pool.Objects.First(o => o.Type == JetComponentFactory.NativeObjectType.ET_MASK));
      ide.Model.SetActiveMask(project.GetAllMasks()[0]);
      project.IsModified = true;
      bool saved = ide.Model.SaveWorkspace(true, true);
      ide.Close();
      Console.WriteLine(saved ? "created " + file : "could not save " + file);
      return saved ? 0 : 1;
    }

    /// <summary>
    /// Opens the project as the IDE does from the shell (or the workspace) and builds its active project as the
    /// IDE's build command does; the compiler's log and error count are printed.
    /// </summary>
    private static int Compile(string file)
    {
      var ide = new Ide();
      var events = ide.ModelSink.CompilerEvents;
      bool opened = file.EndsWith(".jvw", StringComparison.OrdinalIgnoreCase) ? ide.Open(file) : ide.ShellOpen(file);
      bool built = opened && ide.Model.Compile(ide.Model.WorkspaceItem.ActiveProject);
      while (built && !events.Ended.WaitOne(200) && JverCompiler.Instance.IsRunning())
      {
      }

      ide.Close();
      return built && events.ErrorCount == 0 ? 0 : 1;
    }

    /// <summary>Converts as the IDE's "convert into a new folder" does, then prints the converter's counts.</summary>
    private static int Convert(string oldFile, string folder)
    {
      var converter = new CJVERProjectConverter();
      ConversionType type;
      if (!converter.IsConversionNeeded(oldFile, out type))
      {
        Console.WriteLine("no conversion needed: " + type);
        return type == ConversionType.errorInvalidFile ? 1 : 0;
      }

      Directory.CreateDirectory(folder);
      string target = folder;
      bool converted = converter.DoConvert(oldFile.EndsWith(".jvw", StringComparison.OrdinalIgnoreCase), oldFile, ref target, type | ConversionType.conversionDialog);
      int warnings, errors, exceptions;
      converter.GetMessageCounters(out warnings, out errors, out exceptions);
      Console.WriteLine((converted ? "converted (" + type + ") to " : "conversion failed: ") + target);
      Console.WriteLine(warnings + " warning(s), " + (errors + exceptions) + " error(s); log: " + Path.Combine(folder, "Conversion.log"));
      return converted ? 0 : 1;
    }
  }
}
