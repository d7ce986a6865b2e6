/*
 * Lets a property grid edit the deployment language selection through a modal dialog. EditValue
 * opens the language dialog with the current language info and the current list of languages not
 * to deploy. When the user confirms with OK and the list changed, it stores the new list on the
 * same LanguagesData object. It then notifies the owning DeploymentData's change notifier. In
 * every other case the value comes back as it went in.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.Properties.Deployment {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Functionality:
    /// To create an editor for language specific settings to deploy.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Compliant to .Net Framework.")]
    internal class DeploymentDataLanguagesEditor : UITypeEditor {
        #region public members
        public DeploymentDataLanguagesEditor() {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            // Modal makes the property grid show a button that opens the dialog, rather than a
            // drop-down.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value) {
            // Values of any other type are handed back untouched, so the grid keeps them as they
            // were.
            if (value.GetType() != typeof(DeploymentData.LanguagesData)) return value;
            // Without the editor service no dialog can be shown; the value is then returned
            // unchanged at the end.
            IWindowsFormsEditorService frmsrv = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (frmsrv != null) {
                DeploymentData.LanguagesData dataLanguages = (DeploymentData.LanguagesData)value;
                using (DlgLanguagesToDeploy frmLanguagesToDeploy = new DlgLanguagesToDeploy(dataLanguages.XmlResourceLanguageInfo, dataLanguages.LanguagesNotToDeploy)) {
                if (frmsrv.ShowDialog(frmLanguagesToDeploy) == DialogResult.OK) {
                    string strLanguagesNotToDeploy = frmLanguagesToDeploy.GetLanguagesNotToDeploy();
                    // The stored list and the change notice are only touched when the text really
                    // differs, so confirming the dialog without edits raises no change.
                    if (dataLanguages.LanguagesNotToDeploy != strLanguagesNotToDeploy) {
                        dataLanguages.LanguagesNotToDeploy = strLanguagesNotToDeploy;
                        // notify 
                        DeploymentData dataDeploymentDataMaster = context.Instance as DeploymentData;
                        if (dataDeploymentDataMaster != null) {
                            // The notice is keyed "DeploymentData.Languages" and is only sent when
                            // the grid's instance is a DeploymentData that has a notifier.
                            if (dataDeploymentDataMaster.PropertyChangedNotifier != null) dataDeploymentDataMaster.PropertyChangedNotifier.OnPropertyChanged("DeploymentData.Languages");
                        }
                    }
                    value = dataLanguages;
                }
                }
            }  
            return value;
        }
        #endregion
    }
}
