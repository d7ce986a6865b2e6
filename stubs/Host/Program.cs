/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its start. The command line picks
 * what the IDE opens or runs; each command creates the project's own components and calls them in the
 * order the IDE does.
 */
using System;
using System.IO;
using System.Linq;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.JVERProjectConverterDotNet;

namespace Solnolia.Host
{
  internal static class Program
  {
    private const string Usage = @"IDE stand-in: starts the hosted parts as the IDE does.
  Host.exe workspace <file.jvw>               open a workspace in the IDE frame with its windows
  Host.exe sample <file.jvw>                  create a workspace with one JVER (PC) project through the model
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
      int result = ide.Open(Path.GetFullPath(file)) ? 0 : 1;
      ide.Run();
      return result;
    }

    /// <summary>
    /// A new workspace with one JVER (PC) project, its display and the masks its platform needs, made as
    /// the IDE's "new workspace" and "add project" make them; the mask gets a rectangle, as if drawn in it.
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
      project.IsModified = true;
      bool saved = ide.Model.SaveWorkspace(true, true);
      ide.Model.CloseWorkspace();
      Console.WriteLine(saved ? "created " + file : "could not save " + file);
      return saved ? 0 : 1;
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
