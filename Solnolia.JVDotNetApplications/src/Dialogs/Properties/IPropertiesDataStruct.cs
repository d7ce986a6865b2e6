/*
 * Internal contract for property data that can produce its own display text.
 */
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.Dialogs.Properties
{
    [ComVisible(false)]
    internal interface IPropertiesDataStruct
    {
        string DisplayText();
    }
}
