using System;
using System.Collections.Generic;
using Solnolia.Common.DataTypes.Properties;
using System.Runtime.InteropServices;

namespace Solnolia.Common.JetViewSystem.Deployment
{
    [ComVisible(true)]
    public class DeploymentOptions : IDeploymentOptions
    {
        #region Public Member
        public DeploymentTargetType m_eTargetType;
        public bool m_bAutoDeploy;
        public bool m_bSetProjectAsStartupProject; //true when this project is the designated StartupProject
        public string m_strVersion = string.Empty; //Version of deployed file set
        public string m_strLanguagesNotToDeploy = string.Empty; //List of all languages that will not be deployed
        public string m_strFilesystem_Path = string.Empty; //Target path on Filesystem on current platform
        public string m_strActiveSyncPath_CE = string.Empty; //Target path on activeSync or Terminal
        public bool m_bFTP_Anonymous = false; //FTP only
        public bool m_bFTP_PassiveMode = true; //FTP only. True for passive ftp, false for active ftp
        public string m_strFTP_HostName = string.Empty; //FTP only
        public string m_strFTP_UserID = string.Empty; //FTP only
        public string m_strFTP_Password = string.Empty; //FTP only
        public string m_strFTP_LocalPath = string.Empty; //FTP only
        public long m_lFTP_TimeoutInMilliseconds = 2000; //FTP only
        #endregion Public Member

        #region Public Methods
        #region Get-Methods
        public DeploymentTargetType GetTargetType() { return this.m_eTargetType; }
        public bool GetAutoDeploy() { return this.m_bAutoDeploy; }
        public bool GetProjectAsStartupProject() { return this.m_bSetProjectAsStartupProject; }
        public string GetVersion() { return this.m_strVersion; }
        public string GetLanguagesNotToDeploy() { return this.m_strLanguagesNotToDeploy; }
        public string GetFilesystem_Path() { return this.m_strFilesystem_Path; }
        public string GetActiveSyncPath_CE() { return this.m_strActiveSyncPath_CE; }
        public bool GetFTP_Anonymous() { return this.m_bFTP_Anonymous; }
        public bool GetFTP_PassiveMode() { return this.m_bFTP_PassiveMode; }
        public string GetFTP_HostName() { return this.m_strFTP_HostName; }
        public string GetFTP_UserID() { return this.m_strFTP_UserID; }
        public string GetFTP_Password() { return this.m_strFTP_Password; }
        public string GetFTP_LocalPath() { return this.m_strFTP_LocalPath; }
        public long GetFTP_TimeoutInMilliseconds() { return this.m_lFTP_TimeoutInMilliseconds; }
        #endregion Get-Methods
        #endregion Public Methods
    }
}
