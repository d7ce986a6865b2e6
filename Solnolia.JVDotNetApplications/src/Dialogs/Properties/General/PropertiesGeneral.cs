#region using

using System;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Controls.PropertyPageTree;
using System.IO;
using System.Windows.Forms;

#endregion

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.General
{
  /// <summary>
  /// This class describes the general page of the properties dialog.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  internal class PropertiesGeneral : PropertyPageBase
  {
    #region Constructor/Destructor


    private UCPropertyPageGeneral m_PropertyPageGeneral = new UCPropertyPageGeneral();

    /// <summary>
    /// Constructor.
    /// </summary>
    public PropertiesGeneral(PropertiesDotNetParameter sPropertiesDotNetParameter) :
      base(sPropertiesDotNetParameter)
    {
      PropertyPageControl = m_PropertyPageGeneral;
    }
    #endregion

    #region Implementation (PropertyPageBase)

    /// <summary>
    /// Load the configuration data into the GUI control.
    /// </summary>
    public override void LoadData()
    {     
      // text lines
      if (DocType.Equals(WorkspaceItemType.CodeComponent))
      {
        m_PropertyPageGeneral.TargetPlatform = "-";
      }
      else
      {
        m_PropertyPageGeneral.TargetPlatform = EnumExtensionsGeneric<Solnolia.Common.DataTypes.JetViewSystem.PlatformType>.ToDescription(Platform);
      }

      m_PropertyPageGeneral.ItemLocation = ItemPath;

      // item file
      if (File.Exists(ItemPath))
      {
        DateTime oDateTime = File.GetLastWriteTime(ItemPath);
        m_PropertyPageGeneral.LastModified = oDateTime;
      }
    }

    /// <summary>
    /// Save the configuration data into the workspace.
    /// </summary>
    public override void SaveData()
    {
      return;
    }

    /// <summary>
    /// The property page is checked before saving the data..
    /// </summary>
    public override void ValidateData()
    {
      return;
    }

    /// <summary>
    /// Get the name of this property page.
    /// </summary>
    public override string PropertyPageName
    {
      get
      {
        return "General";
      }
    }

    #endregion
  }
}
