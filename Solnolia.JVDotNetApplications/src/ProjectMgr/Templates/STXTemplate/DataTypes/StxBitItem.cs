/*
 * Adds nothing to the boolean register item except that cloning creates a bit item.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
    internal class StxBitItem : StxBoolItem
    {
        #region StxNodeBase Members
        public override object Clone()
        {
            return new StxBitItem();
        }
        #endregion
    }
}
