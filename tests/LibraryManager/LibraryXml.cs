/*
 * Builds library file text in the two layouts, each with one library, one directory and one
 * control. Version1 wraps every child in SubElements and a SubElement whose Type names the child
 * element. Version2 nests Directory and Control straight inside Library and carries the version on
 * Library itself. Both share Attributes, Content and Control, and each call draws fresh IDs.
 */
using System;

namespace Solnolia.Tests.LibraryManager
{
  /// <summary>
  /// Library files of both formats, each with one directory that holds one control.
  /// </summary>
  internal static class LibraryXml
  {
    public const string Png = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC";
    /// <summary>
    /// Three Object elements, Text nested inside Frame; it goes into a CDATA section so its markup
    /// is not read as part of the library XML.
    /// </summary>
    public const string ControlData = "<JVS_CMP><Object Name=\"Frame\"><Object Name=\"Text\"/></Object><Object Name=\"Button\"/></JVS_CMP>";

    private static string Id()
    {
      // Sixteen GUID bytes give 24 base64 characters, so the IDs differ between calls.
      return Convert.ToBase64String(Guid.NewGuid().ToByteArray());
    }

    private static string Attributes(string name)
    {
      // Values are concatenated unescaped, so a name must not contain a quote, an ampersand or a
      // less-than sign.
      return " ID=\"" + Id() + "\" Name=\"" + name + "\" Author=\"Author\" Company=\"Company\" ProductVersion=\"3.3.6\" ProductName=\"JetViewSoft\" ControlCreated=\"2020-01-02T03:04:05\"";
    }

    private static string Content(string keyword)
    {
      return "<Description>" + keyword + " description</Description><Keywords><Keyword>" + keyword + "</Keyword></Keywords>";
    }

    private static string Control(string element, string name)
    {
      // Control("Control", "Servo") gives the description "Servo keyword description" and the
      // keyword "Servo keyword".
      return "<" + element + " UserType=\"150000\"" + Attributes(name) + ">" + Content(name + " keyword")
        + "<ImageData><![CDATA[" + Png + "]]></ImageData><ControlData><![CDATA[" + ControlData + "]]></ControlData></" + element + ">";
    }

    public static string Version1(string library, string directory, string control)
    {
      return "<Library Type=\"JVLibrary\" Version=\"1.0\"><JVLibrary" + Attributes(library) + ">" + Content(library)
        + "<SubElements><SubElement Type=\"JVLibDirectory\"><JVLibDirectory" + Attributes(directory) + ">" + Content(directory)
        + "<SubElements><SubElement Type=\"JVLibControl\">" + Control("JVLibControl", control) + "</SubElement></SubElements>"
        + "</JVLibDirectory></SubElement></SubElements></JVLibrary></Library>";
    }

    public static string Version2(string library, string directory, string control, string version = "2.0")
    {
      return "<Library Version=\"" + version + "\"" + Attributes(library) + ">" + Content(library)
        + "<Directory" + Attributes(directory) + ">" + Content(directory) + Control("Control", control) + "</Directory></Library>";
    }
  }
}
