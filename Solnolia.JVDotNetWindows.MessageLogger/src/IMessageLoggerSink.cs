using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetWindows.MessageLogger
{
	/// <summary>
	/// The IDE's sink that SetComSink hands to the messages window. The view calls nothing on it yet,
	/// so it declares no members.
	/// </summary>
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[Guid("2A56CD09-BB02-4784-8D76-098C4D6534EB")]
	public interface IMessageLoggerSink
	{
	}
}
