/*
 * Holds one controller or display entry read from a solution's JVS XML.
 * InitializeHardwareFromJVSXml parses a Hardware XML fragment into a case-insensitive name/value
 * dictionary, then signals a manual-reset event. The connection properties (interface type,
 * controller type, IP address, ports, timeouts) are resolved lazily. Each getter waits on that
 * event, takes the entry from the dictionary or, if it is missing, the comm-service template value
 * from the default value manager, parses it and caches it. Setting DefaultServicePath registers
 * the template and fixes the hardware type that IsController and IsDisplay report.
 */
using System;
using System.Net;
using Solnolia.JVDotNetApplications.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.Base.Loader;
using System.IO;
using System.Xml.XPath;
using System.Collections.Specialized;
using System.Threading;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.Hardware
{
    /// <summary>
    /// Class <c>Hardware</c> represents a controller or display in a controller solution directory.
    /// </summary>
    [JvsFileSerializable(DefaultFileModifikation = FilesModification.YesToAll, AutomaticReload = false)]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class Hardware : BaseItem, IComparable<Hardware>, IEquatable<Hardware>
    {
        #region Constructors

        public Hardware()
        {
        }

        /// <summary>
        /// Disposes the base item and closes the load event under _gate. After this the lazy
        /// getters see a null event, so they no longer wait and return whatever value is already
        /// cached or their unresolved sentinel.
        /// </summary>
        public override void Dispose()
        {
            lock (_gate)
            {
                base.Dispose();
                if (_DataLoaded != null)
                {
                    _DataLoaded.Close();
                    _DataLoaded = null;
                }
            }
        }

        #endregion

        #region Data Getter

        /// <summary>
        /// Gets the data loaded.
        /// </summary>
        /// <value>
        /// The data loaded.
        /// </value>
        private ManualResetEvent _DataLoaded = new ManualResetEvent(false);

        /// <summary>
        /// Data dispatched from hardware jvs file.
        /// </summary>
        private StringDictionary _Data = null;

        /// <summary>
        /// The markers have no angle brackets. A value counts as wrapped only if its trimmed text
        /// starts with the first marker and ends with the second, compared case-insensitively.
        /// </summary>
        private const string _CDataStartsWith = "![CDATA[";
        private const string _CDataEndsWith = "]]";

        /// <summary>
        /// Each lazy getter that is still unresolved blocks for up to this long on every access
        /// until InitializeHardwareFromJVSXml has signaled the event. After it is signaled, waits
        /// return at once because the event is manual-reset.
        /// </summary>
        private const int _DefaultDataLoadedTimeout = 2000;//msec

        /// <summary>
        /// In this class it is assigned only by the DefaultServicePath setter, from the template's
        /// hardware type. IsController and IsDisplay read it.
        /// </summary>
        protected HardwareType _HardwareType;

        private string _DefaultServicePath = null;
 
        /// <summary>
        /// Tries to get the template default value of a property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>
        /// The default value, or <c>null</c> if none is available.
        /// </returns>
        public String TryGetDefaultValue(string propertyName)
        {
            // Asks only the template for the current DefaultServicePath and never looks at the
            // loaded file data. Returns null when no default value manager is available.
            var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
            return valueMgr == null ? null : valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, propertyName);
        }

        /// <summary>
        /// Gets the Default Service Path of the Hardware.
        /// </summary>
        /// <value>
        /// The Default Service Path of the Hardware.
        /// </value>
        public String DefaultServicePath
        {
            get { return _DefaultServicePath; }
            set
            {
                // The path is stored before the manager is consulted, so it is kept even without a
                // manager. In that case _HardwareType keeps its previous value.
                _DefaultServicePath = value;
                var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                if (valueMgr != null)
                {
                    valueMgr.AddCommServiceXml(_DefaultServicePath);
                    _HardwareType = valueMgr.GetTemplateHardwareType(_DefaultServicePath);
                }
            }

        }
        /// <summary>
        /// The identifier of the interface type.
        /// </summary>
        private Jet32InterfaceTypes _InterfaceTypeID = Jet32InterfaceTypes.Unknown;

        /// <summary>
        /// Gets the interface type identifier.
        /// </summary>
        /// <value>
        /// The interface type identifier.
        /// </value>
        public Jet32InterfaceTypes InterfaceTypeID
        {
            get
            {
                // Unknown means "not yet resolved". The lookup runs only while the event exists,
                // is signaled within the timeout and data was loaded. The file entry wins, and the
                // template value under the same key is the fallback. The StringDictionary indexer
                // yields null for a missing key, and its keys match case-insensitively.
                if (_InterfaceTypeID == Jet32InterfaceTypes.Unknown &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentIfType = _Data["Type"];
                    if (currentIfType == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentIfType = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Type");
                        }
                    }

                    try
                    {
                        // Enum.Parse throws on a null, empty or unknown name, which falls back to
                        // Unknown, so the next access retries, wait included. It also accepts
                        // numeric text, e.g. "3" becomes enum value 3 even if no member has that
                        // value.
                        _InterfaceTypeID = (Jet32InterfaceTypes)System.Enum.Parse(typeof(Jet32InterfaceTypes), currentIfType);
                    }
                    catch (Exception)
                    {
                        _InterfaceTypeID = Jet32InterfaceTypes.Unknown;
                    }

                }
                return this._InterfaceTypeID;
            }
            // Assigning Unknown here makes the next read repeat the lazy lookup; any other value
            // is returned as is.
            set { _InterfaceTypeID = value; }
        }

        /// <summary>
        /// The identifier of the controller type.
        /// </summary>
        private int _ControllerTypeID = -1;

        /// <summary>
        /// Gets the controller type identifier.
        /// </summary>
        /// <value>
        /// The controller type identifier.
        /// </value>
        public int ControllerTypeID
        {
            get
            {
                // The same lazy lookup as InterfaceTypeID, with -1 as the unresolved sentinel. The
                // key text "Controller Typ" must match the Property Name used in the file and
                // template.
                if (_ControllerTypeID < 0 &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentControllerTypeID = _Data["Controller Typ"];
                    if (currentControllerTypeID == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentControllerTypeID = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Controller Typ");
                        }
                    }
                    // TryParse writes 0 into the field on failure, including null input, so the
                    // field is reset to -1 to keep it unresolved. For example "abc" gives -1 and "
                    // 12" gives 12.
                    if (!Int32.TryParse(currentControllerTypeID, out _ControllerTypeID))
                    {
                        _ControllerTypeID = -1;
                    }
                }
                return this._ControllerTypeID;
            }
            // Setting a negative value makes the next read repeat the lazy lookup; zero or more is
            // returned unchanged.
            set { _ControllerTypeID = value; }
        }

        /// <summary>
        /// The IP address
        /// </summary>
        private IPAddress _IPAddress;

        /// <summary>
        /// Gets the IP address.
        /// </summary>
        /// <value>
        /// The IP address.
        /// </value>
        public IPAddress IPAddress
        {
            get
            {
                // Null is the unresolved sentinel here. An unparsable or missing entry leaves the
                // field null, so later reads keep waiting and retrying.
                if (_IPAddress == null &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentIPAdress = _Data["IP-Address"];
                    if (currentIPAdress == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentIPAdress = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "IP-Address");
                        }
                    }
                    // IPAddress.TryParse returns false for null text and sets the out value to
                    // null.
                    if (!System.Net.IPAddress.TryParse(currentIPAdress, out _IPAddress))
                    {
                        _IPAddress = null;
                    }
                }
                return this._IPAddress;
            }
            set { _IPAddress = value; }
        }

        /// <summary>
        /// The send port number.
        /// </summary>
        private int _SendPortNumber = -1;

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>
        /// The port number.
        /// </value>
        public int SendPortNumber
        {
            get
            {
                // Resolved from "Port-Number (send)" with -1 as sentinel. For example "5000" gives
                // 5000, and a missing entry with no template value gives -1.
                if (_SendPortNumber < 0 &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentPortNumber = _Data["Port-Number (send)"];
                    if (currentPortNumber == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentPortNumber = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Port-Number (send)");
                        }
                    }

                    if (!Int32.TryParse(currentPortNumber, out _SendPortNumber))
                    {
                        _SendPortNumber = -1;
                    }
                }
                return this._SendPortNumber;
            }
            set { _SendPortNumber = value; }
        }

        /// <summary>
        /// The receive port number.
        /// </summary>
        private int _RecievePortNumber = -1;

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <value>
        /// The port number.
        /// </value>
        public int RecievePortNumber
        {
            get
            {
                // Same lookup as SendPortNumber, but keyed on "Port-Number (receive)".
                if (_RecievePortNumber < 0 &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentPortNumber = _Data["Port-Number (receive)"];
                    if (currentPortNumber == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentPortNumber = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Port-Number (receive)");
                        }
                    }

                    if (!Int32.TryParse(currentPortNumber, out _RecievePortNumber))
                    {
                        _RecievePortNumber = -1;
                    }
                }
                return this._RecievePortNumber;
            }
            set { _RecievePortNumber = value; }
        }

        /// <summary>
        /// The timeout
        /// </summary>
        private int _TimeoutSec = -1;//msec

        /// <summary>
        /// Gets the timeout in seconds.
        /// </summary>
        /// <value>
        /// The timeout in seconds.
        /// </value>
        public int TimeoutSec
        {
            get
            {
                
                // The text of "Timeout (ms)" is parsed as is and stored without any unit
                // conversion. For example "3000" is returned as 3000.
                if (_TimeoutSec < 0 &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentTimeout = _Data["Timeout (ms)"];
                    if (currentTimeout == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentTimeout = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Timeout (ms)");
                        }
                    }

                    if (!Int32.TryParse(currentTimeout, out _TimeoutSec))
                    {
                        _TimeoutSec = -1;
                    }
                }
                return this._TimeoutSec;
            }
            set { _TimeoutSec = value; }
        }

        /// <summary>
        /// The reconnection interval
        /// </summary>
        private int _ReconnectionIntervalSec = -1;//msec

        /// <summary>
        /// Gets the reconnection interval in seconds.
        /// </summary>
        /// <value>
        /// The reconnection interval in seconds.
        /// </value>
        public int ReconnectionIntervalSec
        {
            get
            {
                // Like TimeoutSec, the "Reconnect Interval (ms)" text is stored unconverted, with
                // -1 meaning unresolved.
                if (_ReconnectionIntervalSec < 0 &&
                    (_DataLoaded != null) &&
                    _DataLoaded.WaitOne(_DefaultDataLoadedTimeout, false) &&
                    (_Data != null))
                {
                    var currentReconnectInterval = _Data["Reconnect Interval (ms)"];
                    if (currentReconnectInterval == null)
                    {
                        var valueMgr = JvSingletonHandler.GetDefaultValueMgr();
                        if (valueMgr != null)
                        {
                            currentReconnectInterval = valueMgr.TryGetCommServiceTemplateValue(DefaultServicePath, "Reconnect Interval (ms)");
                        }
                    }

                    if (!Int32.TryParse(currentReconnectInterval, out _ReconnectionIntervalSec))
                    {
                        _ReconnectionIntervalSec = -1;
                    }
                }
                return this._ReconnectionIntervalSec;
            }
            set { _ReconnectionIntervalSec = value; }
        }

        /// <summary>
        /// The callback port
        /// </summary>
        private int _CallbackPort = 50000;

        /// <summary>
        /// Gets the callback port.
        /// </summary>
        /// <value>
        /// The callback port.
        /// </value>
        public int CallbackPort
        {
            // Not read from the file or template; it stays 50000 unless assigned.
            get { return this._CallbackPort; }
            set { _CallbackPort = value; }
        }

        /// <summary>
        /// The can use callback
        /// </summary>
        private bool _CanUseCallback;

        /// <summary>
        /// Gets a value indicating whether this <see cref="Hardware"/> can use callback.
        /// </summary>
        /// <value>
        /// <c>true</c> if can use callback; otherwise, <c>false</c>.
        /// </value>
        public bool CanUseCallback
        {
            get
            {
                try
                {
                    // This goes through the InterfaceTypeID getter, so it may block while the data
                    // loads. The result is true only for Jet32IP or Jet32STX. Every read
                    // recomputes and overwrites the field, so a value assigned through the setter
                    // does not survive the next get.
                    if (InterfaceTypeID == Jet32InterfaceTypes.Unknown)
                    {
                        _CanUseCallback = false;
                    }
                    else
                        _CanUseCallback = _InterfaceTypeID == Jet32InterfaceTypes.Jet32IP ||
                                          _InterfaceTypeID == Jet32InterfaceTypes.Jet32STX;
                }
                catch (Exception)
                {
                    _CanUseCallback = false;
                }
                return this._CanUseCallback;
            }
            set { _CanUseCallback = value; }
        }

        /// <summary>
        /// The first system alarm register identifier.
        /// </summary>
        private int _FirstSystemAlarmRegisterID = -1;

        /// <summary>
        /// Gets the first system alarm register identifier.
        /// </summary>
        /// <value>
        /// The first system alarm register identifier.
        /// </value>
        public int FirstSystemAlarmRegisterID
        {
            // Neither this nor SystemAlarmRegisterLength is filled from the XML in this class;
            // both report -1 until something assigns them.
            get { return this._FirstSystemAlarmRegisterID; }
            set { _FirstSystemAlarmRegisterID = value; }
        }

        /// <summary>
        /// The length of the system alarm register.
        /// </summary>
        private int _SystemAlarmRegisterLength = -1;

        /// <summary>
        /// Gets the length of the system alarm register length.
        /// </summary>
        /// <value>
        /// The length of the system alarm register length.
        /// </value>
        public int SystemAlarmRegisterLength
        {
            get { return this._SystemAlarmRegisterLength; }
            set { _SystemAlarmRegisterLength = value; }
        }

        /// <summary>
        /// Initializes the hardware from JVS XML.
        /// </summary>
        /// <param name="xmlNode">The XML node.</param>
        /// <param name="projectDirectory">The project directory.</param>
        /// <returns></returns>
        internal bool InitializeHardwareFromJVSXml(string xmlNode, string projectDirectory)
        {
            // Both arguments are required. On any false return _Data stays as it was and the load
            // event is not signaled, so the lazy getters keep timing out.
            if ((string.IsNullOrEmpty(xmlNode)) ||
                (string.IsNullOrEmpty(projectDirectory))
                )
            {
                return false;
            }

            var propertyFields = new StringDictionary();
            try
            {
                // The string must be a well-formed XML fragment whose top element is Hardware;
                // otherwise SelectSingleNode yields null and the method returns false.
                var xmlDoc = new XPathDocument(new StringReader(xmlNode));
                var nav = xmlDoc.CreateNavigator();
                nav = nav.SelectSingleNode("Hardware");

                if (nav == null) 
                {
                    return false;
                }

                var nodeName = nav.GetAttribute("Name", nav.NamespaceURI);

                if (string.IsNullOrEmpty(nodeName))
                {
                    return false;
                }

                // The first successful load adopts the XML name. Later loads are rejected unless
                // their name matches the existing one case-insensitively.
                if (Name == null)
                {
                    Name = nodeName;
                }
                else if (!Name.Equals(nodeName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }

                // Plain concatenation, so projectDirectory must already end with a separator:
                // "proj\" + "PLC1" gives "proj\PLC1".
                FilePath = projectDirectory + Name;
                // Assigned through the property so the template is registered and _HardwareType
                // derived. GetAttribute returns an empty string for a missing attribute, so the
                // setter runs even then and the empty check below rejects it.
                DefaultServicePath = nav.GetAttribute("ServiceID", nav.NamespaceURI);

                if (string.IsNullOrEmpty(_DefaultServicePath))
                {
                    return false;
                }

                XPathNodeIterator nodeIter = nav.Select("Properties/Property");
                if (nodeIter == null)
                {
                    return false;
                }

                string attribName = null;
                string attribValue = null;
                // Properties without a Name attribute are ignored. Those without a Value child add
                // nothing.
                while (nodeIter.MoveNext())
                {
                    attribName = nodeIter.Current.GetAttribute("Name", nodeIter.Current.NamespaceURI);
                    if (attribName != null)
                    {
                        if (nodeIter.Current.MoveToChild("Value", nodeIter.Current.NamespaceURI))
                        {
                            attribValue = ExtractValueFromCDataSection(nodeIter.Current.Value);

                            // A value of "default", in any letter case, is replaced by the sibling
                            // DefaultValue element. If there is no such sibling, the literal text
                            // "default" is stored.
                            if (attribValue != null && attribValue.Equals("default", StringComparison.OrdinalIgnoreCase))
                            {
                                if (nodeIter.Current.MoveToNext("DefaultValue", nodeIter.Current.NamespaceURI))
                                {
                                    attribValue = ExtractValueFromCDataSection(
                                        nodeIter.Current.Value);
                                }
                            }
                            // Empty values are left out of the dictionary, so the getters fall
                            // back to the template for that key.
                            if (!string.IsNullOrEmpty(attribValue))
                            {
                                // StringDictionary.Add throws on a duplicate key, compared
                                // case-insensitively. The catch below then returns false and
                                // nothing is published.
                                propertyFields.Add(attribName.Trim(), attribValue.Trim());
                            }
                        }
                        attribName = null;
                        attribValue = null;
                    }
                }

                // The data is published before the event is signaled, so a getter released by the
                // wait always finds _Data set.
                _Data = propertyFields;
                _DataLoaded.Set();
                return true;
            }
            catch (Exception)
            {
                // Any parse or navigation error counts as a failed load; no partial data is
                // stored.
                return false;
            }
        }

        /// <summary>
        /// Extracts the value from c data section.
        /// </summary>
        /// <param name="cdataSectionValue">The cdata section value.</param>
        /// <returns></returns>
        private string ExtractValueFromCDataSection(
            string cdataSectionValue)
        {
            // Null or empty input gives null, which the caller treats as "no value".
            if (string.IsNullOrEmpty(cdataSectionValue))
            {
                return null;
            }

            var cdataSecRawValue = cdataSectionValue.Trim();

            if ((cdataSecRawValue == null) ||
                (!cdataSecRawValue.StartsWith(_CDataStartsWith, StringComparison.OrdinalIgnoreCase)) ||
                (!cdataSecRawValue.EndsWith(_CDataEndsWith, StringComparison.OrdinalIgnoreCase)))
            {
                // Text without both markers is returned trimmed but otherwise unchanged.
                return cdataSecRawValue;
            }

            // For example "![CDATA[5]]" has length 11, and 11 - 8 - 2 = 1, so the inner "5" is
            // kept. "![CDATA[]]" gives 0 and returns null.
            var xmlValueLength = cdataSecRawValue.Length - _CDataStartsWith.Length - _CDataEndsWith.Length;
            if (xmlValueLength <= 0)
            {
                return null;
            }

            cdataSecRawValue = cdataSecRawValue.Substring(_CDataStartsWith.Length, (cdataSecRawValue.Length - _CDataStartsWith.Length - _CDataEndsWith.Length));

            if (cdataSecRawValue == null)
            {
                return null;
            }

            return cdataSecRawValue.Trim();
        }

        #endregion

        /// <summary>
        /// Edits the item.
        /// </summary>
        public void EditItem()
        {
        }

        #region IEquatable Member

        public int CompareTo(Hardware other)
        {
            // Ordering and equality are both left to BaseItem's implementations.
            return (base.CompareTo(other));
        }

        public bool Equals(Hardware other)
        {
            return (base.Equals(other));
        }

        #endregion

        public bool IsController()
        {
            // Both checks reflect only the template type set by DefaultServicePath; before that is
            // assigned, _HardwareType holds the enum's default value.
            return _HardwareType==HardwareType.Controller;
        }

        public bool IsDisplay()
        {
            return _HardwareType == HardwareType.Display;
        }


    }
}
