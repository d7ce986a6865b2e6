/*
 * Mutable value bundle of public fields describing an item: its document type, platform, ID
 * string, item and project paths, and whether it has a resource.
 */
using Solnolia.Common.DataTypes.JetViewSystem;


namespace Solnolia.Common.DataTypes.Properties
{
    public struct PropertiesDotNetParameter
    {
        public WorkspaceItemType m_eDocType;
        public PlatformType m_ePlatformID;
        public string m_strItemID;
        public string m_strItemPath;
        public string m_strProjectPath;
        public bool  m_bHasResource;
    }
}
