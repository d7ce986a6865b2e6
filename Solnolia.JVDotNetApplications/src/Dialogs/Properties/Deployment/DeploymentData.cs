/*
 * Backs a deployment property page: a filtered object whose properties a property grid shows,
 * filled from a DeploymentOptions object and from a device XML file that sits beside the project
 * file. The constructor uses the platform type to decide which entries the deployment-target combo
 * box gets and which property names are added to the filter. LoadData must run next, once the
 * project path is known: it builds the per-target holder objects, picks the CE or PC device file
 * and fills every section. Property setters write into the holders or the options and report each
 * change by name through a shared PropertyChangedNotifier. SaveData copies the holders back into
 * the options and rewrites the sections of the device file whose names were left unfiltered.
 */
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.JetViewSystem.Deployment;
using Solnolia.Common;
using Solnolia.Controls.JetUITypeEditor;
using Solnolia.Controls.PropertyPageTree;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Diagnostics;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.Components.Xml;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment
{
    /// <summary>
    /// Implements IJetTypeListConverterConformable so that a string-list converter can ask it, by
    /// name, for the drop-down values of UserManagmentDialogSize through GetValuesCollection. The
    /// nested holder classes and structs carry the per-target and device-file settings and report
    /// their own changes through the notifier.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class  DeploymentData : PropertyFilter, IJetTypeListConverterConformable
    {
        /// <summary>
        /// The dialog owns this combo box. The constructor fills it with the selectable targets,
        /// LoadData selects the stored one, and SaveGeneralData reads the selection back.
        /// </summary>
        private ComboBox m_ComboBoxDeploymentTarget;
        /// <summary>
        /// Every general and per-target value is loaded from and saved into this options object.
        /// AutoStart and AutomaticDeployment read and write it directly, with no holder in between.
        /// </summary>
        private DeploymentOptions m_sDeploymentOptions;
        /// <summary>
        /// Holds the holder currently shown under Target. After ChangeDeploymentTarget it is the
        /// ActiveSync, filesystem or FTP holder.
        /// </summary>
        private IPropertiesDataStruct m_ActiveDeploymentTarget;
        private PlatformType m_ePlatformType;
        private string m_strProjectPath;
        /// <summary>
        /// Full path of the device XML file, set by LoadData. Every XML load and save uses it, so
        /// none of them may run before LoadData.
        /// </summary>
        private string m_strDataPathJVER;

        /// <summary>
        /// Shared notifier. InitializeDataContainer and LoadJVERWindowPlacementData copy its
        /// reference into the holders, so it must be assigned before LoadData for changes inside
        /// those holders to reach the same receiver.
        /// </summary>
        private PropertyChangedNotifier m_PropertyChangedNotifier;

        private Solnolia.Common.DataTypes.Properties.UserManagmentDialogSize _userManagmentDialogSize;
        /// <summary>
        /// GetValuesCollection hands out these drop-down values, built from the description strings
        /// of the dialog size type.
        /// </summary>
        private System.ComponentModel.TypeConverter.StandardValuesCollection _userManagementDlgSizeColl;

        private ActiveSyncData m_ActiveSyncData;
        private FilesystemData _FilesystemData;
        private FTPData m_FTPData;
        private InputDialogSettingsData m_InputDialogSettingsData;
        /// <summary>
        /// Stored by value. The JVERWindowPlacement getter hands out a copy, so edits made on that
        /// copy only take effect once they are assigned back through the setter.
        /// </summary>
        private JVERWindowPlacementData m_sJVERWindowPlacementData;
        private LanguagesData m_sLanguagesData;


        /// <summary>
        /// Sets up only the combo box and the filter; no data is read until LoadData. The matching
        /// Load and Save methods later test each name passed to AddPropertyToFilter with
        /// IsPropertyUnfiltered, so these platform checks also decide which options and device-file
        /// sections those methods touch.
        /// </summary>
        public DeploymentData(PlatformType ePlatformType, ComboBox comboBoxDeploymentTarget, DeploymentOptions sDeploymentOptions)

        {
            m_ComboBoxDeploymentTarget = comboBoxDeploymentTarget;
            m_sDeploymentOptions = sDeploymentOptions;
            m_ePlatformType = ePlatformType;

            // Languages is added only for platforms that are neither STX nor ISO.
            if (!PlatformIdentification.IsSTXPlatform(ePlatformType, true) && !PlatformIdentification.IsISOPlatform(ePlatformType, true))
            {
                AddPropertyToFilter("Languages");
            }
            
            if (PlatformIdentification.IsISOPlatform(ePlatformType, true))
            {
                // ISO platforms add both names that LoadUserManagementDialogSize and
                // LoadInputDialogSettingsData check before they read the device file.
                AddPropertyToFilter("UserManagmentDialogSize");
                AddPropertyToFilter("InputDialogSettings");
            }

            // add choose all option
            m_ComboBoxDeploymentTarget.Items.Add(new EnumType<DeploymentTargetType>(DeploymentTargetType.eFilesystem));

            // distinguish between PC and CE platform
            if ((PlatformIdentification.IsJVERPlatform(ePlatformType, true)) || ePlatformType.Equals(PlatformType.pfJVER_ISO_OEM))
            {
                // The OEM type adds the window placement name and gets FTP but no ActiveSync
                // entry, giving two combo entries. Other JVER types get ActiveSync and FTP, giving
                // three entries together with the filesystem one.
                if (ePlatformType.Equals(PlatformType.pfJVER_ISO_OEM))
                {
                    AddPropertyToFilter("JVERWindowPlacement");
                }
                else
                {
                    m_ComboBoxDeploymentTarget.Items.Add(new EnumType<DeploymentTargetType>(DeploymentTargetType.eActiveSync));
                }


                m_ComboBoxDeploymentTarget.Items.Add(new EnumType<DeploymentTargetType>(DeploymentTargetType.eFTP));
            }
            else
            {
                // Platforms outside both cases keep only the filesystem entry and add
                // JVERWindowPlacement to the filter.
                AddPropertyToFilter("JVERWindowPlacement");
            }

            // AutoStart depends on this separate check, which passes false as the second argument
            // where the earlier ISO checks pass true.
            if (PlatformIdentification.IsISOPlatform(ePlatformType, false))
            {
                AddPropertyToFilter("AutoStart");
            }

            // disable combobox if no deployment target is selectable
            if (m_ComboBoxDeploymentTarget.Items.Count <= 1)
            {
                // With only the filesystem entry there is nothing to choose, so the combo box is
                // disabled. The count also includes any items the caller put in the box before
                // this constructor ran.
                m_ComboBoxDeploymentTarget.Enabled = false;
            }
        }

        /// <summary>
        /// Load current deployment settings
        /// </summary>
        /// <param name="strProjectPath">Path to project</param>
        public void LoadData(string strProjectPath)
        {
            // Must be set before InitializeDataContainer, because the filesystem holder takes its
            // project folder from this path.
            m_strProjectPath = strProjectPath;
            // Replaces every holder. Values edited before a repeated LoadData are therefore
            // dropped, and the notifier in force at this moment is the one attached.
            InitializeDataContainer();

            if (PlatformIdentification.IsJVERCEPlatform(m_ePlatformType, true))
            {
                // The device file lives in the project's folder. For a project file in C:\Proj on
                // a CE platform this gives C:\Proj\JVERDeviceCE.xml; every other platform uses
                // C:\Proj\JVERDevicePC.xml.
                m_strDataPathJVER = Path.GetDirectoryName(m_strProjectPath) + "\\" + "JVERDeviceCE.xml";
            }
            else
            {
                m_strDataPathJVER = Path.GetDirectoryName(m_strProjectPath) + "\\" + "JVERDevicePC.xml";
            }

            // The resource language information comes from the workspace model, looked up by the
            // project's GUID. It is only passed on to the Languages section.
            System.Guid guidProject = global::Solnolia.JVWorkspace.Model.Instance.GetGuidFromProjectPath(strProjectPath);
            string resourceLanguageInfoXML = global::Solnolia.JVWorkspace.Model.Instance.ComSink.GetResourceLanguageInfoXML(guidProject);

            // All loaders run after the holders and the device path exist. The XML-based loaders
            // return early for names that are not left unfiltered.
            LoadGeneralData();
            LoadFTPData();
            LoadFilesystemData();
            LoadActiveSyncData();
            LoadLanguagesData(resourceLanguageInfoXML);
            LoadJVERWindowPlacementData();
            LoadInputDialogSettingsData();
            LoadUserManagementDialogSize();

            // FindString does a case-insensitive prefix match of the item text against the stored
            // target's description. If no entry matches it returns -1, and setting SelectedIndex
            // to -1 clears the selection, so SaveGeneralData later keeps the stored target type
            // unchanged.
            int nIndex = m_ComboBoxDeploymentTarget.FindString((new EnumType<DeploymentTargetType>(m_sDeploymentOptions.m_eTargetType)).Description);
            
            m_ComboBoxDeploymentTarget.SelectedIndex = nIndex;

            // Shows the stored target's holder even when the combo box has no matching entry, for
            // example an ActiveSync setting loaded on the OEM platform.
            this.ChangeDeploymentTarget(m_sDeploymentOptions.m_eTargetType);
        }

        private void LoadGeneralData()
        {
            // Assigning through the properties writes the same values back into the options and
            // raises their change notifications.
            AutomaticDeployment = m_sDeploymentOptions.m_bAutoDeploy;
            AutoStart = m_sDeploymentOptions.m_bSetProjectAsStartupProject;
        }

        private void InitializeDataContainer()
        {
            // get relevant deployment attributes
            m_ActiveSyncData = new DeploymentData.ActiveSyncData();
            // Each holder keeps its own copy of the notifier reference. A notifier set on this
            // object later is not seen by these holders until the next LoadData.
            m_ActiveSyncData.PropertyChangedNotifier = this.PropertyChangedNotifier;

            // Needs m_strProjectPath to be set already, since the holder derives its project
            // folder and default path from it in the constructor.
            _FilesystemData = new DeploymentData.FilesystemData(m_strProjectPath);
            _FilesystemData.PropertyChangedNotifier = this.PropertyChangedNotifier;

            m_FTPData = new FTPData();
            m_FTPData.PropertyChangedNotifier = this.PropertyChangedNotifier;

            m_InputDialogSettingsData = new InputDialogSettingsData();
            m_InputDialogSettingsData.PropertyChangedNotifier = this.PropertyChangedNotifier;

            // Size8 is the starting value. LoadUserManagementDialogSize writes it into the device
            // file when the attribute is missing, and ShouldSerializeUserManagmentDialogSize
            // treats it as the default.
            _userManagmentDialogSize = Solnolia.Common.DataTypes.Properties.UserManagmentDialogSize.Size8;
            _userManagementDlgSizeColl = new System.ComponentModel.TypeConverter.StandardValuesCollection(_userManagmentDialogSize.GetDescriptionValues());

        }

        /// <summary>
        /// Save current deployment settings
        /// </summary>
        public void SaveData()
        {
            // General data comes first, then the per-target holders are copied into the options,
            // then the XML sections are written. Each XML saver reloads the device file before
            // writing, so it keeps whatever the previous saver has just written.
            SaveGeneralData();
            SaveFTPData();
            SaveFilesystemData();
            SaveActiveSyncData();
            SaveLanguagesData();
            SaveJVERWindowPlacementData();
            SaveInputDialogSettingsData();
            SaveUserManagementDialogSize();
        }

        private void SaveGeneralData()
        {
            // With no selection, for example after LoadData found no matching entry, the stored
            // target type is left as it was.
            if (m_ComboBoxDeploymentTarget.SelectedItem != null)
            {
                EnumType<DeploymentTargetType> ejDeploymentTargetType = (EnumType<DeploymentTargetType>)m_ComboBoxDeploymentTarget.SelectedItem;
                m_sDeploymentOptions.m_eTargetType = ejDeploymentTargetType.EnumValue;
            }
            // AutoStart needs no save step here because its setter writes straight into the
            // options.
            m_sDeploymentOptions.m_bAutoDeploy = AutomaticDeployment;
        }

        /// <summary>
        /// Change displayed target property total
        /// </summary>
        /// <param name="eDeploymentTargetType">new deployment target</param>
        public void ChangeDeploymentTarget(DeploymentTargetType eDeploymentTargetType)
        {
            // Sets the holder through ActiveDeploymentTarget so that a change event is raised. A
            // target type not listed in the switch leaves the current holder in place.
            switch (eDeploymentTargetType)
            {
                case DeploymentTargetType.eActiveSync:
                    ActiveDeploymentTarget = m_ActiveSyncData;
                    break;
                case DeploymentTargetType.eFilesystem:
                    ActiveDeploymentTarget = _FilesystemData;
                    break;
                case DeploymentTargetType.eFTP:
                    ActiveDeploymentTarget = m_FTPData;
                    break;
                default:
                    break;
            };
        }


        #region General Data

        /// <summary>
        /// Property to access the autostart option
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DisplayName("Autostart")]
        [System.ComponentModel.Description("Project to be launched automaticly on display startup")]
        [System.ComponentModel.Browsable(true)]
        public bool AutoStart
        {
            get
            {
                return m_sDeploymentOptions.m_bSetProjectAsStartupProject;
            }
            set
            {
                // Writes straight into the options, so the value is already there when SaveData
                // runs.
                m_sDeploymentOptions.m_bSetProjectAsStartupProject = value;
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.AutoStart");
                }
            }
        }

        /// <summary>
        /// Property to access the automatic deployment option
        /// </summary>
        [System.ComponentModel.DisplayName("Automatic Deployment")]
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.Description("Project to be deployed automaticly after build")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(false)]
        public bool AutomaticDeployment
        {
            get
            {
                return m_sDeploymentOptions.m_bAutoDeploy;
            }
            set
            {
                // Like AutoStart, this writes into the options immediately; SaveGeneralData only
                // assigns the same value again.
                m_sDeploymentOptions.m_bAutoDeploy = value;
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.AutomaticDeployment");
                }
            }
        }
        #endregion General Data
        #region Target Dependent Data

        /// <summary>
        /// The currently active deployment target, intended to use with a detailed deployment target specific PropertyList
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(PropertiesStructConverter))]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Active deployment target")]
        [System.ComponentModel.Category("Deployment Target")]
        public object Target
        {
            get
            {
                // Target and ActiveDeploymentTarget share one field. They differ only in their
                // declared type and in the name they report to the notifier.
                return m_ActiveDeploymentTarget;
            }
            set
            {
                // A value that does not implement IPropertiesDataStruct is stored as null.
                m_ActiveDeploymentTarget = value as IPropertiesDataStruct;
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.Target");
                }
            }
        }

        [Browsable(false)]
        public IPropertiesDataStruct ActiveDeploymentTarget
        {
            get
            {
                return m_ActiveDeploymentTarget;
            }
            set
            {
                m_ActiveDeploymentTarget = value;
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.ActiveDeploymentTarget");
                }
            }
        }

        /// <summary>
        /// Avoid serializing the default value of the target property
        /// </summary>
        /// <returns>false</returns>
        public bool ShouldSerializeTarget()
        {
            // Returning false means the property grid never treats Target as changed from a
            // default value.
            return false;
        }

        #endregion Target Dependent Data


        [System.ComponentModel.Browsable(false)]
        public DeploymentOptions DeployOptions
        {
            get
            {
                return m_sDeploymentOptions;
            }
            set
            {
                // Replaces the options object without a notification. Later loads and saves use
                // the new object, and callers read the result of SaveData through this property.
                m_sDeploymentOptions = value;
            }
        }

        /// <summary>
        /// A PropertyChangedNotifier used to notify the container of
        /// this PropertyFilter object of any property changes within 
        /// in an any indirectly contained property grid control
        /// that in its turn support change notification propagation
        /// </summary>
        [Browsable(false)]
        public PropertyChangedNotifier PropertyChangedNotifier
        {
            get
            {
                // Only stores and returns the reference. The holders get their own copies in
                // InitializeDataContainer, and the window placement struct gets its copy in
                // LoadJVERWindowPlacementData.
                return m_PropertyChangedNotifier;
            }
            set
            {
                m_PropertyChangedNotifier = value;
            }
        }

        #region User Management Dialog
        [Description("Select the Font-dependend size of the Usermanagement Dialogs, like the Login/ or UserListdialog")]
        [PropertyJetStringListAttribute("UserManagementDlgSizeColl")]
        [Category("JVER Device Configuration")]
        [DisplayName("Usermanagement Dialogs")]
        [System.ComponentModel.TypeConverter(typeof(JetStringListConverter))]
        [Browsable(true)]
        public string UserManagmentDialogSize
        {
            get
            {
                // Converts the enum value to its description text, which is the same form the
                // drop-down list from GetValuesCollection offers.
                return _userManagmentDialogSize.ToDescription();
            }
            set
            {
                // Parses the chosen description back into the enum value through an extension
                // called on the current value.
                _userManagmentDialogSize = _userManagmentDialogSize.ParseFrom(value);
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.UserManagmentDialogSize");
                }
            }
        }
        public bool ShouldSerializeUserManagmentDialogSize()
        {
            // Only a size other than Size8 counts as changed from the default.
            return !(_userManagmentDialogSize == Solnolia.Common.DataTypes.Properties.UserManagmentDialogSize.Size8);
        }

        public void LoadUserManagementDialogSize()
        {
            // Does nothing when the constructor did not leave this name unfiltered, which happens
            // for every non-ISO platform.
            if (!IsPropertyUnfiltered("UserManagmentDialogSize"))
                return;

            if (!IsPropertyUnfiltered("UserManagmentDialogSize"))
            {
                return;
            }

            try
            {
                // Any failure while loading, writing or parsing, such as a missing or malformed
                // device file, is caught and traced. The size then stays at its current value,
                // which is Size8 right after InitializeDataContainer.
                System.Xml.Linq.XElement xRoot = System.Xml.Linq.XElement.Load(m_strDataPathJVER);
                if (xRoot == null)
                {
                    return;
                }
                bool blSaveXml = false;

                // A missing UserManagement element or DialogSize attribute is added with the
                // current size's value string and the file is saved, so the file holds the setting
                // from then on. If both already exist, nothing is written.
                var xUsrMgmt = xRoot.Element("UserManagement");
                if (xUsrMgmt == null)
                {
                    xUsrMgmt = new System.Xml.Linq.XElement("UserManagement");
                    xRoot.Add(xUsrMgmt);
                    blSaveXml = true;
                }

                var xAttr = xUsrMgmt.Attribute("DialogSize");
                if (xAttr == null)
                {
                    xAttr = new System.Xml.Linq.XAttribute("DialogSize", _userManagmentDialogSize.ToValueString());
                    xUsrMgmt.Add(xAttr);
                    blSaveXml = true;
                }

                if (blSaveXml)
                {
                    Solnolia.Common.Components.Xml.XmlUtils.SaveFormatted(xRoot, m_strDataPathJVER);
                }

                // The attribute value, whether found or just created, becomes the current size.
                _userManagmentDialogSize = _userManagmentDialogSize.ParseFrom(xAttr.Value);
            }
            catch (System.Exception resflectionEx)
            {
                Trace.WriteLine(resflectionEx.ToString());
            }
        }

        public void SaveUserManagementDialogSize()
        {
            if (!IsPropertyUnfiltered("UserManagmentDialogSize"))
                return;

            // Has no exception handling, so a load or save failure propagates to the caller of
            // SaveData. If the UserManagement element is missing, nothing is written.
            var xRoot = System.Xml.Linq.XElement.Load(m_strDataPathJVER);
            var xUsrMgmt = xRoot.Element("UserManagement");
            if (xUsrMgmt == null)
                return;
            // SetAttributeValue adds the attribute or replaces its value. It stores the value
            // string, not the description the grid shows.
            xUsrMgmt.SetAttributeValue("DialogSize", _userManagmentDialogSize.ToValueString());
            Solnolia.Common.Components.Xml.XmlUtils.SaveFormatted(xRoot, m_strDataPathJVER);
        }

        public System.ComponentModel.TypeConverter.StandardValuesCollection GetValuesCollection(string strName)
        {
            // The name must match the string given in the PropertyJetStringListAttribute on
            // UserManagmentDialogSize; any other name gets null.
            if (strName.Equals("UserManagementDlgSizeColl"))
            {
                return _userManagementDlgSizeColl;
            }
       
            return null;
        }
        #endregion User Management Dialog

        #region ActiveSync deployment options
        /// <summary>
        /// Read stored deployment settings for ActiveSync deployment target
        /// </summary>
        public void LoadActiveSyncData()
        {
            // DeployOptions returns the same options object as m_sDeploymentOptions.
            m_ActiveSyncData.Path_CE = DeployOptions.m_strActiveSyncPath_CE;
        }

        /// <summary>
        /// Save current deployment settings for ActiveSync deployment target
        /// </summary>
        public void SaveActiveSyncData()
        {
            m_sDeploymentOptions.m_strActiveSyncPath_CE = m_ActiveSyncData.Path_CE;
        }


        #region ActiveSync data
        /// <summary>
        /// Holder shown under Target when ActiveSync is chosen. It only carries the output path on
        /// the CE device.
        /// </summary>
        [TypeConverter(typeof(PropertiesStructConverter))]
        public class ActiveSyncData : IPropertiesDataStruct
        {
            private string m_strPath_CE;

            [DisplayName("Path CE")]
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DefaultValue("\\Flash\\JVER\\")]
            [Description("Output path on target host")]
            public string Path_CE
            {
                get
                {
                    return m_strPath_CE;
                }
                set
                {
                    // Stored as given, with no normalization, unlike the filesystem and FTP paths.
                    m_strPath_CE = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.ActiveSyncData.Path_CE");
                    }
                }
            }

            public string DisplayText()
            {
                return "ActiveSync";
            }

            private PropertyChangedNotifier m_PropertyChangedNotifier;

            /// <summary>
            /// Internal used property change notifier
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public PropertyChangedNotifier PropertyChangedNotifier
            {
                get
                {
                    return m_PropertyChangedNotifier;
                }
                set
                {
                    m_PropertyChangedNotifier = value;
                }
            }
        } 
        #endregion ActiveSync data

        #endregion ActiveSync deployment options


        #region Filesystem deployment options

        /// <summary>
        /// Read stored deployment settings for filesystem deployment target
        /// </summary>
        public void LoadFilesystemData()
        {
            _FilesystemData.Path = m_sDeploymentOptions.m_strFilesystem_Path;
        }

        /// <summary>
        /// Save current deployment settings for filesystem deployment target
        /// </summary>
        public void SaveFilesystemData()
        {
            m_sDeploymentOptions.m_strFilesystem_Path = _FilesystemData.Path;
        }

        #region Filesystem data
        [TypeConverter(typeof(PropertiesStructConverter))]
        public class FilesystemData : IPropertiesDataStruct
        {
            private string m_strPath;
            private string m_strDeploymentPathDefault;
            private string m_strProjectPath;

            /// <summary>
            /// Keeps the project file's folder and, as the default path, its Deployment subfolder.
            /// For a project file in C:\Proj the default is C:\Proj\Deployment\.
            /// </summary>
            public FilesystemData(string strProjectPath)
            {
                m_strProjectPath = System.IO.Path.GetDirectoryName(strProjectPath);
                m_strDeploymentPathDefault = System.IO.Path.Combine (m_strProjectPath, "Deployment\\");
            }

            [Editor(typeof(JetFolderNameUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [System.ComponentModel.Browsable(true)]
            [Description("Output path on target host")]
            public string Path
            {
                get
                {
                    return m_strPath;
                }
                set
                {
                    // While the project folder is null, the value is ignored and no notification
                    // is raised.
                    if (m_strProjectPath != null)
                    {
                        // Normalizes every value to a full path ending in a backslash. With
                        // project folder C:\Proj, Deployment becomes C:\Proj\Deployment\ and
                        // ..\Out becomes C:\Out\; a rooted value is used without combining.
                        if (!System.IO.Path.IsPathRooted(value))
                        {
                            m_strPath = System.IO.Path.Combine (m_strProjectPath, value);
                        }
                        else
                        {
                            m_strPath = value;
                        }

                        // GetFullPath resolves . and .. segments, and it throws for values with
                        // invalid path characters.
                        m_strPath = System.IO.Path.GetFullPath(m_strPath);

                        if (!m_strPath.EndsWith("\\"))
                        {
                            m_strPath += "\\";
                        }

                        if (PropertyChangedNotifier != null)
                        {
                            PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FilesystemData.Path");
                        }
                    }
                }
            }

            public bool ShouldSerializePath()
            {
                // Compares the normalized path with the default as plain strings, so only a path
                // spelled exactly like the default, in the same letter case, counts as unchanged.
                return !m_strDeploymentPathDefault.Equals(m_strPath);
            }

            public string DisplayText()
            {
                return "Filesystem";
            }

            private PropertyChangedNotifier m_PropertyChangedNotifier;

            /// <summary>
            /// Internal used property change notifier
            /// </summary>
            [Browsable(false)]
            public PropertyChangedNotifier PropertyChangedNotifier
            {
                get
                {
                    return m_PropertyChangedNotifier;
                }
                set
                {
                    m_PropertyChangedNotifier = value;
                }
            }
        } 
        #endregion Filesystem data

        #endregion Filesystem deployment options


        #region FTP deployment options

        #region FTP data
        /// <summary>
        /// Holder shown under Target when FTP is chosen. LoadFTPData fills it from the options and
        /// SaveFTPData copies it back.
        /// </summary>
        [TypeConverter(typeof(PropertiesStructConverter))]
        public class FTPData : IPropertiesDataStruct
        {
            private string m_strHostName;
            private string m_strUserID;
            private string m_strPassword;
            private string m_strLocalPath;
            private bool m_bAnonymous;
            private bool m_bPassiveMode;
            private long m_lTimeoutInMilliseconds;

            [DisplayName("Host Name / IP")]
            [Description("Name or IP address of target host")]
            [PropertyOrder(1)]
            [System.ComponentModel.Browsable(true)]
            public string HostName
            {
                get
                {
                    return m_strHostName;
                }
                set
                {
                    m_strHostName = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.HostName");
                    }
                }
            }
            /// <summary>
            /// Host name, user ID and password always report false here, so they are never treated
            /// as differing from a default.
            /// </summary>
            public bool ShouldSerializeHostName()
            {
                return false;
            }


            [Description("Name of user for FTP authentification")]
            [PropertyOrder(2)]
            [DisplayName("User ID")]
            [System.ComponentModel.Browsable(true)]
            public string UserID
            {
                get
                {
                    return m_strUserID;
                }
                set
                {
                    m_strUserID = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.UserID");
                    }
                }
            }
            public bool ShouldSerializeUserID()
            {
                return false;
            }

            [Description("Password for FTP authentification")]
            [PasswordPropertyText(true)]
            [PropertyOrder(3)]
            [System.ComponentModel.Browsable(true)]
            public string Password
            {
                get
                {
                    return m_strPassword;
                }
                set
                {
                    m_strPassword = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.Password");
                    }
                }
            }
            public bool ShouldSerializePassword()
            {
                return false;
            }

            [Description("Output path on target host")]
            [PropertyOrder(4)]
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DefaultValue("\\Flash\\JVER\\")]
            [DisplayName("Local Path")]
            public string LocalPath
            {
                get
                {
                    return m_strLocalPath;
                }
                set
                {
                    // Normalizes to a backslash path with a leading and a trailing backslash:
                    // Flash/JVER becomes \Flash\JVER\. Calling Replace on a null value throws, so
                    // the stored FTP path must not be null when LoadFTPData runs.
                    m_strLocalPath = value.Replace('/', '\\');
                    if (!m_strLocalPath.StartsWith("\\"))
                    {
                        m_strLocalPath = "\\" + m_strLocalPath;
                    }
                    if (!m_strLocalPath.EndsWith("\\"))
                    {
                        m_strLocalPath = m_strLocalPath + "\\";
                    }

                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.LocalPath");
                    }
                }
            }

            [Description("Anonymous FTP authentification")]
            [PropertyOrder(5)]
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DefaultValue(false)]
            public bool Anonymous
            {
                get
                {
                    return m_bAnonymous;
                }
                set
                {
                    m_bAnonymous = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.Anonymous");
                    }
                }
            }

            [Description("Use passive FTP")]
            [PropertyOrder(15)]
            [DisplayName("Passive Mode")]
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DefaultValue(true)]
            public bool PassiveMode
            {
                get
                {
                    return m_bPassiveMode;
                }
                set
                {
                    m_bPassiveMode = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.PassiveMode");
                    }
                }
            }

            [Description("Timeout in milliseconds for blocking synchronous operation")]
            [PropertyOrder(16)]
            [DisplayName("Timeout")]
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DefaultValue(typeof(long), "10000")]
            public long TimeoutInMilliseconds
            {
                get
                {
                    return m_lTimeoutInMilliseconds;
                }
                set
                {
                    m_lTimeoutInMilliseconds = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.FTPData.TimeoutInMilliseconds");
                    }
                }
            }

            public string DisplayText()
            {
                return "FTP";
            }

            private PropertyChangedNotifier m_PropertyChangedNotifier;

            /// <summary>
            /// Internal used property change notifier
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public PropertyChangedNotifier PropertyChangedNotifier
            {
                get
                {
                    return m_PropertyChangedNotifier;
                }
                set
                {
                    m_PropertyChangedNotifier = value;
                }
            }
        } 
        #endregion FTPData
        
        /// <summary>
        /// Read stored deployment settings for FTP deployment target
        /// </summary>
        private void LoadFTPData()
        {
            // Values go through the setters, so LocalPath is normalized and each assignment raises
            // a change event. The normalized path is what SaveFTPData writes back.
            m_FTPData.Anonymous = m_sDeploymentOptions.m_bFTP_Anonymous;
            m_FTPData.PassiveMode = m_sDeploymentOptions.m_bFTP_PassiveMode;
            m_FTPData.HostName = m_sDeploymentOptions.m_strFTP_HostName;
            m_FTPData.LocalPath = m_sDeploymentOptions.m_strFTP_LocalPath;
            m_FTPData.UserID = m_sDeploymentOptions.m_strFTP_UserID;
            m_FTPData.Password = m_sDeploymentOptions.m_strFTP_Password;
            m_FTPData.TimeoutInMilliseconds = m_sDeploymentOptions.m_lFTP_TimeoutInMilliseconds;
        }

        /// <summary>
        /// Save current deployment settings for FTP deployment target
        /// </summary>
        public void SaveFTPData()
        {
            // Copies every holder value back, so the options receive the normalized LocalPath even
            // if the user never edited it.
            m_sDeploymentOptions.m_strFTP_HostName = m_FTPData.HostName;
            m_sDeploymentOptions.m_strFTP_UserID = m_FTPData.UserID;
            m_sDeploymentOptions.m_strFTP_Password = m_FTPData.Password;
            m_sDeploymentOptions.m_strFTP_LocalPath = m_FTPData.LocalPath;
            m_sDeploymentOptions.m_bFTP_Anonymous = m_FTPData.Anonymous;
            m_sDeploymentOptions.m_bFTP_PassiveMode = m_FTPData.PassiveMode;
            m_sDeploymentOptions.m_lFTP_TimeoutInMilliseconds = m_FTPData.TimeoutInMilliseconds;
        }
        #endregion FTP deployment options

        /// <summary>
        /// Holds the numpad and keyboard settings from the device file. Each layout ID is a
        /// position in the matching layout list, and the string collections built from those lists
        /// supply both the drop-down values and the text of the ID properties.
        /// </summary>
        public class InputDialogSettingsData : IPropertiesDataStruct, IJetTypeListConverterConformable
        {
            public bool m_bUseSmallVersionNumpad;
            public int m_nNumpadLayoutID;
            /// <summary>
            /// Filled by LoadInputDialogSettingsData in document order, so a layout's index here is
            /// the position that the layout ID refers to.
            /// </summary>
            public List<KeyboardLayout> m_NumpadLayoutList;
            public StringCollection m_NumpadLayoutsStringCollection;
            /// <summary>
            /// Stays null until LoadNumpadLayoutsColl runs, so GetValuesCollection returns null for
            /// the numpad list before then.
            /// </summary>
            private System.ComponentModel.TypeConverter.StandardValuesCollection m_NumpadLayoutsColl;
            public List<KeyboardLayout> m_KeyboardLayoutList;
            public StringCollection m_KeyboardLayoutsStringCollection;
            public int m_nKeyboardLayoutID;
            public bool m_bUseSmallVersionKeyboard;
            private System.ComponentModel.TypeConverter.StandardValuesCollection m_KeyboardLayoutsColl;

            /// <summary>
            /// Builds one width x height string per layout in list order: width 200 and height 200
            /// give 200 x 200. A string's position therefore equals its layout's position and can
            /// be stored as the ID. The list must be set first, because a null list throws in the
            /// loop.
            /// </summary>
            public void LoadNumpadLayoutsColl() 
            {
                m_NumpadLayoutsStringCollection = new StringCollection();
                
                string strFormat = "{0} x {1}";
                string strPrintString;
                foreach (KeyboardLayout sKeyboardLayout in m_NumpadLayoutList)
                {
                    strPrintString = string.Format(strFormat, sKeyboardLayout.m_nWidth, sKeyboardLayout.m_nHeight);
                    m_NumpadLayoutsStringCollection.Add(strPrintString);
                }
                m_NumpadLayoutsColl = new System.ComponentModel.TypeConverter.StandardValuesCollection(m_NumpadLayoutsStringCollection);
            }

            /// <summary>
            /// Works the same way as LoadNumpadLayoutsColl, but for the keyboard layouts.
            /// </summary>
            public void LoadKeyboardLayoutsColl()
            {
                m_KeyboardLayoutsStringCollection = new StringCollection();

                string strFormat = "{0} x {1}";
                string strPrintString;
                foreach (KeyboardLayout sKeyboardLayout in m_KeyboardLayoutList)
                {
                    strPrintString = string.Format(strFormat, sKeyboardLayout.m_nWidth, sKeyboardLayout.m_nHeight);
                    m_KeyboardLayoutsStringCollection.Add(strPrintString);
                }
                m_KeyboardLayoutsColl = new System.ComponentModel.TypeConverter.StandardValuesCollection(m_KeyboardLayoutsStringCollection);
            }

            /// <summary>
            /// Hidden from browsing, but LoadInputDialogSettingsData and
            /// SaveInputDialogSettingsData still load and save it with the device file.
            /// </summary>
            [DisplayName("Use small version for Numeric Input")]
            [Description("Use small numpad for input on small displays")]
            [PropertyOrder(1)]
            [DefaultValue(true)]
            [System.ComponentModel.Browsable(false)]
            public bool UseSmallVersionNumpad
            {
                get
                {
                    return m_bUseSmallVersionNumpad;
                }
                set
                {
                    m_bUseSmallVersionNumpad = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.InputDialogSettingsData.UseSmallVersionNumpad");
                    }
                }
            }

            [Browsable(false)]
            [DefaultValue(false)]
            [Description("Use small keyboard for input on small displays")]
            [PropertyOrder(2)]
            [DisplayName("Use small version for Keyboard Input")]
            public bool UseSmallVersionKeyboard
            {
                get
                {
                    return m_bUseSmallVersionKeyboard;
                }
                set
                {
                    m_bUseSmallVersionKeyboard = value;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.InputDialogSettingsData.UseSmallVersionKeyboard");
                    }
                }
            }

            [PropertyJetStringListAttribute("NumpadLayoutsColl")]
            [Browsable(true)]
            [PropertyOrder(3)]
            [TypeConverter(typeof(JetStringListConverter))] //is needed when called by ShowJetEditor
            [DisplayName("Numpadsize (in Pixel)")]
            [DefaultValue("200 x 200")]
            [Description("Numpadsize (in Pixel)")]
            public string NumpadLayoutID
            {
                get
                {
                    // Looks the ID up as a position in the string list. The ID must lie between 0
                    // and count-1, or the indexer throws.
                    return m_NumpadLayoutsStringCollection[m_nNumpadLayoutID];
                }
                set
                {
                    // Stores the position of the chosen string, and a string not in the list gives
                    // -1. Two layouts with the same size produce equal strings, and IndexOf picks
                    // the first of them.
                    m_nNumpadLayoutID = m_NumpadLayoutsStringCollection.IndexOf(value); ;
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.InputDialogSettingsData.NumpadLayoutID");
                    }
                }
            }

            [PropertyJetStringListAttribute("KeyboardLayoutsColl")]
            [Browsable(true)]
            [PropertyOrder(4)]
            [TypeConverter(typeof(JetStringListConverter))] //is needed when called by ShowJetEditor
            [DisplayName("Keyboardsize (in Pixel)")]
            [DefaultValue("270 x 170")]
            [Description("Keyboardsize (in Pixel)")]
            public string KeyboardLayoutID
            {
                get
                {
                    // Needs the keyboard ID to lie between 0 and count-1, just as the numpad
                    // getter does.
                    return m_KeyboardLayoutsStringCollection[m_nKeyboardLayoutID];
                }
                set
                {
                    m_nKeyboardLayoutID = m_KeyboardLayoutsStringCollection.IndexOf(value);
                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.InputDialogSettingsData.KeyboardLayoutID");
                    }
                }
            }

            public string DisplayText()
            {
                return string.Empty;
            }

            /// <summary>
            /// Serves the lists named in the two PropertyJetStringListAttribute entries; any other
            /// name gets null.
            /// </summary>
            public System.ComponentModel.TypeConverter.StandardValuesCollection GetValuesCollection(string strName)
            {
                if (strName.Equals("NumpadLayoutsColl"))
                {
                    return m_NumpadLayoutsColl;
                }
                else if (strName.Equals("KeyboardLayoutsColl"))
                {
                    return m_KeyboardLayoutsColl;
                }
                return null;
            }

            private PropertyChangedNotifier m_PropertyChangedNotifier;

            /// <summary>
            /// Internal used property change notifier
            /// </summary>
            [Browsable(false)]
            public PropertyChangedNotifier PropertyChangedNotifier
            {
                get
                {
                    return m_PropertyChangedNotifier;
                }
                set
                {
                    m_PropertyChangedNotifier = value;
                }
            }
        }

        [Category("JVER Device Configuration")]
        [TypeConverter(typeof(PropertiesStructConverter))]
        [System.ComponentModel.Browsable(true)]
        [DisplayName("Input Dialog Settings")]
        [Description("Settings of keyboard or numpad dialogs to be used for input in Textboxes on CE platform")]
        public InputDialogSettingsData InputDialogSettings
        {
            get
            {
                return m_InputDialogSettingsData;
            }
            set
            {
                // A holder assigned here keeps whatever notifier it already carries. Only
                // InitializeDataContainer attaches this object's notifier.
                m_InputDialogSettingsData = value;
                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.InputDialogSettings");
                }
            }
        }

        public struct KeyboardLayout
        {
            /// <summary>
            /// One Layout element of the device file. m_nID is read but nothing here uses it;
            /// selection goes by the layout's list position instead.
            /// </summary>
            public int m_nID;
            public string m_strLayoutName;
            public string m_strFontName;
            public uint m_nFontSize;
            public uint m_nWidth;
            public uint m_nHeight;
            public bool m_bIsSmallVersion;

            public string DisplayText()
            {
                return string.Empty;
            }
        }
 
       
        public void LoadInputDialogSettingsData()
        {
            // in case of PC platform, the xml-file does not exist, so no loading is needed and no filter should be added
          
            if (IsPropertyUnfiltered("InputDialogSettings"))
            {
                // load settings
                XmlDocument xmlDoc = new XmlDocument();

                // Reads the first Numpad and the first Keyboard element found anywhere in the
                // device file. Each Layout must have LayoutName and FontName attributes, because a
                // missing one makes GetNamedItem return null and reading Value then throws. Load
                // failures are not caught here.
                if (xmlDoc != null)
                {
                    // A null resolver keeps Load from fetching external DTDs or entities that the
                    // file refers to.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(m_strDataPathJVER);

                    // Numpad Settings
                    m_InputDialogSettingsData.m_NumpadLayoutList = new List<KeyboardLayout> ();
                    // The lists are rebuilt on every load, so layouts from an earlier load do not
                    // pile up.
                    m_InputDialogSettingsData.m_NumpadLayoutsStringCollection = new StringCollection ();

                    XmlNode xmlNpNode = xmlDoc.SelectSingleNode("descendant::Numpad");
                    if (xmlNpNode != null)
                    {
                        // UseSmallVersionNumpad
                        m_InputDialogSettingsData.UseSmallVersionNumpad = XmlUtils.ReadIntegerAttributeAsBool(xmlNpNode, "UseSmallVersion", false);

                        //NumpadLayout ID
                        m_InputDialogSettingsData.m_nNumpadLayoutID = XmlUtils.ReadAttributeAsInt(xmlNpNode, "LayoutID");

                        // NumpadLayouts
                        XmlNodeList xmlNpLayoutsNodeList;

                        // Layout elements are taken in document order, which fixes each layout's
                        // position.
                        xmlNpLayoutsNodeList = xmlNpNode.SelectNodes("descendant::Layouts/Layout");
                        foreach (XmlNode xmlLayoutNode in xmlNpLayoutsNodeList)
                        {
                            KeyboardLayout sKeyboardLayout = new KeyboardLayout();
                            sKeyboardLayout.m_nID = XmlUtils.ReadAttributeAsInt(xmlLayoutNode, "ID");
                            sKeyboardLayout.m_strLayoutName = xmlLayoutNode.Attributes.GetNamedItem("LayoutName").Value;
                            sKeyboardLayout.m_strFontName = xmlLayoutNode.Attributes.GetNamedItem("FontName").Value;
                            sKeyboardLayout.m_nFontSize = XmlUtils.ReadAttributeAsUInt (xmlLayoutNode, "FontSize");
                            sKeyboardLayout.m_nWidth = XmlUtils.ReadAttributeAsUInt(xmlLayoutNode, "Width");
                            sKeyboardLayout.m_nHeight = XmlUtils.ReadAttributeAsUInt (xmlLayoutNode, "Height");
                            sKeyboardLayout.m_bIsSmallVersion = XmlUtils.ReadIntegerAttributeAsBool(xmlLayoutNode, "IsSmallVersion", false);
                            m_InputDialogSettingsData.m_NumpadLayoutList.Add(sKeyboardLayout);
                        }
                    }

                    m_InputDialogSettingsData.m_KeyboardLayoutList = new List<KeyboardLayout>();
                    m_InputDialogSettingsData.m_KeyboardLayoutsStringCollection = new StringCollection();

                    // Keyboard Settings
                    XmlNode xmlKpNode = xmlDoc.SelectSingleNode("descendant::Keyboard");
                    {
                        if (xmlKpNode != null)
                        {
                            // UseSmallVersionKeyboard
                            m_InputDialogSettingsData.UseSmallVersionKeyboard = XmlUtils.ReadIntegerAttributeAsBool(xmlKpNode, "UseSmallVersion", false);

                            //KeyboardLayout ID
                            m_InputDialogSettingsData.m_nKeyboardLayoutID = XmlUtils.ReadAttributeAsInt(xmlKpNode, "LayoutID");

                            // KeyboardLayouts
                            XmlNodeList xmlKpLayoutsNodeList;

                            xmlKpLayoutsNodeList = xmlKpNode.SelectNodes("descendant::Layouts/Layout");
                            foreach (XmlNode xmlLayoutNode in xmlKpLayoutsNodeList)
                            {
                                KeyboardLayout sKeyboardLayout = new KeyboardLayout();
                                sKeyboardLayout.m_nID = XmlUtils.ReadAttributeAsInt(xmlLayoutNode, "ID");
                                sKeyboardLayout.m_strLayoutName = xmlLayoutNode.Attributes.GetNamedItem("LayoutName").Value;
                                sKeyboardLayout.m_strFontName = xmlLayoutNode.Attributes.GetNamedItem("FontName").Value;
                                sKeyboardLayout.m_nFontSize = XmlUtils.ReadAttributeAsUInt (xmlLayoutNode, "FontSize");
                                sKeyboardLayout.m_nWidth = XmlUtils.ReadAttributeAsUInt (xmlLayoutNode, "Width");
                                sKeyboardLayout.m_nHeight = XmlUtils.ReadAttributeAsUInt(xmlLayoutNode, "Height");
                                sKeyboardLayout.m_bIsSmallVersion = XmlUtils.ReadIntegerAttributeAsBool(xmlLayoutNode, "IsSmallVersion", false);
                                m_InputDialogSettingsData.m_KeyboardLayoutList.Add(sKeyboardLayout);
                            }
                        }

                        // load coresponding properties
                        m_InputDialogSettingsData.LoadNumpadLayoutsColl();
                        m_InputDialogSettingsData.LoadKeyboardLayoutsColl();
                    }
                }
            }
        }

        public void SaveInputDialogSettingsData()
        {
            // Writes back only the two UseSmallVersion flags and the two layout positions; the
            // layout lists themselves are not written. The file is saved even when neither element
            // is found.
            if (IsPropertyUnfiltered("InputDialogSettings"))
            {
                // load settings
                XmlDocument xmlDoc = new XmlDocument();

                if (xmlDoc != null)
                {
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(m_strDataPathJVER);
                    
                    XmlElement xmlNpNode = xmlDoc.SelectSingleNode("descendant::Numpad") as XmlElement;
                    if (xmlNpNode != null)
                    {
                        // UseSmallVersionNumpad
                        XmlUtils.WriteBoolAsIntegerAttribute (xmlNpNode, "UseSmallVersion", m_InputDialogSettingsData.UseSmallVersionNumpad);

                        //NumpadLayout ID
                        xmlNpNode.SetAttribute("LayoutID", m_InputDialogSettingsData.m_nNumpadLayoutID.ToString());
                    }

                    XmlElement xmlKpNode = xmlDoc.SelectSingleNode("descendant::Keyboard") as XmlElement;
                    if (xmlKpNode != null)
                    {
                        // UseSmallVersionKeyboard
                        XmlUtils.WriteBoolAsIntegerAttribute (xmlKpNode, "UseSmallVersion", m_InputDialogSettingsData.UseSmallVersionKeyboard);

                        //KeyboardLayout ID
                        xmlKpNode.SetAttribute("LayoutID", m_InputDialogSettingsData.m_nKeyboardLayoutID.ToString());
                    }

                    XmlUtils.SaveFormatted(xmlDoc, m_strDataPathJVER);
                }
            }
        }

        #region "Jver window placement"
        /// <summary>
        /// Struct which includes position data for JVER window
        /// </summary>
        [TypeConverter(typeof(DeploymentDataJVERWindowPlacementConverter))]
        public struct JVERWindowPlacementData
        {
            /// <summary>
            /// Because this is a struct, every copy carries its own coordinates and notifier
            /// reference. m_ePlatformType is filled only when the Display element is loaded.
            /// </summary>
            public uint m_nTop;
            public uint m_nLeft;
            public PlatformType m_ePlatformType;
            
            private PropertyChangedNotifier m_PropertyChangedNotifier;

            [PropertyOrder(1)]
            [System.ComponentModel.Browsable(true)]
            [Description("Top of JVER window")]
            public uint Top
            {
                get
                {
					return m_nTop;
				}
                set
                {
					m_nTop = value;

                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.JVERWindowPlacementData.Top");
                    }
                }
			}
            /// <summary>
            /// Avoid serializing the defaultvalue of the Top property
            /// </summary>
            /// <returns>true if serializing should take place</returns>
            public bool ShouldSerializeTop()
            {
                // Zero counts as the default for both coordinates.
                return (m_nTop != 0);
            }
            public void ResetTop()
            {
                // Resets the field directly, so no change notification is raised.
                m_nTop = 0;
            }

            [PropertyOrder(2)]
            [Description("Left of JVER window")]
            [System.ComponentModel.Browsable(true)]
            public uint Left
            {
                get
                {
					return m_nLeft;
				}
                set
                {
					m_nLeft = value;

                    if (PropertyChangedNotifier != null)
                    {
                        PropertyChangedNotifier.OnPropertyChanged("DeploymentData.JVERWindowPlacementData.Left");
                    }
                }
			}
            /// <summary>
            /// Avoid serializing the defaultvalue of the Left property
            /// </summary>
            /// <returns>true if serializing should take place</returns>
            public bool ShouldSerializeLeft()
            {
                return (m_nLeft != 0);
            }
            public void ResetLeft()
            {
                m_nLeft = 0;
            }
            /// <summary>
            /// The PropertyChangedNotifier is used to notify the container of
            /// this PropertyFilter object of any property changes within 
            /// in an any indirectly contained property grid control
            /// that in its turn support change notification propagation
            /// </summary>
            [System.ComponentModel.Browsable(false)]
            public PropertyChangedNotifier PropertyChangedNotifier
            {
                get
                {
                    return m_PropertyChangedNotifier;
                }
                set
                {
                    m_PropertyChangedNotifier = value;
                }
            }
		}

        #region LoadJVERWindowPlacementData
        /// <summary>
        /// Loads JVER window position from the JVER device xml file
        /// </summary>
        public void LoadJVERWindowPlacementData()
        {
            // in case of PC platform, the xml-file does not exist, so no loading is needed and no filter should be added

            if (IsPropertyUnfiltered("JVERWindowPlacement"))
            {
                // load settings
                XmlDocument xmlDoc = new XmlDocument();

                if (xmlDoc != null)
                {
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(m_strDataPathJVER);

                    XmlNode xmlNode = xmlDoc.SelectSingleNode("descendant::Display");
                    if (xmlNode != null)
                    {
                        // Top and Left are set through the setters on the stored field itself, not
                        // on a copy, so the field keeps them.
                        m_sJVERWindowPlacementData.Top = XmlUtils.ReadAttributeAsUInt(xmlNode, "Top");
                        m_sJVERWindowPlacementData.Left = XmlUtils.ReadAttributeAsUInt(xmlNode, "Left");
                        m_sJVERWindowPlacementData.m_ePlatformType = m_ePlatformType;
                    }
                }
                // The notifier is attached after the values are read, so on the first load the
                // assignments above raise no events. It is attached even when the Display element
                // is missing.
                m_sJVERWindowPlacementData.PropertyChangedNotifier = this.PropertyChangedNotifier;
            }
        }
        #endregion

        #region SaveJVERWindowPlacementData
        /// <summary>
        /// Saves JVER window position to the JVER device xml file
        /// </summary>
        public void SaveJVERWindowPlacementData()
        {
            if (IsPropertyUnfiltered("JVERWindowPlacement"))
            {
                // save jver position
                XmlDocument xmlDoc = new XmlDocument();

                if (xmlDoc != null)
                {
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(m_strDataPathJVER);

                    XmlNode xmlNode = xmlDoc.SelectSingleNode("descendant::Display");
                    if (xmlNode != null)
                    {
                        // Overwrites the existing Top and Left attributes. A Display element that
                        // lacks either one makes GetNamedItem return null, and the assignment then
                        // throws.
                        xmlNode.Attributes.GetNamedItem("Top").Value = m_sJVERWindowPlacementData.Top.ToString();
                        xmlNode.Attributes.GetNamedItem("Left").Value = m_sJVERWindowPlacementData.Left.ToString();
                        // Clears a read-only flag on the device file before saving. In SaveData
                        // this runs before the input dialog and user management savers, which do
                        // not clear the flag themselves.
                        FileInfo info = new FileInfo(m_strDataPathJVER);
                        if (info.Exists && info.IsReadOnly)
                        {
                            info.IsReadOnly = false;
                        }
                        XmlUtils.SaveFormatted(xmlDoc, m_strDataPathJVER);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region JVERWindowPlacement
        /// <summary>
        /// The access to the JVER window placement
        /// </summary>
        [Category("JVER Device Configuration")]
        [Description("Position and size of JVER window on display")]
        [DisplayName("Window Placement")]
        [System.ComponentModel.Browsable(true)]
        public JVERWindowPlacementData JVERWindowPlacement
        {
                get
                {
                    // Returns a copy of the struct. The setter stores an edited copy back without
                    // raising a notification.
                    return m_sJVERWindowPlacementData;
                }
                set
                {
                    m_sJVERWindowPlacementData = value;
                }
        }
        /// <summary>
        /// Avoid serializing the defaultvalue of the JVER-Windows position property
        /// </summary>
        /// <returns>true if serializing should take place</returns>
        public bool ShouldSerializeJVERWindowPlacement()
        {
            // Avoid serializing the defaultvalue of the JVER-Windows position
            return m_sJVERWindowPlacementData.ShouldSerializeTop() || m_sJVERWindowPlacementData.ShouldSerializeLeft();
        }
        public void ResetSerializeJVERWindowPlacement()
        {
            // Sets both coordinates of the stored struct back to zero, with no notification.
            m_sJVERWindowPlacementData.ResetTop();
            m_sJVERWindowPlacementData.ResetLeft();
        }
        #endregion
        #region Languages data
        /// <summary>
        /// Struct which includes Languages data
        /// </summary>
        [TypeConverter(typeof(PropertiesStructConverter))]
        [PropertiesSupported(false)]
        [Editor(typeof(DeploymentDataLanguagesEditor),typeof(System.Drawing.Design.UITypeEditor))]
        public struct LanguagesData : IPropertiesDataStruct
		{
			/// <summary>
			/// Both fields are public and hidden from browsing. Only the list of languages not to
			/// deploy is saved back into the options; the resource language info is input from the
			/// workspace model.
			/// </summary>
			public string m_strLanguagesNotToDeploy;
            public string m_strXmlResourceLanguageInfo;

            [Browsable(false)]
            public string LanguagesNotToDeploy
            {
                get
                {
                    return m_strLanguagesNotToDeploy;
                }
                set
                {
                    m_strLanguagesNotToDeploy = value;
                }
            }

            [Browsable(false)]
            public string XmlResourceLanguageInfo
            {
                get
                {
                    return m_strXmlResourceLanguageInfo;
                }
                set
                {
                    m_strXmlResourceLanguageInfo = value;
                }
            }

            public string DisplayText()
            {
                return "(List of languages to deploy)";
            }
        }

        #region Load and Save LanguagesData

        /// <summary>
        /// Loads desired languages from XmlResourceLanguageInfo
        /// </summary>
        /// <param name="resourceLanguageInfoXML">projects resource information xml string</param>
        public void LoadLanguagesData(string resourceLanguageInfoXML)
        {
            // Runs only if the constructor's platform checks left Languages unfiltered. Otherwise
            // both strings keep their earlier values, which are null on a fresh object.
            if (IsPropertyUnfiltered("Languages"))
            {
                m_sLanguagesData.LanguagesNotToDeploy = m_sDeploymentOptions.m_strLanguagesNotToDeploy;
                m_sLanguagesData.XmlResourceLanguageInfo = resourceLanguageInfoXML;
            }
        }

        /// <summary>
        /// Saves desired languages to LanguagesNotToDeploy
        /// </summary>
        public void SaveLanguagesData()
        {
            if (IsPropertyUnfiltered("Languages"))
            {
                // Only the excluded-language list is written back; the resource info is not stored
                // in the options.
                m_sDeploymentOptions.m_strLanguagesNotToDeploy = m_sLanguagesData.LanguagesNotToDeploy;
            }
        }
        #endregion
        #endregion
        #region Languages
        /// <summary>
        /// Zugriff auf Languages data
        /// The access to the Languages information
        /// </summary>
        [Category("Languages")]
        [Description("Languages to deploy")]
        [System.ComponentModel.Browsable(true)]
        public LanguagesData Languages
        {
            get
            {
                return m_sLanguagesData;
            }
            set
            {
                // Struct values are replaced as a whole, and a change event follows the
                // assignment.
                m_sLanguagesData = value;

                if (PropertyChangedNotifier != null)
                {
                    PropertyChangedNotifier.OnPropertyChanged("DeploymentData.Languages");
                }
            }
        }
        /// <summary>
        /// Avoid serializing the defaultvalue of the Languages property
        /// </summary>
        /// <returns>true if serializing should take place</returns>
        public bool ShouldSerializeLanguages()
        {
            return false; // No serialization
        }
        #endregion
    }
}
