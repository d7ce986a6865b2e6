/*
 * Stand-in for the IDE (a native program that is not rebuilt here): the sinks it hands to the loaders of
 * its docked windows. The property grid shows the native object the IDE's editor has open, as the IDE
 * fills it, and each edit is written back into that object and marks its project modified.
 */
using System;
using System.Xml;
using Solnolia.JetComponentFactory;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid;
using Solnolia.JVDotNetWindows.MessageLogger;
using Solnolia.JVWorkspaceView;

namespace Solnolia.Host
{
  public class MessageLoggerSink : IMessageLoggerSink
  {
  }

  public class ViewLoaderSink : IJVWorkspaceViewLoaderSink, IJVHardwareViewLoaderSink
  {
  }

  public class PropertyGridSink : IPropertyGridSink
  {
    private const string ObjectCategory = "Object";
    public readonly PropertyGridLoader Loader = new PropertyGridLoader();
    private NativeObject _object;

    /// <summary>Fills the grid with the object's name and ID and a category per property sheet.</summary>
    public void Show(NativeObject item)
    {
      _object = item;
      Loader.ClearGrid();
      int category = Loader.AddBufferedGridCategory(ObjectCategory);
      Loader.AddBufferedGridItem(category, "ObjectName", ePropertyType.TYPE_TEXT, null, item.Element.GetAttribute("ObjectName"), 1, ePropertyFlags.FLAG_NONE, "", null);
      Loader.AddBufferedGridItem(category, "JVS-ID", ePropertyType.TYPE_UINT32, null, item.Id, 2, ePropertyFlags.FLAG_READONLY, "", null);
      foreach (XmlElement sheet in item.Element.SelectNodes("PropertySheet"))
      {
        category = Loader.AddBufferedGridCategory(sheet.GetAttribute("Name"));
        int dispid = 0;
        foreach (XmlElement property in sheet.SelectNodes("Property"))
        {
          Loader.AddBufferedGridItem(category, property.GetAttribute("Name"), ePropertyType.TYPE_TEXT, null, property.InnerText, ++dispid, ePropertyFlags.FLAG_NONE, "", null);
        }
      }

      Loader.InitFromBuffer((int)item.Id, item.Ptr, item.Id);
    }

    public void OnPropertyChange(int lCategory, string sCategory, int lCompID, string sPropertyName, int dispid, object NewValue, object NewValue2, out int plResult)
    {
      string category = sCategory.Trim('\t');
      Console.WriteLine("ide: OnPropertyChange " + category + "/" + sPropertyName + " = " + NewValue);
      plResult = 0;
      if (category == ObjectCategory)
      {
        _object.Element.SetAttribute("ObjectName", Convert.ToString(NewValue));
      }
      else
      {
        _object.Element.SelectSingleNode("PropertySheet[@Name='" + category + "']/Property[@Name='" + sPropertyName + "']/Value").InnerText = Convert.ToString(NewValue);
      }

      ModelSink.Change(_object);
    }

    public void OnShowCustom(int nCategory, int nCompID, int nDispID, string sPropName, string sValue) { Console.WriteLine("ide: OnShowCustom " + sPropName); }
    public void OnBeforeObjectChange(int lObjectPtr, int nCompId) { Console.WriteLine("ide: OnBeforeObjectChange " + nCompId); }
    public void OnEnablePropGrid(bool enable) { Console.WriteLine("ide: OnEnablePropGrid " + enable); }
  }
}
