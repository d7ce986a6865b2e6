/*
 * Declares a contract for writing a held Library to XML, reading it from an XPath navigator, and
 * returning adjusted library text.
 */
using System.Xml;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using System.Xml.XPath;
using System.Text;

namespace Solnolia.JetUtilityServer.LibraryManager.Xml
{
    interface IParser
    {
        Library Library { get; set; }
        void Write(XmlWriter writer);
        void Read(XPathNavigator nav);
        StringBuilder ReplaceLibraryAttributes(string libraryContent);
    }
}
