/*
 * Stand-in for the IDE (a native program that is not rebuilt here): one session of it. It hands the
 * native object pool stand-in to the component factory, creates the workspace model with its sink, starts
 * the program's own GUI thread with the frame on it, docks the loaders' windows and ends it all in order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JVWorkspace;

namespace Solnolia.Host
{
  internal sealed class Ide
  {
    public readonly ModelSink ModelSink = new ModelSink();
    public readonly CallbackSink CallbackSink = new CallbackSink();
    public readonly Model Model = new Model();
    public Frame Frame;
    private readonly List<IWindowFormsLoader> _loaders = new List<IWindowFormsLoader>();

    public unsafe Ide()
    {
      ComponentFactory.CreateJetComponentFactory(NativeComponentFactory.Instance.Native);
      Model.Initialize();
      Model.SetComSink(Marshal.GetIUnknownForObject(ModelSink));
    }

    /// <summary>Starts the GUI thread with the callback sink and creates the frame on it.</summary>
    public void ShowFrame(string title)
    {
      GuiThread.Instance.SetJvsCallbackSink(Marshal.GetIUnknownForObject(CallbackSink));
      Frame = GuiThread.Instance.WaitForExecuteRequest(() => new Frame(title));
      CallbackSink.WindowHandle = GuiThread.Instance.WaitForExecuteRequest(() => Frame.Handle);
    }

    /// <summary>Loads the workspace, then the object pool of each project, as the IDE does after it.</summary>
    public bool Open(string file)
    {
      if (!Model.LoadWorkspace(file, true))
      {
        Console.WriteLine("cannot open " + file);
        return false;
      }

      foreach (var project in Model.WorkspaceItem.Projects)
      {
        ModelSink.LoadPool(project);
        Model.InitAllProjectMasks(project.Guid);
      }

      Model.FireOnObjectPoolsLoaded();
      return true;
    }

    /// <summary>Creates a loader's window under the frame and docks it there.</summary>
    public void Dock(IWindowFormsLoader loader, object sink, string title, DockStyle area)
    {
      loader.Initialize();
      loader.SetComSink(sink == null ? IntPtr.Zero : Marshal.GetIUnknownForObject(sink));
      IntPtr window = loader.CreateAndShowDotNetWindow(CallbackSink.WindowHandle);
      _loaders.Add(loader);
      if (window == IntPtr.Zero)
      {
        Console.WriteLine("ide: " + title + " gave no window");
        return;
      }

      GuiThread.Instance.WaitForExecuteRequest(new Action(() => Frame.Dock(title, window, area)));
      loader.OnWindowDocking();
    }

    /// <summary>Shows the frame until it is closed, then disposes the loaders, the model and the GUI thread.</summary>
    public void Run()
    {
      var closed = new ManualResetEvent(false);
      GuiThread.Instance.WaitForExecuteRequest(new Action(() =>
      {
        Frame.FormClosed += (sender, e) => closed.Set();
        Frame.Show();
      }));
      closed.WaitOne();
      _loaders.ForEach(loader => loader.Dispose());
      Model.CloseWorkspace();
      Model.Dispose();
      GuiThread.WaitWhileDispose(TimeSpan.FromSeconds(30));
    }
  }
}
