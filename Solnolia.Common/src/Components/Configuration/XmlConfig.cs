using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

using Solnolia.Common.JetViewSystem;

namespace Solnolia.Common.Components.Configuration
{
  /// <summary>
  /// Provides read/write access to configuration xml-documents in XmlElements. Can deserialize and serialize
  /// xml elements to/from entities.
  /// </summary>
  [ComVisible(false)]
  public class XmlConfig
  {
    #region static
    private static readonly object StaticSyncObj = new object();

    private static XmlConfig _dialogInstance;

    /// <summary>
    /// Version of the Configuration wich is readonly by application developper.
    /// Changing data will not be saved.
    /// </summary>
    public static XmlConfig Dialogs
    {
      get
      {
        lock (StaticSyncObj)
        {
          if (_dialogInstance == null)
          {
            try
            {
              _dialogInstance = new XmlConfig(Path.Combine(JVEnvironment.UserAppDataDirectory.FullName, "Dialogs.config"));
            }
            catch (Exception ex)
            {
              Trace.WriteLine(ex);
            }
          }
          return _dialogInstance;
        }
      }
    }


    static XmlConfig()
    {
      XmlWriterSettings = new XmlWriterSettings
      {
        OmitXmlDeclaration = true,
        Indent = true,
        NewLineChars = Environment.NewLine,
      };
      XmlReaderSettings = new XmlReaderSettings
      {
        DtdProcessing = DtdProcessing.Prohibit,
        XmlResolver = null,
      };
      XmlSerializerNamespaces = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
    }
    #endregion static

    #region object creation
    /// <summary>
    /// Constructor.
    /// </summary>
    private XmlConfig(string configFileFullPath)
    {
      XmlFilePath = configFileFullPath;
      Load();
    }
    #endregion object creation

    #region Properties

    private string XmlFilePath
    {
      get;
      set;
    }

    private XElement XmlRoot
    {
      get;
      set;
    }

    private static XmlWriterSettings XmlWriterSettings
    {
      get;
      set;
    }

    private static XmlReaderSettings XmlReaderSettings
    {
      get;
      set;
    }

    private static XmlSerializerNamespaces XmlSerializerNamespaces
    {
      get;
      set;
    }
    #endregion Properties

    #region public methods
    /// <summary>
    /// Loads an xml-file into XElement-XmlRoot.
    /// Will create an instance if load operation fails.
    /// </summary>
    private void Load()
    {
      try
      {
        if (File.Exists(XmlFilePath))
        {
          using (XmlReader reader = XmlReader.Create(XmlFilePath, XmlReaderSettings))
          {
            XmlRoot = XElement.Load(reader);
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex);
        Trace.WriteLine("XmlConfig.Load: Create new Xml");
        XmlRoot = null;
      }

      // instantiate if load fails
      if (XmlRoot == null) XmlRoot = new XElement("StorableTypes");
    }

    /// <summary>
    /// Saves xml.
    /// </summary>
    public void Save()
    {
      using (XmlWriter writer = XmlWriter.Create(XmlFilePath, XmlWriterSettings))
      {
        XmlRoot.Save(writer);
      }
    }

    private XElement GetElement(string xmlElementName)
    {
      if (string.IsNullOrWhiteSpace(xmlElementName)) throw new NullReferenceException("XmlElementName");
      XElement element = XmlRoot.Element(xmlElementName);
      if (element == null)
      {
        element = new XElement(xmlElementName);
        XmlRoot.Add(element);
      }
      return element;
    }

    /// <summary>
    /// Deserializes an xml-string into an instance of TObjectType.
    /// </summary>
    /// <typeparam name="TObjectType">Type of the object to be deserialized to.</typeparam>
    /// <param name="xmlElementName">Name of the element in XmlRoot containing the data.</param>
    /// <returns>Instance of TObjectType</returns>
    public TObjectType Deserialize<TObjectType>(string xmlElementName)
    {
      XmlTypeMapping mapping = new XmlReflectionImporter().ImportTypeMapping(typeof(TObjectType));
      XElement element = GetElement(xmlElementName).Element(XName.Get(mapping.ElementName, mapping.Namespace ?? string.Empty));
      if (element != null)
      {
        return XmlDeserialize<TObjectType>(element.ToString());
      }
      return default(TObjectType);
    }

    /// <summary>
    /// Serializes obj as XElement xmlElement in XmlRoot.
    /// </summary>
    /// <param name="xmlElementName">Name of the element in XmlRoot that will contain the serialization of obj.</param>
    /// <param name="obj">Object that will be serialized.</param>
    public void Serialize(string xmlElementName, object obj)
    {
      XElement newElement = XElement.Parse(XmlSerialize(obj));
      XElement existingElement = GetElement(xmlElementName).Element(newElement.Name);
      if (existingElement == null)
      {
        GetElement(xmlElementName).Add(newElement);
        return;
      }
      existingElement.ReplaceWith(newElement);
    }

    /// <summary>
    /// Serilizes an instance to Xml-string with preset settings.
    /// </summary>
    /// <param name="obj">Instance to be serialized.</param>
    /// <returns>Xml-string</returns>
    public static string XmlSerialize(object obj)
    {
      if (obj == null) return null;

      StringBuilder builder = new StringBuilder();
      using (XmlWriter writer = XmlWriter.Create(builder, XmlWriterSettings))
      {
        new XmlSerializer(obj.GetType()).Serialize(writer, obj, XmlSerializerNamespaces);
      }

      return builder.ToString();
    }

    /// <summary>
    /// Deserializes an xml-string into an instance of TObjectType.
    /// </summary>
    /// <typeparam name="TObjectType">Type of the object to be deserialized to.</typeparam>
    /// <param name="elementData">Xml-string</param>
    /// <returns>Instance of TObjectType</returns>
    public static TObjectType XmlDeserialize<TObjectType>(string elementData)
    {
      if (string.IsNullOrWhiteSpace(elementData)) return default(TObjectType);
      using (XmlReader reader = XmlReader.Create(new StringReader(elementData), XmlReaderSettings))
      {
        return (TObjectType)new XmlSerializer(typeof(TObjectType)).Deserialize(reader);
      }
    }
    #endregion public methods
  }
}
