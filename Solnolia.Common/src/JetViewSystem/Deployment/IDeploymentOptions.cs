/*
 * COM interface that exposes read-only deployment settings: the target type, auto-deploy and
 * startup flags, version, languages to leave out, and path, FTP and timeout values for each target
 * kind.
 */
using System;
using Solnolia.Common.DataTypes.Properties;
using System.Runtime.InteropServices;

namespace Solnolia.Common.JetViewSystem.Deployment
{
    /// <summary>
    /// InterfaceIsDual exposes the methods both through the vtable and through IDispatch, for
    /// late-bound callers.
    /// </summary>
    [ComVisible(true), Guid("E6FB0359-DC86-45CC-BB12-015243DCD1DF"),
    InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IDeploymentOptions
    {
        DeploymentTargetType GetTargetType();

        bool GetAutoDeploy();

        bool GetProjectAsStartupProject();

        string GetVersion();

        string GetLanguagesNotToDeploy();

        string GetFilesystem_Path();

        string GetActiveSyncPath_CE();

        bool GetFTP_Anonymous();

        bool GetFTP_PassiveMode();

        string GetFTP_HostName();

        string GetFTP_UserID();

        string GetFTP_Password();

        string GetFTP_LocalPath();

        Int64 GetFTP_TimeoutInMilliseconds();
    }
}
