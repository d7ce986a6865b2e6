/*
 * Wraps a property grid that the owner fills, and repaints it whenever the property displayed as
 * "Interface" is changed.
 */
using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties.JVER
{
    [System.Runtime.InteropServices.ComVisible(false)]
    internal partial class UCPropertyPageJVER : UserControl
    {
        public UCPropertyPageJVER()
        {
            InitializeComponent();
        }

        private void m_PropertyGridJVER_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // The match is by display name, ordinal and case-sensitive, so renaming that display
            // name silently stops the repaint.
            if (e.ChangedItem.PropertyDescriptor.DisplayName.Equals("Interface"))
            {
                m_PropertyGridJVER.Invalidate();
                m_PropertyGridJVER.Refresh();
            }
        }
    }
}
