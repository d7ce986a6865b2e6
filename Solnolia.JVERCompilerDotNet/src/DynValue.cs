/*
 * Parses one dynamic value, from text or from an XML node, into a type code plus an int or float
 * payload. Tags are resolved through the parent object and strings through StringMgr. The XML path
 * first checks for a variable object reference, then handles empty text with a float default or a
 * warning, then hands off to the text parser. Save writes the type code in an ObjectWriter
 * property header followed by intValue.
 */
using System.IO;
using System.Xml;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using System;
using Solnolia.JVERCompilerDotNet.Singletons;

namespace Solnolia.JVERCompilerDotNet
{
	[System.Diagnostics.DebuggerDisplay("Type={m_ValueType}, StringValue={m_sValue}, Value={m_Value}")]
	public class DynValue
	{

        #region protected Variables
		protected Object      m_Parent;
        protected Dynamic     m_Dynamic;
        /// <summary>
        /// Set by InitValue or by the FloatValue setter; Save writes it as the property's type.
        /// </summary>
        protected ValueType   m_ValueType  = ValueType.Unknown;
        protected string      m_sValue     = "";
        protected IntFloatUnion m_Value      = new IntFloatUnion();
		public DynValue(Dynamic dynamic, string sValue, Object parent)
		{
			m_Parent = parent;
			m_Dynamic = dynamic;
			InitValue(sValue);
		}

		public DynValue(Dynamic dynamic, string sValue, float fEmptyValue, Object parent)
		{
			m_Parent = parent;
			m_Dynamic = dynamic;
			InitValue(sValue);
			// Both null text (Empty) and empty text (String) take the float default, which also
			// switches the type to Float.
			if (IsEmpty || m_sValue == "")
				FloatValue = fEmptyValue;
		}

        public DynValue(Dynamic dynamic, XmlNode node, string sVarObjectKeyName, string sKeyName, Object parent)
        {
            m_Parent = parent;
            m_Dynamic = dynamic;
            InitValue(node, sVarObjectKeyName, sKeyName, null);
        }

		/// <param name="parent">The graph.</param>
		/// <param name="sKeyName">The name of the xml subnode that holds the value to parse.</param>
		public DynValue(Dynamic dynamic, XmlNode node, string sVarObjectKeyName, string sKeyName, object oEmptyValue, Object parent)
        {
            m_Parent = parent;
            m_Dynamic = dynamic;
            InitValue(node, sVarObjectKeyName, sKeyName, oEmptyValue);
        }
        #endregion

        #region InitValue
        /// <param name="parent">The object associated with the value being parsed. This object is used to map Tag properties.</param>
        /// <param name="sKeyName">The name of the xml subnode that holds the value to parse.</param>
        public void InitValue(XmlNode node, string sVarObjectKeyName, string sKeyName, object oEmptyValue)
        {
            // jump into an object variable and polute inspect variables with referenced object
            int varObjectID = JVConvert.toInt(XmlUtils.GetXmlProperty(node, sVarObjectKeyName));
            // A positive variable object ID takes priority, and the value key is then not read at
            // all. A missing object is logged as an error, but the ID is still stored.
            if (varObjectID > 0)
            {
                m_Value.intValue = varObjectID;
                m_ValueType = ValueType.OPVariable;
                Object oVar = ObjectCompiler.This.GetObjectByID(varObjectID);
                if (oVar == null)
                    ErrorLogger.Log(ErrorLogger.JVERError.VarObjectNotFound, m_Parent.RID, varObjectID, m_Parent.RID);
                return;
            }

			bool bAcceptEmpty = false;
			// Only IO dynamics ask the platform whether this value may be empty; when it may, the
			// empty and tag warnings below are silenced.
			if (m_Dynamic != null && m_Dynamic.DynType == DynType.dtIO)
			{
				bAcceptEmpty = PlatformMgr.CanDynIOValueBeEmpty(m_Parent, m_Dynamic.TargetProperty, sKeyName);
			}

            string sValue = XmlUtils.GetXmlProperty(node, sKeyName);

            // no tag/datapoint/number set and has default value
            if (sValue == "")
            {
                // Only a float or double default is used. A default of any other type falls
                // through to normal parsing of the empty text, with no warning.
                if (oEmptyValue != null)
                {
                    if (oEmptyValue.GetType() == typeof(float) || oEmptyValue.GetType() == typeof(double))
                    {
                        FloatValue = JVConvert.toFloat(oEmptyValue);
                        m_ValueType = ValueType.Float;
                        return;
                    }
                }
                else if (!bAcceptEmpty)
                {
                    WarningLogger.Log(WarningLogger.JVERWarning.DynValueEmpty, m_Parent.RID, sKeyName);
                }
            }

            // Empty text that was not defaulted arrives here and becomes a String value for the
            // empty string.
            InitValue(sValue);

			// Only the '@' branch can yield a Tag with a negative RID, because the plain-name
			// lookup falls back to String when the RID is below 0.
			if (!bAcceptEmpty && m_ValueType == ValueType.Tag && m_Value.intValue < 0)
            {
                WarningLogger.Log(WarningLogger.JVERWarning.TagParseError, m_Parent.RID, sValue, sKeyName);
            }
        }
        #endregion
        #region InitValue
        /// <summary>
        /// Tries interpretations in a fixed order. Null becomes Empty, empty text becomes a string
        /// RID, and a leading '@' becomes a tag added to the active list. Next come double, bool
        /// and int, as JVConvert accepts them, then an existing tag looked up without adding;
        /// anything else becomes a string RID. Since double is tried first, integral text that
        /// JVConvert accepts as a double is stored as Float, so 42 becomes 42.0.
        /// </summary>
        public void InitValue(string sValue)
        {
            m_ValueType = ValueType.Unknown;
            m_sValue = sValue;
            if (m_sValue == null)
            {
                m_sValue = "";
                m_ValueType = ValueType.Empty;
                return;
            }
            else if(m_sValue == "")
            {
                m_Value.intValue = StringMgr.GetRID(m_sValue, m_Parent.RID);
                m_ValueType = ValueType.String;
                return;
            }
			// per definition @ means the following text is a tag
			else if (m_sValue.IndexOf("@") == 0)
			{
				m_Value.intValue = m_Parent.GetTagRID(m_sValue.Substring(1), true);
				m_ValueType = ValueType.Tag;
				return;
			}
			if (JVConvert.CanConvertToDouble(m_sValue))
            {
                m_Value.floatValue = (float)JVConvert.toDouble(m_sValue);
                m_ValueType = ValueType.Float;
                return;
            }


            // parse bool, e.g. false, true (0,1)
            if (JVConvert.CanConvertToBool(m_sValue))
            {
                m_Value.intValue = JVConvert.toBool(m_sValue) ? 1 : 0;
                m_ValueType = ValueType.Bool;
                return;
            }
			
            if (JVConvert.CanConvertToInt(m_sValue))
            {
                m_Value.intValue = JVConvert.toInt(m_sValue);
                m_ValueType = ValueType.Int;
                return;
            }

            // This lookup passes false, so an unknown name is not added as a tag and falls through
            // to a string.
            m_Value.intValue = m_Parent.GetTagRID(m_sValue, false);
            if (m_Value.intValue > -1)
            {
                m_ValueType = ValueType.Tag;
                return;
            }

            m_Value.intValue = StringMgr.GetRID(m_sValue, m_Parent.RID);
            m_ValueType = ValueType.String;
        }
        #endregion

		#region public Properties
		public ValueType Type
		{
			get { return m_ValueType; }
		}

		public string sValue
		{
			get { return m_sValue; }
		}

		public float FloatValue
		{
            get { return m_Value.floatValue; }
			// Setting a float also forces the type to Float.
			set
			{
                m_Value.floatValue = value;
				m_ValueType = ValueType.Float;
			}
		}

        public int GetIntValue
        {
            get { return m_Value.intValue; }
        }
        #endregion

		public bool IsEmpty
        {
            get { return m_ValueType == ValueType.Empty; }
        }

        
		#region Save
        public void Save(StreamWriter writer)
        {
            // intValue is written for every type, Float included.
            ObjectWriter ow = new ObjectWriter(writer, ItemType.Property, (int)m_ValueType, 1);
            writer.Write(m_Value.intValue);
            ow.Close();
        }
		#endregion
		
		public static void SaveEmpty(StreamWriter writer, int nValue, ValueType valType)
		{
			ObjectWriter ow = new ObjectWriter(writer, ItemType.Property, (int)valType, 1);
		    writer.Write(nValue);
		    ow.Close();
		}
	}
}
