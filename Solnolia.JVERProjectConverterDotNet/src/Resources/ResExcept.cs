/*
 * Exception message texts; neither takes format arguments.
 */
namespace Solnolia.JVERProjectConverterDotNet.Resources
{
    internal static class ResExcept
    {
        internal const string CANNOT_INITIALIZE_LOGFILE = "The conversion log cannot be created";
        internal const string UNKNOWN_JVER_DEVICE_TYPE = "Unknown JVER device file";
    }
}
