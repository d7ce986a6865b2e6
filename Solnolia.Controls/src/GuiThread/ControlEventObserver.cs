/*
 * Watches the managed views embedded in the host: when one of them, or a control inside it, gets the
 * focus, the host is told through OnManagedControlActive, so that it routes the keystrokes there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.GuiThread
{
  [ComVisible(false)]
  public static class ControlEventObserver
  {
    private static readonly object Gate = new object();
    private static readonly HashSet<Control> Controls = new HashSet<Control>();

    public static void AttachControl(Control control)
    {
      lock (Gate)
      {
        if (control != null && Controls.Add(control))
        {
          control.Enter += ControlEnter;
        }
      }
    }

    public static void DetachControl(Control control)
    {
      lock (Gate)
      {
        if (control != null && Controls.Remove(control))
        {
          control.Enter -= ControlEnter;
        }
      }
    }

    public static void DetachAllControls()
    {
      lock (Gate)
      {
        foreach (var control in Controls)
        {
          control.Enter -= ControlEnter;
        }

        Controls.Clear();
      }
    }

    private static void ControlEnter(object sender, EventArgs e)
    {
      GuiThread.SetManagedControlActive();
    }
  }
}
