using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Shows the tag's value between Min and Max as a bar (PropertySheet Bargraph).
    /// BarType is the direction (0 left to right, 1 right to left, 2 bottom to top, 3 top to bottom),
    /// FillType 0 solid or 1 hatched, BackMode 0 transparent or 1 opaque.
    /// </summary>
    public class DynBargraph : Dynamic
    {
        protected DynValue m_Min;
        protected DynValue m_Max;
        protected int m_nBarType;
        protected int m_nFillType;
        protected int m_nBackMode;

        public DynBargraph(XmlNode node, Object parent)
            : base(node, parent, DynType.dtBargraph)
        {
            if (PlatformMgr.IsCommunicationEnabled && m_Tag.RID < 0 && m_Tag.VarID < 1)
            {
                if (m_Tag.Name.Length > 0)
                {
                    ErrorLogger.Log(1107, parent.RID, m_Tag.Name);
                }
                else if (!PlatformMgr.IsDynBargraphTagOptional(false))
                {
                    ErrorLogger.Log(1101, parent.RID);
                }
            }
            m_Min = new DynValue(this, node, "MinVarObject", "Min", 0f, parent);
            m_Max = new DynValue(this, node, "MaxVarObject", "Max", 100f, parent);
            m_nBarType = Check(node, "BarType", 3, 1102);
            m_nFillType = Check(node, "FillType", 1, 1103);
            m_nBackMode = Check(node, "BackMode", 1, 1104);
        }

        /// the value of the property, 0 with error nError when it lies outside 0..nMax
        private int Check(XmlNode node, string sName, int nMax, int nError)
        {
            int nValue = JVConvert.toInt(XmlUtils.GetXmlProperty(node, sName));
            if (nValue < 0 || nValue > nMax)
            {
                ErrorLogger.Log(nError, m_parent.RID);
                return 0;
            }
            return nValue;
        }

        /// <summary> Without a tag the bar is valid where the platform makes the tag optional
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid || (m_xmlNode != null && m_Tag.Name.Length == 0 && PlatformMgr.IsDynBargraphTagOptional(false)); }
        }

        public override void Save(StreamWriter writer)
        {
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, (RID < 0) ? 0 : RID, 1);
            writer.Write((int)DynType.dtBargraph);
            m_Tag.Save(writer);
            writer.Write((int)TargetPropertyJVER);
            m_Min.Save(writer);
            m_Max.Save(writer);
            writer.Write(m_nBarType);
            writer.Write(m_nFillType);
            writer.Write(m_nBackMode);
            writer.Write(JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "NoOfTicks")));
            writer.Write(JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "ShowTicks")));
            writer.Write(JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "ShowBorder")));
            ow.Close();
        }
    }
}
