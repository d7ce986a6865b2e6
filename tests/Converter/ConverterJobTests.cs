/*
 * Runs the project converter's jobs end to end on files written to temporary folders, then reads
 * the output back with XPath. P and Load are shared helpers, also pulled into the rule tests
 * through using static, and WriteOldProject, CommServices and Mask build fixture files for both
 * classes. The tests cover detecting an old project together with its device file upgrade,
 * converting a project or a workspace into a new folder, correcting line widths of ISO projects,
 * merging equal styles in a pool, and converting to STX with renamed tags. Results are checked on
 * disk and, where errors matter, through GetMessageCounters.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERProjectConverterDotNet;
using Solnolia.Tests.Common;
using Xunit;

namespace Solnolia.Tests.Converter
{
  /// <summary>
  /// The jobs of the project converter, each through CJVERProjectConverter as the workspace view calls it.
  /// </summary>
  public class ConverterJobTests
  {
    /// <summary>
    /// Inserts name and value unescaped, so both must already be valid XML text; P("Width", "320")
    /// gives &lt;Property Name="Width"&gt;&lt;Value&gt;320&lt;/Value&gt;&lt;/Property&gt;.
    /// </summary>
    internal static string P(string name, string value)
    {
      return string.Format("<Property Name=\"{0}\"><Value>{1}</Value></Property>", name, value);
    }

    /// <summary>
    /// The path parts are joined with Path.Combine, so a single full path also works.
    /// </summary>
    internal static XmlDocument Load(params string[] path)
    {
      var doc = new XmlDocument();
      doc.Load(Path.Combine(path));
      return doc;
    }

    [Fact]
    public void An_old_project_needs_the_object_conversion_and_its_device_file_is_upgraded_from_the_JVER_template()
    {
      using (var folder = new TempFolder())
      {
        // Product version 2.5 marks an old project, which needs the object conversion reported at
        // 174.
        string project = folder.File("Old.jvp", "<JetView-Project ProductVersion=\"2.5.0.1000\" PlatformID=\"5\" />");
        // The device file starts at version 0.9 with empty keyboard layouts and a Numpad without
        // layouts; the assertions at 177 show that IsConversionNeeded itself rewrites it with
        // layouts 1 and 2.
        folder.File("JVERDevicePC.xml", "<JVER-Device-Config Version=\"0.9\"><Keyboard><Layouts /></Keyboard><Numpad /></JVER-Device-Config>");

        var converter = new CJVERProjectConverter();
        ConversionType type;
        Assert.True(converter.IsConversionNeeded(project, out type));
        Assert.Equal(ConversionType.noneOOProjectsToOOProjects, type);
        // Only checks that the resource lookup returns text containing "folder".
        Assert.Contains("folder", converter.GetResourceString("SELECT_CONVERSION_FOLDER"));

        XmlElement device = Load(folder.Path, "JVERDevicePC.xml").DocumentElement;
        Assert.NotEqual("0.9", device.GetAttribute("Version"));
        Assert.NotNull(device.SelectSingleNode("Keyboard/Layouts/Layout[@ID='1']"));
        Assert.NotNull(device.SelectSingleNode("Numpad/Layouts/Layout[@ID='2']"));
      }
    }

    /// <summary>
    /// An old JVER project: a mask with a rectangle and a resource file, deployment settings in the project file.
    /// </summary>
    internal static void WriteOldProject(string folder)
    {
      // The obj folder exists only so that 229 can check it is not carried into the converted
      // project.
      Directory.CreateDirectory(Path.Combine(folder, "obj"));
      // The deployment settings are Key:Value pairs separated by semicolons; conversion moves them
      // into Old.jpuo as Version 1.2 and AutoDeploy True.
      File.WriteAllText(Path.Combine(folder, "Old.jvp"),
        "<JetView-Project ProductVersion=\"2.5.0.1000\" PlatformID=\"5\" StartPage=\"Mask1.jvi\">" +
        "<Deployment><![CDATA[Deploy.Version:1.2;AutoDeploy:1]]></Deployment>" +
        "<Item Path=\"Mask1.jvi\" ResourcePath=\"Texts.jrc\" /><Item Path=\"Texts.jrc\" /></JetView-Project>");
      // One 320×240 mask with a rectangle at Top 10, Left 20, Width 30, Height 40; after
      // conversion Top stays on the mask's proxy sheet while Width 30 moves to the pool object.
      File.WriteAllText(Path.Combine(folder, "Mask1.jvi"),
        "<JetView-Document ProductVersion=\"2.5.0.1000\"><PropertySheets><PropertySheet Name=\"General\">" + P("Width", "320") + P("Height", "240") +
        "</PropertySheet></PropertySheets><Components><Component Class=\"CRectangle\" Name=\"Rect\"><PropertySheets><PropertySheet Name=\"General\">" +
        P("Top", "10") + P("Left", "20") + P("Width", "30") + P("Height", "40") + "</PropertySheet></PropertySheets></Component></Components></JetView-Document>");
      // The resource ID contains a non-ASCII letter, which 234 expects to be spelled out as GRUEN;
      // Default 0 picks German, whose 1031 becomes Main.jrc's language.
      File.WriteAllText(Path.Combine(folder, "Texts.jrc"),
        "<JetView-Resource><Languages Default=\"0\"><Language Name=\"German\" LocaleId=\"1031\" /><Language Name=\"English\" LocaleId=\"1033\" /></Languages>" +
        "<Resources><Resource ID=\"GRÜN\" /></Resources></JetView-Resource>");
      File.WriteAllText(Path.Combine(folder, "Old.jhw"), "<JetView-Hardware ProductVersion=\"2.5.0.1000\"><HardwareList /></JetView-Hardware>");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void An_old_project_or_a_workspace_holding_it_is_converted_into_a_new_folder(bool workspace)
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        // In the workspace case the project sits in subfolder P, and the output keeps that
        // relative layout at 224.
        string projectFolder = workspace ? Path.Combine(oldFolder.Path, "P") : oldFolder.Path;
        WriteOldProject(projectFolder);
        string start = workspace
          ? oldFolder.File("W.jvw", "<JetView-Workspace ProductVersion=\"2.5.0.1000\" ActiveProject=\"P/Old.jvp\"><Project Path=\"P/Old.jvp\" /></JetView-Workspace>")
          : Path.Combine(projectFolder, "Old.jvp");

        var converter = new CJVERProjectConverter();
        ConversionType type;
        // The conversion type is always detected from the project file, even when a workspace is
        // converted.
        Assert.True(converter.IsConversionNeeded(Path.Combine(projectFolder, "Old.jvp"), out type));
        string target = newFolder.Path;
        // conversionDialog is added to the detected type; target goes by ref, but the checks read
        // newFolder.Path.
        Assert.True(converter.DoConvert(workspace, start, ref target, type | ConversionType.conversionDialog));

        string converted = workspace ? Path.Combine(newFolder.Path, "P") : newFolder.Path;
        XmlElement project = Load(converted, "Old.jvp").DocumentElement;
        // The mask's resource is redirected to a new Main.jrc that includes the old Texts.jrc
        // (232), and Main.jrc becomes a project item.
        Assert.Equal("Main.jrc", project.SelectSingleNode("Item[@Path='Mask1.jvi']/@ResourcePath").Value);
        Assert.NotNull(project.SelectSingleNode("Item[@Path='Main.jrc']"));
        Assert.Null(project.SelectSingleNode("Deployment"));
        Assert.False(Directory.Exists(Path.Combine(converted, "obj")));

        XmlElement main = Load(converted, "Main.jrc").DocumentElement;
        Assert.Equal("Texts.jrc", main.SelectSingleNode("Includes/Include/Path").InnerText);
        Assert.Equal("1031", main.SelectSingleNode("Languages/Language/@LocaleId").Value);
        Assert.NotNull(Load(converted, "Texts.jrc").SelectSingleNode("//Resource[@ID='GRUEN']"));

        XmlElement options = Load(converted, "Old.jpuo").DocumentElement;
        Assert.Equal("1.2", options.SelectSingleNode("PropertySheet[@Name='Deployment']/Property[@Name='Version']/Value").InnerText);
        Assert.Equal("True", options.SelectSingleNode("PropertySheet[@Name='Deployment']/Property[@Name='AutoDeploy']/Value").InnerText);

        XmlElement mask = Load(converted, "Mask1.jvi").DocumentElement;
        XmlNode component = mask.SelectSingleNode("Components/Component");
        Assert.Equal("10", component.SelectSingleNode("PropertySheets/PropertySheet[@Name='Proxy']/Property[@Name='Top']/Value").InnerText);
        // The mask component points at its pool object by JVS-ID; following that ID into Old.jop
        // finds Width 30, and the mask itself becomes a CDataMask with Path Mask1.jvi.
        string rectangleID = component.SelectSingleNode("Objects/Object/@JVS-ID").Value;
        XmlElement pool = Load(converted, "Old.jop").DocumentElement;
        Assert.Equal("Mask1.jvi", pool.SelectSingleNode("Objects/Object[@Class='CDataMask']/PropertySheet[@Name='Model']/Property[@Name='Path']/Value").InnerText);
        Assert.Equal("30", pool.SelectSingleNode("Objects/Object[@Class='CRectangle'][@JVS-ID='" + rectangleID + "']/PropertySheet/Property[@Name='Width']/Value").InnerText);

        // The log lies at the root of the target folder in both cases.
        Assert.Contains("Summary", File.ReadAllText(Path.Combine(newFolder.Path, "Conversion.log")));
        int warnings, errors, exceptions;
        converter.GetMessageCounters(out warnings, out errors, out exceptions);
        // Warnings are allowed; only errors and exceptions fail the test.
        Assert.Equal(0, errors + exceptions);
      }
    }

    [Fact]
    public void Lines_of_an_ISO_project_are_corrected_for_their_width_in_the_object_pool_and_the_masks()
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        string project = oldFolder.File("Iso.jvp", "<JetView-Project ProductVersion=\"3.1.0.0\" PlatformID=\"6\"><Item Path=\"Mask1.jvi\" /></JetView-Project>");
        oldFolder.File("Iso.jop", "<JetView-ObjectPool><Objects>" +
          "<Object Class=\"CLineStyle\" JVS-ID=\"1\"><PropertySheet Name=\"LineStyle\">" + P("Width", "4") + "</PropertySheet></Object>" +
          "<Object Class=\"CLine\" JVS-ID=\"2\"><PropertySheet Name=\"Line\">" + P("Points", "(0,0)(100,0)") + P("OriginalPoints", "(0,0)(100,0)") +
          "</PropertySheet><Objects><Object JVS-ID=\"1\" /></Objects></Object>" +
          "<Object Class=\"CProxy\" JVS-ID=\"3\"><PropertySheet Name=\"Proxy\">" + P("Top", "50") + P("Left", "10") + P("Transform", "1") +
          "</PropertySheet><Objects><Object JVS-ID=\"2\" /></Objects></Object></Objects></JetView-ObjectPool>");
        oldFolder.File("Mask1.jvi", "<JetView-Document><Components><Component Class=\"CLine\"><PropertySheets><PropertySheet Name=\"Proxy\">" +
          P("Top", "50") + P("Left", "10") + P("Points", "(0,0)(100,0)") + "</PropertySheet></PropertySheets><Objects><Object JVS-ID=\"2\" /></Objects></Component></Components></JetView-Document>");

        string target = newFolder.Path;
        // Only the ISO line-point update is requested, without the object conversion.
        Assert.True(new CJVERProjectConverter().DoConvert(false, project, ref target,
          ConversionType.updateISOPolygonAndLinePoints | ConversionType.conversionDialog));

        XmlElement pool = Load(newFolder.Path, "Iso.jop").DocumentElement;
        XmlNode line = pool.SelectSingleNode("Objects/Object[@JVS-ID='2']/PropertySheet");
        // The end point moves by the full width: (100,0) becomes (100,4), and OriginalPoints is
        // dropped.
        Assert.Equal("(0,0)(100,4)", line.SelectSingleNode("Property[@Name='Points']/Value").InnerText);
        Assert.Null(line.SelectSingleNode("Property[@Name='OriginalPoints']"));
        XmlNode proxy = pool.SelectSingleNode("Objects/Object[@JVS-ID='3']/PropertySheet");
        // Top 50 becomes 48, half the width of 4 subtracted, and the Transform property is
        // removed.
        Assert.Equal("48", proxy.SelectSingleNode("Property[@Name='Top']/Value").InnerText);
        Assert.Null(proxy.SelectSingleNode("Property[@Name='Transform']"));

        // The mask's copy of the proxy is shifted the same way; Left stays at 10 and its Points
        // are dropped.
        XmlNode maskProxy = Load(newFolder.Path, "Mask1.jvi").SelectSingleNode("//PropertySheet[@Name='Proxy']");
        Assert.Equal("48", maskProxy.SelectSingleNode("Property[@Name='Top']/Value").InnerText);
        Assert.Equal("10", maskProxy.SelectSingleNode("Property[@Name='Left']/Value").InnerText);
        Assert.Null(maskProxy.SelectSingleNode("Property[@Name='Points']"));
      }
    }

    [Fact]
    public void Equal_styles_of_an_object_pool_are_merged_and_the_replacements_logged_beside_it()
    {
      using (var folder = new TempFolder())
      {
        string style = "<PropertySheet Name=\"LineStyle\">" + P("Width", "2") + "</PropertySheet></Object>";
        string pool = folder.File("P.jop", "<JetView-ObjectPool><Objects>" +
          "<Object Class=\"CLineStyle\" JVS-ID=\"1\">" + style + "<Object Class=\"CLineStyle\" JVS-ID=\"2\">" + style +
          "<Object Class=\"CLine\" JVS-ID=\"3\"><Objects><Object JVS-ID=\"2\" /></Objects></Object></Objects></JetView-ObjectPool>");

        // Compression rewrites the pool file in place.
        Assert.True(new CJVERProjectConverter().DoCompressObjectPool(pool));

        XmlElement compressed = Load(pool).DocumentElement;
        // The duplicate ID 2 is removed and the line's reference is rewritten to ID 1.
        Assert.Null(compressed.SelectSingleNode("Objects/Object[@JVS-ID='2']"));
        Assert.Equal("1", compressed.SelectSingleNode("Objects/Object[@JVS-ID='3']/Objects/Object/@JVS-ID").Value);
        // The log is written next to the pool with a numbered name and holds one Replaced entry
        // with the old and new IDs under the element named after the class.
        XmlNode replaced = Load(folder.Path, "ObjectPoolCompression_1.xml").SelectSingleNode("//CLineStyle/Replaced");
        Assert.Equal("2", replaced.Attributes["Old_ID"].Value);
        Assert.Equal("1", replaced.Attributes["New_ID"].Value);
      }
    }

    /// <summary>
    /// Each tag spec is "Name:Source:Active" and needs all three parts, or t[1] or t[2] throws;
    /// "Speed:R100:True" gives tag Speed with Source R100, Min 0, Max 9 and Active True, inside
    /// service S and group G.
    /// </summary>
    internal static string CommServices(string server, string interval, params string[] tags)
    {
      return "<JetView-Communication-Services Version=\"1.2\"><Service Name=\"S\" ServerLabel=\"" + server + "\"><Properties>" + P("Enabled", "1") +
        "</Properties><Groups><Group Name=\"G\"><Properties>" + P("Update Interval (ms)", interval) + P("Active", "1") + "</Properties>" +
        string.Concat(tags.Select(t => t.Split(':')).Select(t => "<Tag Name=\"" + t[0] + "\">" + P("Source", t[1]) + P("Min", "0") + P("Max", "9") + P("Active", t[2]) + "</Tag>")) +
        "</Group></Groups></Service></JetView-Communication-Services>";
    }

    /// <summary>
    /// One COutputText referring to objectID, and an event with ID 3 and empty Param whose
    /// sub-event runs macroID when the condition "Tag=&lt;tag&gt;" holds.
    /// </summary>
    internal static string Mask(string objectID, string macroID, string tag)
    {
      return "<JetView-Document><Components><Component Class=\"COutputText\"><Objects><Object JVS-ID=\"" + objectID + "\" /></Objects></Component></Components>" +
        "<Events><Event>" + P("ID", "3") + P("Param", "") + "<SubEvents><Event>" + P("ID", "3") + P("Param", "") + P("Macros", macroID) +
        P("Conditions", "Tag=" + tag) + "</Event></SubEvents></Event></Events></JetView-Document>";
    }

    [Fact]
    public void A_JVER_project_converted_to_STX_gets_the_platform_the_event_parameters_and_unique_tag_names()
    {
      using (var folder = new TempFolder())
      {
        // Both masks have their own service file, and both files define Speed on different servers
        // and sources.
        string project = folder.File("P.jvp", "<JetView-Project ProductVersion=\"3.3.6.2966\" PlatformID=\"5\">" +
          "<Item Path=\"M1.jvi\" CommServicesPath=\"A.jcs\" /><Item Path=\"M2.jvi\" CommServicesPath=\"B.jcs\" /></JetView-Project>");
        folder.File("A.jcs", CommServices("Jet1", "100", "Speed:R100:True"));
        folder.File("B.jcs", CommServices("Jet2", "100", "Speed:R200:True"));
        folder.File("M1.jvi", Mask("10", "11", "Speed"));
        folder.File("M2.jvi", Mask("20", "21", "Speed"));
        // The macro code is stored as base64 of UTF-16 text, so the rename can be checked after
        // decoding it at 358.
        string code = Convert.ToBase64String(Encoding.Unicode.GetBytes("SetTag\nSpeed,1"));
        // Output text 20 and macro 21 belong to M2, and data mask 2 for M2.jvi has an event with
        // ID 4 conditioned on Speed.
        folder.File("P.jop", "<JetView-ObjectPool><Objects>" +
          "<Object Class=\"COutputText\" JVS-ID=\"20\"><PropertySheet Name=\"Visible\">" + P("Tag", "Speed") + "</PropertySheet></Object>" +
          "<Object Class=\"CMacro\" JVS-ID=\"21\"><PropertySheet Name=\"Macros\">" + P("Code", code) + "</PropertySheet></Object>" +
          "<Object Class=\"CDataMask\" JVS-ID=\"2\"><PropertySheet Name=\"Model\">" + P("Path", "M2.jvi") + "</PropertySheet>" +
          "<Events><Event>" + P("ID", "4") + P("Param", "") + "<SubEvents><Event>" + P("ID", "4") + P("Conditions", "Tag=Speed") +
          "</Event></SubEvents></Event></Events></Object></Objects></JetView-ObjectPool>");

        // Converts in place: every check below reads the same folder.
        Assert.True(new CJVERProjectConverter().DoConvertJVER2STX(project, PlatformType.pfJVER_STX_PC));

        // The platform ID changes from 5 to 10 for this target.
        Assert.Equal("10", Load(project).DocumentElement.GetAttribute("PlatformID"));
        Assert.NotNull(Load(folder.Path, "A.jcs").SelectSingleNode("//Tag[@Name='Speed']"));
        // The second definition of Speed is renamed Speed_0, and each reference in M2 follows:
        // mask condition, output text tag, macro code and data mask condition.
        Assert.NotNull(Load(folder.Path, "B.jcs").SelectSingleNode("//Tag[@Name='Speed_0']"));
        XmlDocument m1 = Load(folder.Path, "M1.jvi");
        XmlDocument m2 = Load(folder.Path, "M2.jvi");
        Assert.Equal("Tag=Speed", m1.SelectSingleNode("//Property[@Name='Conditions']/Value").InnerText);
        Assert.Equal("Tag=Speed_0", m2.SelectSingleNode("//Property[@Name='Conditions']/Value").InnerText);
        // Empty event parameters get filled: event ID 3 in the mask gets "SenderID", event ID 4 in
        // the data mask gets "SenderID,Key" (360).
        Assert.Equal("SenderID", m2.SelectSingleNode("//Events/Event/Property[@Name='Param']/Value").InnerText);

        XmlElement pool = Load(folder.Path, "P.jop").DocumentElement;
        Assert.Equal("Speed_0", pool.SelectSingleNode("//Object[@JVS-ID='20']//Property[@Name='Tag']/Value").InnerText);
        Assert.Equal("SetTag\nSpeed_0,1", Encoding.Unicode.GetString(Convert.FromBase64String(pool.SelectSingleNode("//Object[@JVS-ID='21']//Value").InnerText)));
        Assert.Equal("Tag=Speed_0", pool.SelectSingleNode("//Object[@JVS-ID='2']//Property[@Name='Conditions']/Value").InnerText);
        Assert.Equal("SenderID,Key", pool.SelectSingleNode("//Object[@JVS-ID='2']/Events/Event/Property[@Name='Param']/Value").InnerText);
      }
    }
  }
}
