/*
 * Hosts the library manager configuration view as a borderless child form for a COM client. The
 * base loader calls the two overrides to build the form and the control, and the COM methods later
 * forward requests to that control. CreateAndInitUserDefinedControl keeps the view in a field, so
 * BringWindowToFront and SaveConfiguration do nothing until it has run, or when it failed. Both
 * methods queue the call on the view's thread with BeginInvoke and return at once.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.ComInterfaces;
using System.Diagnostics;

namespace Solnolia.JVDotNetApplications.LibMgrClientConfiguration
{
  /// <summary>
  /// Represents the COM interface of the LibMgrClientConfiguration.
  /// <para>The public methods are visible for COM.</para>
  /// </summary>
  [ClassInterface(ClassInterfaceType.None)]
  [Guid("12943208-C545-4952-97D3-E4FF9A0F001D")]
  public class JVLibMgrConfigurationLoader : WindowFormsLoader, ILibMgrClientConfigLoader
  {
    /// <summary>
    /// Assigned once the view is built and its window handle created; stays null if construction
    /// throws.
    /// </summary>
    JVLibMgrConfiguration m_ConfigurationView = null;

    public JVLibMgrConfigurationLoader()
      : base()
    {

    }

    protected override void CreateAndInitUserDefinedControl(ref Control userdefinedControl)
    {
      try
      {
        m_ConfigurationView = new JVLibMgrConfiguration(false);
        m_ConfigurationView.createHWND(false);
        userdefinedControl = m_ConfigurationView;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(ex.ToString());
        userdefinedControl = null;
        return;
      }
      finally
      {
        // The finally block also runs after the catch returns, so the base class still gets called
        // and sees a null control on failure.
        base.CreateAndInitUserDefinedControl(ref userdefinedControl);
      }
    }

    protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
    {
      // The caller's title and form type are ignored: the form always gets this title and the C++
      // child window type.
      if (!base.InitApplicationBaseForm(out form, "Library Manager Configuration", ApplicationBaseFormTypes.CPPChildWindowForm))
        return false;

      // Borderless because the form is shown as a child window.
      form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
      return true;
    }

    #region ILibMgrClientConfigLoader Implementation


    public void BringWindowToFront()
    {
      // A call made on the view's own thread finds InvokeRequired false and does nothing.
      if (m_ConfigurationView != null && m_ConfigurationView.IsHandleCreated && m_ConfigurationView.InvokeRequired)
      {
        Action act = m_ConfigurationView.BringWindowToFront;
        m_ConfigurationView.BeginInvoke(act);
      }
    }

    public void SaveConfiguration()
    {
      if (m_ConfigurationView != null && m_ConfigurationView.IsHandleCreated && m_ConfigurationView.InvokeRequired)
      {
        Action act = m_ConfigurationView.SaveConfiguration;
        m_ConfigurationView.BeginInvoke(act);
      }
    }

    #endregion
  }
}
