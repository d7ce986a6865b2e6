using System.Xml;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    /// <summary>
    /// Interface for serializable xml nodes
    /// </summary>
    [ComVisible(false)]
    public interface IXmlNodeSerializable
    {
        /// <summary>
        /// Method to read data from a given node
        /// </summary>
        /// <param name="doc">doc where information will be read</param>
        /// <param name="myNode">node in which information exists</param>
        /// <returns>true if no errors</returns>
        bool ReadFromXml(XmlDocument doc, XmlNode myNode);

        /// <summary>
        /// Method to write data into a given node
        /// </summary>
        /// <param name="doc">doc to save data</param>
        /// <param name="parentElement">data node on doc</param>
        /// <param name="suppressWritingChildren">if true, child data is not written</param>
        /// <returns>new element if new node created (sampleDataNode), otherwise parentElement</returns>
        XmlElement WriteToXml(XmlDocument doc, XmlElement parentElement, bool suppressWritingChildren);
    }
}
