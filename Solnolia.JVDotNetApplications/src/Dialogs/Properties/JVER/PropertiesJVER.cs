/*
 * Puts the project's JVER runtime settings into the property grid of the page's control. The data
 * object is built once in the constructor. LoadData connects it to the dialog's change notifier,
 * loads it and binds it to the grid. SaveData writes it back.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.JetUserManagementDotNet;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.JVER
{
  /// <summary>
  /// The JVER page of the properties dialog: the runtime settings of the project's JVER.xml in a property grid.
  /// </summary>
  [ComVisible(false)]
  internal class PropertiesJVER : PropertyPageBase
  {
    private readonly JVERData m_JVERData;
    private readonly UCPropertyPageJVER m_PropertyPageJVER = new UCPropertyPageJVER();

    public PropertiesJVER(PropertiesDotNetParameter sPropertiesDotNetParameter, JetUserManagement jetUserManagement)
      : base(sPropertiesDotNetParameter)
    {
      PropertyPageControl = m_PropertyPageJVER;
      // The base constructor has already run here, so Platform and ProjectPath can be used.
      m_JVERData = new JVERData(Platform, ProjectPath, jetUserManagement);
    }

    public override void LoadData()
    {
      // Set before loading so the data reports its changes to the dialog.
      m_JVERData.PropertyChangedNotifier = PropertyChangedNotifier;
      m_JVERData.LoadData();
      // Bound after loading so the grid shows the loaded values.
      m_PropertyPageJVER.m_PropertyGridJVER.SelectedObject = m_JVERData;
    }

    public override void SaveData()
    {
      m_JVERData.SaveData();
    }

    public override void ValidateData()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override string PropertyPageName
    {
      get { return "JVER"; }
    }
  }
}
