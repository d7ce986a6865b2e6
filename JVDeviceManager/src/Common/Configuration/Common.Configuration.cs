using System.Reflection;
using System.Xml;
using System.Collections;
using System.IO;

namespace Common.Configuration
{
    /// <summary>
    /// Provides access to configuration file for client applications.
    /// </summary>
    public class ConfigurationSettings 
    {
        /// <summary>
        /// Parse the configuration file and places its values into
        /// a HashTable.
        /// </summary>
        /// <remarks>Handle appSettings sections.
        /// Ignore sections that do not apply or we do not understand.
        /// </remarks>
        public static Hashtable AppSettings 
        {
            get 
            {
                Hashtable settings = new Hashtable(5);
                
                string path = Assembly.GetCallingAssembly().GetName().CodeBase;
                string configFile = path + ".config";

                if (File.Exists(configFile)) 
                {
                    XmlDocument doc = new XmlDocument();
                    using (FileStream fs = new FileStream(configFile, FileMode.Open, FileAccess.Read))
                    {
                        XmlTextReader reader = new XmlTextReader(fs);
                        reader.XmlResolver = null;
                        doc.Load(reader);
                        fs.Close();
                    }

                    XmlNodeList sections = doc.GetElementsByTagName(sectionTag);
                    foreach(XmlNode node in sections) 
                    {
                        foreach(XmlNode child in node.ChildNodes) 
                        {
                            if (child.NodeType != XmlNodeType.Element)
                                continue;

                            XmlAttributeCollection atts = child.Attributes;
                            
                            //remember to add the attribute from the element
                            settings.Add(atts["key"].Value, atts["value"].Value);                            
                        }
                    }
                }

                return settings;
            }
        }

        const string sectionTag = "appSettings";
    }
}
