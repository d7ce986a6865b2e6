/*
 * Drives a MessageLoggerLoader as the IDE would, with a parent window from Gui.NativeParent. It
 * shows the view as a visible child form, then shows it modally while a timer closes it with OK.
 * On Dispose the loaders close both forms, and the disposed loader refuses further use.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetWindows.MessageLogger;
using Xunit;

namespace Solnolia.Tests.Controls
{
  [Collection("GuiThread")]
  public class LoaderTests
  {
    /// <summary>
    /// An empty sink, only so that SetComSink gets a COM IUnknown pointer.
    /// </summary>
    private class Sink : IMessageLoggerSink { }

    [Fact]
    public void A_loader_shows_its_view_in_a_window_returns_a_dialog_result_and_closes_on_dispose()
    {
      IntPtr parent = Gui.NativeParent();
      var loader = new MessageLoggerLoader();
      loader.Initialize();
      loader.SetComSink(Marshal.GetIUnknownForObject(new Sink()));
      IntPtr window = loader.CreateAndShowDotNetWindow(parent);
      Assert.NotEqual(IntPtr.Zero, window);
      var form = Gui.Run(() => (Form) Control.FromHandle(window));
      Gui.Run(() =>
      {
        Assert.Equal(ApplicationBaseFormTypes.CPPChildWindowForm, ((IJVApplicationBaseForm) form).GetType());
        Assert.False(form.TopLevel);
        Assert.True(form.Visible);
        Assert.IsType<MessageLoggerView>(form.Controls.Cast<Control>().Single());
      });

      var dialogLoader = new MessageLoggerLoader();
      dialogLoader.Initialize();
      Form dialogForm = null;
      Gui.Run(() =>
      {
        // CreateAndShowDotNetDialog does not return while the dialog is open, so a timer on the
        // GUI thread waits for the modal form and sets its result to OK, which closes it.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
          var dialog = Application.OpenForms.OfType<CppChildWindowForm>().FirstOrDefault(f => f.Modal);
          if (dialog != null)
          {
            timer.Dispose();
            dialogForm = dialog;
            dialog.DialogResult = DialogResult.OK;
          }
        };
        timer.Start();
      });
      Assert.Equal((int) DialogResult.OK, dialogLoader.CreateAndShowDotNetDialog(parent));
      dialogLoader.Dispose();

      loader.Dispose();
      // Disposing the loaders closes their forms on the GUI thread, so the check pumps messages
      // until both forms are disposed.
      Assert.True(Gui.Run(() => Gui.PumpUntil(() => form.IsDisposed && dialogForm.IsDisposed)));
      Assert.Throws<ObjectDisposedException>(() => loader.CreateAndShowDotNetWindow(parent));
    }
  }
}
