/*
 * Builds the fixture project with rectangles carrying dynamic property sheets, a grid, macros,
 * duplicate or blank names and resource files that include each other. It checks the compiler's
 * rules through the log, the error list in BuildResults.xml, the .jor dynamics, the STX interface
 * and the .jrt file. Sheet, RectangleWith and Errors build the input XML and read the errors back,
 * and the byte offsets come from CompilerJobTests.Int and Sections.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Solnolia.Tests.ProjectMgr;
using Xunit;

namespace Solnolia.Tests.Compiler
{
  [Collection("Compiler")]
  public class CompilerRuleTests
  {
    private readonly ProgramHost _host;

    public CompilerRuleTests(ProgramHostFixture program)
    {
      _host = program.Host;
    }

    /// <summary>
    /// Takes properties as name and value pairs. A trailing name without a value is dropped, and no
    /// pairs give an empty sheet, as Sheet("Move") uses.
    /// </summary>
    private static string Sheet(string name, params string[] properties)
    {
      string xml = "<PropertySheet Name='" + name + "'>";
      for (int i = 0; i + 1 < properties.Length; i += 2)
      {
        xml += "<Property Name='" + properties[i] + "'><Value>" + properties[i + 1] + "</Value></Property>";
      }
      return xml + "</PropertySheet>";
    }

    /// <summary>
    /// Replace puts the sheets before every "&lt;/Object&gt;", and Rectangle holds exactly one.
    /// </summary>
    private static string RectangleWith(string sheets)
    {
      return CompilerFixture.Rectangle.Replace("</Object>", sheets + "</Object>");
    }

    /// <summary>
    /// Turns each error into "Nr@ObjectID" in document order, e.g. "1107@3000", so a whole list can
    /// be compared at once.
    /// </summary>
    private static List<string> Errors(CompilerFixture c)
    {
      var results = new XmlDocument();
      results.Load(c.PathOf("obj/BuildResults.xml"));
      return results.SelectNodes("JVER-Build/Errors/Error").Cast<XmlElement>()
                    .Select(e => e.GetAttribute("Nr") + "@" + e.GetAttribute("ObjectID")).ToList();
    }

    [Fact]
    public void Dynamics_of_an_object_are_saved_in_order_and_an_axis_without_tag_is_left_out()
    {
      // Seven sheets give eight dynamics: Move sets only TagX, so its Y axis is left out, while
      // Scale sets both axes and adds two items.
      string sheets = Sheet("Bargraph", "Tag", "Level", "Min", "0", "Max", "50", "BarType", "2") +
                      "<PropertySheet Name='TextIOEx'><DynIOEx Active='1'><DynIOItems><DynIOItem>" +
                      "<Property Name='Tag'><Value>Speed</Value></Property><Property Name='Format'><Value>%d</Value></Property><Property Name='Range'><Value>0,0,0,0</Value></Property>" +
                      "</DynIOItem></DynIOItems></DynIOEx></PropertySheet>" +
                      Sheet("Visible", "Tag", "Shown") +
                      Sheet("ColorChange", "Tag", "Level", "Limits", "(10;#FF0000;0)(20;#00FF00;500)") +
                      Sheet("Move", "TagX", "Position") +
                      Sheet("Scale", "TagX", "Width", "TagY", "Height", "RefPoint", "4") +
                      Sheet("Rotation", "Tag", "Angle", "Start", "0", "End", "90");
      using (var c = new CompilerFixture(_host, RectangleWith(sheets)))
      {
        c.Build();

        Assert.Contains("InfoNormal -1 Build finished. 0 Error(s), 0 Warning(s)", c.Ide.Lines);
        byte[] jor = File.ReadAllBytes(c.PathOf("output/Demo.jor"));
        // rectangle: header, visible flag and an empty events collection, then the dynamics
        int dynamics = CompilerJobTests.Sections(jor)[7] + 20 + 40;
        Assert.Equal(new[] { 0x7F000000, 0x00800000, 1, 8 }, Enumerable.Range(0, 4).Select(i => CompilerJobTests.Int(jor, dynamics + 4 * i)));
        var types = new List<int>();
        // Items start after a 20-byte collection header. Each holds its length at +12, which steps
        // to the next item, and its dynamic type at +16.
        for (int item = dynamics + 20, n = 0; n < 8; n++, item += CompilerJobTests.Int(jor, item + 12))
        {
          Assert.Equal(0x1000, CompilerJobTests.Int(jor, item));
          types.Add(CompilerJobTests.Int(jor, item + 16));
        }
        // bar graph, IO collection, visible, colour change, move X, scale X and Y, rotation
        Assert.Equal(new[] { 2, 10, 9, 7, 3, 5, 6, 8 }, types);
      }
    }

    [Fact]
    public void Dynamics_without_tags_or_with_invalid_settings_are_reported_with_their_codes()
    {
      // Each sheet breaks a rule: an unknown tag with BarType 9, limits with an empty, an unknown
      // and a non-numeric value, Move and Scale without tags, and Rotation with RefPoint 7 and no
      // tag.
      string sheets = Sheet("Bargraph", "Tag", "Missing", "BarType", "9") +
                      Sheet("ColorChange", "Limits", "(;#FF0000)(@Missing;#00FF00)(high;#0000FF)") +
                      Sheet("Move") + Sheet("Scale") + Sheet("Rotation", "RefPoint", "7");
      using (var c = new CompilerFixture(_host, RectangleWith(sheets)))
      {
        // Renames the DisableCommunicationServices feature, so the platform of this build no
        // longer carries it.
        c.Ide.PlatformXml = CompilerFixture.Platform.Replace("DisableCommunicationServices", "Other");
        c.Build();

        // bar graph tag and type, colour change tag and limits, move, scale, rotation reference point and tag
        Assert.Equal(new[] { "1107@3000", "1102@3000", "1201@3000", "1202@3000", "1204@3000", "1205@3000", "2401@3000", "2402@3000", "1401@3000", "2403@3000" },
                     Errors(c));
        // The IDE's error count equals the ten entries of BuildResults.xml.
        Assert.Equal(10, c.Ide.ErrorCount);
        Assert.Contains("InfoError 3000 Error(1107) => Object[3000]: Invalid Tag Missing for Dynamic Bargraph!", c.Ide.Lines);
      }
    }

    [Fact]
    public void A_grid_whose_default_font_leaves_out_its_flags_is_compiled()
    {
      // The Font element gives face, charset, height and size, but no flag attributes.
      string grid = "<Object Class='CGrid' JVS-ID='3001' ObjectName='Table'><PropertySheet Name='ERTGrid'><Data><General Rows='1' Cols='1'/>" +
                    "<Fonts><Font FaceName='Arial' CharSet='0' Height='12' Size='9'/></Fonts></Data></PropertySheet></Object>";
      using (var c = new CompilerFixture(_host, CompilerFixture.Rectangle + grid))
      {
        c.Build();

        Assert.Contains("InfoNormal -1 Build finished. 0 Error(s), 0 Warning(s)", c.Ide.Lines);
        Assert.Matches(new Regex(@"Table\s+= 3001;"), c.Text("STX/VisualInterface.stxp"));
      }
    }

    [Fact]
    public void A_function_call_in_a_macro_with_a_tag_before_a_local_is_compiled()
    {
      // The quoted argument lists a tag variable before a local one, both inside one string
      // parameter.
      string macro = CompilerFixture.Macro(19000, "\nExecuteFunction(1, 'tag.Speed : int a local.NumberOfCycles : int b')");
      using (var c = new CompilerFixture(_host, CompilerFixture.Rectangle + macro))
      {
        // Adds an ExecuteFunction command whose pattern captures the name, the first argument and
        // the quoted text, so the macro line can be parsed.
        c.Ide.PlatformXml = CompilerFixture.Platform.Replace("</Commands>",
          "<Command Name='ExecuteFunction' ID='9' disabled='0'><RegExPattern>(ExecuteFunction)\\((\\w+),\\s*'([^']*)'\\)</RegExPattern><Parameters>" +
          "<Parameter Name='Target' Type='Int'/><Parameter Name='Function' Type='String'/></Parameters></Command></Commands>");
        c.Build();

        Assert.Contains("InfoNormal -1 Build finished. 0 Error(s), 0 Warning(s)", c.Ide.Lines);
      }
    }

    [Fact]
    public void Objects_of_the_same_name_declare_one_constant_and_a_blank_name_a_generated_one_in_the_stx_interface()
    {
      // Two rectangles named Rect, 3000 and 3001, yield a single Rect constant and warning 1042.
      using (var c = new CompilerFixture(_host, CompilerFixture.Rectangle + CompilerFixture.Rectangle.Replace("3000", "3001")))
      {
        c.Build();

        Assert.Single(Regex.Matches(c.Text("STX/VisualInterface.stxp"), @"\bRect\s+= \d+;"));
        Assert.Contains(c.Ide.Lines, line => line.Contains("Warning(1042)"));
      }
      // A name of blanks only gets a generated constant whose name ends in _3000.
      using (var c = new CompilerFixture(_host, CompilerFixture.Rectangle.Replace("ObjectName='Rect'", "ObjectName='  '")))
      {
        c.Build();

        Assert.Matches(new Regex(@"\w+_3000\s+= 3000;"), c.Text("STX/VisualInterface.stxp"));
      }
    }

    [Fact]
    public void Resource_files_that_include_each_other_are_read_once()
    {
      using (var c = new CompilerFixture(_host))
      {
        c.File("Demo.jvp", "<JetView-Project PlatformID='5' StartPage='Mask1.jvi' ResourcePath='Demo.jrc'>" +
                           "<Item NodeName='Visualisation'><Item Path='Mask1.jvi'/></Item></JetView-Project>");
        // Demo.jrc includes Texts.jrc and Texts.jrc includes Demo.jrc back, so the build has to
        // stop at the cycle and still end without errors.
        c.File("Demo.jrc", "<JVResource><Includes><Include><Path>Texts.jrc</Path></Include></Includes><Languages Default='1'><Language Name='English' LocaleId='1033'/>" +
                           "</Languages><Resources><Resource ID='Greeting' Type='Text'><Value>Hello</Value></Resource></Resources></JVResource>");
        c.File("Texts.jrc", "<JVResource><Includes><Include><Path>Demo.jrc</Path></Include></Includes><Languages Default='1'><Language Name='English' LocaleId='1033'/>" +
                            "</Languages><Resources><Resource ID='Farewell' Type='Text'><Value>Bye</Value></Resource></Resources></JVResource>");
        c.File("Demo.jfi", "<JVER-PAGE-ID Version='2.0'><Resources><Resource ID='1'>Greeting</Resource><Resource ID='2'>Farewell</Resource></Resources></JVER-PAGE-ID>");
        c.Build();

        Assert.Equal(0, c.Ide.ErrorCount);
        // Offset 64, the fourth int after the header, reads 2 for the two resources Greeting and
        // Farewell, each taken once.
        Assert.Equal(2, CompilerJobTests.Int(File.ReadAllBytes(c.PathOf("output/resource_1033.jrt")), 64));
      }
    }
  }
}
