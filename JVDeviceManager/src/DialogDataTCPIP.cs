/*
 * Keeps the TCP/IP settings of one adapter (a DHCP flag plus IPv4 address, subnet mask and
 * gateway) in public fields and moves them to and from the registry key Comm\LAN90001\Parms\TcpIP
 * under HKEY_LOCAL_MACHINE and XML. InitializeProperties sets defaults, and LoadConfigFromDevice
 * overwrites them from the key. SaveConfigToDevice writes them back and then calls the native
 * RebindAdapter. ImportConfigFromXML and ExportConfigToXML share four element names, and import
 * sets IsModified only for values that differ.
 */
using System;

using System.Xml;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace JVDeviceManager
{
    /// <summary>
    /// Summary description for DialogDataTCPIP.
    /// </summary>
    internal class DialogDataTCPIP : DialogData
    {
		[DllImport("JVSystem.dll")]
		static extern bool RebindAdapter();

		public bool m_useDHCP;
		public IPAddress m_ipAddress;
		public IPAddress m_subNet;
		public IPAddress m_gateWay;

        public override void InitializeProperties()
		{
			m_useDHCP = true;
			m_ipAddress = IPAddress.Parse("192.168.1.1");
			m_subNet = IPAddress.Parse("255.255.255.0");
			// The default gateway is 0.0.0.0.
			m_gateWay = new IPAddress((long)0);
		}

		public override bool LoadConfigFromDevice()
		{
			Boolean loadOK = true;
			RegistryKey localMachine;
			localMachine = Registry.LocalMachine;
			RegistryKey devDevice = null;
			try 
			{
                devDevice = localMachine.OpenSubKey("Comm\\LAN90001\\Parms\\TcpIP");
				// A missing key leaves devDevice null, and a missing or non-integer EnableDHCP
				// fails the cast; either way control goes to the catch. Fields read before the
				// failing value keep their new values, so a failed load can leave defaults and
				// device values mixed.
				this.m_useDHCP = Utils.GetBoolValFromInt ((int)devDevice.GetValue("EnableDHCP"));
				string[] values = (string[])devDevice.GetValue ("IpAddress");
				// Only the first string of the multi-string value is used; an empty array or
				// malformed text also ends the load with false.
				this.m_ipAddress = IPAddress.Parse (values[0]);
				values = (string[])devDevice.GetValue ("Subnetmask");
				this.m_subNet = IPAddress.Parse (values[0]);
				values = (string[])devDevice.GetValue ("DefaultGateway");
				this.m_gateWay = IPAddress.Parse (values[0]);
				devDevice.Close();
			}
			catch (Exception )
			{
				if (devDevice != null)
				{
					devDevice.Close ();
				}
				loadOK = false;
			}
			return loadOK;
		}

		public override bool SaveConfigToDevice ()
		{
			Boolean saveOK = true;
			RegistryKey localMachine;
			localMachine = Registry.LocalMachine;
			RegistryKey devDevice = null;
			try 
			{
                devDevice = localMachine.OpenSubKey("Comm\\LAN90001\\Parms\\TcpIP", true);
				// Stored as DWORD 1 for DHCP on and 0 for off.
				devDevice.SetValue ("EnableDHCP", Utils.GetIntValFromBool(this.m_useDHCP)
					, RegistryValueKind.DWord);
				string[] values = new string[1];
				values[0] = this.m_ipAddress.ToString();
				devDevice.SetValue ("IpAddress", values
					, RegistryValueKind.MultiString);
				// Mono's registry keeps the array itself, so each value gets its own
				values = new string[] { this.m_subNet.ToString() };
				devDevice.SetValue ("Subnetmask", values
					, RegistryValueKind.MultiString);
				values = new string[] { this.m_gateWay.ToString() };
				devDevice.SetValue ("DefaultGateway", values
					, RegistryValueKind.MultiString);
				devDevice.Flush ();
				devDevice.Close();
			}
			catch (Exception )
			{
				if (devDevice != null)
				{
					devDevice.Close ();
				}
				saveOK = false;
			}

			// also rebind the adapter. If the call throws, just leave it, the new settings will
			// be used next time the outdoor reader is rebooted.
			try 
			{
				// Runs even when the registry write failed; a false return marks the save as
				// failed.
				if (!RebindAdapter())
				{
					saveOK = false;
				}
			}
			catch (Exception )
			{
			}
			return saveOK;
		}

		public override bool ImportConfigFromXML(XmlNode dataNode)
		{
			if (dataNode != null)
			{
				XmlNode hasDHCP = dataNode.SelectSingleNode ("UseDHCP");

				// we read the values into temp variables to avoid dialogfields being updated and 
				// set as modified, if we are sure of an error in the xml file.
				if (hasDHCP != null)
				{
					// Positive numbers mean DHCP on. Text that is not an integer throws
					// FormatException, which is not caught here, so the remaining elements are not
					// read.
					Boolean useDHCP = Utils.GetBoolValFromInt (Int32.Parse(hasDHCP.InnerText));
					if (this.m_useDHCP != useDHCP)
					{
						this.m_useDHCP = useDHCP;
						IsModified = true ;
					}
				}
				
				XmlNode ipAddress = dataNode.SelectSingleNode ("IPAddress");
				// Compares numeric addresses rather than text, so an element equal to the stored
				// address leaves IsModified untouched; invalid text throws FormatException from
				// Parse.
				if ((ipAddress != null) 
					&& (this.m_ipAddress.Address != IPAddress.Parse(ipAddress.InnerText).Address))
				{
					this.m_ipAddress = IPAddress.Parse(ipAddress.InnerText);
					IsModified = true ;
				}

				XmlNode subNet = dataNode.SelectSingleNode ("Subnet");
				if ((subNet != null)
					&& (this.m_subNet.Address != IPAddress.Parse(subNet.InnerText).Address))
				{
					this.m_subNet = IPAddress.Parse (subNet.InnerText);
					IsModified = true ;
				}

				XmlNode gateWay = dataNode.SelectSingleNode ("Gateway");
				if ((gateWay != null)
					&& (this.m_gateWay.Address != IPAddress.Parse(gateWay.InnerText).Address))
				{
					this.m_gateWay = IPAddress.Parse (gateWay.InnerText);
					IsModified = true ;
				}
				// True whenever dataNode exists, even if none of the four elements is present.
				return true;
			}
			return false;
		}

		public override bool ExportConfigToXML(XmlTextWriter writer)
		{
			if (writer != null)
			{
				// Writes 1 or 0 so that ImportConfigFromXML reads it back through
				// GetBoolValFromInt.
				writer.WriteElementString ("UseDHCP", this.m_useDHCP ? "1" : "0");
				writer.WriteElementString("IPAddress", this.m_ipAddress.ToString());
				writer.WriteElementString ("Subnet", this.m_subNet.ToString());
				writer.WriteElementString ("Gateway", this.m_gateWay.ToString());
				return true;
			}
			return false;
		}
    }
}
