/*
 * Per-user settings built on ApplicationSettingsBase and reached through one shared Default
 * instance. Each property reads and writes the base indexer under its own name and casts the
 * stored object back to the property type. DefaultSettingValue strings are converted to that type
 * when no stored value exists, e.g. "True" to a bool, "0, 0" to a Point, and XML text to the
 * custom types. Properties without such an attribute have no default string. Changes persist only
 * when Save is called on the instance.
 */
using System.Collections.Specialized;
using System.Configuration;
using System.Drawing;
using Solnolia.Controls.ViewClasses.ShortCutSelection;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;

namespace Solnolia.JVDotNetApplications.Properties {
    /// <summary>
    /// The user settings of the library manager pane, its configuration page, the device updater and the dialogs.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase {
        /// <summary>
        /// Synchronized wraps the single instance so that concurrent reads and writes through
        /// Default are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        /// <summary>
        /// An empty default means a blank value.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Author {
            get { return ((string)(this["Author"])); }
            set { this["Author"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string Company {
            get { return ((string)(this["Company"])); }
            set { this["Company"] = value; }
        }

        /// <summary>
        /// The bool default comes from the string "True".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool OpenControlConfigAutomatically {
            get { return ((bool)(this["OpenControlConfigAutomatically"])); }
            set { this["OpenControlConfigAutomatically"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool LibMgr_UseLastUsedUserSettings {
            get { return ((bool)(this["LibMgr_UseLastUsedUserSettings"])); }
            set { this["LibMgr_UseLastUsedUserSettings"] = value; }
        }

        /// <summary>
        /// The escaped XML default sets PathDelimiter to a single backslash when deserialized into
        /// JvClientState.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<ClientState PathDelimiter=\"\\\" />")]
        public JvClientState LastClientState {
            get { return ((JvClientState)(this["LastClientState"])); }
            set { this["LastClientState"] = value; }
        }

        /// <summary>
        /// With no default attribute, there is no default string to create the collection from, so
        /// callers should expect null.
        /// </summary>
        [UserScopedSetting]
        public StringCollection SearchForComboBoxItems {
            get { return ((StringCollection)(this["SearchForComboBoxItems"])); }
            set { this["SearchForComboBoxItems"] = value; }
        }

        /// <summary>
        /// The stored object is unboxed with a cast to ushort, so it must hold exactly a ushort;
        /// the range is 0 to 65535 and the default is 10.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public ushort SearchForComboBoxItemsCounter {
            get { return ((ushort)(this["SearchForComboBoxItemsCounter"])); }
            set { this["SearchForComboBoxItemsCounter"] = value; }
        }

        /// <summary>
        /// A default of 0 is the value used before any height has been stored.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int JVTreeViewHeight {
            get { return ((int)(this["JVTreeViewHeight"])); }
            set { this["JVTreeViewHeight"] = value; }
        }

        /// <summary>
        /// The default XML binds the delete command to the Delete key.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<JVShortcut Key=\"Delete\" />")]
        public JVShortcut DeleteKey {
            get { return ((JVShortcut)(this["DeleteKey"])); }
            set { this["DeleteKey"] = value; }
        }

        /// <summary>
        /// This and the shortcut settings below have no default string, so each starts without a
        /// default binding.
        /// </summary>
        [UserScopedSetting]
        public JVShortcut ControlConfigurationKey {
            get { return ((JVShortcut)(this["ControlConfigurationKey"])); }
            set { this["ControlConfigurationKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut CreateNewDirectoryKey {
            get { return ((JVShortcut)(this["CreateNewDirectoryKey"])); }
            set { this["CreateNewDirectoryKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut CreateNewLibraryKey {
            get { return ((JVShortcut)(this["CreateNewLibraryKey"])); }
            set { this["CreateNewLibraryKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut CreateNewStdLibraryKey {
            get { return ((JVShortcut)(this["CreateNewStdLibraryKey"])); }
            set { this["CreateNewStdLibraryKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut ExportLibraryKey {
            get { return ((JVShortcut)(this["ExportLibraryKey"])); }
            set { this["ExportLibraryKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut ExportToNewLibKey {
            get { return ((JVShortcut)(this["ExportToNewLibKey"])); }
            set { this["ExportToNewLibKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut ImportLibraryKey {
            get { return ((JVShortcut)(this["ImportLibraryKey"])); }
            set { this["ImportLibraryKey"] = value; }
        }

        [UserScopedSetting]
        public JVShortcut ViewSelectionKey {
            get { return ((JVShortcut)(this["ViewSelectionKey"])); }
            set { this["ViewSelectionKey"] = value; }
        }

        /// <summary>
        /// The dialog settings are kept as a single string, empty by default.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string DialogSettings {
            get { return ((string)(this["DialogSettings"])); }
            set { this["DialogSettings"] = value; }
        }

        /// <summary>
        /// The default is XML text deserialized into SerializableStringBindingList.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<SerializableStringBindingList><ItemList Value=\"ItemList\" /></SerializableStringBindingList>")]
        public SerializableStringBindingList DlgCreateSTXCommandFunctionNameColl {
            get { return ((SerializableStringBindingList)(this["DlgCreateSTXCommandFunctionNameColl"])); }
            set { this["DlgCreateSTXCommandFunctionNameColl"] = value; }
        }

        /// <summary>
        /// The unsigned default is 20; the cast requires the stored object to be a uint.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("20")]
        public uint DlgCreateStxCommandFunctionNameMaxItems {
            get { return ((uint)(this["DlgCreateStxCommandFunctionNameMaxItems"])); }
            set { this["DlgCreateStxCommandFunctionNameMaxItems"] = value; }
        }

        /// <summary>
        /// The device updater strings all default to empty.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateDevicePath {
            get { return ((string)(this["UpdateDevicePath"])); }
            set { this["UpdateDevicePath"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateDeviceSelectedDevice {
            get { return ((string)(this["UpdateDeviceSelectedDevice"])); }
            set { this["UpdateDeviceSelectedDevice"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateDeviceSelectedFolder {
            get { return ((string)(this["UpdateDeviceSelectedFolder"])); }
            set { this["UpdateDeviceSelectedFolder"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string UpdateDeviceSelectedVersion {
            get { return ((string)(this["UpdateDeviceSelectedVersion"])); }
            set { this["UpdateDeviceSelectedVersion"] = value; }
        }

        /// <summary>
        /// Both connection flags default to False; auto-run creation defaults to True.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UpdateDeviceActiveSyncConn {
            get { return ((bool)(this["UpdateDeviceActiveSyncConn"])); }
            set { this["UpdateDeviceActiveSyncConn"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UpdateDeviceEthernetConn {
            get { return ((bool)(this["UpdateDeviceEthernetConn"])); }
            set { this["UpdateDeviceEthernetConn"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool UpdateDeviceCreateAutoRun {
            get { return ((bool)(this["UpdateDeviceCreateAutoRun"])); }
            set { this["UpdateDeviceCreateAutoRun"] = value; }
        }

        /// <summary>
        /// No default string, so the IP list has no default.
        /// </summary>
        [UserScopedSetting]
        public JVIPAdressList UpdateDeviceLastIPList {
            get { return ((JVIPAdressList)(this["UpdateDeviceLastIPList"])); }
            set { this["UpdateDeviceLastIPList"] = value; }
        }

        /// <summary>
        /// The cast requires a stored uint; the default is 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public uint UpdateDeviceLastIPListLAstSelectedIndex {
            get { return ((uint)(this["UpdateDeviceLastIPListLAstSelectedIndex"])); }
            set { this["UpdateDeviceLastIPListLAstSelectedIndex"] = value; }
        }

        /// <summary>
        /// The default "0, 0" is converted to the Point with X = 0 and Y = 0.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0, 0")]
        public Point UpdateDeviceViewStartPosition {
            get { return ((Point)(this["UpdateDeviceViewStartPosition"])); }
            set { this["UpdateDeviceViewStartPosition"] = value; }
        }
    }
}
