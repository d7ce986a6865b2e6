/*
 * Tests of the managed mirror of a loaded project object pool. They cover the pool manager's
 * lookups, items by id and type, and a mask's children reached through proxy objects. They also
 * cover variable XML, the events raised when the native side adds, changes or removes objects,
 * typed item wrappers, resources, accelerator key checks and disposal. Each test builds its own
 * ProjectPool, which loads the fixed graph in ProjectPool.Jop under a fresh project Guid: 1 mask,
 * 2 rectangle, 3 fill style, 4 alarm control, 5 macro, 6 and 7 variables, 10 and 11 proxies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JetComponentFactory.Managed;
using Solnolia.JetComponentFactory.Managed.Resources;
using Xunit;

namespace Solnolia.Tests.ComponentFactory
{
  public class ComponentFactoryTests
  {
    [Fact]
    public void Factory_gives_the_pool_manager_and_a_project_pool_once_loaded()
    {
      // ProjectPool's constructor creates the component factory and loads the pool, which the
      // factory check and the lookups below depend on.
      var project = new ProjectPool();
      Assert.NotNull(Solnolia.JetComponentFactory.Base.ComponentFactory.GetJetComponentFactory());
      var manager = NativeComponents.GetObjectPoolMgr();
      // Two calls must give the same manager instance, so every project pool is looked up in one
      // shared manager.
      Assert.Same(manager, NativeComponents.GetObjectPoolMgr());

      var pool = manager.GetProjectObjectPool(project.ProjectGuid);
      Assert.True(pool.IsLoaded());
      // The Guid and its string form must find the very same pool object.
      Assert.Same(pool, manager.GetProjectObjectPool(project.ProjectGuid.ToString()));
      // A Guid that was never loaded gives null rather than an exception.
      Assert.Null(manager.GetProjectObjectPool(Guid.NewGuid()));
    }

    [Fact]
    public void Pool_lists_objects_by_id_and_type_with_children_masks_and_variables()
    {
      var project = new ProjectPool();
      var pool = project.Pool;

      var rect = pool.GetObjectPoolItemById(2);
      Assert.Equal("Rect", rect.Name);
      Assert.Equal(new Size(40, 20), rect.Dimension);
      // Objects 10 and 11 are the two CProxy entries in the graph.
      Assert.Equal(2, pool.GetAllOfType(NativeObjectType.ET_PROXY).Count);

      // ProjectPool mapped MaskGuid to Masks\Main.jvm, the Model path of object 1, so this string
      // lookup is expected to return the mask 'Main'.
      var mask = pool.GetNativeMaskObject(project.MaskGuid.ToString());
      Assert.Equal("Main", mask.Name);
      Assert.Equal(7, mask.Type);
      Assert.Null(pool.GetNativeMaskObject(Guid.NewGuid().ToString()));
      var proxy = (ObjectPoolItemProxy)mask.ReferencedObjects[0];
      // Children keep the order of the mask's Objects list: proxy 10, then proxy 11.
      Assert.Equal(new uint[] { 10, 11 }, mask.ReferencedObjects.Select(item => item.ObjectId));
      // Proxy 10 lists object 2 as its child; the mirror exposes that as Stub, and it is the very
      // same Rect instance returned by id.
      Assert.Same(rect, proxy.Stub);
      Assert.Same(mask, proxy.Parent);
      // Position comes from the proxy's Left 5 and Top 7 properties.
      Assert.Equal(new Point(5, 7), proxy.Position);
      // Rect's only child entry is object 3, the fill style.
      Assert.Same(pool.GetObjectPoolItemById(3), rect.ReferencedObjects.Single());

      // Number and string variables are grouped under NumberVars and StringVars; Speed (id 6)
      // carries its value 42 as element text.
      var variables = XElement.Parse(pool.VariableListToXML());
      var speed = variables.Element("NumberVars").Element("NumberVar");
      Assert.Equal("Speed", (string)speed.Attribute("Name"));
      Assert.Equal("6", (string)speed.Attribute("ObjectID"));
      Assert.Equal("42", speed.Value);
      Assert.Equal("Hi", variables.Element("StringVars").Element("StringVar").Value);
    }

    [Fact]
    public void Pool_raises_item_events_when_the_native_side_changes()
    {
      var project = new ProjectPool();
      var pool = project.Pool;
      var events = new List<string>();
      pool.ItemAdded += item => events.Add("added " + item.Name);
      pool.ItemChanged += item => events.Add("changed " + item.Name);
      pool.ItemDisposed += item => events.Add("disposed " + item.Name);

      // Adds a proxy 'Extra' with id 20 under object 1, the mask, so the mask's children go from 2
      // to 3.
      var added = project.Native.Add("<Object Class='CProxy' ObjectName='Extra' JVS-ID='20' />", project.NativeObject(1));
      var mask = pool.GetObjectPoolItemById(1);
      Assert.Equal(3, mask.ReferencedObjects.Count);

      var macro = project.NativeObject(5);
      // The rename is made on the native XML element and is made visible to the mirror by the
      // Change call.
      macro.Element.SetAttribute("ObjectName", "Renamed");
      project.Native.Change(macro);
      Assert.Equal("Renamed", pool.GetObjectPoolItemById(5).Name);

      // The item is taken before removal because the lookup returns null afterwards.
      var extra = pool.GetObjectPoolItemById(20);
      project.Native.Remove(added);
      Assert.True(extra.IsDisposed);
      Assert.Null(pool.GetObjectPoolItemById(20));
      Assert.Equal(2, mask.ReferencedObjects.Count);
      // Expected order: adding fires added for the new item, then changed for its parent Main; the
      // rename fires changed for Renamed; removal fires changed for Main before disposed for
      // Extra.
      Assert.Equal(new[] { "added Extra", "changed Main", "changed Renamed", "changed Main", "disposed Extra" }, events);
    }

    [Fact]
    public void Typed_items_are_read_by_id_and_alarm_columns_are_written_back()
    {
      var pool = new ProjectPool().Pool;

      // Object 3 stores BackColor 255 and FillTransparent 1; the test expects pure red and a
      // transparent fill.
      var fill = FillStyleItem.Get(3, pool);
      Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), fill.Color.ToArgb());
      Assert.True(fill.IsTransparent);
      Assert.Equal("Macro_5", MacroItem.Get(5, pool).Name);

      var alarm = AlarmControlItem.Get(4, pool);
      // GetColumnsXml is expected to give a ColumnList root even though object 4 carries no column
      // data in the graph.
      Assert.Equal("ColumnList", XElement.Parse(alarm.GetColumnsXml()).Name.LocalName);
      alarm.SetColumnsXml("<ColumnList><Column Header='Time' Width='80' /></ColumnList>");
      // A fresh Get reads the columns back, so the written width 80 must have reached the pool,
      // not only the first wrapper.
      Assert.Equal("80", (string)XElement.Parse(AlarmControlItem.Get(4, pool).GetColumnsXml()).Element("Column").Attribute("Width"));
    }

    [Fact]
    public void Pool_resources_give_the_active_language_and_items_by_type()
    {
      var resources = new ProjectPool().Pool.ResourceHandler;

      Assert.True(resources.IsInitialized());
      // The resource file marks Default='1' among English and Deutsch, and the active language is
      // expected to be Deutsch, the second entry.
      Assert.Equal("Deutsch", resources.GetActiveLanguage());
      var texts = resources.GetActiveResourceItemsWithType(ResourceItemType.Text);
      // HELLO has one Value per language; the active one yields 'Hallo', its second value, and
      // LOGO is left out because it is an image.
      Assert.Equal("HELLO=Hallo", string.Join(",", texts.Select(item => item.ID + "=" + item.Value)));
      Assert.Equal(ResourceItemType.Image, resources.GetActiveResource("LOGO").Type);
      // Both resources, text and image, count among the active items.
      Assert.Equal(2, resources.GetActiveResourceItems().Count);
      Assert.False(resources.ResourceIDExists("MISSING"));
      Assert.Null(resources.GetActiveResource("MISSING"));
    }

    [Fact]
    public void Accelerator_table_and_its_key_tests()
    {
      // Constructed only for its side effect of creating the component factory.
      new ProjectPool();
      var table = NativeComponents.GetAcceleratorTable();
      Assert.False(table.AcceleratorsLoaded()); // the host stand-in has no user32 table
      // With no accelerators loaded, a key without a command gives -1.
      Assert.Equal(-1, table.GetCommandId(Keys.Control | Keys.C));

      Assert.True(JvsAcceleratorTable.IsCutCopyPasteCommand(Keys.Control | Keys.C));
      // An added Shift must make Ctrl+C no longer count as cut, copy or paste.
      Assert.False(JvsAcceleratorTable.IsCutCopyPasteCommand(Keys.Control | Keys.Shift | Keys.C));
      Assert.True(JvsAcceleratorTable.IsMenuCommand(Keys.F10));
      Assert.False(JvsAcceleratorTable.IsMenuCommand(Keys.F10 | Keys.Shift));
      // Keys.Menu is the Alt key's own code; pressed with the Alt modifier it counts as a menu
      // command.
      Assert.True(JvsAcceleratorTable.IsMenuCommand(Keys.Menu | Keys.Alt));
      // ShiftKey together with its Shift flag counts as a modifier alone, while Alt|Shift with no
      // key code at all is expected to fail the check.
      Assert.True(JvsAcceleratorTable.OnlyModifierPressed(Keys.ShiftKey | Keys.Shift));
      Assert.False(JvsAcceleratorTable.OnlyModifierPressed(Keys.Alt | Keys.Shift));
    }

    [Fact]
    public void Typed_lookups_answer_empty_or_null_for_no_id_no_pool_and_other_types()
    {
      var pool = new ProjectPool().Pool;

      // Id 0 or a null pool gives the shared Empty instance, whereas an id of another item type (5
      // is a macro) gives null.
      Assert.Same(FillStyleItem.Empty, FillStyleItem.Get(0, pool));
      Assert.Same(FillStyleItem.Empty, FillStyleItem.Get(3, null));
      Assert.Null(FillStyleItem.Get(5, pool));
      // For MacroItem, id 0 gives null instead of an empty item.
      Assert.Null(MacroItem.Get(0, pool));
      Assert.Null(MacroItem.Get(3, pool));
      Assert.Null(AlarmControlItem.Get(5, pool));
    }

    [Fact]
    public void Closing_the_native_pool_disposes_the_mirror_and_its_items()
    {
      var project = new ProjectPool();
      var pool = project.Pool;
      var rect = pool.GetObjectPoolItemById(2);
      var disposed = false;
      pool.Disposed += () => disposed = true;

      // Closing the native pool must reach the managed mirror: its Disposed event, its items, its
      // wait call and the manager's lookup.
      project.Native.Dispose();

      Assert.True(disposed);
      Assert.True(rect.IsDisposed);
      Assert.False(pool.WaitUntilLoaded());
      Assert.Throws<ObjectDisposedException>(() => pool.GetAllMacros());
      // Pool re-queries the manager, which no longer knows the closed project.
      Assert.Null(project.Pool);
    }
  }
}
