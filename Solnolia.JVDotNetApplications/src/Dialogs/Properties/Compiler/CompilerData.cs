/*
 * Loads, edits and saves the Compiler/STX settings of the per-project user options XML file that
 * sits beside the project file (same path, different extension). Filtering runs first, so
 * properties hidden for the current platform are neither read nor written. LoadData reads the
 * file, finds or creates the Compiler and STX sheets, and copies their values into the STX
 * properties. It saves straight back if anything was missing and had to be added. SaveData writes
 * the property values back into the cached STX node and rewrites the whole file.
 */
using System;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Xml;
using Solnolia.Common.Components.Xml;
using System.ComponentModel;
using Solnolia.Common.Components.Conversion;
using System.IO;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.Components.JetViewSystem;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Compiler
{
  /// <summary>
  /// Object handed to the property grid; its public properties are what the user edits, and the
  /// ShouldSerialize methods mark which values differ from defaults.
  /// </summary>
  [TypeConverter(typeof(PropertySorter))]
  [System.Runtime.InteropServices.ComVisible(false)]
  class CompilerData : PropertyFilter
  {
    private PlatformType _platformType;
    private XmlDocument _xmlDocument;
    private XmlDataNodes _xmlDataNodes;
    private string _projectPath;
    private string _dataPath;
    private bool _updateProjectUserOptionsFile;
    private Solnolia.Controls.PropertyPageTree.PropertyChangedNotifier _propertyChangedNotifier;

    public CompilerData(PlatformType platformType, string projectPath)
    {
      _platformType = platformType;
      _projectPath = projectPath;
      _updateProjectUserOptionsFile = false;
    }

    public void LoadData()
    {
      // The options file is the project path with only its extension replaced, so it always sits
      // next to the project.
      _dataPath = Path.ChangeExtension(_projectPath, ResFile.EXT_JPUO);
      _xmlDocument = new XmlDocument();
      if (_xmlDocument != null)
      {
        // With no resolver, loading does not fetch external DTDs or entities referenced by the
        // file.
        _xmlDocument.XmlResolver = null;
        // Filtering must precede loading because LoadSTXData asks IsPropertyUnfiltered to decide
        // whether VisualInterfacePath is read.
        FilterProperties();
        _xmlDocument.Load(_dataPath);
        LoadDataNodes();
        LoadSTXData();
        // Sheets or properties created during load exist only in memory; saving here persists
        // those defaults once, and the flag is cleared first.
        if (_updateProjectUserOptionsFile)
        {
          _updateProjectUserOptionsFile = false;
          SaveData();
        }
      }
    }

    /// <summary>
    /// Caches the STX node in _xmlDataNodes so that load and save work on the same element,
    /// creating missing sheets and flagging the file for saving.
    /// </summary>
    private void LoadDataNodes()
    {
      XmlNode xmlCompiler = XmlUtils.GetPropertySheet(_xmlDocument.DocumentElement, "Compiler");
      if (xmlCompiler == null)
      {
        xmlCompiler = XmlUtils.CreateAndAppendPropertySheet(_xmlDocument.DocumentElement, "Compiler");
        _updateProjectUserOptionsFile = true;
      }
      if(xmlCompiler != null)
      {
        _xmlDataNodes._nodeSTX = XmlUtils.GetPropertySheet(xmlCompiler, "STX");
        if (_xmlDataNodes._nodeSTX == null)
        {
          _xmlDataNodes._nodeSTX = XmlUtils.CreateAndAppendPropertySheet(xmlCompiler, "STX");
          _updateProjectUserOptionsFile = true;
        }
      }
    }

    private void FilterProperties()
    {
      FilterSTXProperties();
    }

    public void SaveData()
    {
      SaveSTXData();

      // A read-only options file would make the save fail, so the attribute is cleared first.
      if (File.Exists(_dataPath))
      {
        FileInfo fi = new FileInfo(_dataPath);
        fi.IsReadOnly = false;
      }
      XmlUtils.SaveFormatted(_xmlDocument, _dataPath);
    }

    [Browsable(false)]
    public Solnolia.Controls.PropertyPageTree.PropertyChangedNotifier PropertyChangedNotifier
    {
      get { return _propertyChangedNotifier; }
      set { _propertyChangedNotifier = value; }
    }

    #region STX
    public struct STXData
    {
      public string _visualInterfacePath;
      public bool _hideSoftKeyMasksInRuntime;
    }

    private STXData _stxData;

    private string _visualInterfacePathDefault;

    private void LoadSTXData()
    {
      // Used by ShouldSerializeVisualInterfacePath; e.g. project C:\P\a.x gives C:\P\STX\.
      _visualInterfacePathDefault = Path.Combine(Path.GetDirectoryName(_projectPath), @"STX\");

      XmlNode xmlSTX = _xmlDataNodes._nodeSTX;
      if (xmlSTX != null)
      {
        if (IsPropertyUnfiltered("VisualInterfacePath"))
        {
          if (!XmlUtils.PropertyExists(xmlSTX, "VisualInterface"))
          {
            // The stored value is relative (.\STX\), and the setter below turns it back into a
            // full path.
            XmlUtils.CreateAndAppendProperty(xmlSTX, "VisualInterface", ".\\STX\\", true);
            _updateProjectUserOptionsFile = true;
          }
          VisualInterfacePath = Path.Combine(Path.GetDirectoryName(_projectPath), XmlUtils.GetPropertyValue(xmlSTX, "VisualInterface"));
        }
        if (!XmlUtils.PropertyExists(xmlSTX, "HideSoftKeyMasksInRuntime"))
        {
          XmlUtils.CreateAndAppendProperty(xmlSTX, "HideSoftKeyMasksInRuntime", true.ToString(), false);
          _updateProjectUserOptionsFile = true;
        }
        HideSoftKeyMasksInRuntime = JVConvert.toBool(XmlUtils.GetPropertyValue(xmlSTX, "HideSoftKeyMasksInRuntime"));
      }
    }

    private void FilterSTXProperties()
    {
      // Only STX platforms show the interface folder; on others it is filtered, so it is neither
      // loaded nor saved.
      if (!PlatformIdentification.IsSTXPlatform(_platformType, false))
      {
        AddPropertyToFilter("VisualInterfacePath");
      }
    }

    private void SaveSTXData()
    {
      XmlNode xmlSTX = _xmlDataNodes._nodeSTX;
      if (xmlSTX != null)
      {
        if (IsPropertyUnfiltered("VisualInterfacePath"))
        {
          // The full path kept in memory is stored relative to the project directory, matching the
          // relative form written on load.
          string inifileProgramPath = JetFileUtils.RelativePathTo(Path.GetDirectoryName(_projectPath), VisualInterfacePath);
          XmlUtils.SetPropertyValue(xmlSTX, "VisualInterface", inifileProgramPath, true);
        }
        XmlUtils.SetPropertyValue(xmlSTX, "HideSoftKeyMasksInRuntime", HideSoftKeyMasksInRuntime.ToString(), false);
      }
    }

    [Editor(typeof(Solnolia.Controls.JetUITypeEditor.JetFolderNameUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [Category("STX")]
    [Description("STX-Interface-Files")]
    [Browsable(true)]
    [DisplayName("STX-Interface-Files")]
    [PropertyOrder(1)]
    public string VisualInterfacePath
    {
      get { return _stxData._visualInterfacePath; }
      set
      {
        // Relative input is resolved against the project directory, then normalized with a
        // trailing backslash; e.g. .\STX\ in C:\P becomes C:\P\STX\, equal to the default.
        if (!Path.IsPathRooted(value))
        {
          _stxData._visualInterfacePath = Path.Combine(Path.GetDirectoryName(_projectPath), value);
        }
        else
        {
          _stxData._visualInterfacePath = value;
        }
        _stxData._visualInterfacePath = Path.GetFullPath(_stxData._visualInterfacePath);
        if (!_stxData._visualInterfacePath.EndsWith(@"\"))
        {
          _stxData._visualInterfacePath = _stxData._visualInterfacePath + @"\";
        }
        // Assignments made during LoadData also notify when a notifier is already set.
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("STXData.VisualInterfacePath");
        }
      }
    }

    public bool ShouldSerializeVisualInterfacePath()
    {
      // return true when the property has not the default value
      return !_visualInterfacePathDefault.Equals(_stxData._visualInterfacePath);
    }

    [PropertyOrder(2)]
    [Category("STX")]
    [DisplayName("Hide SoftkeyMasks in Runtime")]
    [Browsable(true)]
    [Description("Hide SoftkeyMasks in Runtime")]
    public bool HideSoftKeyMasksInRuntime
    {
      get { return _stxData._hideSoftKeyMasksInRuntime; }
      set
      {
        _stxData._hideSoftKeyMasksInRuntime = value;
        if (PropertyChangedNotifier != null)
        {
          PropertyChangedNotifier.OnPropertyChanged("STXData.HideSoftKeyMasksInRuntime");
        }
      }
    }

    /// <summary>
    /// The default is true, so only false counts as changed.
    /// </summary>
    public bool ShouldSerializeHideSoftKeyMasksInRuntime()
    {
      // return true when the property has not the default value
      return !_stxData._hideSoftKeyMasksInRuntime;
    }

    #endregion STX

    #region predefined project file structure
    private struct XmlDataNodes
    {
      public XmlNode _nodeSTX;
    }
    #endregion predefined project file structure
  }
}
