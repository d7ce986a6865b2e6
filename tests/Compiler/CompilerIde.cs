using System;
using System.Collections.Generic;
using System.Threading;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet;

namespace Solnolia.Tests.Compiler
{
  /// <summary>
  /// The IDE's events object for the compiler, reached through 005's wrapper: answers the platform XML,
  /// records the log lines, the error count and the platform, and signals the end of a build.
  /// </summary>
  internal sealed class CompilerIde : IJvsCallback
  {
    public string PlatformXml;
    public readonly List<string> Lines = new List<string>();
    public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();
    public int ErrorCount = -1;
    public int Platform;
    /// <summary>Runs when the compiler names the platform, early in a build.</summary>
    public Action Hook;

    public void SetPlatform(int platformId)
    {
      Platform = platformId;
      if (Hook != null) Hook();
    }

    public string QueryInfo(string query) { return query == "WholePlatformXMLStream" ? PlatformXml : ""; }

    public void LogInfo(LogInfoType type, string text, int objectId)
    {
      lock (Lines)
      {
        Lines.Add((type + " " + objectId + " " + text.Trim()).Trim());
      }
      if (type == LogInfoType.InfoFinished || type == LogInfoType.InfoAbortion)
      {
        Ended.Set();
      }
    }

    public string Base64Decode(string text) { return text; }
    public string GetCommServiceInfo(CallBackInfo info, string data) { return ""; }
    public void SetErrorCount(int errorCount) { ErrorCount = errorCount; }
    public int FindTransparentColor(string imageFilePath) { return 0; }
    public string GetCompilerSettings() { return ""; }
    public void WriteBuildInfo(string text) { throw new InvalidOperationException("the wrapper answers WriteBuildInfo itself"); }
  }
}
