using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ComVisible(true)]
    [Guid("41A5FA25-0E7B-4DBC-AAE4-82A5B30307ED")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJVEnvironmentInitialiser
    {
        /// <summary>
        /// Takes one of the AppConfig values, such as JVSDebug or ISORelease.
        /// </summary>
        void SetAppConfig(AppConfig config);
        void SetEnableFilewatching(bool enable);
        string GetCopyright();

    }
}
