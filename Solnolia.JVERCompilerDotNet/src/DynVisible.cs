/*
 * Builds a visibility dynamic from an XML node. GridObject parents read Range from a node
 * attribute. Other parents keep an empty range and log 1701 when communication is on and the tag
 * resolves to neither a RID nor a variable. Save writes the header with the RID clamped to 0, then
 * the type, tag, target property and range, then 0 as the script length.
 */
using System;
using System.Xml;
using System.IO;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    public class DynVisible : Dynamic
    {
        #region Members
        protected Range m_Range = new Range();
        #endregion Members

        #region Methods
        public DynVisible(XmlNode node, Object parent)
            : base(node, parent, Solnolia.JVERCompilerDotNet.DynType.dtVisible)
        {
            if (parent.GetType() == typeof(GridObject))
            {
                m_Range = new Range(XmlUtils.GetXmlNodeAttribute(node, "Range"), parent);
            }
            else
            {
                if (PlatformMgr.IsCommunicationEnabled && m_Tag.RID < 0 && m_Tag.VarID < 1)
                {
                    ErrorLogger.Log(1701, parent.RID);
                }
            }
        }
        #endregion Methods

        public override void Save(StreamWriter writer)
        {
            // Values to write to file
            int nRID = (RID < 0) ? 0 : RID;

            // Write object header information
            // Calc size of internal object data and write as Int
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, nRID, 1);
            writer.Write((int)DynType.dtVisible);
            m_Tag.Save(writer);
            writer.Write((int)TargetPropertyJVER);
            m_Range.Save(writer);
            // Always 0, so the record carries no script after this length.
            writer.Write(0);  // length for script
            ow.Close();
        }
    }
}
