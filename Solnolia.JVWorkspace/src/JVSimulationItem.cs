/*
 * A workspace item of type Unknown with a fixed placeholder name; it adds no members beyond its
 * base class.
 */
using System;
using System.Xml;

namespace Solnolia.JVWorkspace
{
    public class JVSimulationItem : JVWorkspaceItemBase
    {
        #region contruction
        public JVSimulationItem(JVWorkspaceItemBase parent, String sFilePath, XmlElement ParentXmlNode)
            : base(parent, sFilePath, ParentXmlNode, Common.DataTypes.JetViewSystem.WorkspaceItemType.Unknown)
        {
            this.Name = "<unknown display name>";
        }
        #endregion
    }
}
