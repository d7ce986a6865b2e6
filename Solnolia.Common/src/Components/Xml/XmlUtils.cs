/*
 * Extension helpers that read and write a property format held in XmlDocument trees, plus
 * attribute helpers and formatted saving. A property sheet is an element named
 * ResXML.PROPERTYSHEET with a ResXML.NAME attribute. A property is a ResXML.PROPERTY element,
 * found by its ResXML.NAME or ResXML.DISPID attribute, and its text lives as the first child of a
 * ResXML.VALUE child element. Lookups build XPath queries from the cached templates below. Most
 * methods trace any exception and return an empty string, zero, null or the caller's default, so
 * callers cannot tell a failure from a missing value.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using Microsoft.Win32;

using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.Resources;

using Solnolia.Common.JetViewSystem;

namespace Solnolia.Common.Components.Xml
{
    /// <summary>
    /// Holds no state of its own; the three query templates below are built once and shared by all
    /// callers.
    /// </summary>
    public static class XmlUtils
    {
        private static readonly string _xPathPropertySheet_Name =
            string.Format("descendant::{0}[@{1}='{2}']",
            ResXML.PROPERTYSHEET,
            ResXML.NAME,
            "{0}");

        /// <summary>
        /// Same two-stage template for properties matched by name; GetPropertyValue, PropertyExists
        /// and the four-argument SetPropertyValue all use it.
        /// </summary>
        private static readonly string _xPathProperty_Name =
            string.Format("descendant::{0}[@{1}='{2}']",
            ResXML.PROPERTY,
            ResXML.NAME,
            "{0}");

        /// <summary>
        /// Same template, matching properties on the DISPID attribute instead of the name.
        /// </summary>
        private static readonly string _xPathProperty_DISPID =
            string.Format("descendant::{0}[@{1}='{2}']",
            ResXML.PROPERTY,
            ResXML.DISPID,
            "{0}");

        /// <summary>
        /// Because of the descendant axis, the whole subtree is searched and the first sheet with
        /// that name in document order is returned. A null parent gives null.
        /// </summary>
        public static XmlNode GetPropertySheet(this XmlNode nodeParent, string strPorpertySheetName)
        {
            XmlNode nodeReturn = null;

            if (nodeParent != null)
            {
                string strNodeQuery = String.Format(_xPathPropertySheet_Name, strPorpertySheetName);

                nodeReturn = nodeParent.SelectSingleNode(strNodeQuery);
            }

            return nodeReturn;
        }

        /// <summary>
        /// Creates the sheet in the parent's own document, so the parent must belong to a document;
        /// the name attribute is added after the element is appended.
        /// </summary>
        public static XmlNode CreateAndAppendPropertySheet(this XmlNode parentNode, string strAttributeName)
        {
            XmlDocument xmlDoc = parentNode.OwnerDocument;

            XmlNode nodePropertySheet = xmlDoc.CreateElement(ResXML.PROPERTYSHEET);
            parentNode.AppendChild(nodePropertySheet);
            AddNodeAttribute(nodePropertySheet, ResXML.NAME, strAttributeName);
            return nodePropertySheet;
        }

        /// <summary>
        /// Builds PROPERTY with a NAME attribute and an empty VALUE child. The value is then filled
        /// by the three-argument SetPropertyValue, which finds that VALUE child and appends a text
        /// or CDATA node, because the bool argument picks that overload over the named-property
        /// one.
        /// </summary>
        public static XmlNode CreateAndAppendProperty(this XmlNode parentNode, string strAttributeName, string strValue, bool bUseCDATASection)
        {
            XmlDocument xmlDoc = parentNode.OwnerDocument;

            XmlNode nodeProperty = xmlDoc.CreateElement(ResXML.PROPERTY);
            parentNode.AppendChild(nodeProperty);
            AddNodeAttribute(nodeProperty, ResXML.NAME, strAttributeName);
            XmlNode nodeProp = xmlDoc.CreateElement(ResXML.VALUE);
            nodeProperty.AppendChild(nodeProp);
            // Must come after the VALUE element is appended, since SetPropertyValue looks it up
            // with SelectSingleNode and would otherwise reach its catch and write nothing.
            SetPropertyValue(nodeProperty, strValue, bUseCDATASection);
            return nodeProperty;
        }

        /// <summary>
        /// Uses the same descendant search as GetPropertyValue, so it reports a property anywhere
        /// below the node, not only a direct child.
        /// </summary>
        public static bool PropertyExists(this XmlNode nodeParent, string strPorpertyName)
        {
            if (nodeParent != null)
            {
                string strNodeQuery = String.Format(_xPathProperty_Name, strPorpertyName);
                XmlNode nodeProp = nodeParent.SelectSingleNode(strNodeQuery);

                if (nodeProp != null)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Locates the property by name anywhere below the parent and returns the value node's
        /// first child text. An empty VALUE element gives an empty string.
        /// </summary>
        public static string GetPropertyValue(this XmlNode nodeParent, string strPorpertyName)
        {
            if(nodeParent !=null)
            {
                string strNodeQuery = String.Format(_xPathProperty_Name, strPorpertyName);
                XmlNode nodeParentProp = nodeParent.SelectSingleNode(strNodeQuery);

                if( nodeParentProp != null )
                {
                    try
                    {
                        // If the property has no VALUE child this is null, and the next line
                        // throws into the catch, which traces and falls through to String.Empty.
                        XmlNode nodeProp = nodeParentProp.SelectSingleNode(ResXML.VALUE);
                        if (nodeProp.FirstChild != null)
                        {
                            // Only the first child is read, so a value split over several text or
                            // CDATA nodes returns its first part.
                            return nodeProp.FirstChild.Value;
                        }
                    }
                    catch (Exception exc)
                    {
                        Trace.WriteLine(exc.ToString());
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Works on a node that is already the property element. Any other element name returns ""
        /// without looking further.
        /// </summary>
        public static string GetPropertyValue(this XmlNode node)
        {
            if(node.Name== ResXML.PROPERTY)
            {
                try
                {
                    XmlNode nodeProp = node.SelectSingleNode(ResXML.VALUE);
                    if( nodeProp.FirstChild != null)
                    {
                        return nodeProp.FirstChild.Value;
                    }
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
            }

            return "";
        }

        /// <summary>
        /// Same as the name lookup but matches on DISPID and searches all descendants. Not found,
        /// no VALUE child or a null parent all yield String.Empty.
        /// </summary>
        public static string GetPropertyValueByDispId(this XmlNode nodeParent, string strDispId)
        {
            if (nodeParent != null)
            {
                string strNodeQuery = String.Format(_xPathProperty_DISPID, strDispId);
                XmlNode nodeParentProp = nodeParent.SelectSingleNode(strNodeQuery);

                if (nodeParentProp != null)
                {
                    try
                    {
                        XmlNode nodeProp = nodeParentProp.SelectSingleNode(ResXML.VALUE);
                        if (nodeProp.FirstChild != null)
                        {
                            return nodeProp.FirstChild.Value;
                        }
                    }
                    catch (Exception exc)
                    {
                        Trace.WriteLine(exc.ToString());
                    }
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Upsert by name: finds the property below the parent or creates it, ensures a VALUE
        /// child, then writes the text. Exceptions, including a null parent, are traced and
        /// swallowed.
        /// </summary>
        public static void SetPropertyValue(this XmlNode nodeParent, string strPropertyName, string strValue, bool bUseCDATASection = false)
        {
            try
            {
                XmlNode nodePropVal = null;
                string strNodeQuery = String.Format(_xPathProperty_Name, strPropertyName);

                XmlNode nodeProp = nodeParent.SelectSingleNode(strNodeQuery);
                // A new property is appended as a direct child of the parent, even though the
                // lookup above searches all descendants.
                if (nodeProp == null)
                {
                    // create a new property node
                    nodeProp = nodeParent.OwnerDocument.CreateNode(XmlNodeType.Element, ResXML.PROPERTY, "");
                    // CreateNode with an empty namespace URI gives an unqualified element,
                    // matching the names the XPath queries look for.
                    if (nodeProp != null)
                    {
                        XmlAttribute attrib = nodeProp.OwnerDocument.CreateAttribute(ResXML.NAME);
                        if (attrib != null)
                        {
                            attrib.Value = strPropertyName;
                            nodeProp.Attributes.Append(attrib);
                        }
                    }
                    nodeParent.AppendChild(nodeProp);
                }

                nodePropVal = nodeProp.SelectSingleNode(ResXML.VALUE);
                if (nodePropVal == null)
                {
                    nodePropVal = nodeProp.OwnerDocument.CreateNode(XmlNodeType.Element, ResXML.VALUE, "");
                    nodeProp.AppendChild(nodePropVal);
                }

                // An empty VALUE gets a fresh node, CDATA or text as asked.
                if (nodePropVal.FirstChild == null)
                {
                    if (bUseCDATASection)
                    {
                        nodePropVal.AppendChild(nodeProp.OwnerDocument.CreateCDataSection(strValue));
                    }
                    else
                    {
                        nodePropVal.AppendChild(nodeProp.OwnerDocument.CreateTextNode(strValue));
                    }
                }
                else if (bUseCDATASection)
                {
                    nodePropVal.ReplaceChild(nodeProp.OwnerDocument.CreateCDataSection(strValue), nodePropVal.FirstChild);
                }
                else
                {
                    nodePropVal.FirstChild.Value = strValue;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Writes into a node that must itself be the property element; other names are ignored. It
        /// needs an existing VALUE child, and without one the null access is caught and traced and
        /// nothing is written.
        /// </summary>
        public static void SetPropertyValue(this XmlNode node, string strValue, bool bUseCDATASection)
        {
            if (node.Name == ResXML.PROPERTY)
            {
                try
                {
                    XmlNode nodeProps = node.SelectSingleNode(ResXML.VALUE);
                    if (nodeProps.FirstChild == null)
                    {
                        if(bUseCDATASection)
                        {
                            nodeProps.AppendChild(node.OwnerDocument.CreateCDataSection(strValue));
                        }
                        else
                        {
                            nodeProps.AppendChild(node.OwnerDocument.CreateTextNode(strValue));
                        }
                    }
                    else if(bUseCDATASection)
                    {
                        nodeProps.ReplaceChild(node.OwnerDocument.CreateCDataSection(strValue), nodeProps.FirstChild);
                    }
                    else
                    {
                        nodeProps.FirstChild.Value = strValue;
                    }
                }
                catch (Exception exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
            }
        }
        
        /// <summary>
        /// Re-encodes each child's first-node text as Base64 of its UTF-16 bytes, in place. For
        /// example "AB" becomes the four bytes 41 00 42 00, which encode to "QQBCAA==".
        /// </summary>
        public static void ConvertPropertyValuesToBase64(this XmlNode xmlSourceNode)
        {
            Encoding ecType = Encoding.Unicode;
            foreach (XmlNode propertyNode in xmlSourceNode.ChildNodes)
            {
                ecType = Encoding.Unicode;
                // A child whose first node has no Value, such as a nested element, is left as it
                // is.
                if (propertyNode.FirstChild.Value != null)
                {
                    propertyNode.FirstChild.Value = Convert.ToBase64String(ecType.GetBytes(propertyNode.FirstChild.Value));
                }
            }
        }

        /// <summary>
        /// Gets a property from the source node and adds it to the target node
        /// </summary>
        /// <param name="xmlSourceNode">the source node to get the poperty from</param>
        /// <param name="xmlTargetNode">the target node to append the new property node</param>
        /// <param name="strPropertySheetName">the ID of the source property sheet</param>
        /// <param name="strPropertyName">the ID of the source property</param>
        /// <returns>the imported node</returns>
        public static XmlNode ImportAndAppendProperty(this XmlNode xmlSourceNode, XmlNode xmlTargetNode, string strPropertySheetName, string strPropertyName)
        {
            // Errors, including a null target, are traced and give null.
            try
            {
                // The copy must be imported into the target's document before it can be appended
                // there.
                XmlDocument xmlDoc = xmlTargetNode.OwnerDocument;

                // The placeholders make PROPERTYSHEET[@NAME=sheet]/PROPERTY[@NAME=property]; {1}
                // appears twice so both steps use the same NAME attribute, and the property must
                // be a direct child of the sheet.
                string strNodeQuery = "descendant::{0}[@{1}='{2}']/{3}[@{1}='{4}']";
                strNodeQuery = string.Format(strNodeQuery, ResXML.PROPERTYSHEET, ResXML.NAME, strPropertySheetName, ResXML.PROPERTY, strPropertyName);

                XmlNode nodeSource = xmlSourceNode.SelectSingleNode(strNodeQuery);
                if (nodeSource != null)
                {
                    // A deep import, so the VALUE child and its text come along; the source
                    // document is left unchanged.
                    XmlNode nodeNewProp = xmlDoc.ImportNode(nodeSource, true);
                    xmlTargetNode.AppendChild(nodeNewProp);
                    return nodeNewProp;
                }
            }
            catch (Exception exc)
            {
                System.Diagnostics.Trace.WriteLine(exc.ToString());
            }
            return null;
        }

        /// <summary>
        /// Gets a property node from an xml container that contains a DISPID-node as text
        /// </summary>
        /// <param name="nodeRoot">The root xml container that contains the target property node</param>
        /// <param name="sDispID">The display-id of the target node</param>
        /// <returns>The xml node that was found or null if the node was not found</returns>
        public static XmlNode GetXmlPropertyNodeByDispID(this XmlNode nodeRoot, string sDispID)
        {
            // An empty DISPID short-circuits to null rather than querying for an empty attribute
            // value.
            if (nodeRoot == null || (String.IsNullOrEmpty(sDispID)))
            {
                return null;
            }

            // Unlike the descendant searches above, this path only looks at PROPERTY children of a
            // PROPERTIES child of the root.
            string query = string.Format("{0}/{1}[@{2}='{3}']",ResXML.PROPERTIES, ResXML.PROPERTY, ResXML.DISPID, sDispID);
            return (XmlElement)nodeRoot.SelectSingleNode(query);
        }
        /// <summary>
        /// Returns the InnerText of the named property's VALUE, or "" when the node is null, the
        /// property is absent or any exception is thrown.
        /// </summary>
        public static string GetXmlProperty(this XmlNode node, string sAdditionalPath, string sName)
        {
            try
            {
                if (node == null)
                {
                    return "";
                }

                // The extra path is prepended verbatim, so a non-empty prefix must end with "/";
                // with "Sheet/" the query becomes Sheet/PROPERTY[@NAME='x']/VALUE. With "" only
                // direct children of the node are searched.
                string query = string.Format("{0}{1}[@{2}='{3}']/{4}",sAdditionalPath, ResXML.PROPERTY, ResXML.NAME, sName, ResXML.VALUE);
                XmlNode nodePropVal = node.SelectSingleNode(query);
                if (nodePropVal == null)
                {
                    return "";
                }
                else
                {
                    // InnerText joins all text below VALUE, whereas GetPropertyValue returns only
                    // its first child's Value.
                    return nodePropVal.InnerText;
                }
            }
            catch
            {
            }

            return "";
        }
        /// <summary>
        /// The short form searches only the node's direct PROPERTY children.
        /// </summary>
        public static string GetXmlProperty(this XmlNode node, string sName)
        {
            return GetXmlProperty(node, "",sName);
        }

        /// <summary>
        /// Gets a property value from an xml container that contains a DISPID-node as text
        /// </summary>
        /// <param name="nodeRoot">The root xml container that contains the target property node</param>
        /// <param name="sDispID">The display-id of the target node</param>
        /// <returns>The value that was found or null if the node was not found</returns>
        public static string GetXmlPropertyValueByDispID(this XmlNode nodeRoot, string sDispID)
        {
            // Gives null, not an empty string, when nothing is found, so callers can tell a
            // missing property from an empty value.
            if (nodeRoot == null || (String.IsNullOrEmpty(sDispID)))
            {
                return null;
            }

            string query = string.Format("{0}/{1}[@{2}='{3}']/{4}",
                ResXML.PROPERTIES,
                ResXML.PROPERTY,
                ResXML.DISPID,
                sDispID,
                ResXML.VALUE);

            // The cast to XmlElement holds because the query's last step selects VALUE elements.
            XmlElement nodeProp = (XmlElement)nodeRoot.SelectSingleNode(query);
            if (nodeProp == null)
            {
                return null;
            }

            string sValue = nodeProp.InnerText;

            // The marker "default" is matched without regard to case ("Default" or "DEFAULT" also
            // match) and swapped for the text of a DefaultValue element beside VALUE under the
            // same PROPERTY. If there is no such element the word "default" itself is returned.
            if (sValue.ToLower() == "default")
            {
                XmlNode nodeDefValue = nodeProp.ParentNode.SelectSingleNode("DefaultValue");
                if (nodeDefValue != null)
                {
                    sValue = nodeDefValue.InnerText;
                }
            }

            return sValue;
        }

        /// <summary>
        /// Creates the attribute in the node's own document and appends it before setting its
        /// value. A null node or a node without an owner document ends in the catch.
        /// </summary>
        public static void AddNodeAttribute(this XmlNode xmlNodeObject, string strAttributeName, string strAttributeValue)
        {
            try
            {
                XmlAttribute xmlattr = xmlNodeObject.OwnerDocument.CreateAttribute(strAttributeName);
                xmlNodeObject.Attributes.Append(xmlattr);
                xmlattr.Value = strAttributeValue;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Returns String.Empty both for an absent attribute and for one present with an empty
        /// value.
        /// </summary>
        public static string ReadAttribute(this XmlNode node, string strAttributeName)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                if (nodeParentAttrib != null)
                {
                    return nodeParentAttrib.Value;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return String.Empty;
        }

        /// <summary>
        /// Parses the attribute as an unsigned integer and treats any non-zero value as true: "2"
        /// gives true, "0" false, while "-1", "true" or a missing attribute give bDefault.
        /// </summary>
        public static bool ReadIntegerAttributeAsBool(this XmlNode node, string strAttributeName, bool bDefault)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                uint bValue;
                if (nodeParentAttrib != null && uint.TryParse(nodeParentAttrib.Value, out bValue))
                {
                    return Convert.ToBoolean(bValue);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return bDefault;
        }

        /// <summary>
        /// Builds an XPath string literal for any text
        /// </summary>
        public static string ToXPathLiteral(string value)
        {
            // A null value becomes the empty literal ''.
            if (value == null)
            {
                return "''";
            }
            // Text without apostrophes is simply wrapped in single quotes.
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            // Text with apostrophes but no double quotes is wrapped in double quotes.
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            // Text holding both kinds is split at each apostrophe and rejoined with concat, each
            // apostrophe supplied as "'": it's "x" becomes concat('it', "'", 's "x"').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }

        /// <summary>
        /// Returns 0 for a missing, negative, non-numeric or too-large attribute, so 0 cannot be
        /// told apart from a stored zero.
        /// </summary>
        public static uint ReadAttributeAsUInt(this XmlNode node, string strAttributeName)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                uint nValue;
                if (nodeParentAttrib != null && uint.TryParse(nodeParentAttrib.Value, out nValue))
                {
                    return nValue;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Same pattern as the unsigned read: a failed parse or missing attribute gives 0.
        /// </summary>
        public static int ReadAttributeAsInt(this XmlNode node, string strAttributeName)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                int nValue;
                if (nodeParentAttrib != null && int.TryParse(nodeParentAttrib.Value, out nValue))
                {
                    return nValue;
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Only a non-empty attribute is handed to the JetColor string constructor. If that
        /// constructor throws, the exception is traced and defaultColor is returned.
        /// </summary>
        public static JetColor ReadAttributeAsJVColor(this XmlNode node, string strAttributeName, JetColor defaultColor)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                if (nodeParentAttrib != null && nodeParentAttrib.Value.Length > 0)
                {
                    return new JetColor(nodeParentAttrib.Value);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return defaultColor;
        }

        /// <summary>
        /// An empty or absent attribute returns defaultValue without calling JVConvert.toBool;
        /// otherwise that method gets the text along with the same default.
        /// </summary>
        public static bool ReadAttributeAsBool(this XmlNode node, string strAttributeName, bool defaultValue)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                if (nodeParentAttrib != null && nodeParentAttrib.Value.Length > 0)
                {
                    return JVConvert.toBool(nodeParentAttrib.Value, defaultValue);
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }

            return defaultValue;
        }

        /// <summary>
        /// Creates the attribute only when absent, then overwrites the value, so repeated writes
        /// never duplicate it.
        /// </summary>
        public static void WriteAttribute(this XmlNode node, string strAttributeName, string sValue)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                if (nodeParentAttrib == null)
                {
                    nodeParentAttrib = node.OwnerDocument.CreateAttribute(strAttributeName);
                    // GetNamedItem returns an XmlNode, so the freshly created attribute is cast
                    // back to XmlAttribute for the collection.
                    node.Attributes.Append((XmlAttribute)nodeParentAttrib);
                }

                nodeParentAttrib.Value = sValue;
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Stores true as "1" and false as "0", the form ReadIntegerAttributeAsBool reads back.
        /// </summary>
        public static void WriteBoolAsIntegerAttribute(this XmlNode node, string strAttributeName, bool bValue)
        {
            try
            {
                XmlNode nodeParentAttrib = node.Attributes.GetNamedItem(strAttributeName);

                if (nodeParentAttrib == null)
                {
                    nodeParentAttrib = node.OwnerDocument.CreateAttribute(strAttributeName);
                    node.Attributes.Append((XmlAttribute)nodeParentAttrib);
                }

                if (bValue)
                {
                    nodeParentAttrib.Value = "1";
                }
                else
                {
                    nodeParentAttrib.Value = "0";
                }
            }
            catch (Exception exc)
            {
                Trace.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// A null node, or a node type with no attribute collection (where the indexer access
        /// throws), both give false.
        /// </summary>
        public static bool HasXmlNodeAttribute(this XmlNode node,string sName)
        {
            try
            {
                if(node == null)
                {
                    return false;
                }

                XmlAttribute attr = node.Attributes[sName];
                if (attr == null)
                {
                    return false;
                }
                return true;
            }
            catch
            { 
            }

            return false;
        }

        /// <summary>
        /// Returns the attribute's InnerText, with "" for a null node, an absent attribute or any
        /// exception.
        /// </summary>
        public static string GetXmlNodeAttribute(this XmlNode node,string sName)
        {
            try
            {
                if (node == null)
                {
                    return "";
                }

                XmlAttribute attr = node.Attributes[sName];
                if (attr == null)
                {
                    return "";
                }
                return attr.InnerText;
            }
            catch
            { 
            }

            return "";
        }

        /// <summary>
        /// The cast means only elements take the attribute; for any other node the
        /// InvalidCastException is swallowed silently, with no trace.
        /// </summary>
        public static void SetXmlNodeAttribute(this XmlNode node, string sName, string sValue)
        {
            try
            {
                if (node == null)
                {
                    return;
                }

                XmlElement eElement = (XmlElement) node;
                eElement.SetAttribute(sName, sValue);
            }
            catch
            {
            }
        }

        #region Save and Load
        /// <summary>
        /// Builds the full per-user registry path from the application name and registry product
        /// version, ending in a Workspace key. Registry.GetValue takes the hive name as part of
        /// this string.
        /// </summary>
        private static string RegKeyNameWorkspace
        {
            get
            {
                return "HKEY_CURRENT_USER\\Software\\Solnolia\\JetWeb\\1.0\\" + JVEnvironment.AppName + "\\" + JVEnvironment.ProductVersionForRegistry + "\\Workspace";
            }
        }

        /// <summary>
        /// Saves as is unless the FormatXmlBeforeSaving workspace value converts to true, in which
        /// case the output is indented. A null document or one without a root element writes no
        /// file at all.
        /// </summary>
        public static void SaveFormatted(this XmlDocument xmlDoc, string sFilePath)
        {
            if(xmlDoc == null || xmlDoc.DocumentElement == null)
            {
                return;
            }

            // The "false" default applies when the key exists but the value is missing.
            bool bFormat = JVConvert.toBool(Registry.GetValue(RegKeyNameWorkspace, "FormatXmlBeforeSaving", "false"));

            if (!bFormat)
            {
                try
                {
                    // Only XmlException is caught; file or access errors reach the caller.
                    xmlDoc.Save(sFilePath);
                }
                catch (XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
                return;
            }

            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            // NewLineChars is set to the platform line break so indented output uses it between
            // elements.
            xmlSettings.Indent = true;
            xmlSettings.NewLineChars = Environment.NewLine;
            // The writer is created outside the try, so a failure to open the file propagates;
            // disposing it flushes and closes the file even when the save fails.
            using (XmlWriter writer = XmlWriter.Create(sFilePath, xmlSettings))
            {
                try
                {
                    xmlDoc.Save(writer);
                }
                catch (XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
            }
            
        }
        /// <summary>
        /// Same flow for an XDocument. There is no root-element check here, so an empty document
        /// goes on to Save.
        /// </summary>
        public static void SaveFormatted(this XDocument xmlDoc, string sFilePath)
        {
            if (xmlDoc == null)
            {
                return;
            }

            // Reads the setting again on every call, so a change in the registry takes effect on
            // the next save.
            bool bFormat = JVConvert.toBool(Registry.GetValue(RegKeyNameWorkspace, "FormatXmlBeforeSaving", "false"));

            if (!bFormat)
            {
                try
                {
                    xmlDoc.Save(sFilePath);
                }
                catch (XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
                return;
            }

            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.NewLineChars = Environment.NewLine;
            using (XmlWriter writer = XmlWriter.Create(sFilePath, xmlSettings))
            {
                try
                {
                    xmlDoc.Save(writer);
                }
                catch (XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
            }

        }

        /// <summary>
        /// Same flow for a single XElement, which is written as the root of the file.
        /// </summary>
        public static void SaveFormatted(this XElement xNode, string sFilePath)
        {
            if (xNode == null)
            {
                return;
            }

            bool bFormat = JVConvert.toBool(Registry.GetValue(RegKeyNameWorkspace, "FormatXmlBeforeSaving", "false"));

            if (!bFormat)
            {
                try
                {
                    xNode.Save(sFilePath);
                }
                catch (XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
                return;
            }


            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.Indent = true;
            xmlSettings.NewLineChars = Environment.NewLine;

            // As in the other overloads, indentation applies only in this branch, and disposing
            // the writer completes the file.
            using (XmlWriter writer = XmlWriter.Create(sFilePath, xmlSettings))
            {
                try
                {
                    xNode.Save(writer);
                }
                catch(XmlException exc)
                {
                    Trace.WriteLine(exc.ToString());
                }
            }
        }
        #endregion
    }
}
