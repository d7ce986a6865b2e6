/*
 * Wraps the user management control as a page of the properties dialog. The constructor builds the
 * control on the given user management object and hands it to the base as the page's control.
 * Loading is done by the control, while saving goes to that user management object itself.
 */
using System;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.JetUserManagementDotNet;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement
{
  /// <summary>
  /// The user management page of the properties dialog: the users and levels of the project.
  /// </summary>
  [ComVisible(false)]
  internal class PropertiesUserManagement : PropertyPageBase
  {
    private readonly JetUserManagement m_JetUserManagement;

    public PropertiesUserManagement(PropertiesDotNetParameter sPropertiesDotNetParameter, JetUserManagement jetUserManagement)
      : base(sPropertiesDotNetParameter)
    {
      m_JetUserManagement = jetUserManagement;
      PropertyPageUserManagement = new UCPropertyPageUserManagement(jetUserManagement);
      PropertyPageControl = PropertyPageUserManagement;
    }

    public UCPropertyPageUserManagement PropertyPageUserManagement { get; private set; }

    public override void LoadData()
    {
      PropertyPageUserManagement.LoadData();
    }

    public override void SaveData()
    {
      // Saves through the same user management object the control was built on in the constructor.
      m_JetUserManagement.SaveData();
    }

    public override void ValidateData()
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public override string PropertyPageName
    {
      get { return "User Management"; }
    }
  }
}
