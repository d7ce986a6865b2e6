/*
 * Turns one UserLevel Property node into a type code and an integer value, and writes them as a
 * numbered object record whose ID comes from the parent UserLevel.
 */
using System.Xml;
using System.IO;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;

namespace Solnolia.JVERCompilerDotNet
{
    public class UserLevelItem : ISerialize
    {
        #region Variables

        protected UserLevel  m_Parent  = null;
        protected UserLevelType m_Type;
        protected int        m_nValue  = 0;
        protected XmlNode m_NodeProperty = null;

        #endregion

        #region Construction

        public UserLevelItem(XmlNode nodeProperty, UserLevel parent)
        {
            m_Parent = parent;
            m_NodeProperty = nodeProperty;
            if (m_NodeProperty == null) return;   

            // Name is matched case-insensitively, so "Enable" and "VISIBLE" both map. Any other
            // name leaves m_Type at its default, and IsValid then depends on whether that default
            // equals UserLevelType.Unknown.
            string sName = XmlUtils.GetXmlNodeAttribute(nodeProperty, "Name");
            switch (sName.ToLower())
            {
                case "enable": m_Type = UserLevelType.Enable; break;
                case "visible": m_Type = UserLevelType.Visible; break;
                default: break;
            }
            
            // The value is looked up on the parent property sheet under the same name, not read
            // from this node.
            m_nValue = JVConvert.toInt(XmlUtils.GetXmlProperty(nodeProperty.ParentNode, sName));
        }

        #endregion

        #region Properties

        public bool IsValid
        {
            get { return (m_Type != UserLevelType.Unknown); }
        }
        #endregion

        #region Save

        public void Save(StreamWriter writer)
        {
            ObjectWriter objectWriter = new ObjectWriter(writer, ItemType.UserLevelItem, m_Parent.GetUserLevelItemRID(this), 1);

            // Type then value, inside the record opened above and ended by objectWriter.Close();
            // this order defines the record layout.
            writer.Write((int)m_Type);
            writer.Write(m_nValue);

            objectWriter.Close();
        }

        #endregion
    }
}
