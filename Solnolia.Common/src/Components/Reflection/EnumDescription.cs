using System;

namespace Solnolia.Common.Components.Reflection
{
    /// <summary>
    /// Attribute that holds a description text for an enumeration value.
    /// </summary>
    public class EnumDescription : Attribute
    {
        /// <summary>
        /// The text for the description
        /// </summary>
        private string m_strText;

        /// <summary>
        /// Gets the description text
        /// </summary>
        public string Text
        {
            get { return m_strText; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">Description</param>
        public EnumDescription(string text)
        {
            m_strText = text;
        }
    }
}
