/*
 * Runs full builds of a small workspace project through the compiler singleton. It checks what
 * reaches the IDE's events object and the disk: log lines, error count, platform, the binary .jor
 * and .jrt files, the STX interface and BuildResults.xml. Each test takes a fresh CompilerFixture
 * on the shared program host, may rewrite project files before Build, and reads binary output at
 * fixed offsets through Int and Sections.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVERCompilerDotNet;
using Solnolia.JVERProjectConverterDotNet;
using Solnolia.Tests.Common;
using Solnolia.Tests.Converter;
using Solnolia.Tests.ProjectMgr;
using Xunit;

namespace Solnolia.Tests.Compiler
{
  /// <summary>
  /// xUnit runs the tests of one collection one after another, so builds through the single
  /// JverCompiler.Instance on the shared host do not overlap.
  /// </summary>
  [Collection("Compiler")]
  public class CompilerJobTests
  {
    private readonly ProgramHost _host;

    public CompilerJobTests(ProgramHostFixture program)
    {
      _host = program.Host;
    }

    /// <summary>The int32 at the position of the file.</summary>
    internal static int Int(byte[] file, int position) { return BitConverter.ToInt32(file, position); }

    /// <summary>The ten section offsets that follow the .jor header (text, version and start page).</summary>
    internal static int[] Sections(byte[] jor)
    {
      // Position 4 holds the header text's length in UTF-16 characters, and the text starts at 8.
      // For "Solnolia.JVER.Project" (21 characters) text is 8 + 42 = 50; after two ints the ten
      // offsets sit at 58 to 94.
      int text = 8 + 2 * Int(jor, 4);
      return Enumerable.Range(0, 10).Select(i => Int(jor, text + 8 + 4 * i)).ToArray();
    }

    [Fact]
    public void Build_writes_the_runtime_files_and_reports_to_the_ide()
    {
      using (var c = new CompilerFixture(_host))
      {
        c.File("Demo.jvp", "<JetView-Project PlatformID='5' StartPage='Mask1.jvi' ResourcePath='Demo.jrc'>" +
                           "<Item NodeName='Visualisation'><Item Path='Mask1.jvi'/></Item></JetView-Project>");
        // Default='1' counts the languages from 0 and names English; the .jrt check below expects
        // the third int to be set only for 1033.
        c.File("Demo.jrc", "<JVResource><Languages Default='1'><Language Name='German' LocaleId='1031'/><Language Name='English' LocaleId='1033'/>" +
                           "</Languages><Resources><Resource ID='Greeting' Type='Text'><Value>Hallo</Value><Value>Hello</Value></Resource></Resources></JVResource>");
        c.File("Demo.jfi", "<JVER-PAGE-ID Version='2.0'><Resources><Resource ID='1'>Greeting</Resource></Resources></JVER-PAGE-ID>");
        c.Build();

        // Log lines read "type objectId text"; the build summary carries -1 as its object id.
        Assert.Contains("InfoNormal -1 Build finished. 0 Error(s), 0 Warning(s)", c.Ide.Lines);
        Assert.Equal(0, c.Ide.ErrorCount);
        Assert.Equal(5, c.Ide.Platform);
        Assert.False(JverCompiler.Instance.IsRunning());

        byte[] jor = File.ReadAllBytes(c.PathOf("output/Demo.jor"));
        Assert.Equal(0x7E000000, Int(jor, 0));
        Assert.Equal("Solnolia.JVER.Project", Encoding.Unicode.GetString(jor, 8, 2 * Int(jor, 4)));
        // Right after the 42 text bytes come 2 at offset 50 and, at 54, the id 1000 of the data
        // mask that StartPage Mask1.jvi shows.
        Assert.Equal(2, Int(jor, 50));
        Assert.Equal(1000, Int(jor, 54));
        int[] sections = Sections(jor);
        // Section 2 is empty in this project and reads 0. Every other offset must lie past the
        // 98-byte header and leave room for one int before the end of the file.
        Assert.Equal(0, sections[2]);
        Assert.All(sections.Where((s, i) => i != 2), s => Assert.InRange(s, 98, jor.Length - 4));
        // objects: the controls collection holds the rectangle; masks: the data mask
        Assert.Equal(new[] { 0x7F000000, 0x000A0000, 1, 1 }, Enumerable.Range(0, 4).Select(i => Int(jor, sections[7] + 4 * i)));
        // The first object's type and id follow 20 bytes into its section: the rectangle 3000 in
        // section 7 and the data mask 1000 in section 8.
        Assert.Equal(new[] { (int)ObjectType.Rectangle, 3000 }, new[] { Int(jor, sections[7] + 20), Int(jor, sections[7] + 24) });
        Assert.Equal(new[] { 0x7F000000, 0x00600000, 1, 1 }, Enumerable.Range(0, 4).Select(i => Int(jor, sections[8] + 4 * i)));
        Assert.Equal(new[] { (int)ObjectType.DataMask, 1000 }, new[] { Int(jor, sections[8] + 20), Int(jor, sections[8] + 24) });

        foreach (int locale in new[] { 1031, 1033 })
        {
          byte[] jrt = File.ReadAllBytes(c.PathOf("output/resource_" + locale + ".jrt"));
          // The 22 characters of "Solnolia.JVER.Resource" take 44 bytes from offset 8, so the four
          // ints start at 52.
          Assert.Equal("Solnolia.JVER.Resource", Encoding.Unicode.GetString(jrt, 8, 44));
          // The ints are 1, the file's locale, 1 only for 1033 and 1 for the single resource; that
          // last int becomes 2 in the rule test with two resources.
          Assert.Equal(new[] { 1, locale, locale == 1033 ? 1 : 0, 1 }, Enumerable.Range(0, 4).Select(i => Int(jrt, 52 + 4 * i)));
        }
        Assert.Contains("<Resource ID=\"1\">Greeting</Resource>", c.Text("Demo.jfi"));
        Assert.Contains("<Communication>", c.Text("Demo.jfi"));

        string stx = c.Text("STX/VisualInterface.stxp");
        Assert.Matches(new Regex(@"const\s+Main\s+= 1000;\s+Rect\s+= 3000;\s+end_const"), stx);
        Assert.Contains("function RegisterCallbacks", stx);

        var results = new XmlDocument();
        results.Load(c.PathOf("obj/BuildResults.xml"));
        Assert.Equal(0, results.SelectNodes("JVER-Build/Errors/Error").Count);
      }
    }

    [Fact]
    public void The_languages_of_a_converted_project_reach_its_resource_files()
    {
      using (var old = new TempFolder())
      using (var converted = new TempFolder())
      using (var c = new CompilerFixture(_host))
      {
        // Writes an old-style project and converts it into a second folder. Its resource files are
        // then copied beside the fixture's project, so the languages the converter produced must
        // reach the build's .jrt files.
        ConverterJobTests.WriteOldProject(old.Path);
        string target = converted.Path;
        Assert.True(new CJVERProjectConverter().DoConvert(false, Path.Combine(old.Path, "Old.jvp"), ref target,
          ConversionType.noneOOProjectsToOOProjects | ConversionType.conversionDialog));
        File.Copy(Path.Combine(converted.Path, "Main.jrc"), c.PathOf("Main.jrc"));
        File.Copy(Path.Combine(converted.Path, "Texts.jrc"), c.PathOf("Texts.jrc"));
        // Reuses the converted project's ResourcePath, which points the build at the copied .jrc
        // files.
        c.File("Demo.jvp", "<JetView-Project PlatformID='5' StartPage='Mask1.jvi' ResourcePath='" +
                           ConverterJobTests.Load(target).DocumentElement.GetAttribute("ResourcePath") +
                           "'><Item NodeName='Visualisation'><Item Path='Mask1.jvi'/></Item></JetView-Project>");
        c.Build();

        Assert.True(File.Exists(c.PathOf("output/resource_1031.jrt")));
        Assert.True(File.Exists(c.PathOf("output/resource_1033.jrt")));
      }
    }

    [Fact]
    public void Clean_output_empties_the_folder_the_build_wrote()
    {
      using (var c = new CompilerFixture(_host))
      {
        c.Build();
        Assert.True(File.Exists(c.PathOf("output/Demo.jor")));
        // GetFileSystemEntries throws when the folder is gone, so this also checks that
        // CleanOutput keeps the output folder and only empties it.
        Solnolia.JVWorkspace.Model.Instance.CleanOutput(c.Workspace.ProjectItem);
        Assert.Empty(Directory.GetFileSystemEntries(c.PathOf("output")));
      }
    }

    [Fact]
    public void A_running_build_is_aborted_and_the_ide_told()
    {
      using (var c = new CompilerFixture(_host))
      {
        bool running = false;
        // The hook runs from SetPlatform early in the build, so IsRunning is sampled mid-build and
        // the abort comes before any .jor is written.
        c.Ide.Hook = () =>
        {
          running = JverCompiler.Instance.IsRunning();
          JverCompiler.Instance.AbortCompiling();
        };
        c.Build();

        Assert.True(running);
        Assert.Contains("InfoNormal -1 Canceled by user.", c.Ide.Lines);
        // The abortion line has an empty text, so LogInfo's trimming leaves only the type and the
        // object id 0.
        Assert.Equal("InfoAbortion 0", c.Ide.Lines.Last());
        Assert.False(JverCompiler.Instance.IsRunning());
        Assert.False(File.Exists(c.PathOf("output/Demo.jor")));
      }
    }

    [Fact]
    public void An_error_reaches_the_ide_with_its_code()
    {
      // The rectangle's OnClick event names macro 19000, which the pool does not hold.
      string clickCallsMissingMacro = "<Events><Event><Property Name='ID'><Value>3</Value></Property><Property Name='Name'><Value>OnClick</Value>" +
                                      "</Property><Property Name='Macros'><Value>19000</Value></Property></Event></Events>";
      using (var c = new CompilerFixture(_host, CompilerFixture.Rectangle.Replace("</Object>", clickCallsMissingMacro + "</Object>")))
      {
        c.Build();

        // The code 2001 and the object id 3000 show up both in the log line and in the Error
        // element's Nr and ObjectID.
        Assert.Contains("InfoError 3000 Error(2001) => Object[3000]: Cannot find Macro with ID=19000", c.Ide.Lines);
        Assert.Equal(1, c.Ide.ErrorCount);
        var results = new XmlDocument();
        results.Load(c.PathOf("obj/BuildResults.xml"));
        XmlElement error = (XmlElement)results.SelectSingleNode("JVER-Build/Errors/Error");
        Assert.Equal("2001", error.GetAttribute("Nr"));
        Assert.Equal("3000", error.GetAttribute("ObjectID"));
      }
    }

    [Fact]
    public void An_alarm_trigger_that_is_its_own_source_is_reported_with_its_code()
    {
      using (var c = new CompilerFixture(_host))
      {
        AlarmServiceFile alarms = c.Workspace.Project.AlarmServiceFile;
        var category = new CategoryItem(alarms) { Name = "Alarms", Priority = new Priority(1) { Name = "High" } };
        alarms.Root.InsertChild(category);
        var overheat = new EventItem(alarms) { Name = "Overheat" };
        category.InsertChild(overheat);
        // Source and Trigger hold the same value, which makes the trigger its own source and
        // yields error 3407.
        overheat.InsertChild(new TriggerItem(alarms) { Name = "Hot", Source = ValueItem.Create("Int: 5", null), Trigger = ValueItem.Create("Int: 5", null) });
        c.Build();

        Assert.Contains(c.Ide.Lines, line => line.StartsWith("InfoError -1 Error(3407): Alarmservice - Trigger (Alarms.Overheat.Hot)"));
        Assert.Equal(1, c.Ide.ErrorCount);
        // The alarm file is still written despite the error and holds the source value.
        Assert.Contains("<SourceValue", c.Text("output/Demo.jas"));
      }
    }

    [Fact]
    public void Macro_extern_variables_are_named_per_macro()
    {
      using (var c = new CompilerFixture(_host))
      {
        // Each code starts with a newline: an empty result line, then the command.
        string pool = "<JetView-ObjectPool><Objects>" + CompilerFixture.Macro(19000, "\nSetValue(Speed, Limit)") +
                      CompilerFixture.Macro(19001, "\nSetValue(Level, 5)") + "</Objects></JetView-ObjectPool>";

        // Each macro's id is followed by the names from its SetValue arguments, and macros are
        // joined by "|". The literal 5 is left out, so 19001 lists only Level.
        Assert.Equal("19000:Speed,Limit|19001:Level", JverCompiler.Instance.GetMacroExternVars(c.Project, pool));
        // Collecting the extern variables also fills the object compiler's macro list with both
        // macros.
        Assert.Equal(2, ObjectCompiler.This.Macros.Count);
      }
    }

    [Fact]
    public void The_compilers_callbacks_reach_the_ide_through_the_events_wrapper()
    {
      using (var c = new CompilerFixture(_host))
      {
        JvsCallback callback = JverCompiler.Instance.JvsCallback;
        callback.WriteBuildInfo("Creating output...");
        callback.LogInfo(LogInfoType.InfoWarning, "look", 3000);
        callback.SetErrorCount(2);
        callback.SetPlatform(7);

        // CompilerIde's own WriteBuildInfo throws, so the wrapper must have turned the call into
        // an InfoNormal log line with object -1.
        Assert.Equal(new[] { "InfoNormal -1 Creating output...", "InfoWarning 3000 look" }, c.Ide.Lines);
        Assert.Equal(2, c.Ide.ErrorCount);
        Assert.Equal(7, c.Ide.Platform);
        Assert.Equal(CompilerFixture.Platform, callback.QueryInfo("WholePlatformXMLStream"));
      }
    }
  }
}
