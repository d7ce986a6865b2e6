using System.Collections.Generic;
using System.Diagnostics;

namespace Solnolia.Common.Components.Tracing
{
    /// <summary>
    /// Keeps every trace event it receives as a TraceItem and announces each new one. The trace
    /// sources of the workspace add this one instance to their listeners.
    /// </summary>
    public class TraceLoggerListener : TraceListener
    {
        public delegate void AddItemEventHandler(object sender, object o);

        /// <summary>
        /// Raised with the new TraceItem, on the thread that traced.
        /// </summary>
        public event AddItemEventHandler OnAddItemHandler;

        private static readonly object StaticGate = new object();
        private static TraceLoggerListener _instance;

        private readonly List<TraceItem> _traceItems = new List<TraceItem>();

        public static TraceLoggerListener Instance
        {
            get
            {
                lock (StaticGate)
                {
                    return _instance ?? (_instance = new TraceLoggerListener());
                }
            }
        }

        private TraceLoggerListener()
        {
        }

        /// <summary>
        /// A copy of the items kept so far, oldest first.
        /// </summary>
        public IEnumerable<TraceItem> TraceItems
        {
            get
            {
                lock (_traceItems)
                {
                    return _traceItems.ToArray();
                }
            }
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string message)
        {
            AddItem(new TraceItem(eventType, source, message, null, false));
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id, string format, params object[] args)
        {
            AddItem(new TraceItem(eventType, source, format, args, false));
        }

        public override void Write(string message)
        {
            AddItem(new TraceItem(TraceEventType.Verbose, Name, message, null, true));
        }

        public override void WriteLine(string message)
        {
            Write(message);
        }

        private void AddItem(TraceItem item)
        {
            lock (_traceItems)
            {
                _traceItems.Add(item);
            }

            AddItemEventHandler handler = OnAddItemHandler;
            if (handler != null)
            {
                handler(this, item);
            }
        }
    }
}
