using System.IO;
using System.Xml;

namespace Solnolia.JetUtilityServer.LibraryManager.Xml
{
    /// <summary>
    /// Reads the component data (JVS_CMP xml) of a library control.
    /// </summary>
    public static class JvsDataXmlParser
    {
        private const string ObjectElementName = "Object";

        /// <summary>
        /// Counts the Object elements of the component data, stopping when maxDataObjects is reached
        /// (a negative maximum counts all). Nested objects count where includeNestedObjects is true.
        /// Data that is not xml counts as far as it could be read.
        /// </summary>
        public static int CountJvsObjects(string jvsData, int maxDataObjects, bool includeNestedObjects)
        {
            var counter = 0;
            if (string.IsNullOrWhiteSpace(jvsData)) return counter;
            try
            {
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (var reader = XmlReader.Create(new StringReader(jvsData), settings))
                {
                    while (counter != maxDataObjects && reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.Name == ObjectElementName
                            && (includeNestedObjects || reader.Depth == 1))
                            counter++;
                    }
                }
            }
            catch (XmlException)
            {
            }
            return counter;
        }
    }
}
