/*
 * COM-visible mirror of System.Diagnostics.TraceEventType. Each member takes the matching
 * TraceEventType value, so a cast between the two enums keeps its meaning, for example Error stays
 * Error.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(true)]
    public enum JVTraceEventType
    {
        Critical    = TraceEventType.Critical,
	    Error       = TraceEventType.Error,
	    Warning     = TraceEventType.Warning,
	    Information = TraceEventType.Information,
	    Verbose     = TraceEventType.Verbose,
	    Start       = TraceEventType.Start,
	    Stop        = TraceEventType.Stop,
	    Suspend     = TraceEventType.Suspend,
	    Resume      = TraceEventType.Resume,
	    Transfer    = TraceEventType.Transfer
    }
}
