/*
 * Hosts a deployment target combo box above a property grid. When the user commits a new choice,
 * it raises DeploymentTargetChanged with the selected item. The owner fills both public controls.
 */
using System;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal partial class UCPropertyPageDeployment : UserControl
    {
        public UCPropertyPageDeployment()
        {
            InitializeComponent();
        }

        public event Action<EnumType<DeploymentTargetType>> DeploymentTargetChanged;

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Repaints the combo box after a resize, because its anchoring stretches it with the
            // page width.
            m_ComboBoxDeploymentTarget.Refresh();
        }

        private void comboBoxDeploymentTarget_DeploymentTargetChanged(object sender, EventArgs e)
        {
            if (DeploymentTargetChanged != null)
            {
                // Every item the owner adds must be an EnumType<DeploymentTargetType>, or this
                // cast throws.
                DeploymentTargetChanged((EnumType<DeploymentTargetType>)m_ComboBoxDeploymentTarget.SelectedItem);
            }
        }
    }
}
