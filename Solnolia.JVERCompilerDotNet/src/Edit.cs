/*
 * Turns an edit box's XML property sheet into a fixed sequence of ints written to the output
 * stream. Each property getter reads its value again from the EditBox property sheet of m_xmlNode
 * on every access; nothing is cached. Text strings become string IDs through StringMgr, resource
 * references are resolved through ResourceMgr, and flags become 1 or 0. OnSave writes all of them
 * in one fixed order, and whatever reads the output depends on that order.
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
	public class Edit : Object
	{
		public Edit(XmlNode xmlNode):base(xmlNode)
		{
			// Version number of the record layout that OnSave writes; keep it in step with any
			// change to the field list below.
			m_nVersion = 2;
		}

		public override void OnSave(StreamWriter writer)
		{
			// The eighteen values are written with no names or separators, so their order is the
			// format: inserting, removing or reordering a field shifts every later one for the
			// reader. TextValue and ResourceID work as a pair: when a positive resource ID is
			// found, the text slot holds 0.
			writer.Write(TextValue);
			writer.Write(ResourceID);
			writer.Write(BackColor);
			writer.Write(BackMode);
			writer.Write(BorderStyle);
			writer.Write(AlignH);
			writer.Write(AlignV);
			writer.Write(MultiLine);
			writer.Write(Wordbreak);
			writer.Write(Password);
			writer.Write(Numeric);
			writer.Write(ReadOnly);
			writer.Write(InputDlgFlags);
			writer.Write(InputDlgTitle);
			writer.Write(InputDlgLabel);
			writer.Write(Width);
			writer.Write(Height);
			writer.Write(InputDlgLabelResourceID);
		}

		protected int TextValue
		{
			// Text and resource are exclusive here: any positive resource ID makes the text slot 0
			// without reading the Text property at all. Otherwise the base64 Text is decoded and
			// passed to StringMgr with this object's RID, which yields the string ID that gets
			// written.
			get
			{
				// if it contains a value of a resource it needs to be zero.
				if(ResourceID > 0)
					return 0;

				// string must be decoded from base64 before usage (in the editor its stored as base64)
				string strRef = Compiler.This.DecodeBase64( XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Text") );
				return StringMgr.GetRID(strRef, m_nRID);
			}
		}

		/// <summary>
		/// Returns -1 both when no reference is set and when the reference cannot be resolved; only
		/// the unresolvable case logs a PropNoRID warning with this object's RID and the reference
		/// text.
		/// </summary>
		protected int ResourceID
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "ResourceID");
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

		protected int BackColor
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "BackColor"));
			}
		}	

		protected int BackMode
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "BackMode"));
			}
		}
		
		protected int BorderStyle
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "BorderStyle"));
			}
		}

		protected int AlignH
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "AlignH"));
			}
		}

		protected int AlignV
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "AlignV"));
			}
		}

		protected int MultiLine
		{
			get
			{
				// Flags are stored in the XML as text and written as ints: 1 when JVConvert.toBool
				// reads true, otherwise 0.
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "MultiLine")) ? 1 : 0;
			}
		}

		protected int Wordbreak
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Wordbreak")) ? 1 : 0;
			}
		}

		protected int Password
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Password")) ? 1 : 0;
			}
		}

		protected int Numeric
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Numeric")) ? 1 : 0;
			}
		}

		protected int ReadOnly
		{
			get
			{
				return JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "ReadOnly")) ? 1 : 0;
			}
		}

		protected int InputDlgFlags
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "InputDlgFlags"));
			}
		}

		protected int InputDlgTitle
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "InputDlgTitle");
				// Unlike Text, the dialog title and label are passed to StringMgr as stored,
				// without base64 decoding, and no resource ID suppresses them.
				return StringMgr.GetRID(strRef, m_nRID);
			}
		}

		protected int InputDlgLabel
		{
			get
			{
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "InputDlgLabel");
				return StringMgr.GetRID(strRef, m_nRID);
			}
		}


		protected int InputDlgLabelResourceID
		{
			get
			{
				// Reads the XML property named InputDlgResourceID. Both the unset case and the
				// unresolvable case map to 0 here, not to the -1 that ResourceID uses, so the
				// reader sees 0 as the empty value for this field.
				string strRef = XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "InputDlgResourceID");
				if (ResourceMgr.IsEmptyOrNullID(strRef))
					return 0;

				int nID = ResourceMgr.GetRID( strRef, false );
				if( nID < 0 )
				{
					WarningLogger.Log(WarningMessage.PropNoRID, m_nRID, strRef);
					nID = 0;
				}

				return nID;
			}		
		}

		protected int Width
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Width"));
			}
		}


		protected int Height
		{
			get
			{
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode, "PropertySheet[@Name='EditBox']/", "Height"));
			}
		}
	}
}
