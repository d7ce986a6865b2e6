namespace Solnolia.JVERProjectConverterDotNet.Utils
{
    using System.Collections.Generic;
    using System.Xml;
    using Solnolia.Common.Components.Xml;
    using Solnolia.Common.DataTypes.Resources;

    /// <summary>
    /// XML nodes the converters build for components and objects.
    /// </summary>
    internal static class CJVXmlUtils
    {
        /// <summary>
        /// Creates the Proxy property sheet of a component: its position, taken from its General property sheet.
        /// </summary>
        public static XmlNode CreatePropertySheetProxy(XmlDocument xmlDocument, XmlNode xmlComponentNode)
        {
            XmlNode xmlNodeProxy = xmlDocument.CreateElement(ResXML.PROPERTYSHEET);
            XmlUtils.AddNodeAttribute(xmlNodeProxy, ResXML.NAME, "Proxy");
            XmlUtils.ImportAndAppendProperty(xmlComponentNode, xmlNodeProxy, ResXML.GENERAL, ResXML.TOP);
            XmlUtils.ImportAndAppendProperty(xmlComponentNode, xmlNodeProxy, ResXML.GENERAL, ResXML.LEFT);
            return xmlNodeProxy;
        }

        /// <summary>
        /// Appends the Objects node that refers to the objects with the given IDs.
        /// </summary>
        public static void CreateAndAppendObjects(XmlNode xmlNode, List<string> listJVSIDs)
        {
            XmlNode xmlNodeObjects = xmlNode.OwnerDocument.CreateElement(ResXML.OBJECTS);
            foreach (string strJVSID in listJVSIDs)
            {
                XmlNode xmlNodeObject = xmlNode.OwnerDocument.CreateElement(ResXML.OBJECT);
                XmlUtils.AddNodeAttribute(xmlNodeObject, ResXML.JVSID, strJVSID);
                xmlNodeObjects.AppendChild(xmlNodeObject);
            }
            xmlNode.AppendChild(xmlNodeObjects);
        }
    }
}
