/*
 * Turns one tag element from the XML into a record that can be written to the output stream. The
 * constructor reads the name, Source, Min, Max and Active values and registers the tag with
 * TagMgr, which hands back its RID. A duplicate name, or a Min greater than Max, is logged and the
 * constructor returns before registering, so IsValid stays false. InitSource works out the data
 * type, number, bit number, indirect flag, offset, size and dimensions from the source string.
 * Save writes these fields, in a fixed order, inside a header from ObjectWriter.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using System.Text.RegularExpressions;
using Solnolia.Common.Components.Conversion;
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;
using System.Diagnostics;
namespace Solnolia.JVERCompilerDotNet
{
	[DebuggerDisplay("Number={m_nNumber}, Type={m_Type}, Indirect={m_bIndirect},BitNumber={m_nBitNumber}, Offset={m_nOffset}, Size={m_nSize},Source={m_sSource}")]
	public class CSTag : ISerialize
	{
		#region ActiveState
		/// <summary>
		/// Tag-Status
		/// </summary>
		public enum ActiveState
		{
			/// <summary>
			/// Default
			/// </summary>
			Unknown = -1,
			/// <summary>
			/// nicht Aktiv
			/// </summary>
			False = 0,
			/// <summary>
			/// Aktiv
			/// </summary>
			True = 1,
			Auto = 2
		}
		#endregion ActiveState

		#region Protected Members
		protected CSGroup m_Parent = null;
		protected int m_nNumber = 0;
		protected int m_nBitNumber = 0;
		protected bool m_bIndirect = false;
		protected int m_nOffset = 0;
		protected int m_nSize = 0;
		protected string m_sName = "";
		protected string m_sSource = "";
		protected string m_sMin = "";
		protected string m_sMax = "";
		protected int m_nRID = -1;
        protected Jet32DataTypes m_Type = Jet32DataTypes.Unknown;
		protected List<int> m_listDimensions = new List<int>();
		#endregion Protected Members

		#region Con-/Destructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="node">Node, welcher den Tag enthält</param>
		public CSTag(System.Xml.XmlNode node, CSGroup parent)
		{
			// State is set before any early return, so a rejected tag reports Unknown rather than
			// the enum default of False.
			State = ActiveState.Unknown;
			m_Parent = parent;
			m_sName = XmlUtils.GetXmlNodeAttribute(node, "Name");
			// The file, group and service names for the message come from three levels of the
			// parent chain. Returning here skips TagMgr.AddTag, so m_nRID stays -1.
			if(TagMgr.DoesTagNameExists(m_sName))
			{
				string sFile = parent.Parent.Parent.FileName;
				string sGroup = parent.Parent.Name;
				string sService = parent.Name;
				ErrorLogger.Log(3303, 0, m_sName, sFile, sGroup, sService);
				return;
			}
			
			m_sSource = XmlUtils.GetXmlProperty(node, "","Source");
			m_sMin = XmlUtils.GetXmlProperty(node, "", "Min");
			m_sMax = XmlUtils.GetXmlProperty(node, "", "Max");
			// Min and Max are compared as numbers only when both are given; for example, Min "10"
			// and Max "5" logs 3403 and the tag is never registered.
			if(m_sMin!=string.Empty && m_sMax!=string.Empty)
			{
				if(JVConvert.toDouble(m_sMin)>JVConvert.toDouble(m_sMax))
				{
					ErrorLogger.Log(3403,m_sName,Solnolia.Common.Components.FileUtils.JetFileUtils.GetBaseFilename(parent.Parent.Parent.FileName),m_sMin,m_sMax);
					return;
				}
			}
			// Because of ToLower, "Auto" is matched without regard to case. Every other text goes
			// through toBool.
			string sActive = XmlUtils.GetXmlProperty(node, "", "Active").ToLower();
			//*** Sonderbehandlung, weil es Auto-Active als String gibt
			switch(sActive)
			{
				case "auto":
					State = ActiveState.Auto;
					break;
				default:
					State = (JVConvert.toBool(sActive))? ActiveState.True : ActiveState.False;
					break;
			}
			// InitSource can log an error and return early, but AddTag still runs afterwards, so
			// the tag is registered with whatever fields were set up to that point.
			InitSource(m_sSource);
			m_nRID = TagMgr.AddTag(this);
		}
		#endregion Con-/Destructors

		#region Public Properties
		/// <summary>
		/// Zeigt an ob das XML-Tag erfolgreich geparsed wurde
		/// </summary>
		public bool IsValid
		{
			get
			{
				return (m_sName.Length > 0 && m_nRID >= 0);
			}
		}
		/// <summary>
		/// ActiveState-Property-Accessor
		/// </summary>
		public ActiveState State
		{
			get;set;
		}
		/// <summary>
		/// Property-Accessor for m_sName
		/// </summary>
		public string Name
		{
			get
			{
				return m_sName;
			}
		}
		/// <summary>
		/// Vollstaendiger Tagname incl. ServiceName
		/// </summary>
		public string FullName
		{
			get
			{
				// Needs a non-null parent. The result is the parent's full name, a dot, then the
				// tag name.
				return m_Parent.FullName + "." + m_sName;
			}
		}
		/// <summary>
		/// Liefert den RepositoryIndex
		/// </summary>
		public int RID
		{
			get
			{
				return m_nRID;
			}
		}
		#endregion Public Properties

		#region Protected Methods
		/// <summary>
		/// Hilfsmethode um die eigentliche Source zu bestimmen
		/// </summary>
		protected void InitSource(string sSource)
		{
			// The name pattern allows optional spaces around '=' and optional quotes. The value
			// may hold letters, digits, '%', '.', '_', '+' and brackets.
			string sDataObject = "";
			string sDataDef = sSource;
			//*** Erst mal DataDef bestimmen

            Regex dataobject = new Regex(@"name\s?=\s?'?""?([%\.a-zA-Z0-9_+\[\]]*)'?""?");
			Match m = dataobject.Match(sSource);
			if(m.Success && m.Groups.Count>1)
			{
				sDataObject = m.Groups[1].Value.ToUpper();
				// A name starting with "%" or "P%" is a reference. TagDB resolves it to a
				// definition that replaces sDataDef, and the name is taken again from that
				// definition, this time without upper-casing.
				if(sDataObject.IndexOf("%") == 0 || sDataObject.IndexOf("P%") == 0)
				{
					sDataObject = "";
					try
					{
						sDataDef = ProjectMgr.This.TagDB.GetTagSource(sSource);
						if(sDataDef == null)
							sDataDef = ProjectMgr.This.TagDB.GetTagSource(sSource);
					}
					catch(Exception e)
					{
						ErrorLogger.Log(3310, 0, m_sName,sSource,e.Message);
						return;
					}
					
					if(sDataDef == null)
					{
						ErrorLogger.Log(3304, 0, m_sName, sSource);
						return;
					}
					dataobject = new Regex(@"name\s?=\s?'?""?([%\.a-zA-Z0-9_+\[\]]*)'?""?");
					m = dataobject.Match(sDataDef);
					if(m.Success && m.Groups.Count>1)
						sDataObject =  m.Groups[1].Value;
				}
			}
			// Error 3305 is logged when no name or definition could be found, and no type, number
			// or size is set.
			if(sDataObject == string.Empty || sDataDef == string.Empty)
			{
				ErrorLogger.Log(3305, 0, m_sName, sSource);
				return;
			}



            string sType = "";
            // The type pattern takes only letters and brackets, upper-cased so the switch below
            // can compare it. An empty sType means the type comes from the prefix letter instead.
            dataobject = new Regex(@"type\s?=\s?'?""?([a-zA-Z\[\]]*)'?""?");
			m = dataobject.Match(sDataDef);
			if(m.Success && m.Groups.Count>1)
			{
				sType = m.Groups[1].Value.ToUpper();
			}
			m_nSize = 0;
			dataobject = new Regex(@"size\s?=\s?'?""?([0-9\[\]]*)'?""?");
			m = dataobject.Match(sDataDef);
			if(m.Success && m.Groups.Count>1)
			{
				m_nSize = JVConvert.toInt(m.Groups[1].Value);
			}
			//*** Dimensionen DataDef parsen
			dataobject = new Regex(@"dim\s?=\s?'?""?([0-9,pP\[\]]*)'?""?");
			// For example, dim "[3][4]" splits on ']' into "[3", "[4" and "". After trimming '['
			// the list becomes 3, 4, and the empty piece is skipped.
			m = dataobject.Match(sDataDef);
			if(m.Success && m.Groups.Count>1)
			{
				string [] sDims = m.Groups[1].Value.Split(new char[]{']'});
				foreach(string sDim in sDims)
				{
					string sDimValue = sDim.TrimStart(new char[]{'['});
					if(sDimValue.Length > 0)
					{
						m_listDimensions.Add(JVConvert.toInt(sDimValue));
					}
				}
			}

			//*** DataObject parsen
			string sTmp; 
			char c = '\0';
			// A leading P marks indirect access, so the type letter is the second character. For
			// example, "PR100+4" gives c = 'R' and sTmp = "100+4".
			if(sDataObject[0] == 'P' || sDataObject[0] == 'p')
			{
				m_bIndirect = true;
				c = sDataObject[1];
				//*** Typ ist gegeben
                sTmp = sDataObject.Substring(2);
			}
			else
			{
				//*** Typ ist gegeben
				c = sDataObject[0];
				sTmp = sDataObject.Substring(1);
			}
			//*** Evtl. Offset abtrennen
			m_nOffset = 0;
			// Text after '+' is the offset and is cut off; "100+4" gives offset 4 and sTmp "100".
			int nIndex = sTmp.IndexOf('+');
			if(nIndex > -1)
			{
				m_nOffset = JVConvert.toInt(sTmp.Substring(nIndex+1));
				sTmp = sTmp.Substring(0, nIndex);
			}
			//*** DataType bestimmen
            m_Type = Jet32DataTypes.Jet32IntReg;
			// With no type attribute the prefix letter decides, and any unknown letter falls back
			// to IntReg. With a type, INT, STRING and REAL map directly, BOOL goes by the letter,
			// and any other type keeps the IntReg default set just above.
			if(sType.Length < 1)
			{
				switch(c)
				{
					case 'i':
					case 'I':
                        m_Type = Jet32DataTypes.Jet32Input;
						break;
					case 'o':
					case 'O':
                        m_Type = Jet32DataTypes.Jet32Output;
						break;
					case 'r':
					case 'R':
                        m_Type = Jet32DataTypes.Jet32IntReg;
						break;
					case 'f':
					case 'F':
                        m_Type = Jet32DataTypes.Jet32Flag;
						break;
					case 'b':
					case'B':
                        m_Type = Jet32DataTypes.Jet32RegBit;
						break;
					default:
                        m_Type = Jet32DataTypes.Jet32IntReg;
						break;
				}
			}
			else
			{
				switch(sType)
				{
					case "INT":
                        m_Type = Jet32DataTypes.Jet32IntReg;
						break;
					case "STRING":
                        m_Type = Jet32DataTypes.Jet32TextVar;
						break;
					case "REAL":
                        m_Type = Jet32DataTypes.Jet32FloatReg;
						break;
					case "BOOL":
						switch(c)
						{
							case 'I':
							case 'i':
                                m_Type = Jet32DataTypes.Jet32Input;
								break;
							case 'O':
							case 'o':
                                m_Type = Jet32DataTypes.Jet32Output;
								break;
							case 'B':
							case 'b':
                                m_Type = Jet32DataTypes.Jet32RegBit;
								break;
							default:
                                m_Type = Jet32DataTypes.Jet32Flag;
								break;
						}
						break;
					default:
						break;
				}
			}
			//*** Offest in BitZahl abtrennen
			if(m_Type == Jet32DataTypes.Jet32RegBit)
			{
				// Only RegBit splits at '.': "100.3" gives number 100 and bit 3. Without a dot the
				// bit number stays 0.
				nIndex = sTmp.IndexOf('.');
				if(nIndex > -1)
				{
					m_nNumber = JVConvert.toInt(sTmp.Substring(0, nIndex));	
					m_nBitNumber = JVConvert.toInt(sTmp.Substring(nIndex+1));
				}
				else
				{
					m_nNumber = JVConvert.toInt(sTmp);
				}
			}
			else
			{
				m_nNumber = JVConvert.toInt(sTmp);
			}
		}
		#endregion Protected Methods
		public CSFile File
		{
			get
			{
				// Yields the group's grandparent, or null if the parent or the parent's parent is
				// missing.
				return (m_Parent!=null)? (m_Parent.Parent!=null)? m_Parent.Parent.Parent : null : null;
			}
		}
		#region ISerialize Members

		public void Save(StreamWriter writer)
		{
			// Writes the TagItem header with this RID and version 1. Close later patches the
			// object length into that header.
			ObjectWriter writeObj = new ObjectWriter(writer, ItemType.TagItem, m_nRID,1);
			writer.Write((int)State);
            writer.Write((int)m_Type);
            writer.Write(m_nNumber);
			writer.Write(m_nBitNumber);
			writer.Write(m_bIndirect?1:0);
			writer.Write(m_nOffset);
			writer.Write(m_nSize);

			// Min and Max are written as the int bit pattern of a float through the union. A
			// missing bound writes MIN_FLOAT or MAX_FLOAT instead, and the double is narrowed to
			// float first.
			IntFloatUnion u = new IntFloatUnion();
			u.floatValue = JVConvert.MIN_FLOAT;
			if (!string.IsNullOrEmpty(m_sMin))
			{
				u.floatValue = (float)JVConvert.toDouble(m_sMin);
			}
			writer.Write(u.intValue);

			u.floatValue = JVConvert.MAX_FLOAT;
			if (!string.IsNullOrEmpty(m_sMax))
			{
				u.floatValue = (float)JVConvert.toDouble(m_sMax);
			}
			writer.Write(u.intValue);
			CollectionWriter collection = new CollectionWriter(writer);
			// The dimension list comes last, after Min and Max, inside the same length-prefixed
			// object.
			collection.WriteRIDList(m_listDimensions, CollectionType.Dimensions, false);
			writeObj.Close();
		}
		#endregion
	}
}
