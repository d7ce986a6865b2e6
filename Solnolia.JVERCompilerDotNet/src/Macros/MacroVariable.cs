/*
 * A name/value pair read from an XML element (its name attribute and inner text) or built
 * directly. Key gives the lowercased name for case-insensitive lookups. IsValid requires a
 * non-empty name. HasUndefinedValue tests for the literal marker "<undefined>" in any letter case.
 */
using System;
using System.Diagnostics;
using System.Xml;

using Solnolia.Common.Components.Xml;

namespace Solnolia.JVERCompilerDotNet.Macros
{
    [DebuggerDisplay("Name = {m_sName}, Wert = {m_sValue}")]
    public class MacroVariable
    {
        protected string m_sName = "";
        protected string m_sValue;

        public MacroVariable(XmlNode node)
        {
            // The node must be an XmlElement. A missing name attribute yields "" from
            // GetAttribute, so IsValid is then false.
            Name  = (node as XmlElement).GetAttribute("name");
            Value = node.InnerText;
        }

        /// <summary>
        /// Without a value argument the value is null, which HasUndefinedValue does not treat as
        /// undefined.
        /// </summary>
        public MacroVariable(string sName, string sValue = null)
        {
            Name  = sName;
            Value = sValue;
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }
        public string Value
        {
            get
            {
                return m_sValue;
            }
            set
            {
                m_sValue = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return !string.IsNullOrEmpty(m_sName);
            }
        }

        public string Key
        {
            // Lowercased with the current culture on every read; it is not cached.
            get { return m_sName.ToLower(); }
        }

        public bool HasUndefinedValue
        {
            get { return string.Equals(m_sValue, "<undefined>", StringComparison.OrdinalIgnoreCase); }
        }
    }
}
