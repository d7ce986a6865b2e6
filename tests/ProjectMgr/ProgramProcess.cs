using System;
using System.Diagnostics;
using System.Text;
using Xunit;

namespace Solnolia.Tests.ProjectMgr
{
  /// <summary>
  /// A test of the project manager that runs only in a program process of its own: the managed
  /// singletons, the GUI thread and the library manager live once per process, from
  /// CreateDotNetSingletons to DisposeDotNetSingletons, as in the IDE. Elsewhere it is skipped.
  /// </summary>
  public sealed class ProgramFactAttribute : FactAttribute
  {
    public const string Variable = "SOLNOLIA_013_PROGRAM";

    public ProgramFactAttribute()
    {
      if (Environment.GetEnvironmentVariable(Variable) == null)
      {
        Skip = "runs in a program process of its own (ProgramProcessTests)";
      }
    }
  }

  public class ProgramProcessTests
  {
    /// <summary>
    /// Runs the program tests of one class in a new runner process and passes on its failures.
    /// </summary>
    [Theory]
    [InlineData("SingletonsTests")]
    [InlineData("ProjectMgrJobTests")]
    public void Program_tests_pass_in_a_process_of_their_own(string testClass)
    {
      var start = new ProcessStartInfo("mono")
      {
        Arguments = string.Format("\"{0}\" \"{1}\" -noshadow -parallel none -class Solnolia.Tests.ProjectMgr.{2}",
          Environment.GetCommandLineArgs()[0], typeof(ProgramProcessTests).Assembly.Location, testClass),
        UseShellExecute = false,
        RedirectStandardOutput = true,
        RedirectStandardError = true
      };
      start.EnvironmentVariables[ProgramFactAttribute.Variable] = "1";
      var output = new StringBuilder();
      using (Process process = Process.Start(start))
      {
        process.ErrorDataReceived += (sender, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginErrorReadLine();
        // the summary ends the run; a process that then lingers on its GUI thread is ended here
        string line;
        do
        {
          line = process.StandardOutput.ReadLine();
          lock (output) output.AppendLine(line);
        }
        while (line != null && !line.Contains("Total:"));
        if (!process.WaitForExit(20000))
        {
          process.Kill();
        }
      }
      string result = output.ToString();
      Assert.True(result.Contains("Errors: 0, Failed: 0, Skipped: 0") && !result.Contains("Total: 0,"), result);
    }
  }
}
