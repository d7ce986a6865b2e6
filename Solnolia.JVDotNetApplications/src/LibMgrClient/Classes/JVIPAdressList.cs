/*
 * Gives an array of JVIPAdress entries a custom XML form. ReadXml walks the children of the
 * current element, lets a fresh JVIPAdress parse each one, and assigns the array only if at least
 * one entry was read. WriteXml emits a JvIpAdress element per entry and delegates its content to
 * the item; the enclosing element is written by the caller. Exceptions while reading go to Trace
 * and are swallowed.
 */
#region Using...

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

#endregion

namespace Solnolia.JVDotNetApplications.LibMgrClient.Classes
{
    #region JVIPAdressList

    [Serializable]
    [ComVisible(false)]
    public sealed class JVIPAdressList : IXmlSerializable
    {
        #region ...ctor()

        public JVIPAdressList()
        {
        }

        #endregion

        #region public XmlSchema GetSchema()

        public XmlSchema GetSchema()
        {
            return (null);
        }

        #endregion

        #region public void ReadXml(XmlReader reader)

        public void ReadXml(XmlReader reader)
        {
            try
            {
                List<JVIPAdress> list = null;
                // An empty element is consumed and leaves IPAdressArray unchanged.
                if (reader.IsStartElement() && reader.IsEmptyElement)
                {
                    reader.Read();
                }
                else if (reader.IsStartElement())
                {
                    list = new List<JVIPAdress>();
                    JVIPAdress tmp = null;
                    while (reader.Read())
                    {
                        // The first end tag ends the list. Reading past it leaves the reader after
                        // the list element.
                        if (reader.NodeType == XmlNodeType.EndElement)
                        {
                            reader.Read();
                            break;
                        }
                        tmp = new JVIPAdress();
                        // How far the reader advances for each entry is decided by
                        // JVIPAdress.ReadXml.
                        tmp.ReadXml(reader);
                        if (tmp != null)
                        {
                            list.Add(tmp);
                            tmp = null;
                        }
                    }
                }
                // An empty result keeps the previous array, which is null unless it was set
                // earlier.
                if (list != null && list.Count > 0)
                {
                    IPAdressArray = list.ToArray();
                }
            }
            catch (Exception e)
            {
                // A failure mid-list discards every entry read so far, because the array is
                // assigned only after the loop.
                Trace.WriteLine(e.ToString());
            }
        }

        #endregion

        #region public void WriteXml(XmlWriter writer)

        public void WriteXml(XmlWriter writer)
        {
            // A null array writes nothing, so the element comes out empty.
            if (IPAdressArray == null)
            {
                return;
            }
            foreach (JVIPAdress item in IPAdressArray)
            {
                writer.WriteStartElement(strJVIPAdress);
                item.WriteXml(writer);
                writer.WriteEndElement();
            }
        }

        #endregion

        private const string strJVIPAdressArray = "JvIpAdressList";
        private const string strJVIPAdress = "JvIpAdress";

        #region Properties

        public JVIPAdress[] IPAdressArray;

        #endregion
    }

    #endregion
}
