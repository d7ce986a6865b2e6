/*
 * Tests the single rules the converter's jobs depend on, using small fixtures in temporary folders
 * or built in memory. The helpers P, Load, WriteOldProject, CommServices and Mask come from the
 * job tests through using static. Check writes a project file and returns the detected conversion
 * type. Pool and Shape build an in-memory pool with two line styles, ID 1 of width 4 and ID 9 of
 * width 1, so the vertex converter can be called directly without files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERProjectConverterDotNet;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;
using Solnolia.Tests.Common;
using Xunit;
using static Solnolia.Tests.Converter.ConverterJobTests;

namespace Solnolia.Tests.Converter
{
  /// <summary>
  /// The rules the converter's jobs rest on: version limits, device files, line widths, style merging,
  /// clashing tags, unsupported projects, mask events and ambiguous resources.
  /// </summary>
  public class ConverterRuleTests
  {
    /// <summary>
    /// Rewrites P.jvp on each call, so several versions can be checked in one folder one after
    /// another.
    /// </summary>
    private static ConversionType Check(TempFolder folder, string content, out bool needed)
    {
      ConversionType type;
      needed = new CJVERProjectConverter().IsConversionNeeded(folder.File("P.jvp", content), out type);
      return type;
    }

    [Fact]
    public void The_conversions_follow_the_product_version_and_an_unreadable_file_is_broken()
    {
      using (var folder = new TempFolder())
      {
        bool needed;
        // The current version needs no conversion; 2.3 needs the object conversion, and 3.0.1
        // needs the three ISO-related updates together.
        Assert.Equal(ConversionType.none, Check(folder, "<JetView-Project ProductVersion=\"3.3.6.2966\" />", out needed));
        Assert.False(needed);
        Assert.Equal(ConversionType.noneOOProjectsToOOProjects, Check(folder, "<JetView-Project ProductVersion=\"2.3.0.974\" />", out needed));
        Assert.Equal(ConversionType.removeDeploymentFromProjectFile | ConversionType.updateISODeviceConfiguration | ConversionType.updateISOPolygonAndLinePoints,
          Check(folder, "<JetView-Project ProductVersion=\"3.0.1.1868\" />", out needed));
        Assert.True(needed);
        // Truncated XML is reported as errorInvalidFile, with needed false.
        Assert.Equal(ConversionType.errorInvalidFile, Check(folder, "<JetView-Project", out needed));
        Assert.False(needed);
      }
    }

    [Fact]
    public void A_device_file_at_the_template_version_is_not_upgraded()
    {
      using (var folder = new TempFolder())
      {
        // The device file is already at version 1.0, so its empty keyboard layouts stay empty
        // after detection.
        string device = folder.File("JVERDeviceCE.xml", "<JVER-Device-Config Version=\"1.0\"><Keyboard><Layouts /></Keyboard></JVER-Device-Config>");
        ConversionType type;
        new CJVERProjectConverter().IsConversionNeeded(folder.File("P.jvp", "<JetView-Project ProductVersion=\"3.3.6.2966\" />"), out type);
        Assert.Null(Load(device).SelectSingleNode("//Layout"));
      }
    }

    [Fact]
    public void An_ISO_device_without_service_ID_gets_the_generic_display_settings()
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        // The device in Iso.jvd has no service ID attribute.
        string project = oldFolder.File("Iso.jvp", "<JetView-Project ProductVersion=\"3.0.1.1868\" PlatformID=\"6\" />");
        oldFolder.File("Iso.jvd", "<JVS-ISO-Device-Manager><ISO-Device Name=\"Terminal\"><Propertysheet Name=\"SoftKeyMaskProperties\">" +
          P("PageWidth", "480") + "</Propertysheet></ISO-Device></JVS-ISO-Device-Manager>");

        var converter = new CJVERProjectConverter();
        string target = newFolder.Path;
        Assert.True(converter.DoConvert(false, project, ref target, ConversionType.updateISODeviceConfiguration | ConversionType.conversionDialog));

        XmlElement device = (XmlElement)Load(newFolder.Path, "Iso.jvd").SelectSingleNode("//ISO-Device");
        // The device is marked generic, keeps its own PageWidth of 480 and gains
        // NoOfSoftKeysPerLine 6.
        Assert.Equal("1", device.GetAttribute("IsGeneric"));
        Assert.Equal("480", device.SelectSingleNode("Propertysheet/Property[@Name='PageWidth']/Value").InnerText);
        Assert.Equal("6", device.SelectSingleNode("Propertysheet/Property[@Name='NoOfSoftKeysPerLine']/Value").InnerText);
        int warnings, errors, exceptions;
        converter.GetMessageCounters(out warnings, out errors, out exceptions);
        Assert.Equal(0, errors + exceptions);
      }
    }

    private static XmlDocument Pool(string lines)
    {
      var doc = new XmlDocument();
      doc.LoadXml("<JetView-ObjectPool><Objects><Object Class=\"CLineStyle\" JVS-ID=\"1\"><PropertySheet Name=\"LineStyle\">" + P("Width", "4") +
        "</PropertySheet></Object><Object Class=\"CLineStyle\" JVS-ID=\"9\"><PropertySheet Name=\"LineStyle\">" + P("Width", "1") +
        "</PropertySheet></Object>" + lines + "</Objects></JetView-ObjectPool>");
      return doc;
    }

    /// <summary>
    /// Builds class "C"+type with a sheet named after the type, its points, and one reference to a
    /// style ID.
    /// </summary>
    private static string Shape(string type, string id, string points, string style)
    {
      return "<Object Class=\"C" + type + "\" JVS-ID=\"" + id + "\"><PropertySheet Name=\"" + type + "\">" + P("Points", points) +
        "</PropertySheet><Objects><Object JVS-ID=\"" + style + "\" /></Objects></Object>";
    }

    [Fact]
    public void Line_ends_and_wide_polygons_are_moved_by_half_the_line_width()
    {
      XmlDocument doc = Pool(Shape("Line", "2", "(0,0)(0,50)", "1") + Shape("Line", "3", "(0,0)(40,0)(40,40)", "1") +
        Shape("Polygon", "4", "(0,0)(10,0)(10,10)", "1") + Shape("Polygon", "5", "(0,0)(10,0)(10,10)", "9"));
      var offsets = new Dictionary<uint, Point>();

      Assert.True(new JVConvertVertices().DoConvert(doc, offsets));

      // The vertical line's end moves by the full width in x, (0,50) to (4,50), and its offset is
      // half the width, (-2,0).
      Assert.Equal("(0,0)(4,50)", doc.SelectSingleNode("//Object[@JVS-ID='2']//Value").InnerText);
      Assert.Equal(new Point(-2, 0), offsets[2]);
      // For the three-point line only the last point moves, (40,40) to (40,38), with an offset of
      // (-2,-2).
      Assert.Equal("(0,0)(40,0)(40,38)", doc.SelectSingleNode("//Object[@JVS-ID='3']//Value").InnerText);
      Assert.Equal(new Point(-2, -2), offsets[3]);
      Assert.Equal(new Point(-2, -2), offsets[4]);
      // The width-1 polygon gets no entry in offsets at all.
      Assert.False(offsets.ContainsKey(5));
    }

    [Fact]
    public void Only_equal_styles_are_merged_macro_references_follow_and_each_compression_gets_its_own_log()
    {
      using (var folder = new TempFolder())
      {
        // The font sheet string also closes its Object: styles 1 and 2 are equal at size 12, style
        // 3 differs at 14, and macro 4 refers to style 2 through its Object ID parameter.
        string font = "<PropertySheet Name=\"Font\">" + P("Size", "12") + "</PropertySheet></Object>";
        string pool = folder.File("P.jop", "<JetView-ObjectPool><Objects>" +
          "<Object Class=\"CFontStyle\" JVS-ID=\"1\">" + font + "<Object Class=\"CFontStyle\" JVS-ID=\"2\">" + font +
          "<Object Class=\"CFontStyle\" JVS-ID=\"3\"><PropertySheet Name=\"Font\">" + P("Size", "14") + "</PropertySheet></Object>" +
          "<Object Class=\"CMacro\" JVS-ID=\"4\"><Command><Param Name=\"Object ID\">2</Param></Command></Object></Objects></JetView-ObjectPool>");
        // A log with the first number already exists, so this compression has to write
        // ObjectPoolCompression_2.xml (498).
        folder.File("ObjectPoolCompression_1.xml", "<Earlier />");
        var converter = new CJVERProjectConverter();

        Assert.True(converter.DoCompressObjectPool(pool));
        // A pool file that does not exist gives false.
        Assert.False(converter.DoCompressObjectPool(Path.Combine(folder.Path, "Missing.jop")));

        XmlElement compressed = Load(pool).DocumentElement;
        Assert.Null(compressed.SelectSingleNode("Objects/Object[@JVS-ID='2']"));
        Assert.NotNull(compressed.SelectSingleNode("Objects/Object[@JVS-ID='3']"));
        // The macro's reference follows the merge from 2 to 1, and the unequal style 3 stays.
        Assert.Equal("1", compressed.SelectSingleNode("//Param").InnerText);
        Assert.NotNull(Load(folder.Path, "ObjectPoolCompression_2.xml").SelectSingleNode("//CFontStyle/Replaced[@Old_ID='2']"));
      }
    }

    [Fact]
    public void A_tag_with_the_same_source_and_server_in_two_comm_services_is_kept_once_and_a_project_without_pool_is_not_converted()
    {
      using (var folder = new TempFolder())
      {
        // M1 has no service path of its own and uses the project's A.jcs, while M2 uses B.jcs;
        // both define Speed on Jet1 with source R100, differing only in interval and Active.
        string project = folder.File("P.jvp", "<JetView-Project PlatformID=\"5\" CommServicesPath=\"A.jcs\"><Item Path=\"M1.jvi\" /><Item Path=\"M2.jvi\" CommServicesPath=\"B.jcs\" /></JetView-Project>");
        folder.File("A.jcs", CommServices("Jet1", "100", "Speed:R100:False"));
        folder.File("B.jcs", CommServices("Jet1", "50", "Speed:R100:True"));
        folder.File("M1.jvi", Mask("10", "11", "Speed"));
        folder.File("M2.jvi", Mask("20", "21", "Speed"));
        var converter = new CJVERProjectConverter();
        // Without P.jop the conversion returns false.
        Assert.False(converter.DoConvertJVER2STX(project, PlatformType.pfJVER_STX_PC));

        folder.File("P.jop", "<JetView-ObjectPool><Objects /></JetView-ObjectPool>");
        Assert.True(converter.DoConvertJVER2STX(project, PlatformType.pfJVER_STX_PC));

        // Across both files Speed is kept exactly once, in B.jcs, and M2's condition keeps the
        // name Speed because nothing was renamed.
        int kept = Load(folder.Path, "A.jcs").SelectNodes("//Tag[@Name='Speed']").Count + Load(folder.Path, "B.jcs").SelectNodes("//Tag[@Name='Speed']").Count;
        Assert.Equal(1, kept);
        Assert.NotNull(Load(folder.Path, "B.jcs").SelectSingleNode("//Tag[@Name='Speed']"));
        Assert.Equal("Tag=Speed", Load(folder.Path, "M2.jvi").SelectSingleNode("//Property[@Name='Conditions']/Value").InnerText);
      }
    }

    [Fact]
    public void Projects_of_an_unsupported_platform_are_left_out_of_the_converted_workspace()
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        WriteOldProject(Path.Combine(oldFolder.Path, "P"));
        Directory.CreateDirectory(Path.Combine(oldFolder.Path, "Q"));
        // Project Q has platform 6 and is left out, with the one warning expected at 546.
        File.WriteAllText(Path.Combine(oldFolder.Path, "Q", "Iso.jvp"), "<JetView-Project ProductVersion=\"2.5.0.1000\" PlatformID=\"6\" />");
        string workspace = oldFolder.File("W.jvw", "<JetView-Workspace ProductVersion=\"2.5.0.1000\" ActiveProject=\"P/Old.jvp\">" +
          "<Project Path=\"P/Old.jvp\" /><Project Path=\"Q/Iso.jvp\" /></JetView-Workspace>");

        var converter = new CJVERProjectConverter();
        string target = newFolder.Path;
        Assert.True(converter.DoConvert(true, workspace, ref target, ConversionType.noneOOProjectsToOOProjects | ConversionType.conversionDialog));

        XmlElement converted = Load(newFolder.Path, "W.jvw").DocumentElement;
        Assert.NotNull(converted.SelectSingleNode("Project[@Path='P/Old.jvp']"));
        Assert.Null(converted.SelectSingleNode("Project[@Path='Q/Iso.jvp']"));
        int warnings, errors, exceptions;
        converter.GetMessageCounters(out warnings, out errors, out exceptions);
        Assert.Equal(1, warnings);
      }
    }

    [Fact]
    public void Mask_events_become_macros_with_conditions_and_ambiguous_resource_IDs_are_invalidated()
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        WriteOldProject(oldFolder.Path);
        // Overwrites the project so Mask2 uses Other.jrc; both resource files get the same
        // content, so HELLO exists in two of them.
        oldFolder.File("Old.jvp", "<JetView-Project ProductVersion=\"2.5.0.1000\" PlatformID=\"5\">" +
          "<Item Path=\"Mask1.jvi\" ResourcePath=\"Texts.jrc\" /><Item Path=\"Mask2.jvi\" ResourcePath=\"Other.jrc\" /><Item Path=\"Texts.jrc\" /></JetView-Project>");
        string general = "<PropertySheet Name=\"General\">" + P("Top", "1") + P("Left", "2") + P("Width", "3") + P("Height", "4") + "</PropertySheet>";
        // The rectangle has an OnKeyDown event with Attributes 13 and native code; the text
        // component's R property refers to resource HELLO.
        oldFolder.File("Mask1.jvi", "<JetView-Document><PropertySheets>" + general + "</PropertySheets><Components>" +
          "<Component Class=\"CRectangle\"><PropertySheets>" + general + "</PropertySheets><Events><Event Name=\"OnKeyDown\">" + P("Attributes", "13") +
          P("NativeCode", "Beep") + "</Event></Events></Component>" +
          "<Component Class=\"CText\"><PropertySheets>" + general + "<PropertySheet Name=\"Resources\">" + P("R", "Text&#13;&#10;0&#13;&#10;HELLO&#13;&#10;Text") +
          "</PropertySheet></PropertySheets></Component></Components></JetView-Document>");
        oldFolder.File("Mask2.jvi", "<JetView-Document><PropertySheets>" + general + "</PropertySheets><Components /></JetView-Document>");
        string resources = "<JetView-Resource><Languages Default=\"0\"><Language Name=\"German\" LocaleId=\"1031\" /></Languages><Resources><Resource ID=\"HELLO\" /></Resources></JetView-Resource>";
        oldFolder.File("Texts.jrc", resources);
        oldFolder.File("Other.jrc", resources);

        string target = newFolder.Path;
        Assert.True(new CJVERProjectConverter().DoConvert(false, Path.Combine(oldFolder.Path, "Old.jvp"), ref target,
          ConversionType.noneOOProjectsToOOProjects | ConversionType.conversionDialog));

        XmlElement pool = Load(newFolder.Path, "Old.jop").DocumentElement;
        // The key event becomes an event with ID 4 whose sub-event has the condition Key=13 and a
        // Macros value pointing at a new CMacro object.
        XmlNode subEvent = pool.SelectSingleNode("Objects/Object[@Class='CRectangle']/Events/Event[Property[@Name='ID']/Value='4']/SubEvents/Event");
        Assert.Equal("Key=13", subEvent.SelectSingleNode("Property[@Name='Conditions']/Value").InnerText);
        string macro = subEvent.SelectSingleNode("Property[@Name='Macros']/Value").InnerText;
        Assert.NotNull(pool.SelectSingleNode("Objects/Object[@Class='CMacro'][@JVS-ID='" + macro + "']"));
        // The text becomes a COutputText, and because HELLO is defined in two resource files its
        // ResourceID gets the INVALIDATED_ prefix.
        Assert.Equal("INVALIDATED_HELLO", pool.SelectSingleNode("Objects/Object[@Class='COutputText']//Property[@Name='ResourceID']/Value").InnerText);
      }
    }

    [Fact]
    public void A_group_in_a_group_is_written_with_its_own_components()
    {
      using (var oldFolder = new TempFolder())
      using (var newFolder = new TempFolder())
      {
        WriteOldProject(oldFolder.Path);
        string general = "<PropertySheets><PropertySheet Name=\"General\">" + P("Top", "1") + P("Left", "2") + P("Width", "3") + P("Height", "4") + "</PropertySheet></PropertySheets>";
        // A group inside a group around one rectangle, each with its own General sheet.
        oldFolder.File("Mask1.jvi", "<JetView-Document>" + general + "<Components><Component Class=\"CGroup\">" + general +
          "<Components><Component Class=\"CGroup\">" + general + "<Components><Component Class=\"CRectangle\">" + general +
          "</Component></Components></Component></Components></Component></Components></JetView-Document>");

        string target = newFolder.Path;
        Assert.True(new CJVERProjectConverter().DoConvert(false, Path.Combine(oldFolder.Path, "Old.jvp"), ref target,
          ConversionType.noneOOProjectsToOOProjects | ConversionType.conversionDialog));

        XmlElement pool = Load(newFolder.Path, "Old.jop").DocumentElement;
        // Each group becomes its own CGroup object in the pool, and the rectangle appears once.
        Assert.Equal(2, pool.SelectNodes("Objects/Object[@Class='CGroup']").Count);
        Assert.Equal(1, pool.SelectNodes("Objects/Object[@Class='CRectangle']").Count);
      }
    }
  }
}
