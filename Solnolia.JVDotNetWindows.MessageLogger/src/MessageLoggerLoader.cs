/*
 * Shows the message logger view as a borderless child of a native window, handing it the COM sink.
 */
using Solnolia.Controls.GuiThread;
using System.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Solnolia.JVDotNetWindows.MessageLogger
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("07AC4684-4480-4C3A-92C7-6782B4B7E81F")]
	public partial class MessageLoggerLoader : WindowFormsLoader, IMessageLoggerLoader
	{
		/// <summary>
		/// Null when the stored sink isn't an IMessageLoggerSink, so the view may get null.
		/// </summary>
		private IMessageLoggerSink ComSink { get { return _comSink as IMessageLoggerSink; } }

		protected override bool InitApplicationBaseForm(out IJVApplicationBaseForm form, string appText, ApplicationBaseFormTypes type)
		{
			// Ignores appText and type, always using "Messages" and CPPChildWindowForm; on failure
			// the form isn't configured.
			if (!base.InitApplicationBaseForm(out form, "Messages", ApplicationBaseFormTypes.CPPChildWindowForm))
                return false;

			form.GetWindowsForm().FormBorderStyle = FormBorderStyle.None;
			form.SendUnhandledShortcutsToParent = false;
			return true;
		}

		protected override Control OnCreateControl()
		{
			messageLoggerView = new MessageLoggerView(ComSink);
			return messageLoggerView;
		}
	}
}
