/*
 * Loads the project's object pool XML once, at construction, and renames tags inside it. The
 * changes stay in memory until Save writes the document back to the same path. Each Mask passes
 * its own key to the three rename methods: its relative path selects the pool objects whose events
 * are edited, its object ids select dynamics, and its macro ids select code to rewrite. FindObject
 * and GetProperty are lookups shared by these paths.
 */
namespace Solnolia.JVERProjectConverterDotNet.JVER2STX
{
    using System;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using Solnolia.Common.Components.Xml;
    using Solnolia.Common.DataTypes.Resources;
    using Solnolia.JVERProjectConverterDotNet.Resources;
    using Solnolia.JVERProjectConverterDotNet.Singletons;

    /// <summary>
    /// The <see cref="ObjectPool"/> class.
    /// It encapsulates the XML document of the project's object pool, in which tags are renamed.
    /// </summary>
    internal class ObjectPool
    {
        /// <summary>
        /// Logs one message per changed dynamic value and per changed macro; condition edits are
        /// not logged.
        /// </summary>
        private CJVConversionLogger _conversionLogger = CJVConversionLogger.Instance();

        internal ObjectPool(string poolPath)
        {
            this.PoolPath = poolPath;
            // A missing or malformed pool file throws here, so the Project fails before any
            // rename.
            this.PoolData = XDocument.Load(poolPath);
        }

        private XDocument PoolData { get; set; }

        private string PoolPath { get; set; }

        internal void Save()
        {
            XmlUtils.SaveFormatted(this.PoolData, this.PoolPath);
        }

        /// <summary>
        /// Renames the tag in the conditions of the events of the mask object whose model path is the mask's.
        /// </summary>
        internal void RenameTagInMaskEvents(string oldTagName, string newTagName, string maskRelativePath)
        {
            // Keeps objects whose Model property sheet has a Path equal to the mask's relative
            // path, ignoring case; an object without that property yields null and never matches.
            var maskObjects = this.PoolData.Root.Elements(ResXML.OBJECTS).Elements(ResXML.OBJECT)
                .Where(o => string.Equals(GetProperty(o.Elements(ResXML.PROPERTYSHEET).Where(s => (string)s.Attribute(ResXML.NAME) == ResXML.MODEL), ResXML.PATH),
                                          maskRelativePath, StringComparison.OrdinalIgnoreCase));
            var conditions = maskObjects.Elements(ResXML.EVENTS).Elements(ResXML.EVENT).Elements(ResXML.SUBEVENTS).Elements(ResXML.EVENT)
                .Elements(ResXML.PROPERTY).Where(p => (string)p.Attribute(ResXML.NAME) == ResXML.CONDITIONS);
            foreach (XElement value in conditions.Elements(ResXML.VALUE))
            {
                // Each comma-separated expression is compared after trimming, ignoring case; a
                // match such as " <TAG>=Old" is replaced by "<TAG>=New", losing its leading space.
                string[] expressions = value.Value.Split(',');
                for (int i = 0; i < expressions.Length; i++)
                {
                    if (string.Equals(expressions[i].Trim(), ResXML.TAG + "=" + oldTagName, StringComparison.OrdinalIgnoreCase))
                    {
                        expressions[i] = ResXML.TAG + "=" + newTagName;
                    }
                }

                // Every conditions value is rewritten as CDATA, even when no expression matched.
                value.ReplaceAll(new XCData(string.Join(",", expressions)));
            }
        }

        /// <summary>
        /// Renames the tag in the Tag properties of the object's dynamics.
        /// </summary>
        internal void RenameTagInObjectPoolObjectDynamics(string oldTagName, string newTagName, string objectId)
        {
            XElement poolObject = this.FindObject(objectId);
            // Ids not present in the pool are skipped without logging.
            if (poolObject == null)
            {
                return;
            }

            // Descendants reaches Tag properties nested at any depth in the object, and the
            // comparison is exact and case-sensitive, unlike the event conditions.
            foreach (XElement value in poolObject.Descendants(ResXML.PROPERTY).Where(p => (string)p.Attribute(ResXML.NAME) == ResXML.TAG).Elements(ResXML.VALUE))
            {
                if (value.Value == oldTagName)
                {
                    value.ReplaceAll(new XCData(newTagName));
                    this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, string.Format(ResMsg.TAG_RENAMED_IN_OBJECTDYNAMIC, oldTagName, newTagName, objectId));
                }
            }
        }

        /// <summary>
        /// Renames the tag in the code of the macro object; the code is kept in base64 of UTF-16 text.
        /// </summary>
        internal void RenameTagInObjectPoolMacroes(string oldTagName, string newTagName, string objectPoolId)
        {
            XElement poolObject = this.FindObject(objectPoolId);
            // Only the first Code value of the object's property sheets is rewritten.
            XElement code = poolObject == null ? null : poolObject.Elements(ResXML.PROPERTYSHEET).Elements(ResXML.PROPERTY)
                .Where(p => (string)p.Attribute(ResXML.NAME) == ResXML.CODE).Elements(ResXML.VALUE).FirstOrDefault();
            if (code == null)
            {
                return;
            }

            // The code is stored as base64 of UTF-16 little-endian bytes; a value that is not
            // valid base64 throws FormatException.
            string oldCode = Encoding.Unicode.GetString(Convert.FromBase64String(code.Value));
            // The name is replaced only where no word character or dot touches it, and "$" is
            // doubled so the new name is literal: with "T1"→"T2", "T1 = T10 + a.T1" becomes "T2 =
            // T10 + a.T1".
            string newCode = Regex.Replace(oldCode, @"(?<![\w.])" + Regex.Escape(oldTagName) + @"(?![\w.])", newTagName.Replace("$", "$$"));
            // Re-encoding only on change leaves untouched macros byte-for-byte as loaded.
            if (newCode != oldCode)
            {
                code.Value = Convert.ToBase64String(Encoding.Unicode.GetBytes(newCode));
                this._conversionLogger.Log(JVConversionItem.CommService, JVMessagetype.Message, string.Format(ResMsg.TAG_RENAMED_IN_MACRO, oldTagName, newTagName, objectPoolId));
            }
        }

        private XElement FindObject(string objectId)
        {
            // Returns the first object with the id, or null; later duplicates are never found.
            return this.PoolData.Root.Elements(ResXML.OBJECTS).Elements(ResXML.OBJECT).FirstOrDefault(o => (string)o.Attribute(ResXML.JVSID) == objectId);
        }

        private static string GetProperty(System.Collections.Generic.IEnumerable<XElement> propertySheets, string name)
        {
            // Returns the value of the first property with the name across all given sheets, or
            // null.
            return propertySheets.Elements(ResXML.PROPERTY).Where(p => (string)p.Attribute(ResXML.NAME) == name).Select(p => p.Value).FirstOrDefault();
        }
    }
}
