using System.Diagnostics;

namespace Solnolia.Common.Components.Tracing
{
    /// <summary>
    /// One trace event kept by the TraceLoggerListener.
    /// </summary>
    public class TraceItem
    {
        public TraceItem(TraceEventType eventType, string source, string format, object[] args, bool isSystemTrace)
        {
            EventType = eventType;
            Source = source;
            Format = format;
            Args = args;
            IsSystemTrace = isSystemTrace;
        }

        public TraceEventType EventType { get; private set; }

        public string Source { get; private set; }

        /// <summary>
        /// The message, or its format string when Args is set.
        /// </summary>
        public string Format { get; private set; }

        public object[] Args { get; private set; }

        /// <summary>
        /// True for plain Trace.Write output, false for the events of a TraceSource.
        /// </summary>
        public bool IsSystemTrace { get; private set; }
    }
}
