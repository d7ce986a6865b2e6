/*
 * Opens the message logger window through its loader as a native host would, with an empty COM
 * sink. It then reads the rows of the window's tree after trace events are raised on the workspace
 * model's trace source. Every window access goes through Gui.Run on the GUI thread, and the
 * GuiThread collection keeps this test from running at the same time as others that use it.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.TreeListView.Tree;
using Solnolia.Controls.ViewClasses.Tracing;
using Solnolia.JVDotNetWindows.MessageLogger;
using Solnolia.Tests.Controls;
using Solnolia.Tests.Workspace;
using Xunit;

namespace Solnolia.Tests.MessageLogger
{
  [Collection("GuiThread")]
  public class MessageLoggerTests
  {
    /// <summary>
    /// Has no members to implement; only its COM pointer is handed to the loader.
    /// </summary>
    private class Sink : IMessageLoggerSink { }

    [Fact]
    public void The_messages_window_opens_borderless_shows_the_trace_events_as_they_arrive_with_their_severity_and_empties_when_the_workspace_closes()
    {
      using (var workspace = new WorkspaceFixture())
      {
        var loader = new MessageLoggerLoader();
        loader.Initialize();
        loader.SetComSink(Marshal.GetIUnknownForObject(new Sink()));
        IntPtr window = loader.CreateAndShowDotNetWindow(Gui.NativeParent());
        var form = Gui.Run(() => (Form) Control.FromHandle(window));
        var tree = Gui.Run(() =>
        {
          Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
          return Gui.Find<TreeViewAdv>(form);
        });
        Func<TraceLoggerControlItem[]> rows = () => Gui.Run(() =>
        {
          // The condition never holds, so this pumps messages for the full 200 ms, letting queued
          // rows reach the tree before they are read.
          Gui.PumpUntil(() => false, 200);
          return tree.Root.Children.Select(node => (TraceLoggerControlItem) node.Tag).ToArray();
        });

        workspace.Model.traceSource.TraceEvent(TraceEventType.Warning, 0, "Tank {0} is low", 3);
        // The tab is shown as a space, giving "polled again".
        workspace.Model.traceSource.TraceEvent(TraceEventType.Verbose, 0, "polled\tagain");
        var shown = rows();
        Assert.Equal(new[] { "Tank 3 is low", "polled again" }, shown.Select(item => item.Description));
        Assert.Equal("WorkspaceModel", shown[0].Source);
        // A warning row has an image and a verbose row has none.
        Assert.NotNull(shown[0].Image);
        Assert.Null(shown[1].Image);

        workspace.Model.CloseWorkspace();
        Assert.Empty(rows());
        // Closing the workspace cleared the rows, yet events raised after it are still shown.
        workspace.Model.traceSource.TraceEvent(TraceEventType.Error, 0, "after close");
        Assert.Equal("after close", rows().Single().Description);

        loader.Dispose();
        Assert.True(Gui.Run(() => Gui.PumpUntil(() => form.IsDisposed)));
      }
    }
  }
}
