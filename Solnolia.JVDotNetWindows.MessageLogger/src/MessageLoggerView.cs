using Solnolia.Controls.ViewClasses.Tracing;

namespace Solnolia.JVDotNetWindows.MessageLogger
{
	/// <summary>
	/// The messages window's view: the live list of the program's trace events that
	/// TraceLoggerControl shows, for the IDE's sink.
	/// </summary>
	public class MessageLoggerView : TraceLoggerControl
	{
		public MessageLoggerView(IMessageLoggerSink sink)
		{
		}
	}

	public partial class MessageLoggerLoader
	{
		private MessageLoggerView messageLoggerView;
	}
}
