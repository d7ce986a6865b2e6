/*
 * Loads the settings stored in a JVER.xml file next to the project, exposes them as categorised,
 * ordered properties for a property grid, and writes edited values back into the same XML
 * document. After construction, LoadData parses the file, caches the section elements in
 * m_XmlDataNodes and creates fresh containers. It then reads every section through the public
 * property setters, builds the value lists that the dropdown converters ask for through
 * GetValuesCollection, and marks properties as filtered depending on the platform and the selected
 * interface. Each setter reports its change through the shared PropertyChangedNotifier. SaveData
 * needs the document and element references that LoadData set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Specialized;
using System.Drawing.Design;

using System.Windows.Forms;

using System.IO;

using System.Drawing;

using System.Xml;

using System.Net;

using System.Xml.XPath;

using System.Runtime.InteropServices;

using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Jet32Connection;
using Solnolia.Common.Components.JetViewSystem;

using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;

using Solnolia.Controls.PropertyPageTree;
using Solnolia.Controls.JetUITypeEditor;

using Solnolia.JetUserManagementDotNet;

using StandardValuesCollection = System.ComponentModel.TypeConverter.StandardValuesCollection;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.JVER
{
  /// <summary>
  /// Property-grid data object for the JVER settings. Values live in private structs and classes,
  /// one per XML section, and the public properties read and write those fields directly.
  /// PropertyOrder attributes rank the properties within a category, and the base class keeps the
  /// filter list of property names. Dropdown properties name a collection string in their
  /// PropertyJetTypeList or PropertyJetStringList attribute, which the converter resolves through
  /// GetValuesCollection.
  /// </summary>
  [ComVisible(false)]
  [TypeConverter(typeof(PropertySorter))]
  internal class JVERData : PropertyFilter, IJetTypeListConverterConformable
  {
    #region data containers

    /// <summary>
    /// Created anew by InitializeDataContainer on each LoadData. Combobox, Grid and XYGraph all
    /// dereference it, so none of those properties may be touched before LoadData.
    /// </summary>
    private ComponentsData m_ComponentsData;
    /// <summary>
    /// Groups the three component sub-objects that appear as expandable entries under the
    /// Components category. The constructor creates all three, so the section loaders can write
    /// into them straight away without null checks.
    /// </summary>
    public class ComponentsData
    {
      private ComboboxData m_ComboboxData;
      private GridData m_GridData;
      private XYGraphData m_XYGraphData;

      public ComponentsData()
      {
        m_ComboboxData = new ComboboxData();
        m_GridData = new GridData();
        m_XYGraphData = new XYGraphData();
      }

      public ComboboxData ComboboxData
      {
        get
        {
          return m_ComboboxData;
        }
        set
        {
          m_ComboboxData = value;
        }
      }

      public GridData GridData
      {
        get
        {
          return m_GridData;
        }
        set
        {
          m_GridData = value;
        }
      }

      public XYGraphData XYGraphData
      {
        get
        {
          return m_XYGraphData;
        }
        set
        {
          m_XYGraphData = value;
        }
      }

    }

    /// <summary>
    /// Expandable sub-object of the Combobox property. Its setter raises a change through its own
    /// notifier, which LoadComponentsData assigns only after loading. Reading the XML therefore
    /// does not report changes for this object.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    public class ComboboxData : IPropertiesDataStruct
    {
      bool m_bDropdownOnDownArrowKey;
      PropertyChangedNotifier m_PropertyChangedNotifier;

      [DisplayName("Dropdown on Down-Arrow-Key")]
      [Browsable(true)]
      [Description("Dropdown on Down-Arrow-Key")]
      [PropertyOrder(1)]
      [DefaultValue(false)]
      public bool DropdownOnDownArrowKey
      {
        get
        {
          return this.m_bDropdownOnDownArrowKey;
        }
        set
        {
          this.m_bDropdownOnDownArrowKey = value;
          // The notifier is null until LoadComponentsData attaches the parent's notifier, so
          // changes made before that point are stored silently. The path string carries the nested
          // class name, which lets listeners tell it apart from the top-level "JVERData.Combobox"
          // notification.
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.ComboboxData.DropdownOnDownArrowKey");
          }
        }
      }

      /// <summary>
      /// Empty text for the collapsed row in the grid; the value is shown only through the expanded
      /// child properties.
      /// </summary>
      public string DisplayText()
      {
        return string.Empty;
      }

      /// <summary>
      /// Hidden from the grid so that the notifier reference is not shown as an editable property.
      /// </summary>
      [Browsable(false)]
      public PropertyChangedNotifier PropertyChangedNotifier
      {
        get { return m_PropertyChangedNotifier; }
        set { m_PropertyChangedNotifier = value; }
      }

    }

    #region GridData

    /// <summary>
    /// Holds the grid component flags. Every property here is Browsable(false), and
    /// FilterComponentsProperties also puts the parent "Grid" property into the filter. The values
    /// are still loaded from and saved back to the Grid element.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    public class GridData : IPropertiesDataStruct
    {
      bool m_bEnableSelection;
      bool m_bEnableColumnResize;
      bool m_bEnableRowResize;
      PropertyChangedNotifier m_PropertyChangedNotifier;

      [DisplayName("Dropdown on Down-Arrow-Key")]
      [Description("Dropdown on Down-Arrow-Key")]
      [DefaultValue(false)]
      [Browsable(false)]
      [PropertyOrder(1)]
      public bool EnableSelection
      {
        get
        {
          return this.m_bEnableSelection;
        }
        set
        {
          this.m_bEnableSelection = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.GridData.EnableSelection");
          }
        }
      }

      [DefaultValue(false)]
      [Browsable(false)]
      [DisplayName("Resizable Columns")]
      [PropertyOrder(2)]
      [Description("Resizable Columns")]
      public bool EnableColumnResize
      {
        get
        {
          return this.m_bEnableColumnResize;
        }
        set
        {
          this.m_bEnableColumnResize = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.GridData.EnableColumnResize");
          }
        }
      }

      [DisplayName("Resizable Rows")]
      [PropertyOrder(3)]
      [DefaultValue(false)]
      [Description("Resizable Rows")]
      [Browsable(false)]
      public bool EnableRowResize
      {
        get
        {
          return this.m_bEnableRowResize;
        }
        set
        {
          this.m_bEnableRowResize = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.GridData.EnableRowResize");
          }
        }
      }

      public string DisplayText()
      {
        return string.Empty;
      }

      [Browsable(false)]
      public PropertyChangedNotifier PropertyChangedNotifier
      {
        get { return m_PropertyChangedNotifier; }
        set { m_PropertyChangedNotifier = value; }
      }

    }
    #endregion GridData

    #region XYGraphData

    /// <summary>
    /// Holds the refresh setting for the XY-Graph component, saved as a plain unsigned decimal
    /// string in the MinRefreshInterval attribute.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    public class XYGraphData : IPropertiesDataStruct
    {
      uint m_nMinRefreshInterval;
      PropertyChangedNotifier m_PropertyChangedNotifier;

      [PropertyOrder(1)]
      [Description("Min. Refresh Interval")]
      [DisplayName("Min. Refresh Interval")]
      [Browsable(true)]
      [DefaultValue(typeof(uint), "1000")]
      public uint MinRefreshInterval
      {
        get
        {
          return this.m_nMinRefreshInterval;
        }
        set
        {
          this.m_nMinRefreshInterval = value;
          // Like the other sub-objects, a change is reported only once LoadComponentsData has
          // attached the parent notifier.
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.XYGraphData.MinRefreshInterval");
          }
        }
      }

      public string DisplayText()
      {
        return string.Empty;
      }

      [Browsable(false)]
      public PropertyChangedNotifier PropertyChangedNotifier
      {
        get { return m_PropertyChangedNotifier; }
        set { m_PropertyChangedNotifier = value; }
      }

    }

    #endregion XYGraphData

    // XmlDataNodes
    private struct XmlDataNodes
    {
      /// <summary>
      /// Each reference is null when the matching element is not in the document. Every Load and
      /// Save method tests its element first and skips that section when the element is null. The
      /// nested Components, LED-Driver and WindowSettings children are looked up only when their
      /// parent exists.
      /// </summary>
      public XmlElement ControllerElement { get; set; }
      public XmlElement DynamicIoElement { get; set; }
      public XmlElement GeneralElement { get; set; }
      public XmlElement ComponentsElement { get; set; }
      public XmlElement XyGraphElement { get; set; }
      public XmlElement GridElement { get; set; }
      public XmlElement ComboboxElement { get; set; }
      public XmlElement RotaryEncoderElement { get; set; }
      public XmlElement LedDriverElement { get; set; }
      public XmlElement LedListElement { get; set; }
      public XmlElement WindowSettingsElement { get; set; }
      public XmlElement WindowBehaviorElement { get; set; }
      public XmlElement WindowLayoutElement { get; set; }
    }

    /// <summary>
    /// Raw controller settings. The interface, serial port and baud rate are kept as enum values,
    /// and the public string properties convert them to and from display text. m_IPAddress stays
    /// null until LoadControllerData runs with a Controller element present.
    /// </summary>
    public struct ControllerData
    {
      public bool m_bUseThisController;
      public IPAddress m_IPAddress;
      public uint m_nControllerType;
      public InterfaceType m_eInterface;
      public EnumType<COMPortType> m_eInterfaceNo;
      public uint m_nPortSend;
      public uint m_nPortReceive;
      public uint m_nTimeout;
      public EnumType<BaudrateType> m_eBaudrate;
      public bool m_bForceOldProtocol;
    }

    /// <summary>
    /// Holds the Dynamic IO section. The two sub-objects are created in the constructor and filled
    /// from the same DynIO element as the flag. This class raises no notification of its own; the
    /// wrapping JVERData properties do.
    /// </summary>
    public class DynamicIOData
    {
      bool m_bEnableEventsDuringOnLoad;
      private EditData m_EditData;
      private ListboxData m_ListboxData;

      public DynamicIOData()
      {
        m_EditData = new EditData();
        m_ListboxData = new ListboxData();
      }

      public bool EnableEventsDuringOnLoad
      {
        get
        {
          return this.m_bEnableEventsDuringOnLoad;
        }
        set
        {
          this.m_bEnableEventsDuringOnLoad = value;
        }
      }

      public EditData EditData
      {
        get
        {
          return m_EditData;
        }
        set
        {
          m_EditData = value;
        }
      }

      public ListboxData ListboxData
      {
        get
        {
          return m_ListboxData;
        }
        set
        {
          m_ListboxData = value;
        }
      }
    }

    /// <summary>
    /// Edit-field write behaviour, shown under the Edit entry of Dynamic IO. Its notifications use
    /// the "JVERData.EditData." prefix.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    public class EditData : IPropertiesDataStruct
    {
      bool m_bEnableEditWriteOnKillFocus;
      bool m_bEnableEditWriteOnReturn;
      /// <summary>
      /// Backing field for EnableEditMoveFocusOnReturn.
      /// </summary>
      bool m_bEnableEditMoveFocusOnRetur;
      PropertyChangedNotifier m_PropertyChangedNotifier;

      [Browsable(true)]
      [DefaultValue(true)]
      [DisplayName("Write OnKillFocus")]
      [Description("Write OnKillFocus")]
      [PropertyOrder(10)]
      public bool EnableEditWriteOnKillFocus
      {
        get
        {
          return this.m_bEnableEditWriteOnKillFocus;
        }
        set
        {
          this.m_bEnableEditWriteOnKillFocus = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.EditData.EnableEditWriteOnKillFocus");
          }
        }
      }

      [PropertyOrder(11)]
      [DefaultValue(true)]
      [DisplayName("Write OnReturn")]
      [Description("Write OnReturn")]
      [Browsable(true)]
      public bool EnableEditWriteOnReturn
      {
        get
        {
          return this.m_bEnableEditWriteOnReturn;
        }
        set
        {
          this.m_bEnableEditWriteOnReturn = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.EditData.EnableEditWriteOnReturn");
          }
        }
      }

      [Browsable(true)]
      [DefaultValue(true)]
      [DisplayName("Move Focus OnReturn")]
      [PropertyOrder(12)]
      [Description("Move Focus OnReturn")]
      public bool EnableEditMoveFocusOnReturn
      {
        get
        {
          return this.m_bEnableEditMoveFocusOnRetur;
        }
        set
        {
          this.m_bEnableEditMoveFocusOnRetur = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.EditData.EnableEditMoveFocusOnReturn");
          }
        }
      }

      public string DisplayText()
      {
        return string.Empty;
      }

      [Browsable(false)]
      public PropertyChangedNotifier PropertyChangedNotifier
      {
        get { return m_PropertyChangedNotifier; }
        set { m_PropertyChangedNotifier = value; }
      }
    }

    /// <summary>
    /// Listbox/Combobox write behaviour. It is read from and written to the same DynIO element as
    /// EditData, using its own attribute names.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    public class ListboxData : IPropertiesDataStruct
    {
      bool m_bEnableListboxWriteOnKillFocus;
      bool m_bEnableListboxWriteOnReturn;
      bool m_bEnableListboxWriteOnSelChanged;
      PropertyChangedNotifier m_PropertyChangedNotifier;

      [PropertyOrder(20)]
      [Browsable(true)]
      [DisplayName("Write OnKillFocus")]
      [Description("Write OnKillFocus")]
      [DefaultValue(true)]
      public bool EnableListboxWriteOnKillFocus
      {
        get
        {
          return this.m_bEnableListboxWriteOnKillFocus;
        }
        set
        {
          this.m_bEnableListboxWriteOnKillFocus = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.ListboxData.EnableListboxWriteOnKillFocus");
          }
        }
      }

      [Browsable(true)]
      [DefaultValue(true)]
      [DisplayName("Write OnReturn")]
      [Description("Write OnReturn")]
      [PropertyOrder(21)]
      public bool EnableListboxWriteOnReturn
      {
        get
        {
          return this.m_bEnableListboxWriteOnReturn;
        }
        set
        {
          this.m_bEnableListboxWriteOnReturn = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.ListboxData.EnableListboxWriteOnReturn");
          }
        }
      }

      [DisplayName("Write OnSelChanged")]
      [Description("Write OnSelChanged")]
      [PropertyOrder(22)]
      [Browsable(true)]
      [DefaultValue(true)]
      public bool EnableListboxWriteOnSelChanged
      {
        get
        {
          return this.m_bEnableListboxWriteOnSelChanged;
        }
        set
        {
          this.m_bEnableListboxWriteOnSelChanged = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.ListboxData.EnableListboxWriteOnSelChanged");
          }
        }
      }

      public string DisplayText()
      {
        return string.Empty;
      }

      [Browsable(false)]
      public PropertyChangedNotifier PropertyChangedNotifier
      {
        get { return m_PropertyChangedNotifier; }
        set { m_PropertyChangedNotifier = value; }
      }
    }

    /// <summary>
    /// General section values. m_nExitUserLevel holds a raw level number, and the ExitUserLevel
    /// property translates it to and from the level list's display text.
    /// </summary>
    public struct GeneralData
    {
      public bool m_bShowInvalidNavigation;
      public bool m_bEnableShutdownWithKeybord;
      public bool m_bEnableLogging;
      public bool m_bShowInvalidImages;
      public bool m_bSupressSplashScreen;
      /// <summary>
      /// Set to 255 when the ExitUserLevel attribute is absent; ShouldSerializeExitUserLevel treats
      /// 255 as the unchanged value.
      /// </summary>
      public uint m_nExitUserLevel;

    }

    /// <summary>
    /// Key-lock flags. They have their own category in the grid, but they are stored as attributes
    /// on the General element, not in a separate element.
    /// </summary>
    public struct KeySettingsData
    {
      public bool m_bDisableAltTabKey;
      public bool m_bDisableAltESCKey;
      public bool m_bDisableAltF4Key;
      public bool m_bDisableCtrlF4Key;
      public bool m_bDisableCtrlEscKey;
      public bool m_bDisableWinStartKey;
      public bool m_bDisableAltSpaceKey;
    }

    /// <summary>
    /// Value type edited as a whole by JVERDataLEDSettingsEditor. Copies share the same List
    /// instance, so adding to LEDS.LEDDataList changes the stored list even though the getter
    /// returns a copy of the struct.
    /// </summary>
    [TypeConverter(typeof(PropertiesStructConverter))]
    [Editor(typeof(JVERDataLEDSettingsEditor), typeof(UITypeEditor))]
    [PropertiesSupported(false)]
    public struct LEDSettingsData : IPropertiesDataStruct
    {
      public List<LEDData> m_LEDDataList;
      /// <summary>
      /// Set by the editor to mark an edited copy. The LEDS setter accepts a copy only when this is
      /// true and clears it in the stored value.
      /// </summary>
      public bool m_bIsDirty;

      [Browsable(false)]
      public List<LEDData> LEDDataList
      {
        get
        {
          return this.m_LEDDataList;
        }
        set
        {
          this.m_LEDDataList = value;
        }
      }

      [Browsable(false)]
      public bool IsDirty
      {
        get
        {
          return this.m_bIsDirty;
        }
        set
        {
          this.m_bIsDirty = value;
        }
      }

      /// <summary>
      /// Fixed summary text for the collapsed row, since the individual LEDs are edited only in the
      /// custom editor.
      /// </summary>
      public string DisplayText()
      {
        return "(List of LED Settings)";
      }
    }

    /// <summary>
    /// One LED entry, saved as an LED child element with Number and Source attributes.
    /// </summary>
    public struct LEDData
    {
      public uint m_nNumber;
      public EnumType<LEDWriteAccessType> m_eSource;
    }

    /// <summary>
    /// LED driver values. m_sLEDSettingsData is a struct inside a struct, so changes must go
    /// through the field path, as LoadLEDDriverData does, or through the shared list reference.
    /// </summary>
    public struct LEDDriverData
    {
      public bool m_bLEDDriverDisabled;
      public string m_strLEDDriverUseController;
      public uint m_nLEDDriverStartRegister;
      public uint m_nLEDDriverLEDCount;
      public uint m_nLEDDriverPollFrequency;
      public uint m_nLEDDriverOnComError;
      public LEDSettingsData m_sLEDSettingsData;
    }

    /// <summary>
    /// Window behaviour flags, read from and written to the Behavior element under WindowSettings.
    /// </summary>
    public struct WindowBehavior
    {
      public bool m_bEnableOnlyFullScreen;
      public bool m_bEnableAlwaysOnTop;
      public bool m_bEnableMovableWindow;
      public bool m_bEnableResizableWindow;
      public bool m_bEnableCenterWindowAtStart;
      public bool m_bEnableFullScreenAtStart;
    }

    /// <summary>
    /// Window layout values. The border type is held as an enum wrapper and mapped to and from
    /// display text through m_SetBorderTypeValuesMap.
    /// </summary>
    public struct WindowLayout
    {
      public EnumType<BorderType> m_eSetBorderType;
      public bool m_bEnableTitleBar;
      public bool m_bEnableSystemMenu;
      public bool m_bEnableMinButton;
      public bool m_bEnableMaxButton;
      public bool m_bEnableStatusBar;
      public bool m_bEnableScrollBars;
    }

    /// <summary>
    /// Rotary encoder values. The two colours default to fixed RGB values when their attributes are
    /// missing, and the same values are used by the ShouldSerialize checks.
    /// </summary>
    public struct RotaryEncoderData
    {
      public uint m_nInputTimeout;
      public uint m_nFocusTimeout;
      public JetColor m_crInputBackColor;
      public JetColor m_crInputFrameColor;
      public bool m_bConfirmWriteTag;
    }

    #endregion data containers

    private PlatformType m_ePlatformType;
    /// <summary>
    /// The parsed JVER.xml. It is created by LoadData and modified in place by SaveData, so
    /// attributes this class does not handle are kept when the file is written.
    /// </summary>
    private XmlDocument m_XmlDocument;
    /// <summary>
    /// Element cache filled by LoadDataNodes. Both the Load and Save methods use these references
    /// instead of querying the document again.
    /// </summary>
    private XmlDataNodes m_XmlDataNodes;
    private JetUserManagement m_JetUserManagement;
    /// <summary>
    /// Full path of JVER.xml, built in LoadData and reused by SaveData.
    /// </summary>
    private string m_strDataPath;
    private string m_strProjectPath;
    /// <summary>
    /// Dropdown source lists, handed out by name through GetValuesCollection. Each one stays null
    /// until its section loader runs, which happens only when the matching XML element exists.
    /// </summary>
    private StandardValuesCollection m_LEDDriverUseControllerColl;
    private StandardValuesCollection m_SetBorderTypeColl;
    private StandardValuesCollection m_Jet32InterfaceColl;
    private StandardValuesCollection m_Jet32ControllerColl;
    private StandardValuesCollection m_COMPortColl;
    private StandardValuesCollection m_BaudrateColl;
    private StandardValuesCollection m_JetLevelColl;
    /// <summary>
    /// Reverse maps from display description to enum wrapper, used by the string setters. They are
    /// filled only once, together with the matching collection.
    /// </summary>
    private Dictionary<string, EnumType<BorderType>> m_SetBorderTypeValuesMap;
    private Dictionary<string, EnumType<COMPortType>> m_COMPortValuesMap;
    private Dictionary<string, EnumType<BaudrateType>> m_BaudrateValuesMap;
    /// <summary>
    /// Shared notifier. The owner sets it, and LoadComponentsData and LoadDynamicIOData copy it
    /// into the sub-objects. If it is set before LoadData, the loading itself raises notifications
    /// through the top-level setters.
    /// </summary>
    private PropertyChangedNotifier m_PropertyChangedNotifier;
    private ControllerData m_ControllerData;
    private DynamicIOData m_DynamicIOData;
    private GeneralData m_GeneralData;
    private KeySettingsData m_KeySettingsData;
    private LEDDriverData m_LEDDriverData;
    private RotaryEncoderData m_RotaryEncoderData;
    private WindowBehavior m_WindowBehavior;
    private WindowLayout m_WindowLayout;

    #region Components

    /// <summary>
    /// Reads each component into its object first and then attaches the notifier, so the values
    /// copied from the XML do not produce change notifications from the sub-objects.
    /// </summary>
    private void LoadComponentsData()
    {
      LoadComboboxData(m_ComponentsData.ComboboxData);
      m_ComponentsData.ComboboxData.PropertyChangedNotifier = PropertyChangedNotifier;

      LoadGridDataData(m_ComponentsData.GridData);
      m_ComponentsData.GridData.PropertyChangedNotifier = PropertyChangedNotifier;

      LoadXYGraphData(m_ComponentsData.XYGraphData);
      m_ComponentsData.XYGraphData.PropertyChangedNotifier = PropertyChangedNotifier;
    }

    /// <summary>
    /// Always puts "Grid" into the filter, whatever the platform, matching the Browsable(false)
    /// children of GridData.
    /// </summary>
    private void FilterComponentsProperties()
    {
      AddPropertyToFilter("Grid");
    }

    [Description("Combobox")]
    [PropertyOrder(1)]
    [Browsable(true)]
    [DisplayName("Combobox")]
    [Category("Components")]
    public ComboboxData Combobox
    {
      get
      {
        return m_ComponentsData.ComboboxData;
      }
      // Replacing the object here does not copy the notifier onto the new instance. Its later
      // changes are reported only if the caller has set one on it.
      set
      {
        m_ComponentsData.ComboboxData = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Combobox");
        }
      }
    }

    [Description("Grid")]
    [PropertyOrder(2)]
    [Browsable(true)]
    [Category("Components")]
    [DisplayName("Grid")]
    public GridData Grid
    {
      get
      {
        return m_ComponentsData.GridData;
      }
      set
      {
        m_ComponentsData.GridData = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Grid");
        }
      }
    }

    [Description("XY-Graph")]
    [DisplayName("XY-Graph")]
    [Category("Components")]
    [PropertyOrder(3)]
    [Browsable(true)]
    public XYGraphData XYGraph
    {
      get
      {
        return m_ComponentsData.XYGraphData;
      }
      set
      {
        m_ComponentsData.XYGraphData = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.XYGraph");
        }
      }
    }

    /// <summary>
    /// Reads the flag as an integer attribute mapped to a bool, with false as the fallback. The
    /// value is left at its default when the Combobox element is absent.
    /// </summary>
    private void LoadComboboxData(ComboboxData comboboxData)
    {
      XmlNode elemGrid = m_XmlDataNodes.ComboboxElement;

      if (elemGrid != null)
      {
        comboboxData.DropdownOnDownArrowKey = XmlUtils.ReadIntegerAttributeAsBool(elemGrid, "DropdownOnDownArrowKey", false);
      }
    }

    /// <summary>
    /// Reads all three grid flags from the Grid element with false as the fallback. Nothing changes
    /// when the element is absent.
    /// </summary>
    private void LoadGridDataData(GridData gridData)
    {
      XmlNode elemGrid = m_XmlDataNodes.GridElement;

      if (elemGrid != null)
      {
        gridData.EnableSelection = XmlUtils.ReadIntegerAttributeAsBool(elemGrid, "EnableSelection", false);
        gridData.EnableColumnResize = XmlUtils.ReadIntegerAttributeAsBool(elemGrid, "EnableColumnResize", false);
        gridData.EnableRowResize = XmlUtils.ReadIntegerAttributeAsBool(elemGrid, "EnableRowResize", false);
      }
    }

    /// <summary>
    /// Reads MinRefreshInterval as an unsigned integer. Unlike the boolean reads, no fallback value
    /// is passed here.
    /// </summary>
    private void LoadXYGraphData(XYGraphData xyGraphData)
    {
      XmlNode elemXyGraph = m_XmlDataNodes.XyGraphElement;

      if (elemXyGraph != null)
      {
        xyGraphData.MinRefreshInterval = XmlUtils.ReadAttributeAsUInt(elemXyGraph, "MinRefreshInterval");
      }
    }

    /// <summary>
    /// Each save method writes only when its element was found during loading; no missing element
    /// is ever created.
    /// </summary>
    private void SaveComponentsData()
    {
      SaveComboboxData();
      SaveGridDataData();
      SaveXYGraphData();
    }

    private void SaveComboboxData()
    {
      XmlElement elemCombo = m_XmlDataNodes.ComboboxElement;

      if (elemCombo != null)
      {
        ComboboxData comboboxData = m_ComponentsData.ComboboxData;
        // Booleans are written back in the same integer form that ReadIntegerAttributeAsBool
        // reads, so a save followed by a load gives the same values.
        elemCombo.SetAttribute("DropdownOnDownArrowKey", JVConvert.ToIntegerValue(comboboxData.DropdownOnDownArrowKey).ToString());
      }
    }

    private void SaveGridDataData()
    {
      XmlElement elemGrid = m_XmlDataNodes.GridElement;

      if (elemGrid != null)
      {
        GridData gridData = m_ComponentsData.GridData;
        elemGrid.SetAttribute("EnableSelection", JVConvert.ToIntegerValue(gridData.EnableSelection).ToString());
        elemGrid.SetAttribute("EnableColumnResize", JVConvert.ToIntegerValue(gridData.EnableColumnResize).ToString());
        elemGrid.SetAttribute("EnableRowResize", JVConvert.ToIntegerValue(gridData.EnableRowResize).ToString());
      }
    }

    private void SaveXYGraphData()
    {
      XmlElement elemXyGraph = m_XmlDataNodes.XyGraphElement;

      if (elemXyGraph != null)
      {
        XYGraphData xyGraphData = m_ComponentsData.XYGraphData;
        elemXyGraph.SetAttribute("MinRefreshInterval", xyGraphData.MinRefreshInterval.ToString());
      }
    }

    #endregion Components

    // Constructor start
    public JVERData(PlatformType ePlatformType, string strProjectPath, JetUserManagement jetUserManagement)
    {
      // Only stores the arguments and creates the value maps. Nothing is read until LoadData, so
      // the properties are not usable right after construction.
      m_ePlatformType = ePlatformType;
      m_strProjectPath = strProjectPath;
      m_JetUserManagement = jetUserManagement;
      // These maps are filled with Add in the collection loaders, which throws on a duplicate key.
      // The loaders can therefore run only once for each instance.
      m_SetBorderTypeValuesMap = new Dictionary<string, EnumType<BorderType>>();
      m_COMPortValuesMap = new Dictionary<string, EnumType<COMPortType>>();
      m_BaudrateValuesMap = new Dictionary<string, EnumType<BaudrateType>>();
    }

    /// <summary>
    /// Must be called before the properties are used and before SaveData. A second call reaches the
    /// collection loaders again, whose Dictionary.Add calls would throw on the keys already
    /// present.
    /// </summary>
    public void LoadData()
    {
      // Takes the project file's folder and appends the fixed name. For example,
      // "...\\Folder\\Project.ext" becomes "...\\Folder\\JVER.xml".
      m_strDataPath = Path.GetDirectoryName(m_strProjectPath);
      m_strDataPath += "\\JVER.xml";

      m_XmlDocument = new XmlDocument();
      // XmlDocument.Load throws if the file is missing or is not well-formed XML; nothing after
      // this point runs in that case.
      m_XmlDocument.Load(m_strDataPath);

      LoadDataNodes();
      // Must come after LoadDataNodes and before the section loaders, because LoadComponentsData
      // and LoadDynamicIOData write into the containers created here.
      InitializeDataContainer();

      // The sections load through the public setters, so each value passes the setter's own logic,
      // such as IP parsing or LED list resizing. Controller loads first because its collection
      // loaders depend on the loaded interface.
      LoadControllerData();
      LoadDynamicIOData();
      LoadGeneralData();
      LoadKeySettingsData();
      LoadComponentsData();
      LoadRotaryEncoderData();
      LoadLEDDriverData();
      LoadWindowBehaviorData();
      LoadWindowLayoutData();
      
      // Runs last because the filter choices depend on loaded values such as the controller
      // interface.
      FilterProperties();
    }

    // Initialize all data containers with default values
    private void InitializeDataContainer()
    {
      // Only the class-based containers need creating; the struct fields already hold default
      // values.
      this.m_ComponentsData = new ComponentsData();
      this.m_DynamicIOData = new DynamicIOData();
    }

    private void FilterProperties()
    {
      // FilterControllerProperties first clears and then sets its own names. The other filter
      // methods only add names, or do nothing.
      FilterControllerProperties();
      FilterDynamicIOProperties();
      FilterGeneralProperties();
      FilterKeySettingsProperties();
      FilterComponentsProperties();
      FilterRotaryEncoderProperties();
      FilterLEDDriverProperties();
      FilterWindowBehaviorProperties();
      FilterWindowLayoutProperties();
    }

    // Load all necessary elements
    private void LoadDataNodes()
    {
      // The "descendant::" axis returns the first matching element anywhere in the document, not
      // only a direct child of the root.
      this.m_XmlDataNodes.ControllerElement = m_XmlDocument.SelectSingleNode("descendant::Controller") as XmlElement;
      this.m_XmlDataNodes.DynamicIoElement = m_XmlDocument.SelectSingleNode("descendant::DynIO") as XmlElement;
      this.m_XmlDataNodes.GeneralElement = m_XmlDocument.SelectSingleNode("descendant::General") as XmlElement;

      this.m_XmlDataNodes.ComponentsElement = m_XmlDocument.SelectSingleNode("descendant::Components") as XmlElement;
      if (this.m_XmlDataNodes.ComponentsElement != null)
      {
        // These paths match only direct children of a Components element. The lookup runs only if
        // a Components element exists, so otherwise these references keep their previous values.
        this.m_XmlDataNodes.XyGraphElement = m_XmlDocument.SelectSingleNode("descendant::Components/XY-Graph") as XmlElement;
        this.m_XmlDataNodes.GridElement = m_XmlDocument.SelectSingleNode("descendant::Components/Grid") as XmlElement;
        this.m_XmlDataNodes.ComboboxElement = m_XmlDocument.SelectSingleNode("descendant::Components/Combobox") as XmlElement;
      }

      this.m_XmlDataNodes.RotaryEncoderElement = m_XmlDocument.SelectSingleNode("descendant::RotaryEncoder") as XmlElement;

      this.m_XmlDataNodes.LedDriverElement = m_XmlDocument.SelectSingleNode("descendant::LED-Driver") as XmlElement;
      if (this.m_XmlDataNodes.LedDriverElement != null)
      {
        this.m_XmlDataNodes.LedListElement = m_XmlDocument.SelectSingleNode("descendant::LED-Driver/LEDs") as XmlElement;
      }

      this.m_XmlDataNodes.WindowSettingsElement = m_XmlDocument.SelectSingleNode("descendant::WindowSettings") as XmlElement;
      if (this.m_XmlDataNodes.WindowSettingsElement != null)
      {
        this.m_XmlDataNodes.WindowBehaviorElement = m_XmlDocument.SelectSingleNode("descendant::WindowSettings/Behavior") as XmlElement;
        this.m_XmlDataNodes.WindowLayoutElement = m_XmlDocument.SelectSingleNode("descendant::WindowSettings/Layout") as XmlElement;
      }
    }

    /// <summary>
    /// Writes every section into the cached elements and then saves the whole document to the path
    /// used for loading. The order of the section saves does not matter, because each one writes
    /// only its own attributes.
    /// </summary>
    public void SaveData()
    {
      SaveControllerData();
      SaveDynamicIOData();
      SaveGeneralData();
      SaveKeySettingsData();
      SaveComponentsData();
      SaveRotaryEncoderData();
      SaveLEDDriverData();
      SaveWindowBehaviorData();
      SaveWindowLayoutData();

      // Written through the project's formatting helper instead of XmlDocument.Save, using the
      // path built in LoadData.
      XmlUtils.SaveFormatted(m_XmlDocument, m_strDataPath);
    }

    #region IJetTypeListConverterConformable Members

    /// <summary>
    /// Resolves the collection names given in the PropertyJetTypeList and PropertyJetStringList
    /// attributes. The match is exact and case-sensitive, so an attribute string must equal one of
    /// these literals.
    /// </summary>
    public StandardValuesCollection GetValuesCollection(string strName)
    {
      if (strName.Equals("LEDDriverUseControllerColl"))
      {
        return m_LEDDriverUseControllerColl;
      }
      else if (strName.Equals("SetBorderTypeColl"))
      {
        return m_SetBorderTypeColl;
      }
      else if (strName.Equals("Jet32InterfaceColl"))
      {
        return m_Jet32InterfaceColl;
      }
      else if (strName.Equals("Jet32ControllerColl"))
      {
        return m_Jet32ControllerColl;
      }
      else if (strName.Equals("COMPortColl"))
      {
        return m_COMPortColl;
      }
      else if (strName.Equals("BaudrateColl"))
      {
        return m_BaudrateColl;
      }
      else if (strName.Equals("JetLevelColl"))
      {
        return m_JetLevelColl;
      }

      // An unknown name, or a section whose collection was never built, gives null to the
      // converter.
      return null;
    }

    #endregion IJetTypeListConverterConformable Members

    #region PropertyChangedNotifier

    /// <summary>
    /// Hidden from the grid. Set by the owner to receive "JVERData.&lt;Property&gt;" change
    /// notifications.
    /// </summary>
    [Browsable(false)]
    public PropertyChangedNotifier PropertyChangedNotifier
    {
      get { return m_PropertyChangedNotifier; }
      set { m_PropertyChangedNotifier = value; }
    }

    #endregion PropertyChangedNotifier

    #region Controller

    // Loads all attributes from the XML file Controller element
    private void LoadControllerData()
    {
      // Runs only with a Controller element present. Without one, the controller collections, the
      // COM port map and the baud rate map stay empty or null, and m_IPAddress stays null.
      XmlElement controllerElement = m_XmlDataNodes.ControllerElement;

      if (controllerElement != null)
      {
        this.UseThisController = XmlUtils.ReadIntegerAttributeAsBool(controllerElement, "UseThisController", false);
        // XmlElement.GetAttribute returns an empty string for a missing attribute. The IP_Address
        // setter rejects blank input with an ArgumentException, so the load stops here in that
        // case.
        this.IP_Address = controllerElement.GetAttribute("IP-Address", controllerElement.NamespaceURI);
        this.m_ControllerData.m_nControllerType = XmlUtils.ReadAttributeAsUInt(controllerElement, "ControllerType");
        uint eInterface = XmlUtils.ReadAttributeAsUInt(controllerElement, "Interface");
        // The enum is assigned to the field directly instead of through the Interface setter,
        // which avoids that setter's collection reload and filter update in the middle of loading.
        this.m_ControllerData.m_eInterface = (InterfaceType)eInterface;
        uint eInterfaceNo = XmlUtils.ReadAttributeAsUInt(controllerElement, "InterfaceNo");
        this.m_ControllerData.m_eInterfaceNo = new EnumType<COMPortType>((COMPortType)eInterfaceNo);
        this.PortSend = XmlUtils.ReadAttributeAsUInt(controllerElement, "PortSend");
        this.PortReceive = XmlUtils.ReadAttributeAsUInt(controllerElement, "PortReceive");
        this.Timeout = XmlUtils.ReadAttributeAsUInt(controllerElement, "Timeout");
        uint eBaudrate = XmlUtils.ReadAttributeAsUInt(controllerElement, "Baudrate");
        this.m_ControllerData.m_eBaudrate = new EnumType<BaudrateType>((BaudrateType)eBaudrate);
        this.ForceOldProtocol = XmlUtils.ReadIntegerAttributeAsBool(controllerElement, "ForceOldProtocol", false);

        // LoadJet32ControllerColl reads this.Interface and this.ControllerType, so it needs the
        // interface and controller type assigned above.
        LoadJet32InterfaceColl();
        LoadJet32ControllerColl();
        LoadCOMPortColl();
        LoadBaudrateColl();
      }
    }

    /// <summary>
    /// Every controller-dependent name is first taken out of the filter, so a filter left over from
    /// the previous interface does not remain when Interface changes. The switch then puts back
    /// only the names that the current interface does not use.
    /// </summary>
    private void FilterControllerProperties()
    {
      // Init all necessary properties
      RemovePropertyFromFilter("IP_Address");
      RemovePropertyFromFilter("InterfaceNo");
      RemovePropertyFromFilter("PortSend");
      RemovePropertyFromFilter("PortReceive");
      RemovePropertyFromFilter("Timeout");
      RemovePropertyFromFilter("Baudrate");
      RemovePropertyFromFilter("ForceOldProtocol");

      // Example: eSerial filters IP_Address, PortSend and PortReceive, leaving InterfaceNo,
      // Timeout, Baudrate and ForceOldProtocol. eJetSTX filters InterfaceNo, Baudrate and
      // ForceOldProtocol. An interface not listed here keeps all seven unfiltered.
      switch (m_ControllerData.m_eInterface)
      {
        case InterfaceType.eSerial:
          AddPropertyToFilter("IP_Address");
          AddPropertyToFilter("PortSend");
          AddPropertyToFilter("PortReceive");
          break;
        case InterfaceType.eJetWay:
          AddPropertyToFilter("IP_Address");
          RemovePropertyFromFilter("InterfaceNo");
          AddPropertyToFilter("PortSend");
          AddPropertyToFilter("PortReceive");
          AddPropertyToFilter("ForceOldProtocol");
          break;
        case InterfaceType.eJetSTX:
          AddPropertyToFilter("InterfaceNo");
          AddPropertyToFilter("Baudrate");
          AddPropertyToFilter("ForceOldProtocol");
          break;
        case InterfaceType.eJetIP:
          RemovePropertyFromFilter("InterfaceNo");
          AddPropertyToFilter("PortReceive");
          AddPropertyToFilter("Baudrate");
          AddPropertyToFilter("ForceOldProtocol");
          break;
      }
    }

    /// <summary>
    /// Writes every controller attribute back as decimal text. Enum values are written as their
    /// unsigned integer value, the same form LoadControllerData reads.
    /// </summary>
    private void SaveControllerData()
    {
      XmlElement controllerElement = m_XmlDataNodes.ControllerElement;
      if (controllerElement == null)
      {
        return;
      }

      controllerElement.SetAttribute("UseThisController", JVConvert.ToIntegerValue(this.UseThisController).ToString());
      controllerElement.SetAttribute("IP-Address", this.IP_Address);
      controllerElement.SetAttribute("ControllerType", m_ControllerData.m_nControllerType.ToString());
      // Casting the enum to uint gives the numeric form that LoadControllerData casts back from
      // ReadAttributeAsUInt.
      controllerElement.SetAttribute("Interface", ((uint)m_ControllerData.m_eInterface).ToString());
      controllerElement.SetAttribute("InterfaceNo", ((uint)m_ControllerData.m_eInterfaceNo.EnumValue).ToString());
      controllerElement.SetAttribute("PortSend", this.PortSend.ToString());
      controllerElement.SetAttribute("PortReceive", this.PortReceive.ToString());
      controllerElement.SetAttribute("Timeout", this.Timeout.ToString());
      controllerElement.SetAttribute("Baudrate", ((uint)m_ControllerData.m_eBaudrate.EnumValue).ToString());
      controllerElement.SetAttribute("ForceOldProtocol", JVConvert.ToIntegerValue(this.ForceOldProtocol).ToString());
    }

    #region loading UI

    /// <summary>
    /// Takes the interface list from the Jet32 library and drops the eJet32CAN, eTCP and eUDP
    /// entries, so the Interface dropdown offers only the remaining interfaces.
    /// </summary>
    private void LoadJet32InterfaceColl()
    {
      List<Jet32Interface> JetInterfaces = Jet32Ex2DotNet.GetJet32InfoInterfaceList();
      List<Jet32Interface> ItemsToRemove = new List<Jet32Interface>();

      foreach (Jet32Interface Jetinterface in JetInterfaces)
      {
        // Each entry's numeric InterfaceID is cast to InterfaceType to compare it with the
        // excluded cases; any other ID is kept.
        switch ((InterfaceType)Jetinterface.InterfaceID)
        {
          case InterfaceType.eJet32CAN:
          case InterfaceType.eTCP:
          case InterfaceType.eUDP:
            ItemsToRemove.Add(Jetinterface);
            break;

          default:
            break;
        }
      }

      // Between these 2 foreeach loops 
      // an exception will be thrown if this
      // case occurs: foreach (Jet32Interface Jetinterface in JetInterfaces)
      foreach (Jet32Interface Jetinterface in ItemsToRemove)
      {
        JetInterfaces.Remove(Jetinterface);
      }


      // Wraps the filtered list for the Jet32InterfaceColl dropdown.
      m_Jet32InterfaceColl = new StandardValuesCollection(JetInterfaces);
    }


    /// <summary>
    /// Loads the controllers available for the current interface. If the stored controller type is
    /// not among them, the method falls back to the first one, or to an empty name when the list is
    /// empty.
    /// </summary>
    private void LoadJet32ControllerColl()
    {
      List<Jet32Controller> JetControllers = Jet32Ex2DotNet.GetJet32InfoControllerList(this.Interface);

      // A match needs both the numeric ID and the name to agree. ControllerType's getter derives
      // the name from the same ID, so this checks that the ID is known for the current interface.
      IEnumerable<Jet32Controller> search = JetControllers
        .Where(controller => controller.ControllerID.Equals(m_ControllerData.m_nControllerType) && controller.ControllerName.Equals(this.ControllerType));

      // Count() enumerates the deferred query once. Zero means the stored type is not valid for
      // this interface.
      if (search.Count() == 0)
      {
        if (JetControllers.Count > 0)
        {
          // Assigning through the setter converts the name back to an ID and raises a
          // ControllerType notification if a notifier is set.
          this.ControllerType = JetControllers[0].ControllerName;
        }
        else
        {
          this.ControllerType = string.Empty;
        }
      }
      m_Jet32ControllerColl = new StandardValuesCollection(JetControllers);
    }

    /// <summary>
    /// Builds the four baud rate choices in display order and fills the map keyed by description,
    /// which the Baudrate setter uses to turn the chosen text back into an enum value.
    /// </summary>
    private void LoadBaudrateColl()
    {
      List<EnumType<BaudrateType>> BaudrateList = new List<EnumType<BaudrateType>>();

      EnumType<BaudrateType> sBaudrate = new EnumType<BaudrateType>(BaudrateType.e9600);
      BaudrateList.Add(sBaudrate);
      m_BaudrateValuesMap.Add(sBaudrate.Description, sBaudrate);

      sBaudrate = new EnumType<BaudrateType>(BaudrateType.e19200);
      BaudrateList.Add(sBaudrate);
      m_BaudrateValuesMap.Add(sBaudrate.Description, sBaudrate);

      sBaudrate = new EnumType<BaudrateType>(BaudrateType.e38400);
      BaudrateList.Add(sBaudrate);
      m_BaudrateValuesMap.Add(sBaudrate.Description, sBaudrate);

      sBaudrate = new EnumType<BaudrateType>(BaudrateType.e115200);
      BaudrateList.Add(sBaudrate);
      m_BaudrateValuesMap.Add(sBaudrate.Description, sBaudrate);

      m_BaudrateColl = new StandardValuesCollection(BaudrateList);
    }

    /// <summary>
    /// Builds the four serial port choices and the map from description back to enum value that the
    /// InterfaceNo setter uses.
    /// </summary>
    private void LoadCOMPortColl()
    {
      List<EnumType<COMPortType>> COMPortList = new List<EnumType<COMPortType>>();

      EnumType<COMPortType> sCOMPort = new EnumType<COMPortType>(COMPortType.eCOM1);
      COMPortList.Add(sCOMPort);
      m_COMPortValuesMap.Add(sCOMPort.Description, sCOMPort);

      sCOMPort = new EnumType<COMPortType>(COMPortType.eCOM2);
      COMPortList.Add(sCOMPort);
      m_COMPortValuesMap.Add(sCOMPort.Description, sCOMPort);

      sCOMPort = new EnumType<COMPortType>(COMPortType.eCOM3);
      COMPortList.Add(sCOMPort);
      m_COMPortValuesMap.Add(sCOMPort.Description, sCOMPort);

      sCOMPort = new EnumType<COMPortType>(COMPortType.eCOM4);
      COMPortList.Add(sCOMPort);
      m_COMPortValuesMap.Add(sCOMPort.Description, sCOMPort);

      m_COMPortColl = new StandardValuesCollection(COMPortList);
    }
    #endregion loading UI

    [DefaultValue(false)]
    [Description("Use these settings")]
    [PropertyOrder(1)]
    [Browsable(true)]
    [Category("Controller Settings")]
    [DisplayName("Use these settings")]
    public bool UseThisController
    {
      // Flag read from and saved as the integer attribute UseThisController.
      get
      {
        return this.m_ControllerData.m_bUseThisController;
      }
      set
      {
        this.m_ControllerData.m_bUseThisController = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.UseThisController");
        }
      }
    }

    [PropertyOrder(2)]
    [PropertyJetTypeList("Jet32InterfaceColl", "ToString")]
    [Browsable(true)]
    [DisplayName("Interface")]
    [Category("Controller Settings")]
    [Description("Interface")]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    public string Interface
    {
      // The stored enum is passed as its numeric ID to the Jet32 library, which returns the
      // display name shown in the dropdown.
      get
      {
        return Jet32Ex2DotNet.GetJet32InterfaceName((uint)m_ControllerData.m_eInterface);
      }
      // Converts the chosen name back to an ID, then rebuilds the controller list for the new
      // interface and updates the filter. The current controller type can be replaced by the first
      // one valid for this interface.
      set
      {
        m_ControllerData.m_eInterface = (InterfaceType)Jet32Ex2DotNet.GetJet32InterfaceID(value);
        LoadJet32ControllerColl();
        FilterControllerProperties();
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Interface");
        }
      }
    }

    /// <summary>
    /// Property-grid ShouldSerialize hook: eJetSTX counts as the unchanged value, and any other
    /// interface counts as modified.
    /// </summary>
    public bool ShouldSerializeInterface()
    {
      return (m_ControllerData.m_eInterface != InterfaceType.eJetSTX);
    }

    [PropertyOrder(3)]
    [PropertyJetTypeList("Jet32ControllerColl", "ToString")]
    [Category("Controller Settings")]
    [Browsable(true)]
    [DisplayName("Controller Type")]
    [Description("Use these settings")]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    public string ControllerType
    {
      // Looks up the name for the stored numeric controller ID; the setter does the reverse, so
      // only the ID is kept and saved.
      get
      {
        return Jet32Ex2DotNet.GetJet32ControllerName(m_ControllerData.m_nControllerType);
      }
      set
      {
        m_ControllerData.m_nControllerType = Jet32Ex2DotNet.GetJet32ControllerID(value);
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.ControllerType");
        }
      }
    }

    /// <summary>
    /// Controller ID 9 counts as the unchanged value for the grid; any other ID counts as modified.
    /// </summary>
    public bool ShouldSerializeControllerType()
    {
      return (m_ControllerData.m_nControllerType != 9);
    }

    [DefaultValue("192.168.0.0")]
    [Category("Controller Settings")]
    [DisplayName("IP Address")]
    [Description("IP Address")]
    [PropertyOrder(4)]
    [Browsable(true)]
    public string IP_Address
    {
      // Depends on m_IPAddress having been set by LoadControllerData, so it is valid only after a
      // load with a Controller element.
      get
      {
        return m_ControllerData.m_IPAddress.ToString();
      }
      // Trims the input and then parses it with IPAddress.TryParse. Null, blank or unparsable text
      // throws an ArgumentException and leaves the stored address unchanged. A valid address
      // replaces it and raises a notification.
      set
      {
        if (value == null || string.IsNullOrWhiteSpace(value.Trim()))
        {
          throw new ArgumentException("Invalid IP Adress!");
        }

        IPAddress newIPAddress;
        bool bValid = IPAddress.TryParse(value.Trim(), out newIPAddress);

        if (bValid)
        {
          m_ControllerData.m_IPAddress = newIPAddress;

          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.IP_Address");
          }
        }
        else
        {
          throw new ArgumentException("Invalid IP Adress!");
        }
      }
    }

    [Description("Serial Port")]
    [PropertyJetTypeList("COMPortColl", "Description")]
    [PropertyOrder(5)]
    [Browsable(true)]
    [Category("Controller Settings")]
    [DisplayName("Serial Port")]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    public string InterfaceNo
    {
      get
      {
        return m_ControllerData.m_eInterfaceNo.ToString();
      }
      // Looks the chosen description up in m_COMPortValuesMap. A text that is not a key, or an
      // empty map when no Controller element was loaded, throws KeyNotFoundException.
      set
      {
        m_ControllerData.m_eInterfaceNo = m_COMPortValuesMap[value];
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.InterfaceNo");
        }
      }
    }

    /// <summary>
    /// eCOM1 counts as the unchanged value; any other port counts as modified.
    /// </summary>
    public bool ShouldSerializeInterfaceNo()
    {
      return (m_ControllerData.m_eInterfaceNo.EnumValue != COMPortType.eCOM1);
    }


    [DisplayName("Send Port")]
    [PropertyOrder(6)]
    [Browsable(true)]
    [DefaultValue(typeof(uint), "0")]
    [Category("Controller Settings")]
    [Description("Send Port")]
    public uint PortSend
    {
      get
      {
        return m_ControllerData.m_nPortSend;
      }
      set
      {
        m_ControllerData.m_nPortSend = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.PortSend");
        }
      }
    }

    [DefaultValue(typeof(uint), "0")]
    [PropertyOrder(7)]
    [Browsable(true)]
    [Description("Receive Port")]
    [Category("Controller Settings")]
    [DisplayName("Receive Port")]
    public uint PortReceive
    {
      get
      {
        return m_ControllerData.m_nPortReceive;
      }
      set
      {
        m_ControllerData.m_nPortReceive = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.PortReceive");
        }
      }
    }

    [Description("Timeout")]
    [PropertyOrder(8)]
    [Browsable(true)]
    [DefaultValue(typeof(uint), "2000")]
    [Category("Controller Settings")]
    [DisplayName("Timeout")]
    public uint Timeout
    {
      get
      {
        return m_ControllerData.m_nTimeout;
      }
      set
      {
        m_ControllerData.m_nTimeout = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Timeout");
        }
      }
    }

    [Category("Controller Settings")]
    [PropertyOrder(9)]
    [Browsable(true)]
    [DisplayName("Baudrate")]
    [Description("Baudrate")]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    [PropertyJetTypeList("BaudrateColl", "Description")]
    public string Baudrate
    {
      get
      {
        return m_ControllerData.m_eBaudrate.ToString();
      }
      // Resolves the chosen description through m_BaudrateValuesMap, with the same
      // KeyNotFoundException behaviour as InterfaceNo for unknown text.
      set
      {
        m_ControllerData.m_eBaudrate = m_BaudrateValuesMap[value];
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Baudrate");
        }
      }
    }

    /// <summary>
    /// Compares the enum's integer value with 9600; any other value counts as modified for the
    /// grid.
    /// </summary>
    public bool ShouldSerializeBaudrate()
    {
      return ((int)m_ControllerData.m_eBaudrate.EnumValue != 9600);
    }

    [PropertyOrder(10)]
    [Browsable(true)]
    [Category("Controller Settings")]
    [DefaultValue(false)]
    [DisplayName("Force use of old protocol")]
    [Description("Force use of old protocol")]
    public bool ForceOldProtocol
    {
      get
      {
        return this.m_ControllerData.m_bForceOldProtocol;
      }
      set
      {
        this.m_ControllerData.m_bForceOldProtocol = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.ForceOldProtocol");
        }
      }
    }

    #endregion Controller

    #region Dynamic IO

    /// <summary>
    /// Loads the DynIO flag and then the two sub-objects, attaching the notifier after each one is
    /// filled so the loaded values raise no notification from the sub-objects.
    /// </summary>
    private void LoadDynamicIOData()
    {
      LoadGeneralDynamicIOData();
      LoadEditData(m_DynamicIOData.EditData);
      Edit.PropertyChangedNotifier = PropertyChangedNotifier;

      LoadListboxData(m_DynamicIOData.ListboxData);
      Listbox.PropertyChangedNotifier = PropertyChangedNotifier;
    }

    /// <summary>
    /// Goes through the EnableEventsDuringOnLoad property, so this value does raise
    /// "JVERData.EnableEventsDuringOnLoad" when a notifier is already set.
    /// </summary>
    private void LoadGeneralDynamicIOData()
    {
      XmlNode dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        EnableEventsDuringOnLoad = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableEventsDuringOnLoad", false);
      }
    }

    /// <summary>
    /// Edit flags fall back to false when their attributes are missing, although the EditData
    /// properties declare true as the default value.
    /// </summary>
    private void LoadEditData(EditData editData)
    {
      XmlNode dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        editData.EnableEditWriteOnKillFocus = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableEditWriteOnKillFocus", false);
        editData.EnableEditWriteOnReturn = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableEditWriteOnReturn", false);
        editData.EnableEditMoveFocusOnReturn = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableEditMoveFocusOnReturn", false);
      }
    }

    /// <summary>
    /// Listbox flags are read from the same DynIO element as the Edit flags, each with false as the
    /// fallback.
    /// </summary>
    private void LoadListboxData(ListboxData listboxData)
    {
      XmlNode dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        listboxData.EnableListboxWriteOnKillFocus = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableListboxWriteOnKillFocus", false);
        listboxData.EnableListboxWriteOnReturn = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableListboxWriteOnReturn", false);
        listboxData.EnableListboxWriteOnSelChanged = XmlUtils.ReadIntegerAttributeAsBool(dynamicIoElement, "EnableListboxWriteOnSelChanged", false);
      }
    }

    /// <summary>
    /// EnableEventsDuringOnLoad is put into the filter on every platform that IsSTXPlatform does
    /// not recognise.
    /// </summary>
    private void FilterDynamicIOProperties()
    {
      if (!PlatformIdentification.IsSTXPlatform(m_ePlatformType, false))
      {
        AddPropertyToFilter("EnableEventsDuringOnLoad");
      }
    }

    /// <summary>
    /// The three writers all target the DynIO element and write distinct attribute names, so their
    /// order does not matter.
    /// </summary>
    private void SaveDynamicIOData()
    {
      SaveGeneralDynamicIOData();
      SaveEditData();
      SaveListboxData();
    }

    private void SaveGeneralDynamicIOData()
    {
      XmlElement dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        dynamicIoElement.SetAttribute("EnableEventsDuringOnLoad", JVConvert.ToIntegerValue(EnableEventsDuringOnLoad).ToString());
      }
    }

    private void SaveEditData()
    {
      XmlElement dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        EditData editData = m_DynamicIOData.EditData;
        dynamicIoElement.SetAttribute("EnableEditWriteOnKillFocus", JVConvert.ToIntegerValue(editData.EnableEditWriteOnKillFocus).ToString());
        dynamicIoElement.SetAttribute("EnableEditWriteOnReturn", JVConvert.ToIntegerValue(editData.EnableEditWriteOnReturn).ToString());
        dynamicIoElement.SetAttribute("EnableEditMoveFocusOnReturn", JVConvert.ToIntegerValue(editData.EnableEditMoveFocusOnReturn).ToString());
      }
    }

    private void SaveListboxData()
    {
      XmlElement dynamicIoElement = m_XmlDataNodes.DynamicIoElement;
      if (dynamicIoElement != null)
      {
        ListboxData listboxData = m_DynamicIOData.ListboxData;
        dynamicIoElement.SetAttribute("EnableListboxWriteOnKillFocus", JVConvert.ToIntegerValue(listboxData.EnableListboxWriteOnKillFocus).ToString());
        dynamicIoElement.SetAttribute("EnableListboxWriteOnReturn", JVConvert.ToIntegerValue(listboxData.EnableListboxWriteOnReturn).ToString());
        dynamicIoElement.SetAttribute("EnableListboxWriteOnSelChanged", JVConvert.ToIntegerValue(listboxData.EnableListboxWriteOnSelChanged).ToString());
      }
    }

    [Browsable(true)]
    [Category("Dynamic IO")]
    [DefaultValue(false)]
    [DisplayName("Enable Events during OnLoad")]
    [Description("Enable Events during OnLoad")]
    [PropertyOrder(1)]
    public bool EnableEventsDuringOnLoad
    {
      get
      {
        return this.m_DynamicIOData.EnableEventsDuringOnLoad;
      }
      set
      {
        this.m_DynamicIOData.EnableEventsDuringOnLoad = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableEventsDuringOnLoad");
        }
      }
    }

    /// <summary>
    /// Exposes the EditData instance held in m_DynamicIOData. Replacing it through the setter does
    /// not move the notifier onto the new object.
    /// </summary>
    [Category("Dynamic IO")]
    [DisplayName("Edit")]
    [PropertyOrder(2)]
    [Browsable(true)]
    public EditData Edit
    {
      get
      {
        return this.m_DynamicIOData.EditData;
      }
      set
      {
        this.m_DynamicIOData.EditData = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Edit");
        }
      }
    }

    [Category("Dynamic IO")]
    [DisplayName("Listbox/Combobox")]
    [PropertyOrder(3)]
    [Browsable(true)]
    public ListboxData Listbox
    {
      get
      {
        return this.m_DynamicIOData.ListboxData;
      }
      set
      {
        this.m_DynamicIOData.ListboxData = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.Listbox");
        }
      }
    }

    #endregion Dynamic IO

    #region General

    // Load all attributes from the GC-XML file general element
    private void LoadGeneralData()
    {
      // Reads the General element's display flags with false as the fallback, and handles
      // ExitUserLevel separately because its fallback is 255, not zero.
      XmlNode generalElement = m_XmlDataNodes.GeneralElement;

      if (generalElement != null)
      {
        // General
        this.ShowInvalidNavigation = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "ShowInvalidNavigation", false);
        this.EnableShutdownWithKeybord = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "EnableShutdownWithKeybord", false);
        this.EnableLogging = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "EnableLogging", false);
        this.ShowInvalidImages = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "ShowInvalidImages", false);
        this.SupressSplashScreen = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "SupressSplashScreen", false);
        // The attribute is checked for presence instead of relying on a default from the uint
        // reader, so a missing attribute gives 255 while a present one is read as written.
        if (generalElement.Attributes.GetNamedItem("ExitUserLevel") == null)
        {
          this.m_GeneralData.m_nExitUserLevel = 255;
        }
        else
        {
          this.m_GeneralData.m_nExitUserLevel = XmlUtils.ReadAttributeAsUInt(generalElement, "ExitUserLevel");
        }

        // The level dropdown is built only when a General element exists, and LoadJetLevelColl
        // also needs user management.
        LoadJetLevelColl();
      }
    }

    private void FilterGeneralProperties()
    {
      // Without user management the level list cannot be built and the ExitUserLevel getter cannot
      // look up a level, so the property is filtered.
      if (m_JetUserManagement == null)
      {
        AddPropertyToFilter("ExitUserLevel");
      }
    }

    // Save all Attributes
    private void SaveGeneralData()
    {
      // General 
      XmlElement generalElement = m_XmlDataNodes.GeneralElement;
      // Always writes ExitUserLevel, including the value 255 that was filled in when the attribute
      // was missing.
      if (generalElement != null)
      {
        generalElement.SetAttribute("ShowInvalidNavigation", JVConvert.ToIntegerValue(this.ShowInvalidNavigation).ToString());
        generalElement.SetAttribute("EnableShutdownWithKeybord", JVConvert.ToIntegerValue(this.EnableShutdownWithKeybord).ToString());
        generalElement.SetAttribute("EnableLogging", JVConvert.ToIntegerValue(this.EnableLogging).ToString());
        generalElement.SetAttribute("ShowInvalidImages", JVConvert.ToIntegerValue(this.ShowInvalidImages).ToString());
        generalElement.SetAttribute("SupressSplashScreen", JVConvert.ToIntegerValue(this.SupressSplashScreen).ToString());
        generalElement.SetAttribute("ExitUserLevel", this.m_GeneralData.m_nExitUserLevel.ToString());
      }
    }

    #region Load collections

    /// <summary>
    /// Wraps the level list from user management for the JetLevelColl dropdown; m_JetLevelColl
    /// stays null when user management is absent.
    /// </summary>
    private void LoadJetLevelColl()
    {
      if (m_JetUserManagement != null)
      {
        m_JetLevelColl = new StandardValuesCollection(m_JetUserManagement.JetLevelList.LevelList);
      }
    }
    #endregion Load collections

    [PropertyOrder(1)]
    [Browsable(true)]
    [Description("Show invalid navigation")]
    [DefaultValue(false)]
    [Category("General")]
    [DisplayName("Show invalid navigation")]
    public bool ShowInvalidNavigation
    {
      get
      {
        return this.m_GeneralData.m_bShowInvalidNavigation;
      }
      set
      {
        this.m_GeneralData.m_bShowInvalidNavigation = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.ShowInvalidNavigation");
        }
      }
    }

    [Category("General")]
    [Description("Enable shutdown with Ctrl+End")]
    [Browsable(true)]
    [DefaultValue(true)]
    [PropertyOrder(2)]
    [DisplayName("Enable shutdown with Ctrl+End")]
    public bool EnableShutdownWithKeybord
    {
      get
      {
        return this.m_GeneralData.m_bEnableShutdownWithKeybord;
      }
      set
      {
        this.m_GeneralData.m_bEnableShutdownWithKeybord = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableShutdownWithKeybord");
        }
      }
    }

    /// <summary>
    /// Hidden from the grid but still read from and written to the General element like the other
    /// flags.
    /// </summary>
    [Category("General")]
    [DisplayName("Enable logging")]
    [Description("Enable logging")]
    [Browsable(false)]
    [DefaultValue(false)]
    [PropertyOrder(3)]
    public bool EnableLogging
    {
      get
      {
        return this.m_GeneralData.m_bEnableLogging;
      }
      set
      {
        this.m_GeneralData.m_bEnableLogging = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableLogging");
        }
      }
    }

    [DisplayName("Show invalid images")]
    [Description("Show invalid images")]
    [Browsable(true)]
    [DefaultValue(false)]
    [Category("General")]
    [PropertyOrder(4)]
    public bool ShowInvalidImages
    {
      get
      {
        return this.m_GeneralData.m_bShowInvalidImages;
      }
      set
      {
        this.m_GeneralData.m_bShowInvalidImages = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.ShowInvalidImages");
        }
      }
    }

    [DisplayName("Suppress Splash-Screen")]
    [Category("General")]
    [PropertyOrder(5)]
    [Description("Suppress Splash-Screen")]
    [Browsable(true)]
    [DefaultValue(false)]
    public bool SupressSplashScreen
    {
      get
      {
        return this.m_GeneralData.m_bSupressSplashScreen;
      }
      set
      {
        this.m_GeneralData.m_bSupressSplashScreen = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.SupressSplashScreen");
        }
      }
    }

    [Description("Min. User Level to exit")]
    [PropertyOrder(6)]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    [PropertyJetTypeList("JetLevelColl", "ComboDescription")]
    [Browsable(true)]
    [DefaultValue(typeof(uint), "255")]
    [Category("General")]
    [DisplayName("Min. User Level to exit")]
    public string ExitUserLevel
    {
      // Returns the level's ComboDescription when user management knows the stored number,
      // otherwise an empty string. It uses m_JetUserManagement without a null check, which is why
      // FilterGeneralProperties filters this property when user management is absent.
      get
      {
        JetLevel foundLevel;
        if (m_JetUserManagement.GetLevel(m_GeneralData.m_nExitUserLevel, out foundLevel))
        {
          return foundLevel.ComboDescription;
        }

        return string.Empty;
      }
      set
      {
        // Takes the text before the first " - " as the level number. For example, "3 - Operator"
        // splits into "3" and "Operator", so the stored level becomes 3 and a notification is
        // raised. Text whose first part is not an unsigned number is ignored without a
        // notification.
        string[] asArray = value.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
        uint ExitUserLevel;
        if (asArray.Length > 0 && uint.TryParse(asArray[0], out ExitUserLevel))
        {
          m_GeneralData.m_nExitUserLevel = ExitUserLevel;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.ExitUserLevel");
          }
        }
      }
    }

    /// <summary>
    /// 255, the value used when the attribute is missing, counts as the unchanged value for the
    /// grid.
    /// </summary>
    public bool ShouldSerializeExitUserLevel()
    {
      return (m_GeneralData.m_nExitUserLevel != 255);
    }

    #endregion General

    #region Key Settings

    // Load all attributes from the XML file Key Settings element
    private void LoadKeySettingsData()
    {
      // Key Settings 
      XmlNode generalElement = m_XmlDataNodes.GeneralElement;

      // Key flags come from the General element, the same element LoadGeneralData reads. Each
      // missing attribute falls back to false, although the properties declare true as the default
      // value.
      if (generalElement != null)
      {
        this.DisableAltTabKey = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableAltTabKey", false);
        this.DisableAltESCKey = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableAltESCKey", false);
        this.DisableAltF4Key = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableAltF4Key", false);
        this.DisableCtrlF4Key = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableCtrlF4Key", false);
        this.DisableCtrlEscKey = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableCtrlEscKey", false);
        this.DisableWinStartKey = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableWinStartKey", false);
        this.DisableAltSpaceKey = XmlUtils.ReadIntegerAttributeAsBool(generalElement, "DisableAltSpaceKey", false);
      }
    }

    /// <summary>
    /// On the platform that IsJVERCEPlatform recognises, four of the seven key flags are filtered;
    /// DisableAltTabKey, DisableAltESCKey and DisableWinStartKey remain.
    /// </summary>
    private void FilterKeySettingsProperties()
    {
      if (PlatformIdentification.IsJVERCEPlatform(m_ePlatformType, false))
      {
        AddPropertyToFilter("DisableAltF4Key");
        AddPropertyToFilter("DisableCtrlF4Key");
        AddPropertyToFilter("DisableCtrlEscKey");
        AddPropertyToFilter("DisableAltSpaceKey");
      }
    }

    // Save all Attributes
    private void SaveKeySettingsData()
    {
      // Key Settings 
      XmlElement generalElement = m_XmlDataNodes.GeneralElement;

      // Key Settings 
      if (generalElement != null)
      {
        // Writes the key flags into the General element beside the general attributes, so both
        // sections share one element in the saved file.
        generalElement.SetAttribute("DisableAltTabKey", JVConvert.ToIntegerValue(this.DisableAltTabKey).ToString());
        generalElement.SetAttribute("DisableAltESCKey", JVConvert.ToIntegerValue(this.DisableAltESCKey).ToString());
        generalElement.SetAttribute("DisableAltF4Key", JVConvert.ToIntegerValue(this.DisableAltF4Key).ToString());
        generalElement.SetAttribute("DisableCtrlF4Key", JVConvert.ToIntegerValue(this.DisableCtrlF4Key).ToString());
        generalElement.SetAttribute("DisableCtrlEscKey", JVConvert.ToIntegerValue(this.DisableCtrlEscKey).ToString());
        generalElement.SetAttribute("DisableWinStartKey", JVConvert.ToIntegerValue(this.DisableWinStartKey).ToString());
        generalElement.SetAttribute("DisableAltSpaceKey", JVConvert.ToIntegerValue(this.DisableAltSpaceKey).ToString());
      }
    }

    [Category("Key Settings")]
    [DisplayName("Disable ALT+(SHIFT)+TAB")]
    [Description("Disable ALT+(SHIFT)+TAB")]
    [Browsable(true)]
    [DefaultValue(true)]
    [PropertyOrder(1)]
    public bool DisableAltTabKey
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableAltTabKey;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableAltTabKey = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableAltTabKey");
        }
      }
    }

    [DisplayName("Disable ALT+ESC")]
    [Description("Disable ALT+ESC")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("Key Settings")]
    [PropertyOrder(2)]
    public bool DisableAltESCKey
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableAltESCKey;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableAltESCKey = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableAltESCKey");
        }
      }
    }

    [PropertyOrder(3)]
    [DefaultValue(true)]
    [Category("Key Settings")]
    [DisplayName("Disable ALT+F4")]
    [Description("Disable ALT+F4")]
    [Browsable(true)]
    public bool DisableAltF4Key
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableAltF4Key;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableAltF4Key = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableAltF4Key");
        }
      }
    }

    [DisplayName("Disable CTRL+F4")]
    [Description("Disable CTRL+F4")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("Key Settings")]
    [PropertyOrder(4)]
    public bool DisableCtrlF4Key
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableCtrlF4Key;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableCtrlF4Key = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableCtrlF4Key");
        }
      }
    }

    [DisplayName("Disable CTRL+ESC")]
    [PropertyOrder(5)]
    [Description("Disable CTRL+ESC")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("Key Settings")]
    public bool DisableCtrlEscKey
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableCtrlEscKey;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableCtrlEscKey = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableCtrlEscKey");
        }
      }
    }

    [DisplayName("Disable Windows Keys")]
    [Description("Disable Windows Keys")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("Key Settings")]
    [PropertyOrder(6)]
    public bool DisableWinStartKey
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableWinStartKey;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableWinStartKey = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableWinStartKey");
        }
      }
    }

    [Description("Disable ALT+SPACE")]
    [Category("Key Settings")]
    [DisplayName("Disable ALT+SPACE")]
    [PropertyOrder(7)]
    [Browsable(true)]
    [DefaultValue(true)]
    public bool DisableAltSpaceKey
    {
      get
      {
        return this.m_KeySettingsData.m_bDisableAltSpaceKey;
      }
      set
      {
        this.m_KeySettingsData.m_bDisableAltSpaceKey = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.DisableAltSpaceKey");
        }
      }
    }

    #endregion Key Settings

    #region LED Driver

    private void LoadLEDDriverData()
    {
      // The LED list is replaced on every load, even without a LED-Driver element, so the LEDS
      // property and the LED count setter always find a list. Fields are written directly because
      // LEDS returns a copy.
      m_LEDDriverData.m_sLEDSettingsData.LEDDataList = new List<LEDData>();
      m_LEDDriverData.m_sLEDSettingsData.IsDirty = false;

      XmlNode elemLedDriver = m_XmlDataNodes.LedDriverElement;
      if (elemLedDriver != null)
      {
        // The LED entries must be loaded before LEDDriverLEDCount is assigned below, because that
        // setter trims or pads the list to the count it is given.
        LoadLEDSettings();

        LEDDriverDisabled = XmlUtils.ReadIntegerAttributeAsBool(elemLedDriver, "LEDDriverDisabled", false);
        // Unlike the other reads, this one has no fallback: GetNamedItem returns null when the
        // attribute is missing, and .Value is then read from null.
        LEDDriverUseController = elemLedDriver.Attributes.GetNamedItem("LEDDriverUseController").Value;
        LEDDriverStartRegister = XmlUtils.ReadAttributeAsUInt(elemLedDriver, "LEDDriverStartRegister");
        // Assigning the count runs the resizing logic. For example, 10 loaded LED entries with a
        // count of 8 leave 8 entries, and 6 loaded entries are padded to 8.
        LEDDriverLEDCount = XmlUtils.ReadAttributeAsUInt(elemLedDriver, "LEDDriverLEDCount");
        LEDDriverPollFrequency = XmlUtils.ReadAttributeAsUInt(elemLedDriver, "LEDDriverPollFrequency");
        LEDDriverOnComError = XmlUtils.ReadAttributeAsUInt(elemLedDriver, "LEDDriverOnComError");

        // Reads the .jhw hardware file next to the project to build the controller names for the
        // Use Controller dropdown.
        LoadLEDDriverUseControllerColl();
      }
    }

    /// <summary>
    /// Neither LED property ever goes into the filter.
    /// </summary>
    private void FilterLEDDriverProperties()
    {
      // Not used!
    }

    /// <summary>
    /// Writes the scalar attributes and then rebuilds the LED list, all inside the LED-Driver
    /// element.
    /// </summary>
    private void SaveLEDDriverData()
    {
      XmlElement elemLedDriver = m_XmlDataNodes.LedDriverElement;
      if (elemLedDriver != null)
      {
        elemLedDriver.SetAttribute("LEDDriverDisabled", JVConvert.ToIntegerValue(LEDDriverDisabled).ToString());
        elemLedDriver.SetAttribute("LEDDriverUseController", LEDDriverUseController);
        elemLedDriver.SetAttribute("LEDDriverStartRegister", LEDDriverStartRegister.ToString());
        elemLedDriver.SetAttribute("LEDDriverLEDCount", LEDDriverLEDCount.ToString());
        elemLedDriver.SetAttribute("LEDDriverPollFrequency", LEDDriverPollFrequency.ToString());
        elemLedDriver.SetAttribute("LEDDriverOnComError", LEDDriverOnComError.ToString());

        // Rewrites the LEDs child element from the in-memory list, so the saved file matches the
        // list after any count change.
        SaveLEDSettings();
      }
    }

    /// <summary>
    /// Reads each direct LED child of the LEDs element into a new entry. The loop does nothing when
    /// LEDs is missing or has no LED children.
    /// </summary>
    private void LoadLEDSettings()
    {
      XmlNode elemLedList = m_XmlDataNodes.LedListElement;
      if (elemLedList != null)
      {
        XmlNodeList nodeLeds = elemLedList.SelectNodes("LED");
        if (nodeLeds != null)
        {
          foreach (XmlNode nodeLed in nodeLeds)
          {
            LEDData led = new LEDData();
            uint source = XmlUtils.ReadAttributeAsUInt(nodeLed, "Source");
            led.m_eSource = new EnumType<LEDWriteAccessType>((LEDWriteAccessType)source);
            led.m_nNumber = XmlUtils.ReadAttributeAsUInt(nodeLed, "Number");
            // LEDS returns a copy of the struct, but the copy holds the same List instance, so
            // this Add changes the stored list.
            LEDS.LEDDataList.Add(led);
          }
        }
      }
    }

    /// <summary>
    /// Clears the LEDs element and writes one LED child for each list entry, in list order.
    /// </summary>
    private void SaveLEDSettings()
    {
      XmlElement elemLedList = m_XmlDataNodes.LedListElement;
      if (elemLedList == null)
      {
        return;
      }

      // XmlElement.RemoveAll removes both the child elements and the attributes of the LEDs
      // element.
      elemLedList.RemoveAll();

      XmlElement elemLedNode;
      LEDSettingsData ledSettingsData = LEDS;

      foreach (LEDData led in ledSettingsData.LEDDataList)
      {
        elemLedNode = m_XmlDocument.CreateElement("LED");
        elemLedNode.SetAttribute("Number", led.m_nNumber.ToString());
        // Source is written as the unsigned value of the enum, the form that LoadLEDSettings casts
        // back.
        elemLedNode.SetAttribute("Source", ((uint)led.m_eSource.EnumValue).ToString());

        elemLedList.AppendChild(elemLedNode);
      }
    }

    #region loading UI

    /// <summary>
    /// Lists the Name of every Hardware element under a HardwareList that has at least one Property
    /// descendant. For example, hardware "A" with properties is listed and hardware "B" without any
    /// is skipped.
    /// </summary>
    private void LoadLEDDriverUseControllerColl()
    {
      StringCollection sUseController = new StringCollection();
      // Path.ChangeExtension keeps the project's folder and name, so "...\\Folder\\Project.ext"
      // becomes "...\\Folder\\Project.jhw".
      string strJHWPath = Path.ChangeExtension(m_strProjectPath, ".jhw");

      // The XPathDocument constructor throws if the .jhw file is missing or is not well-formed
      // XML.
      XPathDocument jhwDocument = new XPathDocument(strJHWPath);

      if (jhwDocument != null)
      {
        XPathNavigator jhwNavigator = jhwDocument.CreateNavigator();

        if (jhwNavigator != null)
        {
          XPathNodeIterator nodeIteratorHardware = jhwNavigator.Select("descendant::HardwareList/Hardware");

          if (nodeIteratorHardware != null && nodeIteratorHardware.Count > 0)
          {
            while (nodeIteratorHardware.MoveNext())
            {
              string strHardwareName = nodeIteratorHardware.Current.GetAttribute("Name", nodeIteratorHardware.Current.NamespaceURI);
              XPathNodeIterator nodeIteratorProperty = nodeIteratorHardware.Current.Select("descendant::Property");

              // The descendant::Property search is relative to the current hardware node, so only
              // that hardware's own properties are counted.
              if (nodeIteratorProperty != null && nodeIteratorProperty.Count > 0)
              {
                sUseController.Add(strHardwareName);
              }
            }
          }
        }
      }
      // Built even when no hardware qualifies, giving an empty dropdown instead of null.
      m_LEDDriverUseControllerColl = new StandardValuesCollection(sUseController);
    }
    #endregion loading UI
    
    [Description("Disabled")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("LED Driver")]
    [PropertyOrder(1)]
    [DisplayName("Disabled")]
    public bool LEDDriverDisabled
    {
      get
      {
        return this.m_LEDDriverData.m_bLEDDriverDisabled;
      }
      set
      {
        this.m_LEDDriverData.m_bLEDDriverDisabled = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverDisabled");
        }
      }
    }

    /// <summary>
    /// The value is free text chosen from a string list. It is saved as written and is not checked
    /// against the hardware names.
    /// </summary>
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetStringListConverter))]
    [Description("Use Controller")]
    [PropertyJetStringList("LEDDriverUseControllerColl")]
    [Browsable(true)]
    [DisplayName("Use Controller")]
    [PropertyOrder(2)]
    [Category("LED Driver")]
    public string LEDDriverUseController
    {
      get
      {
        return this.m_LEDDriverData.m_strLEDDriverUseController;
      }
      set
      {
        this.m_LEDDriverData.m_strLEDDriverUseController = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverUseController");
        }
      }
    }

    /// <summary>
    /// Always false, so the grid never shows this value as modified.
    /// </summary>
    public bool ShouldSerializeLEDDriverUseController()
    {
      return false;
    }

    [DisplayName("Start Register")]
    [Browsable(true)]
    [Category("LED Driver")]
    [Description("Start Register")]
    [DefaultValue(typeof(uint), "1000")]
    [PropertyOrder(3)]
    public uint LEDDriverStartRegister
    {
      get
      {
        return this.m_LEDDriverData.m_nLEDDriverStartRegister;
      }
      set
      {
        this.m_LEDDriverData.m_nLEDDriverStartRegister = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverStartRegister");
        }
      }
    }

    [Description("LED Count")]
    [DisplayName("LED Count")]
    [PropertyOrder(4)]
    [Category("LED Driver")]
    [Browsable(true)]
    [DefaultValue(typeof(uint), "8")]
    public uint LEDDriverLEDCount
    {
      get
      {
        return this.m_LEDDriverData.m_nLEDDriverLEDCount;
      }
      // Stores the count and then resizes the shared LED list to match it, so the list length
      // follows the count after every assignment.
      set
      {
        this.m_LEDDriverData.m_nLEDDriverLEDCount = value;

        // value is a uint and Count an int, so the subtraction is done in long and then cast to
        // int. For example, a count of 5 with 8 entries gives -3, and a count of 8 with 5 entries
        // gives 3.
        int nDifference = (int)(value - LEDS.LEDDataList.Count);

        if (nDifference < 0)
        {
          // For -3 with 8 entries, RemoveRange(5, 3) removes the last three entries and keeps
          // entries 0 to 4.
          LEDS.LEDDataList.RemoveRange(LEDS.LEDDataList.Count + nDifference, -1 * nDifference);
        }
        else if (nDifference > 0)
        {
          for (uint i = 0; i < nDifference; i++)
          {
            LEDData led = new LEDData();
            // New entries are numbered from the current list length, so padding 5 entries to 8
            // adds numbers 5, 6 and 7, each with the controller as source.
            led.m_nNumber = (uint)LEDS.LEDDataList.Count;
            led.m_eSource = new EnumType<LEDWriteAccessType>(LEDWriteAccessType.eController);
            LEDS.LEDDataList.Add(led);
          }
        }

        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverLEDCount");
        }
      }
    }

    [Category("LED Driver")]
    [PropertyOrder(5)]
    [Browsable(true)]
    [DisplayName("Poll Frequency (ms)")]
    [Description("Poll Frequency (ms)")]
    [DefaultValue(typeof(uint), "100")]
    public uint LEDDriverPollFrequency
    {
      get
      {
        return this.m_LEDDriverData.m_nLEDDriverPollFrequency;
      }
      set
      {
        this.m_LEDDriverData.m_nLEDDriverPollFrequency = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverPollFrequency");
        }
      }
    }

    [Category("LED Driver")]
    [DefaultValue(typeof(uint), "255")]
    [PropertyOrder(6)]
    [DisplayName("OnCommunicationError")]
    [Description("OnCommunicationError")]
    [Browsable(true)]
    public uint LEDDriverOnComError
    {
      get
      {
        return this.m_LEDDriverData.m_nLEDDriverOnComError;
      }
      set
      {
        this.m_LEDDriverData.m_nLEDDriverOnComError = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDDriverOnComError");
        }
      }
    }

    [Category("LED Driver")]
    [Browsable(true)]
    [PropertyOrder(7)]
    [Description("LED Settings")]
    [DisplayName("LED Settings")]
    public LEDSettingsData LEDS
    {
      // Returns a copy of the settings struct. The list inside is shared, but setting IsDirty on
      // the copy does not affect the stored value.
      get
      {
        return this.m_LEDDriverData.m_sLEDSettingsData;
      }
      set
      {
        // Accepts only copies marked dirty by the editor; any other assignment is ignored. The
        // accepted copy is stored, and its flag is cleared so a later unchanged assignment is
        // ignored again.
        if (value.IsDirty)
        {
          this.m_LEDDriverData.m_sLEDSettingsData = value;
          this.m_LEDDriverData.m_sLEDSettingsData.IsDirty = false;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.LEDS");
          }
        }
      }
    }

    /// <summary>
    /// Always false, so the LED settings row is never shown as modified.
    /// </summary>
    public bool ShouldSerializeLEDS()
    {
      return false;
    }
    #endregion LED Driver

    #region Rotary Encoder

    /// <summary>
    /// Reads both timeouts and the confirm flag, and reads the colours with fixed RGB fallbacks for
    /// missing attributes, through the property setters.
    /// </summary>
    private void LoadRotaryEncoderData()
    {
      XmlNode elemRotaryEncoder = m_XmlDataNodes.RotaryEncoderElement;
      if (elemRotaryEncoder != null)
      {
        InputTimeout = XmlUtils.ReadAttributeAsUInt(elemRotaryEncoder, "InputTimeout");
        FocusTimeout = XmlUtils.ReadAttributeAsUInt(elemRotaryEncoder, "FocusTimeout");
        // The fallbacks here are the same RGB values used by ShouldSerializeInputBackColor and
        // ShouldSerializeInputFrameColor.
        InputBackColor = XmlUtils.ReadAttributeAsJVColor(elemRotaryEncoder, "InputBackColor", new JetColor(255, 255, 100));
        InputFrameColor = XmlUtils.ReadAttributeAsJVColor(elemRotaryEncoder, "InputFrameColor", new JetColor(0, 0, 255));
        ConfirmWriteTag = XmlUtils.ReadIntegerAttributeAsBool(elemRotaryEncoder, "ConfirmWriteTag", false);
      }
    }

    /// <summary>
    /// Rotary encoder properties never go into the filter.
    /// </summary>
    private void FilterRotaryEncoderProperties()
    {
      // Not used!
    }

    private void SaveRotaryEncoderData()
    {
      XmlElement elemRotaryEncoder = m_XmlDataNodes.RotaryEncoderElement;
      if (elemRotaryEncoder != null)
      {
        elemRotaryEncoder.SetAttribute("InputTimeout", InputTimeout.ToString());
        elemRotaryEncoder.SetAttribute("FocusTimeout", FocusTimeout.ToString());
        // Colours are written as the integer returned by GetRGBInt32 and read back by the
        // project's colour reader.
        elemRotaryEncoder.SetAttribute("InputBackColor", InputBackColor.GetRGBInt32().ToString());
        elemRotaryEncoder.SetAttribute("InputFrameColor", InputFrameColor.GetRGBInt32().ToString());
        elemRotaryEncoder.SetAttribute("ConfirmWriteTag", JVConvert.ToIntegerValue(ConfirmWriteTag).ToString());
      }
    }

    [DisplayName("Timeout after canceling input")]
    [Category("Rotary Encoder")]
    [Description("Timeout after canceling input")]
    [DefaultValue(typeof(uint), "2500")]
    [PropertyOrder(1)]
    [Browsable(true)]
    public uint InputTimeout
    {
      get
      {
        return this.m_RotaryEncoderData.m_nInputTimeout;
      }
      set
      {
        this.m_RotaryEncoderData.m_nInputTimeout = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.InputTimeout");
        }
      }
    }

    [Browsable(true)]
    [Description("Timeout after leaving Grid-Focus")]
    [PropertyOrder(2)]
    [DefaultValue(typeof(uint), "2500")]
    [Category("Rotary Encoder")]
    [DisplayName("Timeout after leaving Grid-Focus")]
    public uint FocusTimeout
    {
      get
      {
        return this.m_RotaryEncoderData.m_nFocusTimeout;
      }
      set
      {
        this.m_RotaryEncoderData.m_nFocusTimeout = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.FocusTimeout");
        }
      }
    }

    [PropertyOrder(3)]
    [Browsable(true)]
    [Category("Rotary Encoder")]
    [DisplayName("Active Input-Cell BackColor")]
    [Description("Active Input-Cell BackColor")]
    [Editor(typeof(JetStandardColorUITypeEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(JetColorConverter))]
    public JetColor InputBackColor
    {
      get
      {
        return this.m_RotaryEncoderData.m_crInputBackColor;
      }
      // Compares the new and stored colours by their ToString text, so an assignment that renders
      // the same text leaves the field alone and raises no notification. A null stored colour
      // always counts as different.
      set
      {
        bool bIsDifferent = false;

        if (this.m_RotaryEncoderData.m_crInputBackColor != null)
        {
          bIsDifferent = !value.ToString().Equals(this.m_RotaryEncoderData.m_crInputBackColor.ToString());
        }
        else
        {
          bIsDifferent = true;
        }

        if (bIsDifferent)
        {
          this.m_RotaryEncoderData.m_crInputBackColor = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.InputBackColor");
          }
        }
      }
    }

    /// <summary>
    /// The colour counts as unchanged when it equals RGB 255,255,100, the same fallback
    /// LoadRotaryEncoderData uses.
    /// </summary>
    public bool ShouldSerializeInputBackColor()
    {
      return (this.m_RotaryEncoderData.m_crInputBackColor.GetColor() != Color.FromArgb(255, 255, 100));
    }

    [DisplayName("Active Grid FrameColor")]
    [Browsable(true)]
    [Category("Rotary Encoder")]
    [PropertyOrder(4)]
    [Description("Active Grid FrameColor")]
    [Editor(typeof(JetStandardColorUITypeEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(JetColorConverter))]
    public JetColor InputFrameColor
    {
      get
      {
        return this.m_RotaryEncoderData.m_crInputFrameColor;
      }
      // Same change check as InputBackColor: compared by ToString text, and a null stored value
      // counts as changed.
      set
      {
        bool bIsDifferent = false;

        if (this.m_RotaryEncoderData.m_crInputFrameColor != null)
        {
          bIsDifferent = !value.ToString().Equals(this.m_RotaryEncoderData.m_crInputFrameColor.ToString());
        }
        else
        {
          bIsDifferent = true;
        }

        if (bIsDifferent)
        {
          this.m_RotaryEncoderData.m_crInputFrameColor = value;
          if (PropertyChangedNotifier != null)
          {
            PropertyChangedNotifier.OnPropertyChanged("JVERData.InputFrameColor");
          }
        }
      }
    }

    /// <summary>
    /// RGB 0,0,255, the load fallback, counts as the unchanged frame colour.
    /// </summary>
    public bool ShouldSerializeInputFrameColor()
    {
      return (this.m_RotaryEncoderData.m_crInputFrameColor.GetColor() != Color.FromArgb(0, 0, 255));
    }

    [DefaultValue(false)]
    [Description("Confirm WriteTag")]
    [PropertyOrder(5)]
    [Browsable(true)]
    [Category("Rotary Encoder")]
    [DisplayName("Confirm WriteTag")]
    public bool ConfirmWriteTag
    {
      get
      {
        return this.m_RotaryEncoderData.m_bConfirmWriteTag;
      }
      set
      {
        this.m_RotaryEncoderData.m_bConfirmWriteTag = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.ConfirmWriteTag");
        }
      }
    }
    #endregion Rotary Encoder

    #region Window Settings

    #region Window Behavior

    /// <summary>
    /// Reads the six window behaviour flags from the Behavior element under WindowSettings, each
    /// with false as the fallback.
    /// </summary>
    private void LoadWindowBehaviorData()
    {
      XmlNode elemWindowBehavior = m_XmlDataNodes.WindowBehaviorElement;

      if (elemWindowBehavior != null)
      {
        EnableOnlyFullScreen = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableOnlyFullScreen", false);
        EnableAlwaysOnTop = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableAlwaysOnTop", false);
        EnableMovableWindow = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableMovableWindow", false);
        EnableResizableWindow = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableResizableWindow", false);
        EnableCenterWindowAtStart = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableCenterWindowAtStart", false);
        EnableFullScreenAtStart = XmlUtils.ReadIntegerAttributeAsBool(elemWindowBehavior, "EnableFullScreenAtStart", false);
      }
    }

    /// <summary>
    /// On the platform that IsJVERCEPlatform recognises, all behaviour flags except
    /// EnableAlwaysOnTop are filtered.
    /// </summary>
    private void FilterWindowBehaviorProperties()
    {
      if (PlatformIdentification.IsJVERCEPlatform(m_ePlatformType, false))
      {
        AddPropertyToFilter("EnableOnlyFullScreen");
        AddPropertyToFilter("EnableMovableWindow");
        AddPropertyToFilter("EnableResizableWindow");
        AddPropertyToFilter("EnableCenterWindowAtStart");
        AddPropertyToFilter("EnableFullScreenAtStart");
      }
    }

    /// <summary>
    /// Returns early when the Behavior element was not found, so none of these attributes is
    /// created in that case.
    /// </summary>
    private void SaveWindowBehaviorData()
    {
      XmlElement elemWindowBehavior = m_XmlDataNodes.WindowBehaviorElement;

      if (elemWindowBehavior == null)
      {
        return;
      }

      elemWindowBehavior.SetAttribute("EnableOnlyFullScreen", JVConvert.ToIntegerValue(EnableOnlyFullScreen).ToString());
      elemWindowBehavior.SetAttribute("EnableAlwaysOnTop", JVConvert.ToIntegerValue(EnableAlwaysOnTop).ToString());
      elemWindowBehavior.SetAttribute("EnableMovableWindow", JVConvert.ToIntegerValue(EnableMovableWindow).ToString());
      elemWindowBehavior.SetAttribute("EnableResizableWindow", JVConvert.ToIntegerValue(EnableResizableWindow).ToString());
      elemWindowBehavior.SetAttribute("EnableCenterWindowAtStart", JVConvert.ToIntegerValue(EnableCenterWindowAtStart).ToString());
      elemWindowBehavior.SetAttribute("EnableFullScreenAtStart", JVConvert.ToIntegerValue(EnableFullScreenAtStart).ToString());
    }

    [Description("Only Full Screen modus")]
    [PropertyOrder(1)]
    [Browsable(true)]
    [DefaultValue(false)]
    [Category("Window Behavior")]
    [DisplayName("Only Full Screen modus")]
    public bool EnableOnlyFullScreen
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableOnlyFullScreen;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableOnlyFullScreen = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableOnlyFullScreen");
        }
      }
    }

    [DefaultValue(false)]
    [PropertyOrder(2)]
    [Browsable(true)]
    [Category("Window Behavior")]
    [DisplayName("Window always on Top")]
    [Description("Window always on Top")]
    public bool EnableAlwaysOnTop
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableAlwaysOnTop;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableAlwaysOnTop = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableAlwaysOnTop");
        }
      }
    }

    [PropertyOrder(3)]
    [DefaultValue(false)]
    [Browsable(true)]
    [Category("Window Behavior")]
    [DisplayName("Movable Window")]
    [Description("Movable Window")]
    public bool EnableMovableWindow
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableMovableWindow;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableMovableWindow = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableMovableWindow");
        }
      }
    }

    [Browsable(true)]
    [PropertyOrder(4)]
    [DefaultValue(false)]
    [Category("Window Behavior")]
    [DisplayName("Resizable Window")]
    [Description("Resizable Window")]
    public bool EnableResizableWindow
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableResizableWindow;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableResizableWindow = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableResizableWindow");
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(false)]
    [Category("Window Behavior")]
    [DisplayName("Center Window at start")]
    [PropertyOrder(5)]
    [Description("Center Window at start")]
    public bool EnableCenterWindowAtStart
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableCenterWindowAtStart;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableCenterWindowAtStart = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableCenterWindowAtStart");
        }
      }
    }

    [Browsable(true)]
    [DefaultValue(false)]
    [DisplayName("Full Screen at start")]
    [Description("Full Screen at start")]
    [Category("Window Behavior")]
    [PropertyOrder(6)]
    public bool EnableFullScreenAtStart
    {
      get
      {
        return this.m_WindowBehavior.m_bEnableFullScreenAtStart;
      }
      set
      {
        this.m_WindowBehavior.m_bEnableFullScreenAtStart = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableFullScreenAtStart");
        }
      }
    }
    #endregion Window Behavior

    #region WindowLayout

    /// <summary>
    /// Reads the layout flags from the Layout element and converts the numeric border type to the
    /// enum, then builds the border type dropdown.
    /// </summary>
    private void LoadWindowLayoutData()
    {
      XmlNode elemWindowLayout = m_XmlDataNodes.WindowLayoutElement;

      if (elemWindowLayout != null)
      {
        // The number is cast straight to BorderType without a range check, so a value outside the
        // enum is kept as it is.
        uint eBorderType = XmlUtils.ReadAttributeAsUInt(elemWindowLayout, "SetBorderType");
        m_WindowLayout.m_eSetBorderType = new EnumType<BorderType>((BorderType)eBorderType);
        EnableTitleBar = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableTitleBar", false);
        EnableSystemMenu = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableSystemMenu", false);
        EnableMinButton = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableMinButton", false);
        EnableMaxButton = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableMaxButton", false);
        EnableStatusBar = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableStatusBar", false);
        EnableScrollBars = XmlUtils.ReadIntegerAttributeAsBool(elemWindowLayout, "EnableScrollBars", false);
        // The border type map and list are built only when a Layout element exists; otherwise the
        // SetBorderType setter finds an empty map.
        LoadSetBorderTypeColl();
      }
    }

    /// <summary>
    /// On the platform that IsJVERCEPlatform recognises, every layout property is filtered.
    /// </summary>
    private void FilterWindowLayoutProperties()
    {
      if (PlatformIdentification.IsJVERCEPlatform(m_ePlatformType, false))
      {
        AddPropertyToFilter("SetBorderType");
        AddPropertyToFilter("EnableTitleBar");
        AddPropertyToFilter("EnableSystemMenu");
        AddPropertyToFilter("EnableMinButton");
        AddPropertyToFilter("EnableMaxButton");
        AddPropertyToFilter("EnableStatusBar");
        AddPropertyToFilter("EnableScrollBars");
      }
    }

    private void SaveWindowLayoutData()
    {
      XmlElement elemWindowLayout = m_XmlDataNodes.WindowLayoutElement;

      if (elemWindowLayout == null)
      {
        return;
      }

      // The border type is written as its unsigned enum value, matching the cast in
      // LoadWindowLayoutData.
      elemWindowLayout.SetAttribute("SetBorderType", ((uint)m_WindowLayout.m_eSetBorderType.EnumValue).ToString());
      elemWindowLayout.SetAttribute("EnableTitleBar", JVConvert.ToIntegerValue(EnableTitleBar).ToString());
      elemWindowLayout.SetAttribute("EnableSystemMenu", JVConvert.ToIntegerValue(EnableSystemMenu).ToString());
      elemWindowLayout.SetAttribute("EnableMinButton", JVConvert.ToIntegerValue(EnableMinButton).ToString());
      elemWindowLayout.SetAttribute("EnableMaxButton", JVConvert.ToIntegerValue(EnableMaxButton).ToString());
      elemWindowLayout.SetAttribute("EnableStatusBar", JVConvert.ToIntegerValue(EnableStatusBar).ToString());
      elemWindowLayout.SetAttribute("EnableScrollBars", JVConvert.ToIntegerValue(EnableScrollBars).ToString());
    }

    #region loading UI

    /// <summary>
    /// Builds the four border choices in display order and the map from description back to enum
    /// value used by the SetBorderType setter.
    /// </summary>
    private void LoadSetBorderTypeColl()
    {
      List<EnumType<BorderType>> BorderTypeList = new List<EnumType<BorderType>>();

      EnumType<BorderType> sBorderType = new EnumType<BorderType>(BorderType.eResizeFrame);
      BorderTypeList.Add(sBorderType);
      m_SetBorderTypeValuesMap.Add(sBorderType.Description, sBorderType);

      sBorderType = new EnumType<BorderType>(BorderType.eThinFrame);
      BorderTypeList.Add(sBorderType);
      m_SetBorderTypeValuesMap.Add(sBorderType.Description, sBorderType);

      sBorderType = new EnumType<BorderType>(BorderType.eThickFrame);
      BorderTypeList.Add(sBorderType);
      m_SetBorderTypeValuesMap.Add(sBorderType.Description, sBorderType);

      sBorderType = new EnumType<BorderType>(BorderType.eNone);
      BorderTypeList.Add(sBorderType);
      m_SetBorderTypeValuesMap.Add(sBorderType.Description, sBorderType);

      m_SetBorderTypeColl = new StandardValuesCollection(BorderTypeList);
    }
    #endregion loading UI

    [Category("Window Layout")]
    [DisplayName("Window Border Type")]
    [Description("Window Border Type")]
    [TypeConverter(typeof(Solnolia.Common.Components.ComponentModel.JetTypeListConverter))]
    [PropertyJetTypeList("SetBorderTypeColl", "Description")]
    [Browsable(true)]
    [PropertyOrder(1)]
    public string SetBorderType
    {
      get
      {
        return m_WindowLayout.m_eSetBorderType.ToString();
      }
      // Unknown text, or an empty map when no Layout element was loaded, throws
      // KeyNotFoundException.
      set
      {
        m_WindowLayout.m_eSetBorderType = m_SetBorderTypeValuesMap[value];
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.SetBorderType");
        }
      }
    }

    /// <summary>
    /// eThinFrame counts as the unchanged border type; any other value counts as modified.
    /// </summary>
    public bool ShouldSerializeSetBorderType()
    {
      return (this.m_WindowLayout.m_eSetBorderType.EnumValue != BorderType.eThinFrame);
    }

    [PropertyOrder(2)]
    [Description("Show Title Bar")]
    [Browsable(true)]
    [DefaultValue(true)]
    [Category("Window Layout")]
    [DisplayName("Show Title Bar")]
    public bool EnableTitleBar
    {
      get
      {
        return this.m_WindowLayout.m_bEnableTitleBar;
      }
      set
      {
        this.m_WindowLayout.m_bEnableTitleBar = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableTitleBar");
        }
      }
    }

    [Description("Show System Menu")]
    [PropertyOrder(3)]
    [Browsable(true)]
    [DefaultValue(false)]
    [Category("Window Layout")]
    [DisplayName("Show System Menu")]
    public bool EnableSystemMenu
    {
      get
      {
        return this.m_WindowLayout.m_bEnableSystemMenu;
      }
      set
      {
        this.m_WindowLayout.m_bEnableSystemMenu = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableSystemMenu");
        }
      }
    }

    [PropertyOrder(4)]
    [DefaultValue(false)]
    [Browsable(true)]
    [Category("Window Layout")]
    [DisplayName("Show Minimize Button")]
    [Description("Show Minimize Button")]
    public bool EnableMinButton
    {
      get
      {
        return this.m_WindowLayout.m_bEnableMinButton;
      }
      set
      {
        this.m_WindowLayout.m_bEnableMinButton = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableMinButton");
        }
      }
    }

    [PropertyOrder(5)]
    [Browsable(true)]
    [DefaultValue(false)]
    [Category("Window Layout")]
    [DisplayName("Show Maximize Button")]
    [Description("Show Maximize Button")]
    public bool EnableMaxButton
    {
      get
      {
        return this.m_WindowLayout.m_bEnableMaxButton;
      }
      set
      {
        this.m_WindowLayout.m_bEnableMaxButton = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableMaxButton");
        }
      }
    }

    /// <summary>
    /// Hidden from the grid, like EnableScrollBars, but both are still loaded and saved with the
    /// other layout flags.
    /// </summary>
    [DefaultValue(false)]
    [Browsable(false)]
    [PropertyOrder(6)]
    [Category("Window Layout")]
    [DisplayName("Show Status Bar")]
    [Description("Show Status Bar")]
    public bool EnableStatusBar
    {
      get
      {
        return this.m_WindowLayout.m_bEnableStatusBar;
      }
      set
      {
        this.m_WindowLayout.m_bEnableStatusBar = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableStatusBar");
        }
      }
    }

    [Browsable(false)]
    [PropertyOrder(7)]
    [Description("Show Scroll Bars")]
    [DefaultValue(false)]
    [DisplayName("Show Scroll Bars")]
    [Category("Window Layout")]
    public bool EnableScrollBars
    {
      get
      {
        return this.m_WindowLayout.m_bEnableScrollBars;
      }
      set
      {
        this.m_WindowLayout.m_bEnableScrollBars = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("JVERData.EnableScrollBars");
        }
      }
    }
    #endregion WindowLayout
    #endregion Window Settings
  }

}
