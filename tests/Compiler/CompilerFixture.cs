using System;
using System.IO;
using Solnolia.JVERCompilerDotNet;
using Solnolia.JVWorkspace;
using Solnolia.Tests.ProjectMgr;
using Xunit;

namespace Solnolia.Tests.Compiler
{
  /// <summary>The tests of the compiler share one program process's host: the IDE's singletons live once.</summary>
  [CollectionDefinition("Compiler")]
  public class CompilerCollection : ICollectionFixture<ProgramHostFixture>
  {
  }

  /// <summary>
  /// The project "Demo" of a workspace open in the host, whose files the test writes (a mask Mask1.jvi
  /// showing a rectangle by default), compiled through the compiler as the IDE joins it: its events object
  /// connected through 005's wrapper, the platform XML answered from there.
  /// </summary>
  internal sealed class CompilerFixture : IDisposable
  {
    public const string Platform =
      "<JetView-Platform Name='JetView ER (PC)' PlatformID='5'>" +
      "<General><Feature Name='DisableCommunicationServices' Enabled='1'/></General>" +
      "<Commands><Command Name='CallSTXFunction'><ReservedKeywords>if, then</ReservedKeywords></Command>" +
      "<Command Name='SetValue' ID='7' disabled='0'><RegExPattern>(SetValue)\\((\\w+),\\s*(\\w+)\\)</RegExPattern><Parameters>" +
      "<Parameter Name='Target' Type='Int' CanBeIndirect='1'/><Parameter Name='Value' Type='Int' CanBeIndirect='1'/></Parameters></Command>" +
      "</Commands>" +
      "</JetView-Platform>";

    public const string Rectangle =
      "<Object Class='CRectangle' JVS-ID='3000' ObjectName='Rect'><PropertySheet Name='Rectangle'>" +
      "<Property Name='Width'><Value>40</Value></Property><Property Name='Height'><Value>20</Value></Property>" +
      "</PropertySheet></Object>";

    public readonly OpenWorkspace Workspace;
    public readonly CompilerIde Ide = new CompilerIde { PlatformXml = Platform };
    public readonly Guid Project;
    public readonly string Folder;

    /// <summary>The project with the data mask 1000 (Mask1.jvi, showing 3000) and the given objects.</summary>
    public CompilerFixture(ProgramHost host, string objects = Rectangle)
    {
      Workspace = new OpenWorkspace(host);
      Project = Workspace.ProjectItem.Guid;
      Folder = Path.GetDirectoryName(Model.Instance.GetPathFromGuid(Project));
      File("Demo.jvp", "<JetView-Project PlatformID='5' StartPage='Mask1.jvi'>" +
                       "<Item NodeName='Visualisation'><Item Path='Mask1.jvi'/></Item></JetView-Project>");
      File("Demo.jop", "<JetView-ObjectPool><Objects>" +
                       "<Object Class='CDataMask' JVS-ID='1000' ObjectName='Main'><PropertySheet Name='Model'>" +
                       "<Property Name='Path'><Value>Mask1.jvi</Value></Property></PropertySheet></Object>" +
                       objects + "</Objects></JetView-ObjectPool>");
      File("Mask1.jvi", "<JetView-Document><Components><Component Name='Rect'><Objects><Object JVS-ID='3000'/></Objects>" +
                        "</Component></Components></JetView-Document>");
      File("Demo.jvd", "<ISO-Devices><ISO-Device IsActive='1' Name='Display1'><Propertysheet Name='DefaultProperties'>" +
                       "<Propertysheet Name='SoftKeyMaskProperties'>" + Sizes("Mask", 320, 240) + Sizes("Page", 320, 240) +
                       "</Propertysheet></Propertysheet></ISO-Device></ISO-Devices>");
      IERCompilerDotNetEventsNative.Connect(Ide);
    }

    private static string Sizes(string name, int width, int height)
    {
      return "<Property Name='" + name + "Width'><Value>" + width + "</Value></Property>" +
             "<Property Name='" + name + "Height'><Value>" + height + "</Value></Property>";
    }

    public string File(string name, string content)
    {
      string path = Path.Combine(Folder, name);
      System.IO.File.WriteAllText(path, content);
      return path;
    }

    public string PathOf(string name) { return Path.Combine(Folder, name); }

    public string Text(string name) { return System.IO.File.ReadAllText(PathOf(name)); }

    /// <summary>A macro object of the pool whose code (lines "result\ncommand", two newlines apart) the IDE stores in base64.</summary>
    public static string Macro(int rid, string code)
    {
      return "<Object Class='CMacro' JVS-ID='" + rid + "' ObjectName='M" + rid + "'><PropertySheet Name='Macro'><Property Name='Code'><Value>" +
             Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(code)) + "</Value></Property></PropertySheet></Object>";
    }

    /// <summary>Starts the build as the IDE does and waits for its end.</summary>
    public void Build()
    {
      Ide.Ended.Reset();
      Ide.Lines.Clear();
      JverCompiler.Instance.DoExecute(Project);
      Assert.True(Ide.Ended.Wait(TimeSpan.FromSeconds(60)), "the build does not end");
    }

    public void Dispose()
    {
      Workspace.Dispose();
    }
  }
}
