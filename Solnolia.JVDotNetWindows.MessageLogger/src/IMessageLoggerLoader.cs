/*
 * Native hosts use this IUnknown-based COM interface to create, initialize and dispose the message
 * logger window and pass in a sink.
 */
using System;
using System.Windows.Forms;
using Solnolia.Common.COM;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetWindows.MessageLogger
{
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("DC9BD982-F94F-4235-A876-08561770D2CA")]
	public interface IMessageLoggerLoader : IDisposable
	{
		IntPtr CreateAndShowDotNetWindow(IntPtr parentWnd);
		/// <summary>
		/// Redeclared because COM interfaces don't expose members inherited from IDisposable.
		/// </summary>
		new void Dispose();
		void Initialize();
		void SetComSink(IntPtr iUnknownSinkPtr);
	}
}
