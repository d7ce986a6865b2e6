/*
 * Sets up a small project on disk, loads it through the native object pool manager and gives the
 * tests the managed pool and the native objects behind it. The constructor creates the component
 * factory and writes the project, object pool and resource files to a temporary folder. It then
 * loads them under a new project Guid and deletes the folder again. Pool asks the shared manager
 * on every call, so it turns null once the native pool is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solnolia.JetComponentFactory;
using Solnolia.JetComponentFactory.Base;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.Tests.ComponentFactory
{
  /// <summary>Plays the IDE: loads a small project's object pool through the native stand-in.</summary>
  internal class ProjectPool
  {
    /// <summary>
    /// Object graph: mask 1 holds proxies 10 and 11; proxy 10 places rectangle 2 at (5,7); the
    /// rectangle refers to fill style 3; proxy 11 holds alarm control 4; 5 is a macro, 6 and 7 are
    /// a number and a string variable. Children are listed by id only, in nested Objects lists.
    /// </summary>
    private const string Jop = @"<JetView-ObjectPool Version='1'><Objects>
  <Object Class='CDataMask' ObjectName='Main' JVS-ID='1'>
    <PropertySheet Name='Model'><Property Name='Path'><Value>Masks\Main.jvm</Value></Property></PropertySheet>
    <Objects><Object JVS-ID='10' /><Object JVS-ID='11' /></Objects>
  </Object>
  <Object Class='CProxy' ObjectName='' JVS-ID='10'>
    <PropertySheet Name='Proxy'><Property Name='Left'><Value>5</Value></Property><Property Name='Top'><Value>7</Value></Property></PropertySheet>
    <Objects><Object JVS-ID='2' /></Objects>
  </Object>
  <Object Class='CRectangle' ObjectName='Rect' JVS-ID='2'>
    <PropertySheet Name='Rectangle'><Property Name='Width'><Value>40</Value></Property><Property Name='Height'><Value>20</Value></Property></PropertySheet>
    <Objects><Object JVS-ID='3' /></Objects>
  </Object>
  <Object Class='CProxy' ObjectName='' JVS-ID='11'><Objects><Object JVS-ID='4' /></Objects></Object>
  <Object Class='CAlarmControl' ObjectName='Alarms' JVS-ID='4' />
  <Object Class='CFillStyle' ObjectName='Red' JVS-ID='3'>
    <PropertySheet Name='FillStyle'><Property Name='BackColor'><Value>255</Value></Property><Property Name='FillTransparent'><Value>1</Value></Property></PropertySheet>
  </Object>
  <Object Class='CMacro' ObjectName='Macro_5' JVS-ID='5' />
  <Object Class='CNumberVariable' ObjectName='Speed' JVS-ID='6'><PropertySheet Name='NumberVariable'><Property Name='Value'><Value>42</Value></Property></PropertySheet></Object>
  <Object Class='CStringVariable' ObjectName='Greeting' JVS-ID='7'><PropertySheet Name='StringVariable'><Property Name='Value'><Value>Hi</Value></Property></PropertySheet></Object>
</Objects></JetView-ObjectPool>";

    /// <summary>
    /// Each resource has one Value per language, in the order of the Languages list; Default='1'
    /// picks the second language.
    /// </summary>
    private const string Jrc = @"<JetView-Resources>
  <Languages Default='1'><Language Name='English' LocaleId='1033' /><Language Name='Deutsch' LocaleId='1031' /></Languages>
  <Resources>
    <Resource ID='HELLO' Type='Text'><Value>Hello</Value><Value>Hallo</Value></Resource>
    <Resource ID='LOGO' Type='Image'><Value>logo.png</Value><Value>logo.png</Value></Resource>
  </Resources>
</JetView-Resources>";

    /// <summary>
    /// A new Guid per instance keeps each test's project apart in the shared pool manager.
    /// </summary>
    public readonly Guid ProjectGuid = Guid.NewGuid();
    public readonly Guid MaskGuid = Guid.NewGuid();
    public readonly NativeObjectPool Native;

    public ProjectPool()
    {
      unsafe
      {
        Solnolia.JetComponentFactory.Base.ComponentFactory.CreateJetComponentFactory(NativeComponentFactory.Instance.Native);
      }
      // The folder name uses the Guid in N format, 32 hex digits without hyphens, so each instance
      // writes to its own folder.
      var folder = Path.Combine(Path.GetTempPath(), "p003-" + ProjectGuid.ToString("N"));
      Directory.CreateDirectory(folder);
      try
      {
        // The project file names the resource file by a path relative to itself.
        File.WriteAllText(Path.Combine(folder, "Demo.jvp"), "<JetView-Project ResourcePath='Demo.jrc' />");
        File.WriteAllText(Path.Combine(folder, "Demo.jop"), Jop);
        File.WriteAllText(Path.Combine(folder, "Demo.jrc"), Jrc);
        // Ties MaskGuid to the file Masks\Main.jvm, which matches the Model Path of mask 1; the
        // file itself is never written.
        var masks = new Dictionary<Guid, string> { { MaskGuid, Path.Combine(folder, "Masks", "Main.jvm") } };
        // The folder is deleted as soon as Load returns or throws, so everything the pool needs
        // must be read during this call.
        Native = NativeComponentFactory.Instance.ObjectPoolManager.Load(ProjectGuid, Path.Combine(folder, "Demo.jvp"), masks);
      }
      finally
      {
        Directory.Delete(folder, true);
      }
    }

    public ObjectPool Pool
    {
      get { return NativeComponents.GetObjectPoolMgr().GetProjectObjectPool(ProjectGuid); }
    }

    public NativeObject NativeObject(uint id)
    {
      // Returns null when no native object has that id.
      return Native.Objects.Find(o => o.Id == id);
    }
  }
}
