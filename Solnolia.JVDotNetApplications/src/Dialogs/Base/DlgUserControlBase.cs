/*
 * Base panel for dialogs hosted in a form: subclasses override OKButton, CancelButton and Text,
 * and close the hosting form through OnOK, OnCancel or SetDialogResultAndClose. The result is
 * written to ParentForm, so these calls do nothing and return false while the control is not
 * placed on a form.
 */
using Solnolia.Common.COM;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.Base
{
	[ComVisible(false)]
	public class DlgUserControlBase : UserControl
	{
		protected IJVSCallbackSink m_CallbackSink;

        private IContainer m_components;
		public DlgUserControlBase()
			: base()
		{
		}

	    protected void SetComponents(IContainer components)
	    {
	        this.m_components = components;
	    }

		#region IJVUserControl Members

		public virtual void SetCallbackSink(IJVSCallbackSink callbackObj)
		{
			try {
				// Only the first non-null sink is kept; later calls leave it unchanged.
				if (callbackObj != null && m_CallbackSink == null) {
					m_CallbackSink = callbackObj;
				}
			}
			catch (Exception ex) {
				MessageBox.Show("Pos2: " + ex.ToString());
			}
		}

		public virtual IButtonControl OKButton
		{
			get { return null; }
		}

		public virtual IButtonControl CancelButton
		{
			get { return null; }
		}

		public override string Text
		{
			// Subclasses override this; the setter is not overridden, so assigned text does not
			// change the returned title.
			get { return "Unknow title"; }
		}


		#endregion

		public void OnOK()
		{
			SetDialogResultAndClose(DialogResult.OK);
		}

		public void OnCancel()
		{
			SetDialogResultAndClose(DialogResult.Cancel);
		}

		public bool SetDialogResult(DialogResult result)
		{
			if (this.ParentForm == null)
				return false;

			this.ParentForm.DialogResult = result;
			return true;
		}

		public bool SetDialogResultAndClose(DialogResult result)
		{
			if (!SetDialogResult(result))
				return false;

			this.ParentForm.Close();
			return true;
		}
	}
}
