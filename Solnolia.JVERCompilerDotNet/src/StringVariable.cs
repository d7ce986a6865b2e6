/*
 * Writes a string variable as three ints: the string ID of its base64-decoded value, its resource
 * ID and its length. Unlike the edit box text, the value is registered and written even when a
 * resource ID is present.
 */
using System;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Events;
using Solnolia.Common.DataTypes;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVERCompilerDotNet
{
	public class StringVariable : Object
	{
		public StringVariable(XmlNode xmlNode):base(xmlNode)
		{
			m_nVersion = 1;
		}

		public override void OnSave(StreamWriter writer)
		{
			writer.Write(Value);
			writer.Write(ResourceID);
			writer.Write(Length);
		}

		protected int Value
		{
			get
			{
				// string must be decoded from base64 before usage (in the editor its stored as base64)
				string strRef = Compiler.This.DecodeBase64( XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='StringVariable']/", "Value") );
				// The decoded text is passed to StringMgr with this variable's RID, and the
				// returned string ID is what gets written.
				return StringMgr.GetRID(strRef, m_nRID);
			}
		}

		protected int ResourceID
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='StringVariable']/", "ResourceID");
				// Returns -1 for both unset and unresolvable references; only the unresolvable
				// case logs PropNoRID.
				if (ResourceMgr.IsEmptyOrNullID(strRef))
					return -1;

				int nID = ResourceMgr.GetRID( strRef, false );
				if( nID < 0 )
				{
					WarningLogger.Log(WarningMessage.PropNoRID, m_nRID, strRef);
					nID = -1;
				}

				return nID;
			}		
		}

		protected int Length
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='StringVariable']/", "Length"));
			}
		}

	}
}
