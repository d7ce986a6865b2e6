/*
 * Describes one IO value of an object: a tag with factor, offset, format, Min, Max, a range and a
 * write flag, saved as one dynamic record. The tag constructor builds an item from fixed defaults
 * with writing off. The XML constructor lets the base read the node and checks the tag. It then
 * reads each value or its variable-object alternative and asks the platform whether writing is
 * allowed. Last it runs the Min/Max and target-property checks, which only log warnings and change
 * nothing. Save writes the fields in a fixed order as record version 2.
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
    /// <summary>
    /// Base class for both old style dynIOs and new dynIOs.
    /// </summary>
    public class DynTextIOItem : Dynamic
    {
        #region Members
        private Range m_Range;

        protected DynValue m_Factor;
        protected DynValue m_Offset;
        protected DynValue m_Format;
        protected DynValue m_Min;
        protected DynValue m_Max;

        /// Enables a value to be transmitted.
        protected bool m_bEnableWrite = true;
        #endregion Members

        #region Methods
        /// <summary>
        /// Uses fixed defaults: factor "1.0", offset "0.0", an empty format, Min and Max at
        /// JVConvert's float extremes, an empty Range and writing disabled. Nothing is checked or
        /// logged here.
        /// </summary>
        public DynTextIOItem(DynTag tag, Object parent, int nRID)
        {
            m_nRID = nRID;
            m_parent = parent;
            m_Tag = tag;
            TargetPropertyJVER = DynamicTargetProperty.Default;

            m_Range = new Range();
            m_Factor = new DynValue(this, "1.0", m_parent);
            m_Offset = new DynValue(this, "0.0", m_parent);
            m_Format = new DynValue(this, "", m_parent);
            m_Min = new DynValue(this, "", JVConvert.MIN_FLOAT, m_parent);
            m_Max = new DynValue(this, "", JVConvert.MAX_FLOAT, m_parent);
            m_bEnableWrite = false;
            m_dynType = Solnolia.JVERCompilerDotNet.DynType.dtIO;
        }

        public DynTextIOItem(XmlNode node, Object parent, int nRID)
            : base(node, parent, Solnolia.JVERCompilerDotNet.DynType.dtIO)
        {
            m_nRID = nRID;
            m_parent = parent;
            if (m_xmlNode == null) return;  // something weird!

            if (PlatformMgr.IsCommunicationEnabled)
            { 
                // Logs 1601 for a missing tag name. Otherwise it logs 1602 when the named tag
                // resolves to neither a RID nor a variable. When communication is off, neither
                // check runs.
                if (string.IsNullOrEmpty(m_Tag.Name))
                {
                    ErrorLogger.Log(1601, parent.RID);
                }
                else if (m_Tag.RID < 0 && m_Tag.VarID <= 0)
                {
                    ErrorLogger.Log(1602, parent.RID, m_Tag.Name);
                }
            }

            m_Range = new Range(XmlUtils.GetXmlProperty(node, "Range"), parent);

            m_Factor = new DynValue(this, node, "FactorVarObject", "Factor", m_parent); 
            m_Offset = new DynValue(this, node, "OffsetVarObject", "Offset", m_parent); 
            m_Format = new DynValue(this, node, "FormatVarObject", "Format", m_parent); 
            m_Min = new DynValue(this, node, "MinVarObject", "Min", JVConvert.MIN_FLOAT, m_parent); 
            m_Max = new DynValue(this, node, "MaxVarObject", "Max", JVConvert.MAX_FLOAT, m_parent);

            // The platform's answer depends on both the parent and the target property, so the
            // same parent can allow writing for one target and not for another.
            m_bEnableWrite = PlatformMgr.IsDynIOWriteEnabled(parent, TargetPropertyJVER);

            // Both checks only log warnings. They run last so that they see the final Min, Max and
            // target property.
            ValidateMinMax();
            ValidateTargetProperty();
        }

        public Range Range
        {
            get { return m_Range; }
            set { m_Range = value; }
        }

        /// Issues a warning when Min is greater than Max.
        public void ValidateMinMax()
        {
            // Compares only Float and Int values, so any other type on either side skips the
            // check. For float Min 10 and Max 5, bSwapped becomes true and warning 1010 gets "10"
            // and "5". The values themselves are never exchanged.
            bool bSwapped = false;
            string sMin = "";
            string sMax = "";
            if (m_Min.Type == ValueType.Float)
            {
                float flMin = m_Min.FloatValue;
                sMin = flMin.ToString();
                if (m_Max.Type == ValueType.Float)
                {
                    if (flMin > m_Max.FloatValue)
                    {
                        bSwapped = true;
                        float flMax = m_Max.FloatValue;
                        sMax = flMax.ToString();
                    }
                }
                else if (m_Max.Type == ValueType.Int)
                {
                    if (flMin > m_Max.GetIntValue)
                    {
                        bSwapped = true;
                        int iMax = m_Max.GetIntValue;
                        sMax = iMax.ToString();
                    }
                }
            }
            else if (m_Min.Type == ValueType.Int)
            {
                int iMin = m_Min.GetIntValue;
                sMin = iMin.ToString();
                if (m_Max.Type == ValueType.Float)
                {
                    if (iMin > m_Max.FloatValue)
                    {
                        bSwapped = true;
                        sMax = m_Max.FloatValue.ToString();
                    }
                }
                else if (m_Max.Type == ValueType.Int)
                {
                    if (iMin > m_Max.GetIntValue)
                    {
                        bSwapped = true;
                        sMax = m_Max.GetIntValue.ToString();
                    }
                }
            }

            if (bSwapped)
            {
                WarningLogger.Log(1010, m_parent.RID, sMin, sMax);
            }
        }

        /// Issues a warning if a submenu target property is used on a button that is not a menu button.
        private void ValidateTargetProperty()
        {
            // Only ContainerButton parents are checked. A submenu target on a button whose
            // ButtonType is not StateButton logs 1011 with the target's description.
            ContainerButton button = m_parent as ContainerButton;
            if (button != null)
            {
                if ((TargetPropertyJVER == DynamicTargetProperty.ButtonSubMenu) || (TargetPropertyJVER == DynamicTargetProperty.ButtonSubMenu2))
                {
                    if (button.ButtonType != ButtonType.StateButton)
                    {
                        EnumType<DynamicTargetProperty> e = new EnumType<DynamicTargetProperty>(TargetPropertyJVER);
                        WarningLogger.Log(1011, m_parent.RID, e.Description);
                    }
                }
            }
        }

        public bool EnableWrite
        {
            set { m_bEnableWrite = value; }
            get { return m_bEnableWrite; }
        }
        #endregion Methods

        public override void Save(StreamWriter writer)
        {
            // Unlike Save in the other dynamics, this writes no DynType, uses m_nRID as given
            // rather than clamping it to 0, and uses record version 2.
            ObjectWriter ow = new ObjectWriter(writer, ItemType.DynamicItem, m_nRID, 2);
            m_Tag.Save(writer);
            writer.Write((int)TargetPropertyJVER);
            m_Factor.Save(writer);
            m_Offset.Save(writer);
            m_Format.Save(writer);
            m_Min.Save(writer);
            m_Max.Save(writer);
            writer.Write(m_bEnableWrite ? 1 : 0);
            m_Range.Save(writer);
            ow.Close();
        }
    }
}
