using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Solnolia.Tests.TreeListView
{
  /// <summary>
  /// Runs test code on a GUI thread of its own that ends with it, shows controls in a form there,
  /// and raises the protected input handlers of a control.
  /// </summary>
  internal static class Gui
  {
    public static void Run(Action action)
    {
      Exception error = null;
      Thread thread = new Thread(() =>
      {
        try { action(); }
        catch (Exception e) { error = e; }
      });
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      if (!thread.Join(60000))
        throw new TimeoutException("the test did not end");
      if (error != null)
        ExceptionDispatchInfo.Capture(error).Throw();
    }

    /// <summary>
    /// A shown form holding control, docked to fill it.
    /// </summary>
    public static Form Show(Control control, int width = 400, int height = 300)
    {
      Form form = new Form();
      form.ClientSize = new System.Drawing.Size(width, height);
      control.Dock = DockStyle.Fill;
      form.Controls.Add(control);
      form.Show();
      Application.DoEvents();
      return form;
    }

    /// <summary>
    /// Calls control's protected On{name}(args), as a window message would.
    /// </summary>
    public static void Raise(Control control, string name, EventArgs args)
    {
      MethodInfo method = typeof(Control).GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null)
        ?? control.GetType().GetMethod("On" + name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
      method.Invoke(control, new object[] { args });
      Application.DoEvents();
    }

    public static void Click(Control control, System.Drawing.Point point, MouseButtons button = MouseButtons.Left)
    {
      MouseEventArgs args = new MouseEventArgs(button, 1, point.X, point.Y, 0);
      Raise(control, "MouseDown", args);
      Raise(control, "MouseUp", args);
    }

    public static void Key(Control control, Keys keys)
    {
      Raise(control, "KeyDown", new KeyEventArgs(keys));
    }

    /// <summary>
    /// Calls a method the test cannot see (internal to its part).
    /// </summary>
    public static object Call(object owner, string name, params object[] args)
    {
      MethodInfo method = owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
      object result = method.Invoke(owner, args);
      Application.DoEvents();
      return result;
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
    }
  }
}
