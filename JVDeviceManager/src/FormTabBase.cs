/*
 * Form that holds TabPageBase pages in one tab control and passes the form-level calls on to them.
 * Pages added through AddTabPage receive the form's dialogData. ReloadFromDialogData,
 * SaveToDialogData and RecalcControls visit the pages in the order they were added. IsModified and
 * MustReboot combine the pages' flags with the base form's own flags.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace JVDeviceManager
{
	public class FormTabBase : FormBase
	{
        public FormTabBase()
        {
            InitializeComponent();
            InternalInitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tabControl = new JVTabControl();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom
                | AnchorStyles.Left | AnchorStyles.Right;
            this.tabControl.Location = new Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(318, 215);
            this.tabControl.TabIndex = 2;
            // 
            // FormTabBase
            // 
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(318, 215);
            this.Controls.Add(this.tabControl);
            this.Name = "FormTabBase";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs inside the base constructor, so tabArray exists before a derived constructor calls
        /// AddTabPage. The tab control is then resized to FormClientSize, which replaces the
        /// designer size.
        /// </summary>
        private void InternalInitializeComponent()
        {
            tabArray = new ArrayList();
            CountTabPages = 0;
            SuspendLayout();
            tabControl.Size = this.FormClientSize;
            ResumeLayout(false);
        }

        public void AddTabPage(TabPageBase tabPage)
        {
            this.SuspendLayout();
            this.tabControl.SuspendLayout();

            tabArray.Add(tabPage);
            this.tabControl.Controls.Add(tabPage);
            // The page reads and writes its flags through this object, so all pages on one form
            // share its dialogData.
            tabPage.SetDialogData(dialogData);

            CountTabPages++;
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public override bool ReloadFromDialogData()
        {
            // Page results are ignored; this method returns true even when a page returns false.
            for (int index = 0; index < tabArray.Count; index++)
            {
                ((TabPageBase)tabArray[index]).ReloadFromDialogData();
            }
            return true;
        }

        public override bool SaveToDialogData()
        {
            for (int index = 0; index < tabArray.Count; index++)
            {
                ((TabPageBase)tabArray[index]).SaveToDialogData();
            }
            return true;
        }

        public override void RecalcControls()
        {
            for (int index = 0; index < tabArray.Count; index++)
            {
                ((TabPageBase)tabArray[index]).RecalcControls();
            }
        }

        public override bool IsModified
        {
            get
            {
                // Returns true as soon as any page reports a change, otherwise falls back to the
                // form's own flag; the setter pushes one value to every page and to the form.
                for (int index = 0; index < tabArray.Count; index++)
                {
                    if (((TabPageBase)tabArray[index]).IsModified)
                    {
                        return true;
                    }
                }
                return base.IsModified;
            }
            set
            {
                for (int index = 0; index < tabArray.Count; index++)
                {
                    ((TabPageBase)tabArray[index]).IsModified = value;
                }
                base.IsModified = value;
            }
        }

        public override bool MustReboot
        {
            get
            {
                for (int index = 0; index < tabArray.Count; index++)
                {
                    if (((TabPageBase)tabArray[index]).MustReboot)
                    {
                        return true;
                    }
                }
                return base.MustReboot;
            }
            set
            {
                for (int index = 0; index < tabArray.Count; index++)
                {
                    ((TabPageBase)tabArray[index]).MustReboot = value;
                }
                base.MustReboot = value;
            }
        }

        protected ArrayList tabArray;
        protected int CountTabPages;
        protected JVTabControl tabControl;
	}
}
