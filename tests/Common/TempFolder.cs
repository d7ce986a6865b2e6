/*
 * Gives each test its own folder under the system temp path. The folder is created on
 * construction, filled through File and removed with all its contents on Dispose.
 */
using System;
using System.IO;

namespace Solnolia.Tests.Common
{
  /// <summary>
  /// A fresh folder under the system temp folder, deleted on Dispose.
  /// </summary>
  internal sealed class TempFolder : IDisposable
  {
    public TempFolder()
    {
      // The N format writes the Guid as 32 hex digits without hyphens, so each instance gets a
      // different name made only of letters and digits.
      Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sol009_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path);
    }

    public string Path { get; private set; }

    public string File(string name, string content)
    {
      string file = System.IO.Path.Combine(Path, name);
      System.IO.File.WriteAllText(file, content);
      return file;
    }

    public void Dispose()
    {
      Directory.Delete(Path, true);
    }
  }
}
