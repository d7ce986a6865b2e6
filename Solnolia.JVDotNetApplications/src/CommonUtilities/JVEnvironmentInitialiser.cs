using System;
using System.Runtime.InteropServices;
using Solnolia.Common.Components.FileUtils.FileWatcher;
using Solnolia.Common.JetViewSystem;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [Guid("87CCC635-6A59-479A-9B4C-0A753703EF1E")]
    public class JVEnvironmentInitialiser : IJVEnvironmentInitialiser
    {
        /// <summary>
        /// JetView SetAppConfig Method
        /// </summary>
        /// <param name="config">AppConfig</param>
        public void SetAppConfig(AppConfig config)
        {
            // The enum cast converts by number, not by name, so AppConfig and EnumAppConfig must
            // keep the same numbers for the same settings.
            Solnolia.Common.JetViewSystem.JVEnvironment.AppConfig = (Solnolia.Common.DataTypes.JetViewSystem.EnumAppConfig)config;
        }

        /// <summary>
        /// Each call goes straight to the static handler, so the watching is switched for the whole
        /// process and not for this instance.
        /// </summary>
        public void SetEnableFilewatching(bool enable)
        {
            if (enable)
            {
                FileSystemWatcherHandler.StartWatchingFileSystem();
            }
            else
            {
                FileSystemWatcherHandler.StopWatchingFileSystem();
            }
        }

        /// <summary>
        /// Returns copyright string.
        /// </summary>
        /// <returns></returns>
        public string GetCopyright()
        {
            return "Copyright (c) 2013, Solnolia AG";
        }
    }
}
