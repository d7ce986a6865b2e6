/*
 * Builds a colour-change dynamic from an XML node and writes it to the compiled stream. Only for
 * GridObject parents does the constructor read Range from a node attribute, and it also falls back
 * to the Limits attribute when the Limits property is empty. For any other parent it logs 1201
 * when communication is on and the tag resolves to neither a RID nor a variable. It then splits
 * the limits text into groups and turns each usable group into a numbered Limit. Save writes the
 * header, tag, target property and range, then the limits through CollectionWriter, and each Limit
 * writes its own record.
 */
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Changes the colour of the target property when the tag's value reaches a limit
    /// (PropertySheet ColorChange; Limits as "(limit;color;blink interval)(...)", a limit a value, a tag or "@tag").
    /// </summary>
    public class DynColorChange : Dynamic
    {
        /// <summary>
        /// This empty default is replaced only for GridObject parents, so Save always has a range
        /// to write.
        /// </summary>
        protected Range m_Range = new Range();
        protected List<ISerialize> m_listLimits = new List<ISerialize>();

        public DynColorChange(XmlNode node, Object parent)
            : base(node, parent, DynType.dtColorChange)
        {
            string sLimits = XmlUtils.GetXmlProperty(node, "Limits");
            if (parent.GetType() == typeof(GridObject))
            {
                m_Range = new Range(XmlUtils.GetXmlNodeAttribute(node, "Range"), parent);
                if (sLimits.Length < 1)
                    sLimits = XmlUtils.GetXmlNodeAttribute(node, "Limits");
            }
            else if (PlatformMgr.IsCommunicationEnabled && m_Tag.RID < 0 && m_Tag.VarID < 1)
            {
                ErrorLogger.Log(1201, parent.RID);
            }

            // Splitting "(10;c;500)(20;d)" on ')' gives "(10;c;500", "(20;d" and "". The Trim
            // strips the leading '(' and any spaces, and the empty last piece is skipped.
            foreach (string sGroup in sLimits.Split(')'))
            {
                string sLimit = sGroup.Trim('(', ')', ' ');
                if (sLimit.Length < 1)
                    continue;
                string[] items = sLimit.Split(';');
                // A group needs a non-empty limit and a colour. The blink interval is optional,
                // and without it the interval is 0.
                if (items.Length < 2 || items[0].Length < 1)
                {
                    ErrorLogger.Log(1202, parent.RID, sLimit);
                    continue;
                }
                DynValue limit = new DynValue(this, items[0], parent);
                // Both of these errors are only logged, and the limit is still added below, so
                // they don't change how the limits are numbered.
                if (limit.Type == ValueType.Tag && limit.GetIntValue < 0)
                {
                    ErrorLogger.Log(1204, parent.RID, sLimit);
                }
                else if (limit.Type == ValueType.String)
                {
                    ErrorLogger.Log(1205, parent.RID, sLimit);
                }
                // Count is read before Add, so the RIDs run 1, 2, 3 in the order of the accepted
                // groups. Groups rejected above take no number.
                m_listLimits.Add(new Limit(m_listLimits.Count + 1, limit, JVConvert.toColorRef(items[1].toColor()),
                                           items.Length > 2 ? JVConvert.toInt(items[2]) : 0));
            }
        }

        public override void Save(StreamWriter writer)
        {
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, (RID < 0) ? 0 : RID, 1);
            writer.Write((int)DynType.dtColorChange);
            m_Tag.Save(writer);
            writer.Write((int)TargetPropertyJVER);
            m_Range.Save(writer);
            new CollectionWriter(writer).WriteItems(m_listLimits, CollectionType.ColorChangeLimits);
            ow.Close();
        }

        /// <summary>One limit: from this value on the colour applies, blinking at the interval (ms, 0 steady)</summary>
        protected class Limit : ISerialize
        {
            private readonly int m_nRID;
            private readonly DynValue m_Value;
            private readonly int m_nColor;
            private readonly int m_nBlinkInterval;

            public Limit(int nRID, DynValue value, int nColor, int nBlinkInterval)
            {
                m_nRID = nRID;
                m_Value = value;
                m_nColor = nColor;
                m_nBlinkInterval = nBlinkInterval;
            }

            public void Save(StreamWriter writer)
            {
                ObjectWriter ow = new ObjectWriter(writer, ItemType.ColorChangeLimit, m_nRID, 1);
                m_Value.Save(writer);
                writer.Write(m_nColor);
                writer.Write(m_nBlinkInterval);
                ow.Close();
            }
        }
    }
}
