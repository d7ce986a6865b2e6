/*
 * Hosts the tag DB manager view as a loadable application form. Initialization creates a project
 * manager connector, and the created control is a JvTagDbView built on that connector and on this
 * loader.
 */
#define TRACE
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Common.COM;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.JetTagDB.ViewClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.GuiInvoker;

namespace Solnolia.JVDotNetApplications.JetTagDB {
    [Guid("95F720B5-4355-473d-8214-49B350D37563")]
    [ClassInterface(ClassInterfaceType.None)]
    public class JvTagDbLoader : WindowFormsLoader, ITagDbLoader {


        public JvTagDbLoader() {

        }

        protected override System.Windows.Forms.Control OnCreateControl() {
            return new JvTagDbView(ProjectMgr, this);
        }

        protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type) {
            // The passed title and form type are ignored: the form always gets this fixed title
            // and the dialog-window type. A false from the base ends the setup early.
            if (!base.InitApplicationBaseForm(out form, "Tag DB Manager", ApplicationBaseFormTypes.CPPDialogWindowForm))
                return false;
            form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
            form.SendUnhandledShortcutsToParent = false;
            return true;
        }




        private ProjectMgrConnector ProjectMgr { get; set; }

        protected override void OnInitialize() {
            base.OnInitialize();
            ProjectMgr = new ProjectMgrConnector { InvokerName = "TagDBLoader:ProjectMgrConnector" };
        }         
    }
}
