using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Base of the dynamics that map the tag's value between Min and Max onto a range from Start to End
    /// (pixels for a move, percent for a scale, degrees for a rotation) around a reference point.
    /// The properties carry the axis as suffix (TagX, MinX, ... for the X axis of a move).
    /// </summary>
    public class DynRange : Dynamic
    {
        protected DynValue m_Min;
        protected DynValue m_Max;
        protected DynValue m_Start;
        protected DynValue m_End;
        protected RefPoint m_RefPoint;

        public DynRange(XmlNode node, Object parent, DynType type, string sAxis, int nRefPointError)
            : base(null, parent, type)
        {
            m_xmlNode = node;
            m_Tag = new DynTag(XmlUtils.GetXmlProperty(node, "Tag" + sAxis), XmlUtils.GetXmlProperty(node, "TagVarObject" + sAxis), parent);
            m_Min = new DynValue(this, node, "Min" + sAxis + "VarObject", "Min" + sAxis, 0f, parent);
            m_Max = new DynValue(this, node, "Max" + sAxis + "VarObject", "Max" + sAxis, 100f, parent);
            m_Start = new DynValue(this, node, "Start" + sAxis + "VarObject", "Start" + sAxis, 0f, parent);
            m_End = new DynValue(this, node, "End" + sAxis + "VarObject", "End" + sAxis, 0f, parent);
            m_RefPoint = MakeRefPoint(JVConvert.toInt(XmlUtils.GetXmlProperty(node, "RefPoint"), 0));
            if (m_RefPoint == RefPoint.rpUnknown)
            {
                ErrorLogger.Log(nRefPointError, parent.RID);
            }
        }

        /// <summary> An axis without tag or variable is not active
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid && (m_Tag.Name.Length > 0 || m_Tag.VarID > 0); }
        }

        public override void Save(StreamWriter writer)
        {
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, (RID < 0) ? 0 : RID, 1);
            writer.Write((int)m_dynType);
            m_Tag.Save(writer);
            m_Min.Save(writer);
            m_Max.Save(writer);
            m_Start.Save(writer);
            m_End.Save(writer);
            writer.Write((int)m_RefPoint);
            ow.Close();
        }
    }
}
