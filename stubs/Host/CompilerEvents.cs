/*
 * Stand-in for the IDE (a native program that is not rebuilt here): the events object it hands the compiler
 * (008) through 005's wrapper. It answers the platform XML from the Templates folder, prints the log lines
 * and the error count as the IDE's build window shows them, and tells when the build has ended. Image
 * colours and communication service answers need the native IDE: they answer "none".
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.JetViewSystem;
using Solnolia.JVERCompilerDotNet;

namespace Solnolia.Host
{
  public class CompilerEvents : IJvsCallback
  {
    public readonly ManualResetEvent Ended = new ManualResetEvent(false);
    public int ErrorCount;
    private int _platform;

    public void SetPlatform(int platformId)
    {
      _platform = platformId;
    }

    /// <summary>The platform XML: the template of the Platforms folder whose PlatformID is the project's.</summary>
    public string QueryInfo(string query)
    {
      if (query != "WholePlatformXMLStream")
      {
        return string.Empty;
      }

      return Directory.GetFiles(JVSpecialFolder.PlatformsPath, "*.xml").Select(File.ReadAllText).FirstOrDefault(text =>
      {
        var doc = new XmlDocument();
        doc.LoadXml(text);
        return doc.DocumentElement.GetAttribute("PlatformID") == _platform.ToString();
      }) ?? string.Empty;
    }

    public void LogInfo(LogInfoType type, string text, int objectId)
    {
      Console.WriteLine((type == LogInfoType.InfoNormal ? "" : type + " ") + (objectId > 0 ? "[" + objectId + "] " : "") + text.TrimEnd());
      if (type == LogInfoType.InfoFinished || type == LogInfoType.InfoAbortion)
      {
        Ended.Set();
      }
    }

    public void SetErrorCount(int errorCount)
    {
      ErrorCount = errorCount;
      Console.WriteLine(errorCount + " error(s)");
    }

    public string Base64Decode(string text) { return Encoding.Unicode.GetString(Convert.FromBase64String(text)); }
    public string GetCommServiceInfo(CallBackInfo info, string data) { return string.Empty; }
    public int FindTransparentColor(string imageFilePath) { return 0; }
    public string GetCompilerSettings() { return string.Empty; }
    public void WriteBuildInfo(string text) { LogInfo(LogInfoType.InfoNormal, text, -1); }
  }
}
