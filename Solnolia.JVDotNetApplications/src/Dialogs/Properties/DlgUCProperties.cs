/*
 * The dialog fills a PropertyPageTree with pages chosen by the document type and platform of the
 * edited item, saves them on OK or Apply, and exposes the deployment options. The constructor
 * stores the parameter and the options and wires the OK click and one shared change notifier.
 * OnLoad then calls LoadData, which may load user management data before AddPropertyPages builds
 * the pages, because the JVER and user management pages take that object. Every added page gets
 * the same notifier, so a change on any page enables Apply. For projects, saving also copies the
 * deployment page's options back and passes the languages not to deploy to the Model.
 */
#region using

using System;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.JetViewSystem.Deployment;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment;
using Solnolia.JVWorkspace;
using Solnolia.Controls.PropertyPageTree;
using Solnolia.JVDotNetApplications.Dialogs.Properties.JVER;
using Solnolia.JVDotNetApplications.Dialogs.Properties.UserManagement;
using Solnolia.JetUserManagementDotNet;
using Solnolia.JVDotNetApplications.Dialogs.Properties.ObjectTemplates;
using Solnolia.JVDotNetApplications.Dialogs.Properties.Compiler;
using Solnolia.JVDotNetApplications.Dialogs.Properties.General;
using Solnolia.JVDotNetApplications.Dialogs.Properties.PageIDs;

#endregion

namespace Solnolia.JVDotNetApplications.Dialogs.Properties
{
  /// <summary>
  /// This class describes the properties dialog.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public partial class DlgUCProperties : Form
  {
    #region Constructor/Destructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public DlgUCProperties(PropertiesDotNetParameter sPropertiesDotNetParameter, DeploymentOptions sDeploymentOptions)
    {
      // InitializeComponent must run first, because it creates the buttons and the tree that the
      // lines below and the later methods use; it also wires the Apply click.
      InitializeComponent();

      Text = "Properties";

      m_sPropertiesDotNetParameter = sPropertiesDotNetParameter;

      m_sDeploymentOptions = sDeploymentOptions;
      // The DeployOptions property writes the same field as the line above;
      // AddDeploymentPropertyPage later hands this value to the deployment page.
      DeployOptions = sDeploymentOptions;

      // in case property sites will be modified, this member class informs us
      m_PropertyChangedNotifier = new PropertyChangedNotifier();

      // OK (close dialog)
      m_ButtonOK.Click += new EventHandler(buttonOK_Click);

      // if a property has been changed, we allow 'apply'
      m_PropertyChangedNotifier.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(propertyChangedNotifier_PropertyChanged);
    }

    #endregion

    #region Overrriden Methods

    /// <summary>
    /// Raises the Load event and loads the property pages.
    /// </summary>
    /// <param name="e">EventArgs</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      LoadData();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Load all device dependent property pages.
    /// </summary>
    public void LoadData()
    {
      // Code components get no platform template lookup, so m_JetUserManagement stays null for
      // them.
      if (!m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.CodeComponent))
      {
        // is user management enabled for this device?
        JVPlatformTemplate oPlatformTemplate = JVPlatformMgr.GetPlatformTemplate(m_sPropertiesDotNetParameter.m_ePlatformID);
        // A platform without a template also leaves m_JetUserManagement null, and
        // AddUserManagementPropertyPage then adds no page.
        if (oPlatformTemplate != null)
        {
          if (oPlatformTemplate.IsUserManagementEnabled())
          {
            // The data is loaded from the project path before any page is built, and this one
            // instance is passed to both the JVER page and the user management page.
            m_JetUserManagement = new Solnolia.JetUserManagementDotNet.JetUserManagement(m_sPropertiesDotNetParameter.m_strProjectPath);
            m_JetUserManagement.LoadData();
          }
        }
      }

      // add all property pages
      AddPropertyPages();

      // The notifier's NoficationAllowed flag is set only once all pages exist; AddPropertyPages
      // already sets it at its end, so it is true here either way.
      m_PropertyChangedNotifier.NoficationAllowed = true;
    }

    /// <summary>
    /// Accept changings.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      // The OK button's DialogResult is OK, so the form closes after this handler returns; the
      // wait cursor covers the saving of all pages.
      Cursor = Cursors.WaitCursor;

      // The pages are saved before the deployment options are read back below.
      m_PropertyPageTree.SavePropertyPages(null);

      // Only projects get a deployment page, because AddDeploymentPropertyPage creates
      // m_PropertiesDeployment only for this type, so the same check guards the access to it.
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project))
      {
        // The deployment page's options replace the ones given to the constructor, so
        // DeployOptions returns the edited options afterwards.
        DeployOptions = m_PropertiesDeployment.DeployOptions;

        // The project is looked up by its path in the Model singleton, and the languages not to
        // deploy are stored under the Guid it returns.
        Guid oGuid = Model.Instance.GetGuidFromProjectPath(m_sPropertiesDotNetParameter.m_strProjectPath);
        Model.Instance.SetLanguagesNotToDeploy(oGuid, DeployOptions.GetLanguagesNotToDeploy());
      }

      Cursor = Cursors.Default;
    }

    /// <summary>
    /// Accept changings.
    /// </summary>
    private void buttonApply_Click(object sender, EventArgs e)
    {
      // These are the same steps as OK, but the form stays open because the Apply button has no
      // DialogResult.
      Cursor = Cursors.WaitCursor;

      m_PropertyPageTree.SavePropertyPages(null);

      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project))
      {
        DeployOptions = m_PropertiesDeployment.DeployOptions;

        Guid oGuid = Model.Instance.GetGuidFromProjectPath(m_sPropertiesDotNetParameter.m_strProjectPath);
        Model.Instance.SetLanguagesNotToDeploy(oGuid, DeployOptions.GetLanguagesNotToDeploy());
      }

      // Apply stays disabled until the notifier reports the next change; OK does not change this
      // state.
      m_ButtonApply.Enabled = false;

      Cursor = Cursors.Default;
    }

    /// <summary>
    /// enable "apply"
    /// </summary>
    private void propertyChangedNotifier_PropertyChanged(Object sender, EventArgs e)
    {
      // Any change on any page enables Apply; only a click on Apply disables it again.
      if (m_ButtonApply.Enabled == false)
      {
        m_ButtonApply.Enabled = true;
      }
    }

    /// <summary>
    /// Add all property pages deependent on doc type"
    /// </summary>
    private void AddPropertyPages()
    {
      // The General page is added for every item; the others depend on the document type and
      // platform. A Project gets General, Deployment, JVER on a JVER platform, User Management
      // when its data was loaded, Object Templates, Page IDs unless the platform is STX or ISO,
      // and Compiler on STX. A VisuFolder gets General, JVER, Object Templates and Page IDs, a
      // Folder gets General, Object Templates and Page IDs, and a code component gets only
      // General.
      AddGeneralPropertyPage();
      AddDeploymentPropertyPage();
      AddJVERPropertyPage();
      AddUserManagementPropertyPage();
      AddObjectTemplatesPropertyPage();
      AddPageIDsPropertyPage();
      AddCompilerPropertyPage();

      m_PropertyChangedNotifier.NoficationAllowed = true;
    }

    /// <summary>
    /// General
    /// </summary>
    private void AddGeneralPropertyPage()
    {
      PropertiesGeneral oPropertiesGeneral = new PropertiesGeneral(m_sPropertiesDotNetParameter);
      if (oPropertiesGeneral != null)
      {
        oPropertiesGeneral.PropertyChangedNotifier = m_PropertyChangedNotifier;
        
        m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesGeneral);
        // Selecting the General page makes it the page shown first when the dialog opens.
        m_PropertyPageTree.SelectPropertyPage(oPropertiesGeneral);
      }
    }

    /// <summary>
    /// Deployment
    /// </summary>
    private void AddDeploymentPropertyPage()
    {
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project))
      {
        // The page gets the options from the constructor, and OK and Apply later read its
        // DeployOptions back.
        m_PropertiesDeployment = new PropertiesDeployment(m_sPropertiesDotNetParameter, DeployOptions);
        if (m_PropertiesDeployment != null)
        {
          m_PropertiesDeployment.PropertyChangedNotifier = m_PropertyChangedNotifier;
          m_PropertyPageTree.AddFirstLevelPropertyPage(m_PropertiesDeployment);
        }
      }
    }

    /// <summary>
    /// Add the JVER page only for one node and all jvprojects of the same platform.
    /// </summary>
    private void AddJVERPropertyPage()
    {
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project)
       || m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.VisuFolder))
      {
        // m_JetUserManagement can still be null here, when user management is not enabled for the
        // platform or the platform has no template.
        if (PlatformIdentification.IsJVERPlatform(m_sPropertiesDotNetParameter.m_ePlatformID, false))
        {
          PropertiesJVER oPropertiesJVER = new PropertiesJVER(m_sPropertiesDotNetParameter, m_JetUserManagement);
          if (oPropertiesJVER != null)
          {
            oPropertiesJVER.PropertyChangedNotifier = m_PropertyChangedNotifier;
            m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesJVER);
          }
        }
      }
    }

    /// <summary>
    /// UserManagement (only for one node)
    /// </summary>
    private void AddUserManagementPropertyPage()
    {
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project))
      {
        if (m_JetUserManagement != null)
        {
          PropertiesUserManagement oPropertiesUserManagement = new PropertiesUserManagement(m_sPropertiesDotNetParameter, m_JetUserManagement);
          if (oPropertiesUserManagement != null)
          {
            oPropertiesUserManagement.PropertyChangedNotifier = m_PropertyChangedNotifier;
            // The notifier is handed both to the page and to its PropertyPageUserManagement
            // control.
            oPropertiesUserManagement.PropertyPageUserManagement.PropertyChangedNotifier = m_PropertyChangedNotifier;
            m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesUserManagement);
          }
        }
      }
    }

    /// <summary>
    /// ObjectTemplates
    /// </summary>
    private void AddObjectTemplatesPropertyPage()
    {
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project)
       || m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.VisuFolder)
       || m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Folder))
      {
        PropertiesObjectTemplates oPropertiesObjectTemplates = new PropertiesObjectTemplates(m_sPropertiesDotNetParameter);
        if (oPropertiesObjectTemplates != null)
        {
          oPropertiesObjectTemplates.PropertyChangedNotifier = m_PropertyChangedNotifier;
          m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesObjectTemplates);
        }
      }
    }

    /// <summary>
    /// PageIDs
    /// </summary>
    private void AddPageIDsPropertyPage()
    {
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project)
       || m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.VisuFolder)
       || m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Folder))
      {
        // For example, a Project on an STX platform gets the Compiler page but not this one, an
        // ISO platform gets neither, and any other platform gets this page only.
        if (PlatformIdentification.IsSTXPlatform(m_sPropertiesDotNetParameter.m_ePlatformID, true) == false
         && PlatformIdentification.IsISOPlatform(m_sPropertiesDotNetParameter.m_ePlatformID, true) == false)
        {
          PropertiesPageIDs oPropertiesPageIDs = new PropertiesPageIDs(m_sPropertiesDotNetParameter);
          if (oPropertiesPageIDs != null)
          {
            oPropertiesPageIDs.PropertyChangedNotifier = m_PropertyChangedNotifier;
            m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesPageIDs);
          }
        }
      }
    }

    /// <summary>
    /// Compiler
    /// </summary>
    private void AddCompilerPropertyPage()
    {
      // The Compiler page needs both conditions, so a VisuFolder on an STX platform does not get
      // it.
      if (m_sPropertiesDotNetParameter.m_eDocType.Equals(WorkspaceItemType.Project)
       && PlatformIdentification.IsSTXPlatform(m_sPropertiesDotNetParameter.m_ePlatformID, true))
      {
        PropertiesPageCompiler oPropertiesPageCompiler = new PropertiesPageCompiler(m_sPropertiesDotNetParameter);
        if (oPropertiesPageCompiler != null)
        {
          oPropertiesPageCompiler.PropertyChangedNotifier = m_PropertyChangedNotifier;
          m_PropertyPageTree.AddFirstLevelPropertyPage(oPropertiesPageCompiler);
        }
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Get or set deploy options.
    /// </summary>
    public DeploymentOptions DeployOptions
    {
      get
      {
        // The property only wraps m_sDeploymentOptions, which OK and Apply replace for projects.
        return m_sDeploymentOptions;
      }
      set
      {
        m_sDeploymentOptions = value;
      }
    }

    #endregion
  }
}
