/*
 * Information form that fills the FormTabBase tab control with hardware, software and memory
 * pages, uses DialogDataInfo as its data and is always shown in the application list.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace JVDeviceManager
{
    public class FormInfo : FormTabBase
    {
        public FormInfo()
        {
            InitializeComponent();
            InternalInitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            // 
            // FormInfo
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(318, 215);
            this.Name = "FormInfo";
            this.Text = "Info";
            this.ResumeLayout(false);
        }

        private void InternalInitializeComponent()
        {
            SuspendLayout();
            TabPagesInfoHardware tabPageHardInfo = new TabPagesInfoHardware();
            TabPagesInfoSoftware tabPageSoftInfo = new TabPagesInfoSoftware();
            TabPagesInfoMemory tabPageMemInfo = new TabPagesInfoMemory();

            AddTabPage(tabPageHardInfo);
            AddTabPage(tabPageSoftInfo);
            AddTabPage(tabPageMemInfo);
            ResumeLayout(false);
        }

        #region overrides

        public override DialogData CreateDialogData()
        {
            return new DialogDataInfo();
        }

        public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
        {
            VisibleInList = true;
            return base.SetVisibilityInApp(configDoc);
        }

        #endregion
    }
}
