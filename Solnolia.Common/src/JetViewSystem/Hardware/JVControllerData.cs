using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Net;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Jet32Connection;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Properties;
using static Solnolia.Jet32DotNet.Jet32;

namespace Solnolia.Common.JetViewSystem.Hardware
{
    /// <summary>
    /// Derives from PropertyFilter so that FilterControllerProperties can add or remove grid rows
    /// by property name. Implements IJetTypeListConverterConformable through GetValuesCollection,
    /// whose keys match the names given in the PropertyJetTypeList attributes below.
    /// </summary>
    public class JVControllerData : PropertyFilter, IJetTypeListConverterConformable, INotifyPropertyChanged
    {
        #region Members

        // OnCanUseAnyController
        public event EventHandler<JVControllerDataEventArgs> OnCanUseAnyController;

        // modified
        private bool IsModified { get; set; }

        // can use any controller
        protected bool CanUseAnyController
        {
            // Evaluated fresh on each read by raising OnCanUseAnyController, so the answer can
            // change between calls. It is false when nothing is subscribed.
            get
            {
                if (this.OnCanUseAnyController != null)
                {
                    var eventArgs = new JVControllerDataEventArgs();
                    this.OnCanUseAnyController(this, eventArgs);

                    return eventArgs.Result;
                }

                return false;
            }
        }

        // show default value in properties
        private bool _showDefaultValueInProperties = false;
        /// <summary>
        /// When true, the getters that pass this flag return the template's DefaultValue in place
        /// of a stored literal "default" (compared case-insensitively). This applies to IPAddress,
        /// PortSend, PortReceive, COMPort, Baudrate, UseTCP, ForceOldProtocol, Timeout and
        /// ReconnectInterval.
        /// </summary>
        [Browsable(false)]
        public bool ShowDefaultValueInProperties
        {
            get { return _showDefaultValueInProperties; }
            set { _showDefaultValueInProperties = value; }
        }

        // properties
        private Dictionary<string, JVHardwareProperty> _dictDispID2HWProperty = null;
        /// <summary>
        /// Returns the live dictionary itself, so changes made through it affect this object's
        /// values directly. It is null until InitNew or Load has run.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, JVHardwareProperty> DictDispID2HWProperty
        {
            get { return _dictDispID2HWProperty; }
        }

        // interface-id
        [Browsable(false)]
        public JET32INTERFACEDotNet InterfaceTypeID
        {
            // Reads ID_INTERFACE_TYP without the default substitution and converts the stored text
            // to a number before casting it to the interface enum.
            get
            {
                var uInterfaceID = JVConvert.ToUInt(GetHWPropValueString("ID_INTERFACE_TYP", "", false));
                return (JET32INTERFACEDotNet) uInterfaceID;
            }
            // ID_INTERFACE_TYP is written first because the following SetHWPropValue calls may
            // fall back to AddHardwareProperty, which looks up the template of the interface now
            // stored. In any-controller mode the controller type and TCP flag are rewritten to
            // match: UDP stores 253 with ID_USE_TCP "0", and every other interface stores
            // ANY_CONTROLLER_TCP with "1".
            set 
            { 
                SetHWPropValue("ID_INTERFACE_TYP", ((int)value).ToString());

                if (this.CanUseAnyController)
                {
                    // Can use any controller
                    if ((value == JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP))
                    {
                        SetHWPropValue("ID_CONTROLLER_TYP", 253.ToString()); // any controller over udp
                        SetHWPropValue("ID_USE_TCP", 0.ToString());
                    }
                    else // TCP
                    {
                        // any controller over tcp
                        SetHWPropValue("ID_CONTROLLER_TYP", ((int)JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP).ToString());
                        SetHWPropValue("ID_USE_TCP", 1.ToString());
                    }
                }
            }
        }

        // ServiceID_RelativePath
        [Browsable(false)]
        public string ServiceID_RelativePath
        {
            // Looks up the template for the current interface each time and yields an empty string
            // when no template exists for it.
            get
            {
                JVCommServiceTemplate commServiceTemplate;
                if (!JVCommServiceTemplates.GetCommunicationServiceTemplate(this.InterfaceTypeID, out commServiceTemplate))
                {
                    return "";
                }

                return commServiceTemplate.RelativeFileName;
            }
        }

        // controller name
        private string _controllerName;
        /// <summary>
        /// The setter writes the backing field, raises ControllerNameChangedEvent and then
        /// PropertyChanged. InitNew sets the field directly, so it raises neither event.
        /// </summary>
        [PropertyOrder(0)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Name")]
        [Description("Name of the Controller")]
        public string ControllerName
        {
            get { return _controllerName; }
            set 
            { 
                _controllerName = value; 
                IsModified = true;

                // Notify
                OnControllerNameChanged();
                NotifyPropertyChanged("ControllerName");
            }
        }
        /// <summary>
        /// By the ComponentModel ShouldSerializeX/ResetX naming pattern, returning false reports
        /// the value as needing no persistence, so designers and the grid do not show it as
        /// changed. The empty ResetX methods here and below change nothing.
        /// </summary>
        public bool ShouldSerializeControllerName() { return false; }
        public void ResetControllerName() { }

        // interface
        [PropertyOrder(1)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Interface")]
        [Description("Type of interface")]
        [PropertyJetTypeList("Jet32InterfaceColl", "ToString")]
        [TypeConverter(typeof(JetTypeListConverter))]
        public string Interface
        {
            // Turns the stored numeric interface ID into the display name used by the
            // Jet32InterfaceColl drop-down.
            get
            {
                var unInterfaceID = JVConvert.ToUInt(GetHWPropValueString("ID_INTERFACE_TYP", "", false));
                return Jet32Ex2DotNet.GetJet32InterfaceName(unInterfaceID);
            }
            set 
            { 
                // Assigning through InterfaceTypeID can rewrite the controller type in
                // any-controller mode. This must happen before OnInterfaceChanged, because that
                // method rebuilds the controller list from Interface and ControllerType.
                this.InterfaceTypeID = (JET32INTERFACEDotNet)(int)Jet32Ex2DotNet.GetJet32InterfaceID(value);
                OnInterfaceChanged();
                NotifyPropertyChanged("Interface");
            }
        }
        public bool ShouldSerializeInterface() { return false; }
        public void ResetInterface() { }

        // controller id
       [Browsable(false)]
        public int ControllerType
        {
            // In any-controller mode the result is derived from the interface alone and the stored
            // value is ignored. Otherwise the stored ID_CONTROLLER_TYP is parsed. Unlike the
            // GetHWPropValue helpers, a missing entry yields ANY_CONTROLLER_TCP without adding
            // anything to the dictionary.
            get
            {
                if (this.CanUseAnyController)
                {
                    if ( this.InterfaceTypeID == JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP)
                    {
                        return 253;
                    }
                    else // TCP, ETHERNET
                    {
                        return (int)JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP;
                    }                    
                }

                JET32CONTROLLERTYPEDotNet nControllerID = JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP;
                JVHardwareProperty hwProp;
                if (_dictDispID2HWProperty.TryGetValue("ID_CONTROLLER_TYP", out hwProp))
                {
                    nControllerID = (JET32CONTROLLERTYPEDotNet)JVConvert.toInt(hwProp.Value);
                }

                return (int)nControllerID;
            }
            set 
            {                 
                 // In any-controller mode the incoming value is discarded and the
                 // interface-derived controller type is stored instead. So setting any controller
                 // while on UDP still stores 253.
                 if (!this.CanUseAnyController)
                 {
                     SetHWPropValue("ID_CONTROLLER_TYP", value.ToString());
                 }
                 else
                 {
                    if (this.InterfaceTypeID == JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP)
                    {
                        SetHWPropValue("ID_CONTROLLER_TYP", 253.ToString());
                    }
                    else // TCP, ETHERNET
                    {
                        SetHWPropValue("ID_CONTROLLER_TYP", ((int)JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP).ToString());
                    }
                 }
            }
        }

        // controller id as name
        [PropertyOrder(3)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Controller")]
        [Description("Type of controller")]
        [PropertyJetTypeList("Jet32ControllerColl", "ToString")]
        [TypeConverter(typeof(JetTypeListConverter))]
        public string ControllerTypeName
        {
            // The setter converts the chosen name to its controller ID and stores it through
            // ControllerType, which ignores it in any-controller mode. It then refilters the grid
            // rows.
            get { return Jet32Ex2DotNet.GetJet32ControllerName((uint)ControllerType); }
            set 
            { 
                var unControllerID = Jet32Ex2DotNet.GetJet32ControllerID(value);
                ControllerType = (int)unControllerID;
                OnControllerTypeChanged();
                NotifyPropertyChanged("ControllerTypeName");
            }
        }
        public bool ShouldSerializeControllerTypeName() { return false; }
        public void ResetControllerTypeName() { }

        // IP Address -> PortSend, PortReceive
        [Browsable(false)]
        public IPAddress IPAddress
        {
            get
            {
                IPAddress ipAddress;
                IPAddress.TryParse(GetHWPropValueString("ID_IPADDRESS", "192.168.0.0", _showDefaultValueInProperties), out ipAddress);
                return ipAddress;
            }
            set
            {
                // Stores the address's textual form and notifies under the name IPAddress, not
                // IP_Address.
                SetHWPropValue("ID_IPADDRESS", value.ToString());
                NotifyPropertyChanged("IPAddress");
            }
        }

        [PropertyOrder(4)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("IP Address")]
        [Description("IP-Address of controller")]
        public string IP_Address
        {
            // String form of IPAddress for the grid. The setter accepts only text that
            // IPAddress.TryParse can read.
            get { return this.IPAddress.ToString(); }
            set 
            { 
                IPAddress ipAddress;
                if (IPAddress.TryParse(value, out ipAddress))
                {
                    this.IPAddress = ipAddress;
                }
                else
                {
                    // Rejects unparsable input before anything is written, so the stored address
                    // stays as it was.
                    throw new ArgumentException("Invalid IP Address!");
                }
            }
        }
         public bool ShouldSerializeIP_Address() { return false; }
        public void ResetIP_Address() { }

        [PropertyOrder(5)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Send Port")]
        [Description("Port to send. If 'default' any free port is used by the communication-service.")]
        public string PortSend
        {
            // Reads the send port from ID_PORT_NUMBER_TCPSEND. A missing entry is added with the
            // text "default".
            get { return GetHWPropValueString("ID_PORT_NUMBER_TCPSEND", "default", _showDefaultValueInProperties); }
            set 
            {
                // Normalizes the input: it is lowercased, "0" and "default" are stored unchanged,
                // and an integer is stored in canonical form. Int32.TryParse with default styles
                // allows surrounding spaces and leading zeros, so " 0080 " becomes "80". Any other
                // text, such as "abc", becomes "default".
                string val = value.ToLower();
                if ( val != 0.ToString() && val != "default")
                {
                    int iport = 0;
                    if (!Int32.TryParse(val, out iport))
                    {
                        val = "default";
                    }
                    else
                    {
                        val = iport.ToString();
                    }
                }

                SetHWPropValue("ID_PORT_NUMBER_TCPSEND", val);
                NotifyPropertyChanged("PortSend");
            }
        }
        public bool ShouldSerializePortSend() { return false; }
        public void ResetPortSend() { }

        [PropertyOrder(6)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Receive Port")]
        [Description("Port to receive. If 'default' any free port is used by the communication-service.")]
        public string PortReceive
        {
            // Same storage and normalization rules as PortSend, applied to ID_PORT_NUMBER_RECEIVE.
            get { return GetHWPropValueString("ID_PORT_NUMBER_RECEIVE", "default", _showDefaultValueInProperties); }
            set 
            {
                string val = value.ToLower();
                if ( val != 0.ToString() && val != "default")
                {
                    int iport = 0;
                    if (!Int32.TryParse(val, out iport))
                    {
                        val = "default";
                    }
                    else
                    {
                        val = iport.ToString();
                    }
                }

                SetHWPropValue("ID_PORT_NUMBER_RECEIVE", val);
                NotifyPropertyChanged("PortReceive");
            }
        }
         public bool ShouldSerializePortReceive() { return false; }
        public void ResetPortReceive() { }
        
        // com port
        [PropertyOrder(7)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Serial Port")]
        [Description("Serial port number")]
        [PropertyJetTypeList("COMPortColl", "Description")]
        [TypeConverter(typeof(JetTypeListConverter))]
        public string COMPort
        {
            get
            {
                // The stored integer, 1 if missing, is cast to COMPortType and shown as that enum
                // value's description. The setter maps a description back through
                // GetEnumFromString and stores the enum's integer.
                var comPortType = (COMPortType)this.GetHWPropValueInt("ID_SERIAL_PORT", 1, _showDefaultValueInProperties);
                return JVConvert.ToEnumDescription(comPortType);
            }
            set 
            {
                var comPortType = JVConvert.GetEnumFromString<COMPortType>(value);
                this.SetHWPropValue("ID_SERIAL_PORT", ((int)comPortType).ToString());
                this.NotifyPropertyChanged("COMPort");
            }
        }
         public bool ShouldSerializeCOMPort() { return false; }
        public void ResetCOMPort() { }

        // baudrate
        [PropertyOrder(8)]
        [DisplayName("Baudrate")]
        [Browsable(true)]
        [Category("Controller Settings")]
        [Description("Baudrate")]
        [PropertyJetTypeList("BaudrateColl", "ToString")]
        [TypeConverter(typeof(JetTypeListConverter))]
        public string Baudrate
        {
            get 
            {
                // Returns the stored text as-is, with "9600" when the entry is missing. The setter
                // stores whatever string it receives without checking it against BaudrateColl.
                return GetHWPropValueString("ID_BAUDRATE", 9600.ToString(), this._showDefaultValueInProperties);
            }
            set 
            {
                SetHWPropValue("ID_BAUDRATE", value);
                NotifyPropertyChanged("Baudrate");
            }
        }
         public bool ShouldSerializeBaudrate() { return false; }
        public void ResetBaudrate() { }

        // use TCP
        [PropertyOrder(9)]
        [Browsable(false)]
        [Category("Controller Settings")]
        [DisplayName("Use TCP")]
        [Description("Use TCP")]
        public bool UseTCP
        {
            get
            {
                // In any-controller mode on plain ETHERNET the flag reads as true whatever is
                // stored. Otherwise the stored flag is returned, defaulting to true.
                if (this.CanUseAnyController)
                {
                    if (this.InterfaceTypeID == JET32INTERFACEDotNet.INTERFACE_ETHERNET)
                    {
                        return true;
                    }
                }

                return this.GetHWPropValueBool("ID_USE_TCP", true, _showDefaultValueInProperties);
            }
            set
            {
                // In any-controller mode on plain ETHERNET the setter always stores "1" and
                // ignores the value passed in. In every other case the flag is stored as "1" or
                // "0".
                if (this.CanUseAnyController)
                {
                    if (this.InterfaceTypeID == JET32INTERFACEDotNet.INTERFACE_ETHERNET)
                    {
                        SetHWPropValue("ID_USE_TCP", "1");
                    }
                    else
                    {
                        SetHWPropValue("ID_USE_TCP", (value ? "1" : "0"));
                    }
                }
                else
                {
                    SetHWPropValue("ID_USE_TCP", (value ? "1" : "0"));
                }
                this.NotifyPropertyChanged("UseTCP");
            }
        }
        public bool ShouldSerializeUseTCP() { return false; }
        public void ResetUseTCP() { }


        [Browsable(false)]
        public bool ForceOldProtocol
        {
            // Stored as "1" or "0". A missing entry is added from the template with true.
            get { return GetHWPropValueBool("ID_FORCE_OLD_PROTOCOL", true, _showDefaultValueInProperties); }
            set
            {
                this.SetHWPropValue("ID_FORCE_OLD_PROTOCOL", (value ? "1" : "0"));
                this.NotifyPropertyChanged("ForceOldProtocol");
            }
        }
         public bool ShouldSerializeForceOldProtocol() { return false; }
        public void ResetForceOldProtocol() { }

        // timeout
        [PropertyOrder(11)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Timeout")]
        [Description("Timeout in milliseconds")]
        public int Timeout
        {
            // Milliseconds. A missing entry is added with 2000 and that value is returned.
            get { return GetHWPropValueInt("ID_TIMEOUT", 2000, this._showDefaultValueInProperties); }
            set
            {
                this.SetHWPropValue("ID_TIMEOUT", value.ToString());
                this.NotifyPropertyChanged("Timeout");
            }
        }
         public bool ShouldSerializeTimeout() { return false; }
        public void ResetTimeout() { }

        // timeout for reconnecting
        [PropertyOrder(12)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Reconnect")]
        [Description("Reconnect interval in milliseconds")]
        public int ReconnectInterval
        {
            // Milliseconds. A missing entry is added with 5000 and that value is returned.
            get { return GetHWPropValueInt("ID_RECONNECT_INTERVAL", 5000, this._showDefaultValueInProperties); }
            set
            {
                this.SetHWPropValue("ID_RECONNECT_INTERVAL", value.ToString());
                this.NotifyPropertyChanged("ReconnectInterval");
            }
        }
         public bool ShouldSerializeReconnectInterval() { return false; }
        public void ResetReconnectInterval() { }

        // test connection
        [PropertyOrder(13)]
        [Browsable(true)]
        [Category("Controller Settings")]
        [DisplayName("Test")]
        [Description("Try to connect to controller.")]
        [Editor("Solnolia.Controls.JetUITypeEditor.JetJet32TestConnectionUITypeEditor, JetControlsJVS", typeof(UITypeEditor))]
        public string TestConnection
		{
			// Fixed label for the grid row that opens the UI type editor named in the Editor
			// attribute. The setter discards anything written.
			get { return "Test connection ..."; }
            set { ; }
        }
         public bool ShouldSerializeTestConnection() { return false; }
        public void ResetTestConnection() { }
	
        #endregion // Members


        #region Methods

        // getter
        private bool GetHWPropValueBool(string dispID, bool defaultValue, bool useDefaultValue)
        {
            // An entry found with useDefaultValue true and stored text "default" in any case
            // returns the template's DefaultValue converted to bool. An empty stored value is
            // replaced in the entry by "1" or "0" from defaultValue, so the fallback sticks for
            // later reads and Save. A missing entry is added from the template. If the template
            // lacks this DispID, nothing is added and defaultValue is returned on every call.
            JVHardwareProperty hwProp;
            if (_dictDispID2HWProperty.TryGetValue(dispID, out hwProp))
            {
                if ((useDefaultValue) &&
                    hwProp.Value.Equals("default", StringComparison.OrdinalIgnoreCase))
                {
                    return JVConvert.toBool(hwProp.DefaultValue);
                }

                if (String.IsNullOrEmpty(hwProp.Value))
                {
                    hwProp.Value = (defaultValue ? "1" : "0");
                }

                return JVConvert.toBool(hwProp.Value);
            }

            AddHardwareProperty(dispID, (defaultValue ? "1" : "0"));
            return defaultValue;
        }

        /// <summary>
        /// Same three cases as GetHWPropValueBool, for integers. For example, a Timeout entry
        /// stored as "" is rewritten to "2000" and 2000 is returned.
        /// </summary>
        private int GetHWPropValueInt(string dispID, int defaultValue, bool useDefaultValue)
        {
            JVHardwareProperty hwProp;
            if (_dictDispID2HWProperty.TryGetValue(dispID, out hwProp))
            {
                if ((useDefaultValue) &&
                    hwProp.Value.Equals("default", StringComparison.OrdinalIgnoreCase))
                {
                    return JVConvert.toInt(hwProp.DefaultValue);
                }

                if (String.IsNullOrEmpty(hwProp.Value))
                {
                    hwProp.Value = defaultValue.ToString();
                }

                return JVConvert.toInt(hwProp.Value);
            }

            AddHardwareProperty(dispID, defaultValue.ToString());
            return defaultValue;
        }

        /// <summary>
        /// Same lookup as the other getters, except that an empty stored value is returned as it
        /// is, not replaced by defaultValue.
        /// </summary>
        private string GetHWPropValueString(string dispID, string defaultValue, bool useDefaultValue)
        {
            JVHardwareProperty hwProp;
            if (_dictDispID2HWProperty.TryGetValue(dispID, out hwProp))
            {
                if ((useDefaultValue) &&
                    hwProp.Value.Equals("default", StringComparison.OrdinalIgnoreCase))
                {
                    return hwProp.DefaultValue;
                }

                return hwProp.Value;
            }

            AddHardwareProperty(dispID, defaultValue);
            return defaultValue;
        }

        // setter
        private void SetHWPropValue(string dispID, string newValue)
        {
            // Updates an existing entry in place. Otherwise it adds one from the current
            // interface's template. If that template has no such DispID, the value is not stored
            // anywhere.
            JVHardwareProperty hwProp;
            if (_dictDispID2HWProperty.TryGetValue(dispID, out hwProp))
            {
                hwProp.Value = newValue;
            }
            else
            {
                AddHardwareProperty(dispID, newValue);
                _dictDispID2HWProperty.TryGetValue(dispID, out hwProp);
            }

        }

        // constructor
        public JVControllerData()
        {
            // nothing todo here
        }

        // init new
        public void InitNew(JVCommServiceTemplate commServiceTemplate, string controllerName)
        {
            // The dictionary is replaced before the template check, so a call that throws leaves
            // this object with an empty dictionary.
            _dictDispID2HWProperty = new Dictionary<string, JVHardwareProperty>();
            var dictDispID2JVHardwareProperty = new Dictionary<string, JVHardwareProperty>();
            if (!commServiceTemplate.TryGetCommServiceTemplates(JVCommServiceTemplate.eCSSubType.TypeService, out dictDispID2JVHardwareProperty))
            {
                
                throw new ApplicationException("Cannot find new communication service properties " + commServiceTemplate.InterfaceType);
            }

            // Builds one new JVHardwareProperty from each template entry, keyed by its DispID. A
            // later entry with the same DispID overwrites an earlier one.
            foreach (var hwProp in dictDispID2JVHardwareProperty.Values)
            {
                _dictDispID2HWProperty[hwProp.DispID] = new JVHardwareProperty(hwProp);
            }

            // Assigned to the field, not through ControllerName, so no change events fire during
            // initialization.
            _controllerName = controllerName;

            // Must run after the dictionary is filled, because the lists and the filter read
            // InterfaceTypeID and ControllerType from it.
            LoadStandardValueCollectionsAndFilterProperties();
        }

        // load
        public void Load(XmlNode nodeProperties)
        {
            // Reads the Value element's first child, which is the CDATA section that
            // AddHardwarePropNode writes.
            bool bReadFromCDATA = true;
            Dictionary<string, string> dictDispID2Value;
            ReadHardwareValues(nodeProperties, bReadFromCDATA, out dictDispID2Value);

            string strCommServiceType;
            // ID_TYPE in the XML selects the communication-service template. Without it nothing
            // can be built, so loading stops here.
            if (!dictDispID2Value.TryGetValue("ID_TYPE", out strCommServiceType))
            {
                throw new ApplicationException(String.Format("Unknown service-type '{0}'", strCommServiceType));
            }

            JVCommServiceTemplate commServiceTemplate;
            if (!JVCommServiceTemplates.GetCommunicationServiceTemplate(strCommServiceType, out commServiceTemplate))
            {
                throw new ApplicationException(String.Format("Cannot find CommunicationService-Template for service-type '{0}'", strCommServiceType));
            }

            // The dictionary is replaced only after both lookups above have succeeded, so a throw
            // there leaves the previous settings untouched.
            _dictDispID2HWProperty = new Dictionary<string, JVHardwareProperty>();
            var dictDispID2JVHardwareProperty = new Dictionary<string, JVHardwareProperty>();
            commServiceTemplate.TryGetCommServiceTemplates(JVCommServiceTemplate.eCSSubType.TypeService, out dictDispID2JVHardwareProperty);

            JVHardwareProperty hwProp;
            string strValue;
            string strDispID;

            // Only DispIDs defined by the template survive. XML values for unknown DispIDs are
            // dropped, and template entries absent from the XML keep the template's value. For
            // example, XML holding ID_TIMEOUT "3000" and ID_FOO "x" yields ID_TIMEOUT 3000 plus
            // every other template entry, but no ID_FOO.
            foreach (var srcHwProp in dictDispID2JVHardwareProperty.Values)
            {
                hwProp = new JVHardwareProperty(srcHwProp);
                strDispID = srcHwProp.DispID;
                if (dictDispID2Value.TryGetValue(strDispID, out strValue))
                {
                    hwProp.Value = strValue;
                }

                _dictDispID2HWProperty[strDispID] = hwProp;
            }

            // Rebuilds the drop-down lists and the filter for the loaded interface. This may also
            // change ControllerType if the loaded controller is not in the interface's list.
            LoadStandardValueCollectionsAndFilterProperties();
        }

        // add to _dictDispID2HWProperty
        private void AddHardwareProperty(string sDispID, string sValue)
        {
            // Looks up the template of the interface currently stored, so it throws
            // ApplicationException when that interface has no template.
            JVCommServiceTemplate jVCommServiceTemplate;
            if (!JVCommServiceTemplates.GetCommunicationServiceTemplate(this.InterfaceTypeID, out jVCommServiceTemplate))
            {
                throw new ApplicationException(String.Format("Cannot find CommunicationService-Template for service-type '{0}'", JVConvert.ToEnumDescription(this.InterfaceTypeID)));
            }

            var dictDispID2JVHardwareProperty = new Dictionary<string, JVHardwareProperty>();
            jVCommServiceTemplate.TryGetCommServiceTemplates(JVCommServiceTemplate.eCSSubType.TypeService, out dictDispID2JVHardwareProperty);

            JVHardwareProperty hwProp;
            // Copies only the template entry whose DispID matches, then overrides its value. When
            // nothing matches, the dictionary is left unchanged.
            foreach (var srcHwProps in dictDispID2JVHardwareProperty.Values)
            {
                if (srcHwProps.DispID != sDispID)
                    continue;

                hwProp = new JVHardwareProperty(srcHwProps);
                hwProp.Value = sValue;

                _dictDispID2HWProperty[srcHwProps.DispID] = hwProp;
                break;
            }
        }

        private void LoadStandardValueCollectionsAndFilterProperties()
        {
            // The controller list is loaded first and can reset ControllerType. The filter is
            // applied last so that it sees the final interface and controller state.
            this.LoadJet32ControllerColl();
            this.LoadJet32InterfaceColl();
            this.LoadBaudrateColl();
            this.LoadCOMPortColl();

            this.FilterControllerProperties();
        }
        
        // reads a xml-node of this class
        private void ReadHardwareValues(XmlNode nodeProperties, bool bReadFromCDATA, out Dictionary<string, string> dictDispID2Value)
        {
            // Each Property child gives one DispID-to-value pair. A Property without a Value
            // element contributes an empty string.
            dictDispID2Value = new Dictionary<string, string>();

            // read values
            var propertyNodes = nodeProperties.SelectNodes(@"Property");
            foreach (XmlNode propertyNode in propertyNodes)
            {                
                XmlUtils.ReadAttribute(propertyNode, "Name");
                string strDispID = XmlUtils.ReadAttribute(propertyNode, "DISPID");

                XmlNode valueNode = propertyNode.SelectSingleNode("Value");
                string strValue = "";
                if (valueNode != null)
                {   
                    // In CDATA mode only the Value element's first child is read, and an empty
                    // Value element yields "". In the other mode all text inside Value is
                    // concatenated.
                    if (bReadFromCDATA)
                    {
                        // try first from CDATA
                        if (valueNode.FirstChild != null)
                        {
                            strValue = valueNode.FirstChild.InnerText;
                        }
                    }
                    else
                    {
                        // try second from Text
                        strValue = valueNode.InnerText;
                    }
                }

                // The first Property with a given DISPID wins, and later duplicates are ignored.
                if (!dictDispID2Value.ContainsKey(strDispID))
                {
                    dictDispID2Value.Add(strDispID, strValue);
                }
            }
        }

        // try and get hardware properties
        private bool TryGetHardwareProps(out Dictionary<string, JVHardwareProperty> dictDispID2HWProps)
        {
            // Returns false when the current interface has no template. Otherwise it returns
            // whatever the template reports for its TypeService set.
            dictDispID2HWProps = null;

            JVCommServiceTemplate jVCommServiceTemplate;
            if ((!JVCommServiceTemplates.GetCommunicationServiceTemplate(this.InterfaceTypeID, out jVCommServiceTemplate)) || (jVCommServiceTemplate == null))
                return false;

            return jVCommServiceTemplate.TryGetCommServiceTemplates(JVCommServiceTemplate.eCSSubType.TypeService, out dictDispID2HWProps);
        }

        // writes the node
        public void Save(XmlNode nodeProperties)
        {
            // dispids which must be saved
            Dictionary<string, JVHardwareProperty> dictDispID2HwProp;
            // Throws before anything is written when the current interface has no template.
            if (!TryGetHardwareProps(out dictDispID2HwProp))
            {
                throw new ApplicationException("Cannot find hardware template for Interface" + this.InterfaceTypeID);
            }

            // Only these DispIDs are persisted. Other template entries are not written, and each
            // listed DispID is written only if the current template defines it.
            List<string> dispIDs = new List<string> {"ID_TYPE",
                                                     "ID_CONTROLLER_TYP",
                                                     "ID_INTERFACE_TYP",
                                                     "ID_IPADDRESS",
                                                     "ID_PORT_NUMBER_SEND",
                                                     "ID_PORT_NUMBER_TCPSEND",
                                                     "ID_PORT_NUMBER_RECEIVE",
                                                     "ID_SERIAL_PORT",
                                                     "ID_BAUDRATE",
                                                     "ID_USE_TCP",
                                                     "ID_FORCE_OLD_PROTOCOL",
                                                     "ID_TIMEOUT",
                                                     "ID_RECONNECT_INTERVAL"
            };
            
            JVHardwareProperty jvHardwareProperty;
            // Walks the template's keys, not the live dictionary's, so the template decides which
            // nodes are written and in what order. Nodes are appended without clearing
            // nodeProperties, and if it already holds Property nodes, Load later keeps the first
            // occurrence of each DispID.
            foreach (var dispId in dictDispID2HwProp.Keys)
            {
                if (dispIDs.Contains(dispId))
                {
                    jvHardwareProperty = new JVHardwareProperty(dictDispID2HwProp[dispId]);

                    // ID_TYPE keeps the template's value. Every other value comes from the live
                    // dictionary, and GetHWPropValueString adds any missing entry from the
                    // template as a side effect of saving.
                    if (dispId != "ID_TYPE")
                        jvHardwareProperty.Value = GetHWPropValueString(dispId, "", false);

                    AddHardwarePropNode(nodeProperties, jvHardwareProperty, jvHardwareProperty.Value);
                }
            }
        }

        // add new node
        private void AddHardwarePropNode(XmlNode nodeProperties, JVHardwareProperty prop, string value)
        {
            // Writes one Property element with Name and DISPID attributes and a Value child
            // holding one CDATA section, the shape that ReadHardwareValues expects. A DefaultValue
            // child is written only when the default is non-empty.
            XmlDocument xmlDocument = nodeProperties.OwnerDocument;

            // create property node
            XmlNode nodePropertyM = xmlDocument.CreateElement("Property");
            if (nodePropertyM != null)
            {
                XmlUtils.AddNodeAttribute(nodePropertyM, "Name", prop.Name);
                XmlUtils.AddNodeAttribute(nodePropertyM, "DISPID", prop.DispID);

                XmlNode nodeValue = xmlDocument.CreateElement("Value");
                nodeValue.AppendChild(xmlDocument.CreateCDataSection(value));
                nodePropertyM.AppendChild(nodeValue);

                if (!String.IsNullOrEmpty(prop.DefaultValue))
                {
                    XmlNode nodeDefaultValue = xmlDocument.CreateElement("DefaultValue");
                    nodeDefaultValue.AppendChild(xmlDocument.CreateCDataSection(prop.DefaultValue));
                    nodePropertyM.AppendChild(nodeDefaultValue);
                }

                // add property to parent-node
                nodeProperties.AppendChild(nodePropertyM);
            }
        }

        // c'type changed
        private void OnControllerTypeChanged()
        {
            // Re-applies the row filter after a controller change made in the grid.
            FilterControllerProperties();
        }

        // intrface changed
        private void OnInterfaceChanged()
        {
            // change controller list
            LoadJet32ControllerColl();
            // A new interface can offer a different set of controllers, so the list is rebuilt
            // first, which may reset ControllerType to the first entry. The rows are refiltered
            // afterwards.
            FilterControllerProperties();
        }

        // controller name changed
        public event Action ControllerNameChangedEvent;
        /// <summary>
        /// Public, so callers can raise ControllerNameChangedEvent themselves. The ControllerName
        /// setter raises it before PropertyChanged.
        /// </summary>
        public void OnControllerNameChanged()
        {
            if (ControllerNameChangedEvent != null)
                ControllerNameChangedEvent();
        }

        // property changed
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The names passed are the property names, except IPAddress, which notifies under its own
        /// name and not as IP_Address.
        /// </summary>
        private void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        // filter controller
        private void FilterControllerProperties()
        {
            // Every interface-dependent row is first removed from the filter, so rows set for a
            // previous interface do not carry over.
            RemovePropertyFromFilter("IP_Address");
            RemovePropertyFromFilter("Interface");
            RemovePropertyFromFilter("PortSend");
            RemovePropertyFromFilter("PortReceive");
            RemovePropertyFromFilter("Baudrate");
            RemovePropertyFromFilter("ForceOldProtocol");
            RemovePropertyFromFilter("COMPort");
            RemovePropertyFromFilter("UseTCP");
            RemovePropertyFromFilter("Timeout");
            RemovePropertyFromFilter("ReconnectInterval");

            // Each interface adds its own set of rows to the filter: SERIAL adds the network rows,
            // USB the network rows plus ForceOldProtocol, and ETHERNET and ETHERNET_UDP the serial
            // rows plus UseTCP, ForceOldProtocol and PortReceive. CAN1, CAN2 and any interface not
            // listed add nothing.
            switch (this.InterfaceTypeID)
            {
                case JET32INTERFACEDotNet.INTERFACE_SERIAL:
                    AddPropertyToFilter("IP_Address");
                    AddPropertyToFilter("PortSend");
                    AddPropertyToFilter("PortReceive");
                    AddPropertyToFilter("UseTCP");
                    break;

                case JET32INTERFACEDotNet.INTERFACE_USB:
                    AddPropertyToFilter("IP_Address");
                    AddPropertyToFilter("PortSend");
                    AddPropertyToFilter("PortReceive");
                    AddPropertyToFilter("ForceOldProtocol");
                    break;

                case JET32INTERFACEDotNet.INTERFACE_ETHERNET:
                    AddPropertyToFilter("Baudrate");
                    AddPropertyToFilter("ForceOldProtocol");
                    AddPropertyToFilter("COMPort");
                    AddPropertyToFilter("UseTCP");
                    AddPropertyToFilter("PortReceive");
                    break;

                case JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP:
                    AddPropertyToFilter("PortReceive");
                    AddPropertyToFilter("Baudrate");
                    AddPropertyToFilter("ForceOldProtocol");
                    AddPropertyToFilter("COMPort");
                    AddPropertyToFilter("UseTCP");
                    break;

                case JET32INTERFACEDotNet.INTERFACE_CAN1:
                case JET32INTERFACEDotNet.INTERFACE_CAN2:
                    break;
            }

            // In any-controller mode ControllerTypeName is added as well, since the controller
            // type then follows the interface.
            if (this.CanUseAnyController)
            {
                AddPropertyToFilter("ControllerTypeName");
            }
        }

        // load standard value collections
        private void LoadJet32InterfaceColl()
        {
            // Keeps only SERIAL, ETHERNET and ETHERNET_UDP. USB takes the break and is removed
            // together with every interface not listed.
            List<Jet32Interface> jet32InterfaceList = Jet32Ex2DotNet.GetJet32InfoInterfaceList();
            List<Jet32Interface> removedJet32InterfaceList = new List<Jet32Interface>();

            foreach (var jet32Interface in jet32InterfaceList)
            {
                switch ((JET32INTERFACEDotNet)jet32Interface.InterfaceID)
                {
                    case JET32INTERFACEDotNet.INTERFACE_USB:
                        break;
                    case JET32INTERFACEDotNet.INTERFACE_SERIAL:
                    case JET32INTERFACEDotNet.INTERFACE_ETHERNET:
                    case JET32INTERFACEDotNet.INTERFACE_ETHERNET_UDP:
                        continue;
                    default:
                        break;
                }

                removedJet32InterfaceList.Add(jet32Interface);
            }

            // Removal happens in a second pass because changing a List inside its own foreach
            // throws InvalidOperationException.
            foreach (var jet32Interface in removedJet32InterfaceList)
            {
                jet32InterfaceList.Remove(jet32Interface);
            }

            _Jet32InterfaceColl = new TypeConverter.StandardValuesCollection(jet32InterfaceList);
        }

        private void LoadJet32ControllerColl()
        {
            // Controllers are listed per interface name. If the current ControllerType is not
            // among them, it is reset to the first listed controller, or to ANY_CONTROLLER_TCP
            // when the list is empty. For example, switching from ETHERNET to SERIAL with an
            // Ethernet-only controller selected picks the first serial controller.
            List<Jet32Controller> jet32Controllers = Jet32Ex2DotNet.GetJet32InfoControllerList(Interface);
            var controller = from c in jet32Controllers where (c.ControllerID.Equals((uint)ControllerType))
                             select c;

            if (controller.Count() == 0)
            {
                // select first controller
                if (jet32Controllers.Count > 0)
                    ControllerType = (int)jet32Controllers[0].ControllerID;
                else
                    ControllerType = (int) JET32CONTROLLERTYPEDotNet.ANY_CONTROLLER_TCP;
            }

            _Jet32ControllerColl = new TypeConverter.StandardValuesCollection(jet32Controllers);
        }
        
        private void LoadBaudrateColl()
        {
            // Four fixed rates go into the list shown by the grid and into a map keyed by each
            // entry's Description. The map is recreated on every call, so repeated loads cannot
            // hit a duplicate-key error.
            List<EnumType<BaudrateType>> baudrates = new List<EnumType<BaudrateType>>();
            _BaudrateValuesMap = new Dictionary<string, EnumType<BaudrateType>>();

            // AddProperty
            var et = new EnumType<BaudrateType>(BaudrateType.e9600);
            baudrates.Add(et);
            _BaudrateValuesMap.Add(et.Description, et);

            et = new EnumType<BaudrateType>(BaudrateType.e19200);
            baudrates.Add(et);
            _BaudrateValuesMap.Add(et.Description, et);

            et = new EnumType<BaudrateType>(BaudrateType.e38400);
            baudrates.Add(et);
            _BaudrateValuesMap.Add(et.Description, et);

            et = new EnumType<BaudrateType>(BaudrateType.e115200);
            baudrates.Add(et);
            _BaudrateValuesMap.Add(et.Description, et);

            _BaudrateColl = new TypeConverter.StandardValuesCollection(baudrates);
        }

        private void LoadCOMPortColl()
        {
            // Same pattern as LoadBaudrateColl for the four fixed COM ports.
            List<EnumType<COMPortType>> comPorts = new List<EnumType<COMPortType>>();
            _COMPortValuesMap = new Dictionary<string, EnumType<COMPortType>>();

            // add all properties
            EnumType<COMPortType> et = new EnumType<COMPortType>(COMPortType.eCOM1);
            comPorts.Add(et);
            _COMPortValuesMap.Add(et.Description, et);

            et = new EnumType<COMPortType>(COMPortType.eCOM2);
            comPorts.Add(et);
            _COMPortValuesMap.Add(et.Description, et);

            et = new EnumType<COMPortType>(COMPortType.eCOM3);
            comPorts.Add(et);
            _COMPortValuesMap.Add(et.Description, et);

            et = new EnumType<COMPortType>(COMPortType.eCOM4);
            comPorts.Add(et);
            _COMPortValuesMap.Add(et.Description, et);

            _COMPortColl = new TypeConverter.StandardValuesCollection(comPorts);
        }

        // returns an enum-list
        private List<string> GetEnumList(string dispID)
        {
            // Returns null when no template exists for the interface or the template lacks this
            // DispID.
            Dictionary<string, JVHardwareProperty> dictDispIDToProp;
            if (!TryGetHardwareProps(out dictDispIDToProp))
                return null;

            JVHardwareProperty hwProp;
            if (!dictDispIDToProp.TryGetValue(dispID, out hwProp))
                return null;

            string enumList = hwProp.EnumList;

            // _m_siScan;10 ms;20 ms;30 ms;40 ms;50 ms;60 ms;70 ms;80 ms;90 ms;100 ms;
            var enums = enumList.Split(';');
            // String.Split keeps empty entries, so a list ending in ';', such as "a;b;", yields
            // "a", "b" and a final "".
            return new List<string>(enums);
        }

        // get standard value collections
        private TypeConverter.StandardValuesCollection _Jet32InterfaceColl;
        /// <summary>
        /// These collections are null until InitNew or Load has run. _Jet32ControllerColl is also
        /// rebuilt on every interface change.
        /// </summary>
        private TypeConverter.StandardValuesCollection _Jet32ControllerColl;
        private TypeConverter.StandardValuesCollection _COMPortColl;
        private TypeConverter.StandardValuesCollection _BaudrateColl;

        private Dictionary<string, EnumType<COMPortType>> _COMPortValuesMap;
        private Dictionary<string, EnumType<BaudrateType>> _BaudrateValuesMap;

        /// <summary>
        /// The keys are the names given in the PropertyJetTypeList attributes on Interface,
        /// ControllerTypeName, COMPort and Baudrate. Matching is exact and case-sensitive, and any
        /// other name yields null.
        /// </summary>
        public TypeConverter.StandardValuesCollection GetValuesCollection(string strName)
        {
            if (strName.Equals("Jet32InterfaceColl"))
            {
                return _Jet32InterfaceColl;
            }
            else if (strName.Equals("Jet32ControllerColl"))
            {
                return _Jet32ControllerColl;
            }
            else if (strName.Equals("COMPortColl"))
            {
                return _COMPortColl;
            }
            else if (strName.Equals("BaudrateColl"))
            {
                return _BaudrateColl;
            }

            return null;
        }

        #endregion

    }

}
