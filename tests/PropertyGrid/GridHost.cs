using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.PropertyGrid
{
  /// <summary>
  /// The IDE's sink: records every change the grid sends.
  /// </summary>
  public class RecordingSink : IPropertyGridSink
  {
    private readonly List<string> _changes = new List<string>();

    public readonly List<string> ObjectChanges = new List<string>();

    public void OnPropertyChange(int lCategory, string sCategory, int lCompID, string sPropertyName, int dispid,
      object NewValue, object NewValue2, out int plResult)
    {
      lock (_changes)
      {
        _changes.Add(string.Format("{0}:{1} {2}={3}", lCategory, dispid, sPropertyName, NewValue));
      }
      plResult = 0;
    }

    public void OnShowCustom(int nCategory, int nCompID, int nDispID, string sPropName, string sValue)
    {
    }

    public void OnBeforeObjectChange(int lObjectPtr, int nCompId)
    {
      ObjectChanges.Add(lObjectPtr + "/" + nCompId);
    }

    public void OnEnablePropGrid(bool enable)
    {
    }

    /// <summary>
    /// The changes sent so far, once at least count of them came (they come from the thread pool).
    /// </summary>
    public List<string> Changes(int count)
    {
      SpinWait.SpinUntil(() => { lock (_changes) return _changes.Count >= count; }, 5000);
      Thread.Sleep(100);
      lock (_changes)
      {
        return new List<string>(_changes);
      }
    }
  }

  /// <summary>
  /// Opens the property grid window as the IDE does, and reads and edits the grid on the GUI thread.
  /// </summary>
  internal sealed class GridHost : IDisposable
  {
    public readonly PropertyGridLoader Loader = new PropertyGridLoader();
    public readonly RecordingSink Sink = new RecordingSink();

    public GridHost()
    {
      Loader.Initialize();
      Loader.SetComSink(Marshal.GetIUnknownForObject(Sink));
      Assert.NotEqual(IntPtr.Zero, Loader.CreateAndShowDotNetWindow(Gui.NativeParent()));
    }

    /// <summary>
    /// Every row the grid holds, as "Category/Name" (and "Category/Name/Child") with its grid item.
    /// </summary>
    public static Dictionary<string, GridItem> Rows()
    {
      return Gui.Run(() =>
      {
        var rows = new Dictionary<string, GridItem>();
        GridItem item = PropertyGridLoader.PropGridView.PropGrid.SelectedGridItem;
        while (item != null && item.Parent != null)
        {
          item = item.Parent;
        }
        if (item != null)
        {
          Collect(item, "", rows);
        }
        return rows;
      });
    }

    private static void Collect(GridItem item, string path, Dictionary<string, GridItem> rows)
    {
      foreach (GridItem child in item.GridItems)
      {
        string childPath = path + child.Label.Trim('\t');
        rows[childPath] = child;
        Collect(child, childPath + "/", rows);
      }
    }

    public static object Value(string row)
    {
      return Gui.Run(() => Rows()[row].Value);
    }

    /// <summary>
    /// Enters a value into a row as the grid's own editing does.
    /// </summary>
    public static void Edit(string row, object value)
    {
      Gui.Run(() =>
      {
        GridItem item = Rows()[row];
        MethodInfo setValue = item.GetType().GetMethod("SetValue", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
          null, new[] { typeof(object), typeof(string).MakeByRefType() }, null);
        return setValue.Invoke(item, new object[] { value, null });
      });
    }

    public void Dispose()
    {
      Loader.Dispose();
    }
  }
}
