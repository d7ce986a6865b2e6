/*
 * Turns checkbox, listbox, combobox and button nodes of a visualization XML document into objects
 * whose OnSave writes their settings as a fixed sequence of integers. Each property getter reads
 * its value from the node's PropertySheet on every call, mapping booleans to 0 or 1 and resolving
 * text and resource IDs through StringMgr and ResourceMgr. The two button classes also collect
 * Proxy objects for the entries listed under Objects/Object, resolving each JVS-ID against sibling
 * Object nodes of the same parent. Agri_Button can take its caption and font from a Text proxy,
 * while ContainerButton writes its proxies after its own properties.
 */
using System;
using System.IO;

using System.Xml;

using Solnolia.Common;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes;
using Solnolia.Common.Components;
using Solnolia.JVERCompilerDotNet.Macros;
using System.Collections.Generic;
using Solnolia.JVERCompilerDotNet.Utils;
using Solnolia.JVERCompilerDotNet.Singletons;
namespace Solnolia.JVERCompilerDotNet
{

	public class Checkbox : Object
	{
		public Checkbox ( XmlNode xmlNode ) : base(xmlNode) 
		{
			m_nVersion = 1;
		}

		/// <summary>
		/// Write order defines the saved record layout: fixed-size flag, checked flag, width,
		/// height; reordering or adding writes changes the output format.
		/// </summary>
		public override void OnSave(StreamWriter writer)
		{
			writer.Write(FixedSize);
			writer.Write(Checked);
			writer.Write(Width);
			writer.Write(Height);
		}


		protected int FixedSize
		{
			get 
			{ 
				// Yields 1 when JVConvert.toBool reports the property as true and 0 otherwise, so
				// the flag is always written as 0 or 1.
				if (!JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Checkbox']/", "Fixed-Size") ))
					return 0;
				return 1;
			}
		}
		protected int Checked
		{
			get 
			{ 
				if (!JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Checkbox']/", "checked") ))
					return 0;
				return 1;
			}
		}
		protected int Width
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Checkbox']/", "Width"));
			}
		}
		protected int Height
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Checkbox']/", "Height"));
			}
		}
	}

	public class Listbox : Object
	{
		/// <summary>
		/// Sheet name used in every XPath below; it is read when each getter runs, so Combobox's
		/// reassignment after construction points all of these getters at its own sheet.
		/// </summary>
		protected string m_sPropSheetName = "Listbox";
		public Listbox ( XmlNode xmlNode ) : base(xmlNode) 
		{
			m_nVersion = 1;
		}

		/// <summary>
		/// Writes the text RID, resource ID, width and height in this order; Combobox appends one
		/// more value to this layout.
		/// </summary>
		public override void OnSave(StreamWriter writer)
		{
			writer.Write(TextValue);
			writer.Write(ResourceID);
			writer.Write(Width);
			writer.Write(Height);
		}

		protected int TextValue
		{
			get 
			{ 
				// A resolved resource ID takes priority and the text slot is written as 0; for
				// example, ResourceID 5 gives TextValue 0 followed by 5, while an empty or
				// unresolved ID (-1) falls through to the inline text.
				if (ResourceID > 0)
					return 0;

				string sText = "";
				XmlNodeList xmlNodes = m_xmlNode.SelectNodes("PropertySheet[@Name='" + m_sPropSheetName + "']/Property[@Name='Text']/Value" );
				
				// Each Value node with content is Base64-decoded and joined with newlines, and
				// nodes without a child are skipped, so entries decoding to "A", nothing and "B"
				// give "A\nB".
				foreach (XmlNode xmlNode in xmlNodes)
				{
					if (xmlNode.FirstChild != null)
					{
						if (sText.Length > 0)
							sText += "\n";

						sText += Compiler.This.DecodeBase64(xmlNode.FirstChild.InnerText);
					}
				}

				// An empty result still goes to StringMgr.GetRID, together with this object's RID.
				return StringMgr.GetRID(sText, m_nRID);
			}
		}
		protected int ResourceID
		{
			get 
			{
				// Returns -1 for an empty ID, and also -1 with warning 1016 when
				// ResourceMgr.GetRID gives a negative result; any other ID is returned unchanged.
				string getID = XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='" + m_sPropSheetName + "']/", "ResourceID");
				
				if (ResourceMgr.IsEmptyOrNullID(getID))
					return -1;

				int id = ResourceMgr.GetRID(getID, false);
				if (id < 0)
				{
					WarningLogger.Log( 1016, m_nRID, new object[]{getID} );
					id = -1;
				}
				return id;
			}
		}
		protected int Width
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='" + m_sPropSheetName + "']/", "Width"));
			}
		}
		protected int Height
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='" + m_sPropSheetName + "']/", "Height"));
			}
		}	
	}

	public class Combobox : Listbox
	{
		public Combobox( XmlNode xmlNode ) : base(xmlNode) 
		{
			m_nVersion = 1;
			// Assigned after the Listbox constructor has run, so every later property read,
			// including the inherited ones, uses the Combobox sheet.
			m_sPropSheetName = "Combobox";
		}

		public override void OnSave(StreamWriter writer)
		{
			base.OnSave( writer );
			// ControlType is appended after the four Listbox values.
			writer.Write(ControlType);
		}

		protected int ControlType
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='" + m_sPropSheetName + "']/", "ControlType") );
			}
		}
	}

	/// <summary>
	/// Class representing the agri_button object in the visualization.
	/// </summary>
	public class Agri_Button : Object
	{
		/// <summary>
		/// Proxies for the child objects; filled by CreateChildProxies, which runs from the
		/// constructor and again from Init.
		/// </summary>
		protected List<ISerialize> m_listProxies =  new List<ISerialize>();
		public Agri_Button ( XmlNode xmlNode ) : base(xmlNode) 
		{
			m_nVersion = 2;
			CreateChildProxies();
		}

		/// <summary>
		/// Twelve values in fixed order; the four alignment values are constants, so only the other
		/// eight depend on the node.
		/// </summary>
		public override void OnSave(StreamWriter writer)
		{
			writer.Write(TextValue);
			writer.Write(ResourceID);
			writer.Write(BackColor);
			writer.Write(ButtonType);
			writer.Write(TextHAlign);
			writer.Write(TextVAlign);
			writer.Write(ImageHAlign);
			writer.Write(ImageVAlign);
			writer.Write(Checked);
			writer.Write(Width);
			writer.Write(Height);
			writer.Write(ImageID);
		}

        /// <summary>
        /// For each Objects/Object entry, finds the sibling Object with the same JVS-ID under the
        /// parent node and wraps it in a Proxy, keeping only valid ones; unlike ContainerButton,
        /// the Class of the referenced node is not checked.
        /// </summary>
        protected void CreateChildProxies()
        {
            if (!IsValid) return;
            // Once any proxy exists, further calls do nothing; a call that found none runs the
            // lookup again.
            if (m_listProxies.Count > 0) return;
            XmlNodeList childNodes = m_xmlNode.SelectNodes("Objects/Object");
            int nJVS_ID;
            XmlNode childNode;
            Proxy proxy;
            foreach (XmlNode pl in childNodes)
            {
                nJVS_ID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(pl, "JVS-ID"));
                if (nJVS_ID >= 0 && m_xmlNode.ParentNode != null)  // JVS-ID == -1 not directly used in the canvas
                {
                    // Looks only among the parent's direct Object children; an ID with no matching
                    // node is skipped without a warning.
                    childNode = m_xmlNode.ParentNode.SelectSingleNode("Object[@JVS-ID=" + nJVS_ID + "]");
                    if (childNode != null)
                    {
                        proxy = new Proxy(this, childNode);
                        if (proxy.IsValid)
                            m_listProxies.Add(proxy);
                    }
                }
            }
        }
		protected override void Init(XmlNode xmlNode , Solnolia.JVERCompilerDotNet.Object Parent)
		{
			base.Init(xmlNode, Parent);
			// Proxies must exist before the font lookup below; the Count guard stops a second call
			// from adding duplicates.
			CreateChildProxies();

			string sText = Compiler.This.DecodeBase64(XmlUtils.GetXmlProperty(xmlNode,"PropertySheet[@Name='Button']/", "Text"));
            // Only a button without its own text borrows fonts from its Text proxies: each one
            // adds its font object as a child, and m_nRIDFontStyle ends up holding the last
            // proxy's font RID.
            if (sText.Length == 0)
            {
                foreach (ISerialize listProxy in m_listProxies)
                {
                    Proxy p = listProxy as Proxy;
                    if (p != null)
                    {
                        Text t = p.ReferencedObject as Text;
                        if (t != null)
                        {
                            m_nRIDFontStyle = t.GetRIDFont();
                            Solnolia.JVERCompilerDotNet.Object fontObject = ObjectCompiler.This.GetObjectByID(m_nRIDFontStyle);
                            if (fontObject != null)
                            {
                                // the text of the button uses this font object -> dependency needed.
                                m_listChilds.Add(fontObject);
                            }
                        }
                    }
                }
            }
		}

		protected int TextValue
		{
			get 
			{ 
				// Same priority as in Listbox: a resolved resource ID makes the text slot 0.
				if (ResourceID > 0)
					return 0;

				string sText = Compiler.This.DecodeBase64(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "Text"));

                // Without text of its own, the button returns the first Text proxy's TextValue
                // directly, bypassing StringMgr; if there is no Text proxy, the empty string is
                // registered below.
                if (sText.Length == 0)
                {
                    foreach (ISerialize listProxy in m_listProxies)
                    {
                        Proxy p = listProxy as Proxy;
                        if (p != null)
                        {
                            Text t = p.ReferencedObject as Text;
                            if (t != null)
                            {
                                return t.TextValue;
                            }
                        }    
                    }
                    
                }

				return StringMgr.GetRID(sText, m_nRID);
			}
		}
		protected int ResourceID
		{
			get 
			{
				// Same resolution and warning as Listbox.ResourceID, read from the Button sheet.
				string getID = XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "ResourceID");
				
				if (ResourceMgr.IsEmptyOrNullID(getID))
					return -1;

				int id = ResourceMgr.GetRID(getID, false);
				if (id < 0)
				{
					WarningLogger.Log( 1016, m_nRID, new object[]{getID} );
					id = -1;
				}
				return id;
			}
		}
		protected int ImageID
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "ImageID"));
			}
		}
		protected int BackColor
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "BackColor"));
			}
		}
		protected int ButtonType
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "ButtonType"));
			}
		}
		protected int TextHAlign
		{
			get { return 1; } // SolnoliaBitmapX::Center
		}
		protected int TextVAlign
		{
			get { return 4; } //SolnoliaBitmapY::Center
		}
		protected int ImageHAlign
		{
			get { return 1; } // SolnoliaBitmapX::Center
		}
		protected int ImageVAlign
		{
			get { return 4; } //SolnoliaBitmapY::Center
		}
		protected int Checked
		{
			get 
			{ 
				if (!JVConvert.toBool(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "checked") ))
					return 0;
				return 1;
			}
		}
		protected int Width
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "Width"));
			}
		}
		protected int Height
		{
			get 
			{ 
				return JVConvert.toInt(XmlUtils.GetXmlProperty(m_xmlNode,"PropertySheet[@Name='Button']/", "Height"));
			}
		}
	}	
	
	public class ContainerButton : Object
	{
		protected List<ISerialize> _listProxies = new List<ISerialize>();

        /// <summary>
        /// Read from the Latchable property in Init and written as an int in OnSave.
        /// </summary>
        public Solnolia.Common.DataTypes.JetViewSystem.ButtonType ButtonType { get; private set; }

		public ContainerButton( XmlNode xmlNode ) : base(xmlNode)
		{
			CreateChildProxies();
		}

		protected override void Init( XmlNode xmlNode, Solnolia.JVERCompilerDotNet.Object Parent )
		{
			// These assignments come before the property read and base.Init, so both run with this
			// node and the Button sheet name already in place.
			m_nVersion = 2;
			m_strXMLPropSheetName = "Button";
			m_xmlNode = xmlNode;
			ButtonType = (Solnolia.Common.DataTypes.JetViewSystem.ButtonType) GetPropertyInt( "Latchable" );

			base.Init(xmlNode, Parent);
		}
        public override void OnSave(StreamWriter writer)
        {
            // Eleven properties in fixed order, then the proxy collection; reordering any of them
            // changes the saved layout.
            writer.Write(GetPropertyInt("Width"));
            writer.Write(GetPropertyInt("Height"));
            writer.Write(GetPropertyInt("BackColor"));
            writer.Write(GetPropertyInt("BorderColor"));
            writer.Write(GetPropertyInt("KeyCode"));
            writer.Write((int)ButtonType);
            writer.Write(GetPropertyInt("Latched"));
            writer.Write(GetPropertyInt("SuppressBorder"));
            writer.Write(GetPropertyInt("TransparentBackground"));
            writer.Write(GetPropertyInt("Enabled"));
            writer.Write(GetPropertyInt("NoBorder"));

            CollectionWriter cw = new CollectionWriter(writer);
            cw.WriteItems(_listProxies, CollectionType.Proxies);
        }
        /// <summary>
        /// Same lookup as Agri_Button.CreateChildProxies, but only referenced nodes whose Class
        /// attribute is CProxy become proxies and all other classes are skipped.
        /// </summary>
        protected void CreateChildProxies()
        {
            if (!IsValid) return;
            if (_listProxies.Count > 0) return;
            XmlNodeList childNodes = m_xmlNode.SelectNodes("Objects/Object");
            int nJVS_ID;
            XmlNode childNode;
            string sType;
            Proxy proxy;
            foreach (XmlNode pl in childNodes)
            {
                nJVS_ID = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(pl, "JVS-ID"));
                if (nJVS_ID >= 0 && m_xmlNode.ParentNode != null)  // JVS-ID == -1 not directly used in the canvas
                {
                    childNode = m_xmlNode.ParentNode.SelectSingleNode("Object[@JVS-ID=" + nJVS_ID + "]");
                    if (childNode != null)
                    {
                        sType = XmlUtils.GetXmlNodeAttribute(childNode, "Class");
                        if (sType != "CProxy")
                            continue;

                        proxy = new Proxy(this, childNode);
                        if (proxy.IsValid)
                            _listProxies.Add(proxy);
                    }
                }
            }
        }
	}	

}
