/*
 * Format strings: the first takes the platform, the second the display name and its template.
 */
namespace Solnolia.JVERProjectConverterDotNet.Resources
{
    internal static class ResWarnMsg
    {
        internal const string PROJECT_NOT_CONVERTED_UNSUPPORTED_PLATFORM = "The project is not converted: its platform {0} is not supported";
        internal const string DISPLAY_CONVERSION_TO_NEW_FORMAT = "The display {0} is converted to the new format (template: {1})";
    }
}
