using System.IO;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// Small project files for the tests, written where a test asks.
  /// </summary>
  internal static class TestFiles
  {
    public const string Header = "#define DLL_API extern \"C\" __declspec(dllexport)\nDLL_API int Add(int a, float b);\n";

    /// <summary>A tag file of namespace Machine whose first tag has the given name.</summary>
    public static string Jde(string firstTag)
    {
      return "<?xml version='1.0' encoding='utf-8'?><JetSym-DeclarationExport FileVersion='1.1'>"
        + "<Project Name='Machine' Configuration='Release' Namespace='Machine'><STXItems Type='scope' Name='Machine'>"
        + "<Item Type='int' Name='" + firstTag + "' Address='1000100' />"
        + "<Item Type='float' Name='Temperature' Address='1000102' />"
        + "<Item Type='struct' Name='Axis' Address='1000200'><Item Type='int' Name='Position' Address='0' /><Item Type='int' Name='Target' Address='1' /></Item>"
        + "<Item Type='string' Name='Label' Address='1000300' Length='10' />"
        + "<Item Type='flag' Name='Ready' Address='100' />"
        + "</STXItems></Project></JetSym-DeclarationExport>";
    }

    public static string Write(string file, string content)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(file));
      File.WriteAllText(file, content);
      return file;
    }
  }
}
