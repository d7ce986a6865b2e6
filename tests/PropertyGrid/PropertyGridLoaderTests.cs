/*
 * Drives the property grid through PropertyGridLoader the way the IDE does. Each test opens a
 * GridHost, fills the loader's buffer with categories and rows, builds the grid with
 * InitFromBuffer, and then reads rows back or edits them through GridHost. Host-side calls such as
 * SetGridItemValue, SelectGridCategory and ClearGrid are checked against what the grid shows. Grid
 * edits are checked against the "category:dispid name=value" strings the RecordingSink collects.
 * Managed objects, and managed rows added on PropertyGridTableCreated, are covered too; their
 * edits go to the object rather than to the sink.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;
using Solnolia.Tests.Controls;
using Xunit;

namespace Solnolia.Tests.PropertyGrid
{
  /// <summary>
  /// xUnit runs the tests of the GuiThread collection one after another, not in parallel, and they
  /// all go through the static PropertyGridLoader.PropGridView.
  /// </summary>
  [Collection("GuiThread")]
  public class PropertyGridLoaderTests
  {
    /// <summary>
    /// Shorthand for rows that carry no flags.
    /// </summary>
    private const ePropertyFlags None = ePropertyFlags.FLAG_NONE;
    /// <summary>
    /// These are generic font family names used as font values; Serif is the value the font row is
    /// edited to in EditsReachTheHostInItsForm.
    /// </summary>
    private static readonly string Family = FontFamily.GenericSansSerif.Name;
    private static readonly string Serif = FontFamily.GenericSerif.Name;
    /// <summary>
    /// Counts the runs of the Reset row's action; xUnit builds a new instance for each test, so it
    /// starts at zero.
    /// </summary>
    private int _clicks;

    /// <summary>
    /// Fills the buffer as the IDE does: category General (1) and Look (2), one row of each kind.
    /// </summary>
    private void FillBuffer(PropertyGridLoader loader)
    {
      // Category numbers are returned by the loader; the sink strings begin with them, so General
      // must be 1 and Look 2 for the expected "1:" and "2:" prefixes.
      int general = loader.AddBufferedGridCategory("General");
      int look = loader.AddBufferedGridCategory("Look");
      loader.AddBufferedGridItem(general, "Name", ePropertyType.TYPE_TEXT, null, "Pump", 1, None, "The name", null);
      loader.AddBufferedGridItem(general, "Count", ePropertyType.TYPE_INT32, null, 5, 2, None, "", null);
      // The choices are separated by newlines, and the test expects the value 2 to show as the
      // third choice, Auto.
      loader.AddBufferedGridItem(general, "Mode", ePropertyType.TYPE_ENUM, "Off\nOn\nAuto", 2, 3, None, "", null);
      // The callback row carries the delegate its button runs; the first test checks that pressing
      // the button raises _clicks to 1.
      loader.AddBufferedGridItem(general, "Reset", ePropertyType.TYPE_CALLBACKBUTTON, null, "", 4, None, "",
        new Action(() => _clicks++));
      loader.AddBufferedGridItem(look, "Fill", ePropertyType.TYPE_COLOR, null, 0x0000FF, 5, None, "", null);
      // The font row's XML adds the child rows Size, Text colour and Bold under Look, with dispids
      // 7 to 9. A font edit sends their values back inside the font's value.
      loader.AddBufferedGridItem(look, "Font", ePropertyType.TYPE_FONT, null, Family, 6, None, "",
        "<Rows><Row ObjectProperty='2' Category='2' Name='Size' PropType='29' CurrentValue='12' DispID='7'/>" +
        "<Row ObjectProperty='3' Category='2' Name='Text colour' PropType='4' CurrentValue='#00FF00' DispID='8'/>" +
        "<Row ObjectProperty='4' Category='2' Name='Bold' PropType='3' CurrentValue='1' DispID='9'/></Rows>");
      // The value 5 is binary 101, so Left and Right are on and Top is off. Setting Top adds 2,
      // which gives the 7 that EditsReachTheHostInItsForm expects.
      loader.AddBufferedGridItem(look, "Borders", ePropertyType.TYPE_EXPANDABLE_BOOL_OBJECT, "1 - Left\n2 - Top\n3 - Right",
        5, 10, None, "", null);
    }

    [Fact]
    public void BufferedRowsShowInTheirCategories()
    {
      using (var host = new GridHost())
      {
        // The first category gets number 1, and a name that differs only in case returns -1, so
        // names are compared without regard to case.
        Assert.Equal(1, host.Loader.AddBufferedGridCategory("General"));
        Assert.Equal(-1, host.Loader.AddBufferedGridCategory("general"));
        // Clearing removes the General added above, so FillBuffer's own General is not a
        // duplicate.
        host.Loader.ClearGrid();
        FillBuffer(host.Loader);
        // The pointer 0x1234 (4660) and the 7 come back in the sink's object change as "4660/7".
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        var rows = GridHost.Rows();
        // Keys without a slash are the category rows.
        Assert.Equal(new[] { "General", "Look" }, rows.Keys.Where(k => !k.Contains("/")).OrderBy(k => k));
        Assert.Equal("Pump", rows["General/Name"].Value);
        Assert.Equal(5, rows["General/Count"].Value);
        Assert.Equal("Auto", rows["General/Mode"].Value);
        Assert.Equal(new[] { "Off", "On", "Auto" },
          rows["General/Mode"].PropertyDescriptor.Converter.GetStandardValues((ITypeDescriptorContext)rows["General/Mode"]).Cast<string>());
        Assert.Equal(0x0000FF, ((JetColor)rows["Look/Fill"].Value).GetRGBInt32());
        Assert.Equal(Family, rows["Look/Font"].Value);
        Assert.Equal("12", rows["Look/Size"].Value);
        Assert.Equal(true, rows["Look/Bold"].Value);
        Assert.Equal("Left; Top; Right", rows["Look/Borders"].Value.ToString());
        Assert.Equal(new object[] { true, false, true },
          new[] { "Left", "Top", "Right" }.Select(b => rows["Look/Borders/" + b].Value));
        Assert.Equal(new[] { "4660/7" }, host.Sink.ObjectChanges);

        // The callback row's button runs the action the row carries.
        Gui.Run(() =>
        {
          // The row's UITypeEditor is asked to edit, as the grid does when its button is pressed,
          // and this runs the row's action.
          var reset = rows["General/Reset"];
          var editor = (UITypeEditor)reset.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
          return editor.EditValue((ITypeDescriptorContext)reset, null, reset.Value);
        });
        Assert.Equal(1, _clicks);
      }
    }

    [Fact]
    public void EditsReachTheHostInItsForm()
    {
      using (var host = new GridHost())
      {
        FillBuffer(host.Loader);
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        // The second, identical edit sends nothing, so five edits give four changes.
        GridHost.Edit("General/Name", "Tank");
        GridHost.Edit("General/Name", "Tank");
        GridHost.Edit("Look/Fill", new JetColor(0x112233));
        GridHost.Edit("Look/Borders/Top", true);
        GridHost.Edit("Look/Font", Serif);

        // This waits for at least four changes and then a further 100 ms, so an extra fifth change
        // would show in the count.
        var changes = host.Sink.Changes(4);
        Assert.True(changes.Count == 4, string.Join("|", changes));
        Assert.Equal("1:1 Name=Tank", changes[0]);
        // Only Name's change is checked by position; the others are checked with Contains.
        Assert.Contains("2:5 Fill=" + 0x112233, changes);
        Assert.Contains("2:10 Borders=7", changes);
        string font = changes.Single(c => c.StartsWith("2:6 Font="));
        // The font row sends one XML value holding the new name and the child rows' values. The
        // colour #00FF00 arrives as the integer 0x00FF00, and Bold arrives as 1.
        Assert.Contains("<Property Name=\"Name\"><Value>" + Serif + "</Value>", font);
        Assert.Contains("<Property Name=\"PointSize\"><Value>12</Value>", font);
        Assert.Contains("<Property Name=\"Color\"><Value>" + 0x00FF00 + "</Value>", font);
        Assert.Contains("<Property Name=\"Bold\"><Value>1</Value>", font);
      }
    }

    [Fact]
    public void HostCallsChangeWhatTheGridShows()
    {
      using (var host = new GridHost())
      {
        FillBuffer(host.Loader);
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        // The two 1s are General's category number and Name's dispid; Refresh is called before the
        // row is read back.
        host.Loader.SetGridItemValue(1, 1, "Tank");
        host.Loader.Refresh();
        Assert.Equal("Tank", GridHost.Value("General/Name"));

        // Selecting Look selects its first row, Fill; there is no category 3, so that call returns
        // false.
        Assert.True(host.Loader.SelectGridCategory(2));
        Assert.Equal("Fill", Gui.Run(() => PropertyGridLoader.PropGridView.PropGrid.SelectedGridItem.Label));
        Assert.False(host.Loader.SelectGridCategory(3));

        // After ClearGrid, the new buffer replaces the old rows entirely.
        host.Loader.ClearGrid();
        int other = host.Loader.AddBufferedGridCategory("Other");
        host.Loader.AddBufferedGridItem(other, "Speed", ePropertyType.TYPE_INT32, null, 3, 1, None, "", null);
        host.Loader.InitFromBuffer(8, new IntPtr(0x2345), 10);
        Assert.Equal(new[] { "Other", "Other/Speed" }, GridHost.Rows().Keys.OrderBy(k => k));
      }
    }

    /// <summary>
    /// The Category attribute puts Speed under Drive in the grid's rows.
    /// </summary>
    public class Motor
    {
      [Category("Drive")]
      public int Speed { get; set; }
    }

    [Fact]
    public void ManagedObjectShowsItsProperties()
    {
      using (new GridHost())
      {
        var motor = new Motor { Speed = 40 };
        // A plain object is shown through its own properties, without any buffer.
        PropertyGridLoader.PropGridView.PropGridSetObject(motor);

        Assert.Equal(40, GridHost.Value("Drive/Speed"));
        Assert.Same(motor, Gui.Run(() => PropertyGridLoader.PropGridView.PropGridSelectedObject));
      }
    }

    [Fact]
    public void RowFlagsAndCategoriesDecideWhatShows()
    {
      using (var host = new GridHost())
      {
        int zeta = host.Loader.AddBufferedGridCategory("Zeta");
        int alpha = host.Loader.AddBufferedGridCategory("Alpha");
        host.Loader.AddBufferedGridItem(zeta, "Fixed", ePropertyType.TYPE_TEXT, null, "a", 1, ePropertyFlags.FLAG_READONLY, "", null);
        host.Loader.AddBufferedGridItem(zeta, "Hidden", ePropertyType.TYPE_TEXT, null, "b", 2, ePropertyFlags.FLAG_NONE_BROWSABLE, "", null);
        host.Loader.AddBufferedGridItem(alpha, "Open", ePropertyType.TYPE_TEXT, null, "c", 3, None, "", null);
        // Category 99 was never added, so this row is dropped.
        host.Loader.AddBufferedGridItem(99, "Lost", ePropertyType.TYPE_TEXT, null, "d", 4, None, "", null);
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        var rows = GridHost.Rows();
        // Categories keep the order in which they were added, not alphabetical order, and the
        // non-browsable row is absent.
        Assert.Equal(new[] { "Zeta", "Zeta/Fixed", "Alpha", "Alpha/Open" }, rows.Keys);
        Assert.True(rows["Zeta/Fixed"].PropertyDescriptor.IsReadOnly);
        Assert.False(rows["Alpha/Open"].PropertyDescriptor.IsReadOnly);
      }
    }

    [Fact]
    public void HostValueKeepsTheChangeTrackerInStep()
    {
      using (var host = new GridHost())
      {
        FillBuffer(host.Loader);
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        // SetGridItemValue resets the grid's record of the value to Pump, so the second Tank edit
        // counts as a change; otherwise it would be dropped as a repeat, as in
        // EditsReachTheHostInItsForm.
        GridHost.Edit("General/Name", "Tank");
        host.Sink.Changes(1);
        host.Loader.SetGridItemValue(1, 1, "Pump");
        GridHost.Edit("General/Name", "Tank");
        Assert.Equal(new[] { "1:1 Name=Tank", "1:1 Name=Tank" }, host.Sink.Changes(2));
      }
    }

    [Fact]
    public void ManagedRowsAppendedOnTableCreationEditTheirObject()
    {
      using (var host = new GridHost())
      {
        var motor = new Motor { Speed = 40 };
        int managedChanges = 0;
        // Rows added to the buffer in PropertyGridTableCreated, which fires during InitFromBuffer,
        // join category 1 with the buffered ones.
        PropertyGridLoader.PropGridView.PropertyGridTableCreated += (ptr, id, buffer) =>
          buffer.AddRow(new ManagedPropertyRow
          {
            Category = 1, Name = "Speed", Property = typeof(Motor).GetProperty("Speed"), DataObject = motor,
            SendManagedChangeEvent = true
          });
        PropertyGridLoader.PropGridView.PropertyChanged += (sender, args) => ++managedChanges;
        host.Loader.AddBufferedGridCategory("General");
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);

        Assert.Equal(40, GridHost.Value("General/Speed"));
        GridHost.Edit("General/Speed", 55);
        Assert.Equal(55, motor.Speed);
        // The edit writes Speed on motor and raises the view's PropertyChanged once, but sends
        // nothing to the sink; Changes(0) returns after its 100 ms wait.
        Assert.Equal(1, managedChanges);
        Assert.Empty(host.Sink.Changes(0));
      }
    }

    [Fact]
    public void StressFlagRepeatsEveryChange()
    {
      var stress = new Solnolia.Common.DataTypes.JetViewSystem.SystemStressFlag.JVSystemStressFlag();
      using (var host = new GridHost())
      {
        FillBuffer(host.Loader);
        host.Loader.InitFromBuffer(7, new IntPtr(0x1234), 9);
        stress.SetStressFlag(true);
        try
        {
          GridHost.Edit("General/Count", 6);
          // With the stress flag set, a single edit reaches the sink 201 times.
          Assert.Equal(201, host.Sink.Changes(201).Count);
        }
        finally
        {
          // The flag is turned off whether or not the assertion passes.
          stress.SetStressFlag(false);
        }
      }
    }
  }
}
