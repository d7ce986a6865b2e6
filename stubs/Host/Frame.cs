/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its main window. The windows the
 * loaders return are docked in it as tabs, left, right, at the bottom or in the middle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.Host
{
  public class Frame : Form
  {
    private readonly Dictionary<DockStyle, TabControl> _areas = new Dictionary<DockStyle, TabControl>();

    public Frame(string title)
    {
      Text = title + " - IDE stand-in";
      Size = new Size(1200, 800);
      foreach (var dock in new[] { DockStyle.Fill, DockStyle.Bottom, DockStyle.Left, DockStyle.Right })
      {
        _areas[dock] = new TabControl { Dock = dock, Width = 320, Height = 200 };
        Controls.Add(_areas[dock]);
      }
    }

    /// <summary>Docks the window behind the handle a loader returned (on the GUI thread).</summary>
    public void Dock(string title, IntPtr window, DockStyle area)
    {
      var control = FromHandle(window);
      var page = new TabPage(title);
      control.Dock = DockStyle.Fill;
      page.Controls.Add(control);
      _areas[area].TabPages.Add(page);
      control.Visible = true;
    }
  }
}
