/*
 * Base class for the pages hosted by FormTabBase. The reload, save and recalc hooks do nothing
 * here and return true, so subclasses override them. IsModified and MustReboot read and write the
 * DialogData given by SetDialogData, so pages given the same object share one set of flags.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
	public class TabPageBase : TabPage
    {
        public TabPageBase()
        {
            InitializeComponent();
            InternalInitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Location = new System.Drawing.Point(4, 25);
        }

        #region overridables

        public virtual bool ReloadFromDialogData()
        {
            return true;
        }

        public virtual bool SaveToDialogData()
        {
            return true;
        }

        public virtual void RecalcControls()
        {
        }

        #endregion
    
        private void InternalInitializeComponent()
        {
        }

        #region Get/Set

        public void SetDialogData(DialogData data)
        {
            m_dialogData = data;
        }

        public virtual bool IsModified
        {
            get
            {
                // Throws NullReferenceException if read before SetDialogData has supplied the
                // data.
                return m_dialogData.IsModified;
            }
            set
            {
                m_dialogData.IsModified = value;
            }
        }

        public virtual bool MustReboot
        {
            get
            {
                return m_dialogData.MustReboot;
            }
            set
            {
                m_dialogData.MustReboot = value;
            }
        }

        #endregion

        protected DialogData m_dialogData;
    }
}
