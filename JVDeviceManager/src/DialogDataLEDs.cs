/*
 * Holds a controller's LED-line and communication settings and moves them between an XML config
 * file on the device, an import node and an export writer. InitializeProperties fills in defaults,
 * and a subclass then sets the file path and the node paths that loading and saving depend on.
 * LoadConfigFromXML takes the LED count from a feature list; LoadServiceNodeFromXML uses it to cap
 * the LED register count and to size the LED list, so the count should be loaded first. Saving
 * reopens the existing file, overwrites only attributes that are already present, and writes the
 * whole document back.
 */
using System;
using System.Xml;
using JVDeviceManager;
using JVDeviceManager.Controls;

namespace JVDeviceManager
{
	public class DialogDataLEDsBase : DialogData
	{
		/// <summary>
		/// Mapping of each LED to its source, holding DataGridLEDs.LEDMapper objects numbered from
		/// 1; rebuilt with exactly m_ledCount entries whenever a LEDs node is parsed.
		/// </summary>
		public int						m_ledStartRegister;
		public int						m_ledCountRegister;
		public int						m_ledPollFrequency;
		public int						m_ledOnComError;
		public System.Collections.ArrayList m_leds;

		public bool						m_EnableCommunication;
		public string					m_ControllerType;
		public bool						m_HasSerial;
		public bool						m_HasEthernet;
		public System.Net.IPAddress		m_IPAddress;
		public int						m_timeOut;
		public long						m_PortNumber;
		public string					m_COMPort;
		public int						m_Baudrate;

		/// <summary>
		/// Number of LEDs the device offers; caps m_ledCountRegister and sets how many mappings are
		/// built and written back.
		/// </summary>
		public int						m_ledCount;
				
		/// <summary>
		/// Empty in the base class; a subclass must set these before any load or save, or the file
		/// check and node lookups find nothing.
		/// </summary>
		protected string				m_configFile;
		protected string				m_serviceNode;
		protected string				m_ledsNode;

		public override void InitializeProperties()
		{
			m_configFile = "";
			m_serviceNode = "";
			m_ledsNode = "";

			m_ledStartRegister = 210;
			m_ledCountRegister = 64;
			m_ledPollFrequency = 250;
			m_ledOnComError = 255;

			m_EnableCommunication = true;
			m_ControllerType = "ANY PCOMx Controller";
			m_HasSerial = false;
			m_HasEthernet = true;
			
			m_IPAddress = System.Net.IPAddress.Parse("192.168.1.1");
			m_timeOut = 2000;
			m_PortNumber = 50000;
			m_COMPort = "COM 1";
			m_Baudrate = 38400;

			m_leds = new System.Collections.ArrayList();
			m_ledCount = 8;
		}

		/// <summary>
		/// Looks for the first Feature whose Index is "12" and whose Enabled value is 1, and takes
		/// its Value as the LED count; with no match the count stays at its default of 8. Each
		/// Feature must carry Index and Enabled attributes for the comparison to work.
		/// </summary>
		public override bool LoadConfigFromXML(XmlDocument configDoc)
		{
			XmlNodeList features = configDoc.SelectNodes("JVDeviceInfo/Features/Feature");
			if (features != null)
			{
				foreach (XmlNode feature in features)
				{
					// LED Line interface
					if ((feature.Attributes["Index"].InnerText == "12") &&
						(int.Parse(feature.Attributes["Enabled"].Value) == 1))
					{
						m_ledCount = int.Parse(feature.SelectSingleNode("Value").InnerText);
						break;
					}
				}
			}
			return true;
		}
	
		public override bool LoadConfigFromDevice()
		{
			XmlDocument configDoc = null;
			try
			{
				// A missing file is not an error: configDoc stays null, nothing is changed and the
				// method still returns true.
				if (System.IO.File.Exists(this.m_configFile))
				{
					configDoc = new XmlDocument();
					using (System.IO.FileStream fileStream = new System.IO.FileStream(m_configFile, System.IO.FileMode.Open, System.IO.FileAccess.Read))
					{
						configDoc.Load(fileStream);
					}
				}
			}
			catch (System.Exception)
			{
				JVMessageBox.Show("Cannot open config file: " + m_configFile);
				return false;
			}
	
			// Load data form service node
			XmlNode serviceNode;
			if(configDoc != null)
			{
				serviceNode = configDoc.SelectSingleNode(this.m_serviceNode);
				if (serviceNode != null)
				{
					this.LoadServiceNodeFromXML(serviceNode);
				}
				// Runs the subclass hook even when the service node is absent; its return value is
				// ignored.
				this.LoadXMLConfigFromDevice(configDoc);
			}
			return true;
		}

		/// <summary>
		/// Every attribute is optional: a present value overwrites the current field and a missing
		/// one keeps it. int.Parse and IPAddress.Parse throw on malformed text, and that exception
		/// is not caught here.
		/// </summary>
		private bool LoadServiceNodeFromXML(XmlNode service)
		{
			if (service != null)
			{
				XmlAttribute attr = service.Attributes["InterfaceType"];
				int		interfaceType;
				if (attr != null)
				{
					interfaceType = int.Parse(attr.Value);
					SetInterfaceType(interfaceType);
				}

				attr = service.Attributes["ControllerType"];
				int		controllerType;
				if (attr != null)
				{
					controllerType = int.Parse(attr.Value);
					this.m_ControllerType = "ANY PCOMx Controller";
				}
				
				attr = service.Attributes["IPAddress"];
				if (attr != null)
				{
					this.m_IPAddress = System.Net.IPAddress.Parse(attr.Value);
				}
				
				attr = service.Attributes["SerialPort"];
				if (attr != null)
				{
					// The "COM " prefix is stripped again on save with Remove(0, 4), so "3"
					// becomes "COM 3" and is later written back as "3".
					this.m_COMPort = "COM " + attr.Value;
				}

				attr = service.Attributes["SendPortNumber"];
				if (attr != null)
				{
					this.m_PortNumber = long.Parse(attr.Value);
					// A stored port of 0 stands for 50000, and saving maps 50000 back to 0, so the
					// two values round-trip through the file.
					if (this.m_PortNumber == 0)
						this.m_PortNumber = 50000;
				}

				attr = service.Attributes["TimeOut"];
				if (attr != null)
				{
					this.m_timeOut = int.Parse(attr.Value);
				}

				attr = service.Attributes["Baudrate"];
				if (attr != null)
				{
					this.m_Baudrate = int.Parse(attr.Value);
				}

				attr = service.Attributes["Disabled"];
				if (attr != null)
				{
					// The file stores a Disabled flag, so the value is inverted: Disabled=1 gives
					// m_EnableCommunication false.
					this.m_EnableCommunication = Utils.GetBoolValFromInt(int.Parse(attr.Value)) == false;
				}

				XmlNode leds = service.SelectSingleNode("LEDs");
				if (leds != null)
				{
					attr = leds.Attributes["StartRegister"];
					if (attr != null)
					{
						this.m_ledStartRegister = int.Parse(attr.Value);
					}

					attr = leds.Attributes["Count"];
					if (attr != null)
					{
						this.m_ledCountRegister = int.Parse(attr.Value);
					}

					// Clamps the register count to the available LEDs, so with Count=64 and
					// m_ledCount=8 the result is 8.
					if (this.m_ledCountRegister > this.m_ledCount)
					{
						this.m_ledCountRegister = this.m_ledCount;
					}


					attr = leds.Attributes["PollFrequency"];
					if (attr != null)
					{
						this.m_ledPollFrequency = int.Parse(attr.Value);
					}

					attr = leds.Attributes["OnComError"];
					if (attr != null)
					{
						this.m_ledOnComError = int.Parse(attr.Value);
					}

					// The list is rebuilt only when a LEDs node exists; otherwise the previous
					// mappings remain.
					XmlNodeList ledList = leds.SelectNodes("LED");
					this.m_leds.Clear();
					for(int i=0; i<this.m_ledCount; i++)
					{
						DataGridLEDs.eLEDSource src = DataGridLEDs.eLEDSource.Display;
						// LED entries are matched by position, not by any Number attribute, and
						// missing entries or Source attributes fall back to Display.
						if((ledList != null) && (ledList.Count > i))
						{
							attr = ledList[i].Attributes["Source"];
							if (attr != null)
							{
								src = (DataGridLEDs.eLEDSource) int.Parse(attr.Value);
							}
						}
						this.m_leds.Add(new DataGridLEDs.LEDMapper(i+1, src));	
					}
				}
				return true;
			}
			return false;

		}
		/// <summary>
		/// Subclass hook that receives the whole document after the service node has been read.
		/// </summary>
		protected virtual bool LoadXMLConfigFromDevice(XmlDocument configDoc)
		{
			return false;
		}

		/// <summary>
		/// Returns false when the file does not exist, because nothing is created from scratch.
		/// Attributes and LED elements that are missing are not added, only existing ones are
		/// updated.
		/// </summary>
		public override bool SaveConfigToDevice()
		{
			XmlDocument configDoc = null;
			System.IO.FileStream fileStream = null;
			if (System.IO.File.Exists(m_configFile))
			{
				configDoc = new XmlDocument();
				try
				{
					fileStream = new System.IO.FileStream(m_configFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					configDoc.Load(new XmlTextReader(fileStream));
					// The read stream is closed here because the same file is reopened for writing
					// further down.
					fileStream.Close();
				}
				catch (System.Exception)
				{
					if (fileStream != null)
						fileStream.Close();
					JVMessageBox.Show("Cannot open config file: " + m_configFile);
					return false;
				}
			}

			// Load data form service node
			if(configDoc != null)
			{
				XmlNode serviceNode = configDoc.SelectSingleNode(this.m_serviceNode);
				if (serviceNode != null)
				{
					XmlAttribute attr = serviceNode.Attributes["InterfaceType"];
					if (attr != null)
					{
						attr.Value = GetInterfaceType().ToString();
					}
			
					attr = serviceNode.Attributes["ControllerType"];
					if (attr != null)
					{
						// Always writes the fixed code "254", whatever m_ControllerType holds.
						attr.Value = "254";
					}
			
					attr = serviceNode.Attributes["IPAddress"];
					if (attr != null)
					{
						attr.Value = this.m_IPAddress.ToString();
					}
			
					attr = serviceNode.Attributes["SerialPort"];
					if (attr != null)
					{
						// Expects the "COM " prefix added on load; a value shorter than four
						// characters would make Remove throw.
						attr.Value = this.m_COMPort.Remove(0, 4);
					}
			
					attr = serviceNode.Attributes["SendPortNumber"];
					if (attr != null)
					{
						long port = m_PortNumber;
						if (port == 50000)
							port = 0;

						attr.Value = port.ToString();
					}
			
					attr = serviceNode.Attributes["TimeOut"];
					if (attr != null)
					{
						attr.Value = this.m_timeOut.ToString();
					}
			
					attr = serviceNode.Attributes["Baudrate"];					
					if (attr != null)
					{
						attr.Value = this.m_Baudrate.ToString();
					}
			
					attr = serviceNode.Attributes["Disabled"];
					if (attr != null)
					{
						attr.Value = Utils.GetIntValFromBool(!this.m_EnableCommunication).ToString();
					}
				}

				XmlNode leds = configDoc.SelectSingleNode(this.m_ledsNode);
				if (leds != null)
				{
					XmlAttribute attr = leds.Attributes["StartRegister"];
					if (attr != null)
					{
						attr.Value = this.m_ledStartRegister.ToString();
					}

					attr = leds.Attributes["Count"];
					if (attr != null)
					{
						attr.Value = this.m_ledCountRegister.ToString();
					}

					attr = leds.Attributes["PollFrequency"];
					if (attr != null)
					{
						attr.Value = this.m_ledPollFrequency.ToString();
					}

					attr = leds.Attributes["OnComError"];
					if (attr != null)
					{
						attr.Value = this.m_ledOnComError.ToString();
					}
				}

				// Visits at least 8 LED nodes. With m_ledCount=4 and eight nodes in the file,
				// nodes 0–3 get the mapped source and nodes 4–7 get "1". With m_ledCount=12 and
				// eight nodes, only eight are updated. m_leds must already hold m_ledCount
				// entries, as a prior load leaves it.
				XmlNodeList ledList = configDoc.SelectNodes(this.m_ledsNode + "/LED");
				int anz = m_ledCount;
				if (anz < 8)
					anz = 8;

				for(int i=0; i<anz; i++)
				{
					if((ledList != null) && (ledList.Count > i))
					{
						XmlAttribute attr = ledList[i].Attributes["Source"];
						if (attr != null)
						{
							if (i < m_ledCount)
								attr.Value  = ((int) ((DataGridLEDs.LEDMapper) this.m_leds[i]).LEDSource).ToString();
							else
								attr.Value  = "1";
						}
					}
				}

				// Called before writing, so changes the subclass makes to the document are
				// included in the saved file.
				SaveXMLConfigToDevice(configDoc);

				// Overwrites the file completely with the edited document.
				using (System.IO.StreamWriter writer = new System.IO.StreamWriter(this.m_configFile, false))
				{
					configDoc.Save(writer);
				}
				configDoc = null;
				return true;
			}
	
			return false;
		}

		protected virtual bool SaveXMLConfigToDevice(XmlDocument configDoc)
		{
			return false;
		}


		/// <summary>
		/// Parses the given node with the same rules as the file's service node; setting IsModified
		/// also raises MustReboot.
		/// </summary>
		public override bool ImportConfigFromXML(XmlNode dataNode)
		{
			if (dataNode != null)
			{
				LoadServiceNodeFromXML(dataNode);

				IsModified = true;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Writes attributes onto whatever element the caller has open, then a LEDs child with at
		/// least 8 LED elements numbered from 1. Here the loop length follows m_leds.Count, not
		/// m_ledCount, and entries beyond the list get Source "1".
		/// </summary>
		public override bool ExportConfigToXML(XmlTextWriter writer)
		{
			if (writer != null)
			{
				writer.WriteAttributeString("InterfaceType", GetInterfaceType().ToString());
				writer.WriteAttributeString("ControllerType", "254");

				writer.WriteAttributeString("IPAddress", this.m_IPAddress.ToString());
				writer.WriteAttributeString("SerialPort", this.m_COMPort.Remove(0, 4));
				writer.WriteAttributeString("ReceivePortNumber", "0");

				if (this.m_PortNumber == 50000)
				{
					writer.WriteAttributeString("SendPortNumber", "0");
				}
				else
				{
					writer.WriteAttributeString("SendPortNumber", this.m_PortNumber.ToString());
				}


				writer.WriteAttributeString("TimeOut", this.m_timeOut.ToString());
				writer.WriteAttributeString("Baudrate", this.m_Baudrate.ToString());
				writer.WriteAttributeString("Disabled", this.m_EnableCommunication ? "0" : "1");

				writer.WriteStartElement("LEDs");
				writer.WriteAttributeString("StartRegister", this.m_ledStartRegister.ToString());
				writer.WriteAttributeString("Count", this.m_ledCountRegister.ToString());
				writer.WriteAttributeString("PollFrequency", this.m_ledPollFrequency.ToString());
				writer.WriteAttributeString("OnComError", this.m_ledOnComError.ToString());

				int anz = this.m_leds.Count;
				if (anz < 8)
					anz = 8;

				for(int i=1; i<=anz; i++)
				{
					writer.WriteStartElement("LED");
					writer.WriteAttributeString("Number", i.ToString());
					if (i <= this.m_leds.Count)
						writer.WriteAttributeString("Source", ((int) ((DataGridLEDs.LEDMapper) m_leds[i-1]).LEDSource).ToString());
					else
						writer.WriteAttributeString("Source", "1");
					writer.WriteEndElement();
				}
				writer.WriteEndElement();

				return true;
			}
			
			return false;
		}

		/// <summary>
		/// Interface code 0 means serial; any other state is reported as 3.
		/// </summary>
		private int GetInterfaceType()
		{
			if(this.m_HasSerial)
				return 0;
			else
				return 3;
		}

		/// <summary>
		/// Leaves exactly one of the two flags set: 0 selects serial, and every other value, 3 or
		/// not, selects Ethernet.
		/// </summary>
		private void SetInterfaceType(int type)
		{
			this.m_HasSerial = false;
			this.m_HasEthernet = false;
			if (type == 0)
				this.m_HasSerial = true;
			else if (type == 3)
				this.m_HasEthernet = true;
			else
				this.m_HasEthernet = true;
		}

		/// <summary>
		/// MustReboot is OR-ed with each assigned value, so once set it stays true even if
		/// IsModified is later cleared.
		/// </summary>
		public override bool IsModified
		{
			get 
			{
				return base.IsModified;
			}
			set
			{
				base.IsModified = value;
				MustReboot |= value;
			}
		}
	}

	/// <summary>
	/// Binds the base logic to concrete paths and wraps the import and export data in a Service
	/// element. ExportConfigToXML writes Service around the base attributes, and
	/// ImportConfigFromXML looks for that Service child, so the two match.
	/// </summary>
	public class DialogDataLEDs : DialogDataLEDsBase
	{
		public override void InitializeProperties()
		{
			base.InitializeProperties();

			m_configFile = Common.DevicePath.Map("\\Flash\\Solnolia\\USB\\BLKConf.xml");
			m_serviceNode = "JETBLKConfiguration/Services/Service";
			m_ledsNode = "JETBLKConfiguration/Services/Service/LEDs";
		}

		public override bool ImportConfigFromXML(XmlNode dataNode)
		{
			if (dataNode != null)
			{
				XmlNode serviceNode = dataNode.SelectSingleNode("Service");
				if (serviceNode != null)
				{
					base.ImportConfigFromXML(serviceNode);
					IsModified = true;
					return true;
				}
			}
			return false;
		}

		public override bool ExportConfigToXML(XmlTextWriter writer)
		{
			if (writer != null)
			{
				writer.WriteStartElement("Service");
				base.ExportConfigToXML(writer);
				writer.WriteEndElement();
				return true;
			}
			
			return false;
		}

		public override bool SaveConfigToDevice()
		{
			return base.SaveConfigToDevice();
		}
	}
}
