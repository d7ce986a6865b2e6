/*
 * Stand-in for the IDE (a native program that is not rebuilt here): its main window. The windows the
 * loaders return are docked in it as tabs, left, right, at the bottom or in the middle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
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

    /// <summary>
    /// Adds a button at the bottom whose action runs off the GUI thread, as the IDE's own commands do.
    /// </summary>
    public void AddButton(string text, Action action)
    {
      var button = new Button { Text = text, Dock = DockStyle.Bottom };
      button.Click += (sender, e) => new Thread(() => action()).Start();
      Controls.Add(button);
    }

    /// <summary>Docks the window behind the handle a loader returned (on the GUI thread).</summary>
    public void Dock(string title, IntPtr window, DockStyle area)
    {
      var control = FromHandle(window);
      var withWindow = WithChildren(control).Skip(1).Where(child => child.IsHandleCreated).ToList();
      var page = new TabPage(title);
      control.Dock = DockStyle.Fill;
      page.Controls.Add(control);
      _areas[area].TabPages.Add(page);
      _areas[area].SelectedTab = page;
      control.Visible = true;
      // The IDE docks the native window as it is; Mono re-creates it and leaves its hidden children without theirs.
      foreach (var child in withWindow.Where(child => child.Parent.IsHandleCreated))
      {
        child.Handle.ToString();
      }
    }

    private static IEnumerable<Control> WithChildren(Control control)
    {
      return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(WithChildren));
    }
  }
}
