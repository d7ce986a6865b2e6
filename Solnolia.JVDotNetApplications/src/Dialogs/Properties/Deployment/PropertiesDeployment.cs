/*
 * Builds the "Deployment" property page and ties the deployment settings to its property grid. The
 * constructor creates the page control and builds a DeploymentData bound to the platform, the
 * control's target combo box and the given deployment options. It subscribes to target changes and
 * installs the control as the page. LoadData gives the data the page's change notifier, loads it
 * from the project and shows it in the grid. SaveData writes it back and takes the resulting
 * deployment options.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment {
    using System.Runtime.InteropServices;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.Common.DataTypes.Properties;
    using Solnolia.Common.JetViewSystem.Deployment;
    using Solnolia.Controls.PropertyPageTree;

    [ComVisible(false)]
    internal class PropertiesDeployment : PropertyPageBase {
        #region public members
        public PropertiesDeployment(PropertiesDotNetParameter sPropertiesDotNetParameter, DeploymentOptions sDeploymentOptions)
            : base(sPropertiesDotNetParameter) {
            this.DeployOptions = sDeploymentOptions;
            this.m_PropertyPageDeployment = new UCPropertyPageDeployment();
            // The control must exist before this line, because DeploymentData receives its target
            // combo box.
            this.m_DeploymentData = new DeploymentData(base.Platform, this.m_PropertyPageDeployment.m_ComboBoxDeploymentTarget, this.DeployOptions);
            this.m_PropertyPageDeployment.DeploymentTargetChanged += new System.Action<EnumType<DeploymentTargetType>>(propertyPageDeployment_DeploymentTargetChanged);
            base.PropertyPageControl = this.m_PropertyPageDeployment;
        }

        /// <summary>
        /// The target is changed in the data first and the grid is refreshed after, so the grid
        /// shows the values for the new target.
        /// </summary>
        private void propertyPageDeployment_DeploymentTargetChanged(EnumType<DeploymentTargetType> eDeploymentTargetType) {
            this.m_DeploymentData.ChangeDeploymentTarget(eDeploymentTargetType.EnumValue);
            this.m_PropertyPageDeployment.m_PropertyGridDeployment.Refresh();
        }
        
        // called when UI is constructed
        public override void LoadData() {
            // The notifier is handed over before loading, so the data holds the page's notifier
            // from the start of the load.
            this.Data.PropertyChangedNotifier = base.PropertyChangedNotifier;
            this.Data.LoadData(base.ProjectPath);
            // The grid is bound only after loading, so it shows the loaded values.
            this.m_PropertyPageDeployment.m_PropertyGridDeployment.SelectedObject = this.m_DeploymentData;
        }

        // called on OK button pressed
        public override void SaveData() {
            this.Data.SaveData();
            // DeployOptions is read back from the data after saving; callers see the saved options
            // through this property.
            this.DeployOptions = this.Data.DeployOptions;
        }

        public override void ValidateData() {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override string PropertyPageName {
            get { return "Deployment"; }
        }

        public DeploymentData Data { get { return m_DeploymentData; } set { m_DeploymentData = value; } }

        public DeploymentOptions DeployOptions { get { return m_sDeploymentOptions; } private set { m_sDeploymentOptions = value; } }
        #endregion

        #region private members
        DeploymentData m_DeploymentData;
        DeploymentOptions m_sDeploymentOptions;
        UCPropertyPageDeployment m_PropertyPageDeployment;
        #endregion
    }
}
