/*
 * Loads and saves a project's per-user deployment settings, which are kept in an XML file next to
 * the project under the same name with the user-options extension. Load stores the project path
 * and platform, creates the file from a template if it is missing, then parses the Deployment
 * property sheet into a new DeploymentOptions. When the template is copied, it is filled in with
 * the platform's target type and paths. SetLanguagesNotToDeploy changes one option and can rewrite
 * the whole Deployment sheet. Load must run first, because the file name, template values and
 * DeploymentOptions all depend on what it sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.Properties;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.Components;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.Common.JetViewSystem.Deployment;

namespace Solnolia.Common.JetViewSystem
{
	public class ProjectUserOptions
	{
		#region Properties

		public string ProjectPath { get; private set; }
		public PlatformType PlatformType { get; private set; }
		public DeploymentOptions DeploymentOptions { get; private set; }

		/// <summary>
		/// Replaces the project file's extension with ResFile.EXT_JPUO, so C:\Proj\Demo.xyz maps to
		/// C:\Proj\Demo plus that extension. An empty project path gives an empty name.
		/// </summary>
		private string UserOptionsFile
		{
			get
			{
				if (string.IsNullOrEmpty(ProjectPath))
				{
					return "";
				}
				return Path.ChangeExtension(ProjectPath, ResFile.EXT_JPUO);
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns false if the file can be neither found nor created from the template, if it is
		/// not loadable XML, or if it has no Deployment sheet. In these cases DeploymentOptions
		/// keeps its earlier value, but ProjectPath and PlatformType have already been replaced.
		/// </summary>
		public bool Load(string projectPath, PlatformType platformType)
		{
			// These must be set before the file check, because UserOptionsFile and the template
			// step both read them.
			ProjectPath = projectPath;
			PlatformType = platformType;
			if (!CheckProjectUserOptionsFile())
			{
				return false;
			}
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(UserOptionsFile);
			}
			catch (Exception)
			{
				return false;
			}
			return LoadDeployOptions(xmlDoc);
		}

		// DataExchange_Solnolia
		private bool LoadDeployOptions(XmlDocument xmlDoc)
		{
			// Builds a new DeploymentOptions from the first Deployment sheet found at any depth.
			// Values missing from the file keep the defaults of DeploymentOptions, except the FTP
			// flags and timeout, which get explicit fallbacks when an FTP sheet exists.
			XmlNode node;

			if (xmlDoc == null)
			{
				return false;
			}
			node = xmlDoc.SelectSingleNode("descendant::PropertySheet[@Name=\"Deployment\"]");
			if (node == null)
			{
				return false;
			}
			// Version is read whether or not the property exists. Every other value is assigned
			// only when its property is present.
			DeploymentOptions = new DeploymentOptions();
			DeploymentOptions.m_strVersion = XmlUtils.GetPropertyValue(node, "Version");
			if (XmlUtils.PropertyExists(node, "AutoDeploy"))
			{
				DeploymentOptions.m_bAutoDeploy = JVConvert.toBool(XmlUtils.GetPropertyValue(node, "AutoDeploy"));
			}
			if (XmlUtils.PropertyExists(node, "SetProjectAsStartupProject"))
			{
				DeploymentOptions.m_bSetProjectAsStartupProject = JVConvert.toBool(XmlUtils.GetPropertyValue(node, "SetProjectAsStartupProject"));
			}
			if (XmlUtils.PropertyExists(node, "LanguagesNotToDeploy"))
			{
				DeploymentOptions.m_strLanguagesNotToDeploy = XmlUtils.GetPropertyValue(node, "LanguagesNotToDeploy");
			}
			if (XmlUtils.PropertyExists(node, "TargetType"))
			{
				// The target type is stored as an integer and cast back to the enum here, so
				// SaveDeployOptions must write the same integer form.
				DeploymentOptions.m_eTargetType = (DeploymentTargetType)JVConvert.toInt(XmlUtils.GetPropertyValue(node, "TargetType"));
			}
			XmlNode nodeFilesystem = node.SelectSingleNode("descendant::PropertySheet[@Name=\"Filesystem\"]");
			if ((nodeFilesystem != null) && XmlUtils.PropertyExists(nodeFilesystem, "Path"))
			{
				// The saved path is relative to the project file and is resolved to an absolute
				// path here. SaveDeployOptions reverses this with RelativePathTo.
				DeploymentOptions.m_strFilesystem_Path = JetFileUtils.MakeAbsolutePath(ProjectPath, XmlUtils.GetPropertyValue(nodeFilesystem, "Path"));
			}
			XmlNode nodeActiveSync = node.SelectSingleNode("descendant::PropertySheet[@Name=\"ActiveSync\"]");
			if ((nodeActiveSync != null) && XmlUtils.PropertyExists(nodeActiveSync, "PathCE"))
			{
				DeploymentOptions.m_strActiveSyncPath_CE = XmlUtils.GetPropertyValue(nodeActiveSync, "PathCE");
			}
			XmlNode nodeFTP = node.SelectSingleNode("descendant::PropertySheet[@Name=\"FTP\"]");
			if (nodeFTP != null)
			{
				if (XmlUtils.PropertyExists(nodeFTP, "HostName"))
				{
					DeploymentOptions.m_strFTP_HostName = XmlUtils.GetPropertyValue(nodeFTP, "HostName");
				}
				if (XmlUtils.PropertyExists(nodeFTP, "UserID"))
				{
					DeploymentOptions.m_strFTP_UserID = XmlUtils.GetPropertyValue(nodeFTP, "UserID");
				}
				if (XmlUtils.PropertyExists(nodeFTP, "Password"))
				{
					DeploymentOptions.m_strFTP_Password = XmlUtils.GetPropertyValue(nodeFTP, "Password");
				}
				if (XmlUtils.PropertyExists(nodeFTP, "HostName"))
				{
					DeploymentOptions.m_strFTP_HostName = XmlUtils.GetPropertyValue(nodeFTP, "HostName");
				}
				if (XmlUtils.PropertyExists(nodeFTP, "LocalPath"))
				{
					DeploymentOptions.m_strFTP_LocalPath = XmlUtils.GetPropertyValue(nodeFTP, "LocalPath");
				}
				// The fallbacks apply only when the FTP sheet exists but lacks the property:
				// anonymous is off, passive mode is on and the timeout is 2000 ms.
				if (XmlUtils.PropertyExists(nodeFTP, "Anonymous"))
				{
					DeploymentOptions.m_bFTP_Anonymous = JVConvert.toBool(XmlUtils.GetPropertyValue(nodeFTP, "Anonymous"));
				}
				else
				{
					DeploymentOptions.m_bFTP_Anonymous = false;
				}
				if (XmlUtils.PropertyExists(nodeFTP, "PassiveMode"))
				{
					DeploymentOptions.m_bFTP_PassiveMode = JVConvert.toBool(XmlUtils.GetPropertyValue(nodeFTP, "PassiveMode"));
				}
				else
				{
					DeploymentOptions.m_bFTP_PassiveMode = true;
				}
				if (XmlUtils.PropertyExists(nodeFTP, "Timeout"))
				{
					DeploymentOptions.m_lFTP_TimeoutInMilliseconds = JVConvert.toInt(XmlUtils.GetPropertyValue(nodeFTP, "Timeout"));
				}
				else
				{
					DeploymentOptions.m_lFTP_TimeoutInMilliseconds = 2000;
				}
			}
			return true;
		}

		// DataExchange_Solnolia
		protected bool SaveDeployOptions(XmlDocument xmlDoc)
		{
			// Rebuilds the Deployment sheet from the in-memory DeploymentOptions. The first
			// existing sheet is removed, a new one is appended under the document root, every
			// option is written, and the document is saved formatted to UserOptionsFile.
			if (xmlDoc == null)
			{
				return false;
			}
			XmlNode nodeDeploy = xmlDoc.SelectSingleNode("descendant::PropertySheet[@Name=\"Deployment\"]");
			if (nodeDeploy != null)
			{
				XmlNode nodeParent = nodeDeploy.ParentNode;
				if (nodeParent != null)
				{
					// Without this removal the document would hold two Deployment sheets, and a
					// later Load, which takes the first match in document order, could read the
					// stale one.
					nodeParent.RemoveChild(nodeDeploy);
				}
			}
			nodeDeploy = XmlUtils.CreateAndAppendPropertySheet(xmlDoc.DocumentElement, "Deployment");
			if (nodeDeploy == null)
			{
				return false;
			}
			XmlUtils.SetPropertyValue(nodeDeploy, "Version", DeploymentOptions.m_strVersion);
			// Booleans are written as the literal strings true and false, which Load reads back
			// through JVConvert.toBool.
			XmlUtils.SetPropertyValue(nodeDeploy, "AutoDeploy", DeploymentOptions.m_bAutoDeploy ? "true" : "false");
			XmlUtils.SetPropertyValue(nodeDeploy, "SetProjectAsStartupProject", DeploymentOptions.m_bSetProjectAsStartupProject ? "true" : "false");
			XmlUtils.SetPropertyValue(nodeDeploy, "LanguagesNotToDeploy", DeploymentOptions.m_strLanguagesNotToDeploy);
			XmlUtils.SetPropertyValue(nodeDeploy, "TargetType", JVConvert.toString((int)DeploymentOptions.m_eTargetType));
			XmlNode nodeFilesystem = XmlUtils.CreateAndAppendPropertySheet(nodeDeploy, "Filesystem");
			if (nodeFilesystem != null)
			{
				nodeDeploy.AppendChild(nodeFilesystem);
				// The absolute path is stored relative to the project file, the reverse of the
				// MakeAbsolutePath step in LoadDeployOptions.
				XmlUtils.SetPropertyValue(nodeFilesystem, "Path", JetFileUtils.RelativePathTo(ProjectPath, DeploymentOptions.m_strFilesystem_Path));
			}
			XmlNode nodeActiveSync = XmlUtils.CreateAndAppendPropertySheet(nodeDeploy, "ActiveSync");
			if (nodeActiveSync != null)
			{
				nodeDeploy.AppendChild(nodeActiveSync);
				XmlUtils.SetPropertyValue(nodeActiveSync, "PathCE", DeploymentOptions.m_strActiveSyncPath_CE);
			}
			XmlNode nodeFTP = XmlUtils.CreateAndAppendPropertySheet(nodeDeploy, "FTP");
			if (nodeFTP != null)
			{
				nodeDeploy.AppendChild(nodeFTP);
				XmlUtils.SetPropertyValue(nodeFTP, "HostName", DeploymentOptions.m_strFTP_HostName);
				XmlUtils.SetPropertyValue(nodeFTP, "UserID", DeploymentOptions.m_strFTP_UserID);
				XmlUtils.SetPropertyValue(nodeFTP, "Password", DeploymentOptions.m_strFTP_Password);
				XmlUtils.SetPropertyValue(nodeFTP, "LocalPath", DeploymentOptions.m_strFTP_LocalPath);
				XmlUtils.SetPropertyValue(nodeFTP, "Anonymous", DeploymentOptions.m_bFTP_Anonymous ? "true" : "false");
				XmlUtils.SetPropertyValue(nodeFTP, "PassiveMode", DeploymentOptions.m_bFTP_PassiveMode ? "true" : "false");
				XmlUtils.SetPropertyValue(nodeFTP, "Timeout", JVConvert.toString(DeploymentOptions.m_lFTP_TimeoutInMilliseconds));
			}
			// This stamps PlatformID and ProductVersion on the root element. Its false result for
			// pfNone is ignored here, so the file is still saved without those attributes.
			SetProduktVersionAndPlatformID(xmlDoc);
			XmlUtils.SaveFormatted(xmlDoc, UserOptionsFile);
			return true;
		}

		// DataExchange_Solnolia
		public bool SetLanguagesNotToDeploy(string languageIDsNotToDeploy, bool bSaveFile)
		{
			if (!CheckProjectUserOptionsFile())
			{
				return false;
			}
			// The old value is kept so it can be restored if the file cannot be reloaded. When
			// bSaveFile is false, only the in-memory option changes and true is returned.
			var oldLanguageIDs = DeploymentOptions.m_strLanguagesNotToDeploy;
			DeploymentOptions.m_strLanguagesNotToDeploy = languageIDsNotToDeploy;
			if (!bSaveFile)
			{
				return true;
			}
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(UserOptionsFile);
			}
			catch (Exception)
			{
				// restore old value
				DeploymentOptions.m_strLanguagesNotToDeploy = oldLanguageIDs;
				return false;
			}
			// The sheet is rebuilt from the whole in-memory DeploymentOptions, so every deployment
			// value is written back, not only the language list.
			return SaveDeployOptions(xmlDoc);
		}

		private bool CheckProjectUserOptionsFile()
		{
			// A missing file is created from the template. A file that already exists is accepted
			// without being parsed here.
			FileInfo fiProjectUserOptions = new FileInfo(UserOptionsFile);
			if (!fiProjectUserOptions.Exists)
			{
				//create user options file from template
				return CreateProjectUserOptionsFile();
			}
			return true;
		}

		/// <summary>
		/// Copies the template next to the project and clears any read-only flag on the copy. It
		/// then fills the Deployment sheet with the platform template's target type and paths and
		/// saves the result. Any copy, parse or platform failure returns false, and a copy that was
		/// already made stays on disk even when a later step fails.
		/// </summary>
		private bool CreateProjectUserOptionsFile()
		{
			string projectUserOptionsTemplateFile = JetFileUtils.JVGetPath(FolderID.TEMPLATE_USEROPTIONS) + "UserOptions.jpuo";

			FileInfo fiProjectUserOptionsTemplate = new FileInfo(projectUserOptionsTemplateFile);
			try
			{
				FileInfo fiProjectUserOptions = fiProjectUserOptionsTemplate.CopyTo(UserOptionsFile);
				// The copy can carry over the template's read-only attribute, which would stop
				// SaveFormatted from writing the file later.
				if (fiProjectUserOptions.Exists && fiProjectUserOptions.IsReadOnly)
				{
					fiProjectUserOptions.IsReadOnly = false;
				}
			}
			catch (Exception)
			{
				return false;
			}
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.Load(UserOptionsFile);
			}
			catch (Exception)
			{
				return false;
			}
            JVPlatformTemplate template = JVPlatformMgr.GetPlatformTemplate(PlatformType);
			XmlNode nodeDeploy = xmlDoc.SelectSingleNode("descendant::PropertySheet[@Name=\"Deployment\"]");
			if (nodeDeploy == null)
			{
				return false;
			}
			string strValue;
			string strToReplace;
			string strRet;

			template.GetAttribute("descendant::Deployment/TargetType", "Value", out strValue);
			XmlUtils.SetPropertyValue(nodeDeploy, "TargetType", strValue);
			XmlNode nodeFilesystem = nodeDeploy.SelectSingleNode("descendant::PropertySheet[@Name=\"Filesystem\"]");
			if (nodeFilesystem != null)
			{
				template.GetAttribute("descendant::Deployment/FilesystemPath", "Value", out strValue);
				// The template uses a %s placeholder, which is turned into {0} for string.Format.
				// Here it is filled with a relative .\ prefix, so a template value of %sDeploy
				// becomes .\Deploy, which Load later resolves against the project file.
				strValue = strValue.Replace("%s", "{0}");
				strToReplace = ".\\";
				strRet = string.Format(strValue, strToReplace);
				XmlUtils.SetPropertyValue(nodeFilesystem, "Path", strRet);
			}

			FileInfo fiProject = new FileInfo(ProjectPath);
			XmlNode nodeActiveSync = nodeDeploy.SelectSingleNode("descendant::PropertySheet[@Name=\"ActiveSync\"]");
			if (nodeActiveSync != null)
			{
				// The ActiveSync and FTP paths are filled with the project's directory instead,
				// giving absolute paths. With the project at C:\P\a.x, a template value of %s\out
				// becomes C:\P\out.
				template.GetAttribute("descendant::Deployment/ActiveSyncPath", "Value", out strValue);
				strValue = strValue.Replace("%s", "{0}");
				strToReplace = fiProject.DirectoryName;
				strRet = string.Format(strValue, strToReplace);
				XmlUtils.SetPropertyValue(nodeActiveSync, "PathCE", strRet);
			}
			XmlNode nodeFTP = nodeDeploy.SelectSingleNode("descendant::PropertySheet[@Name=\"FTP\"]");
			if (nodeFTP != null)
			{
				template.GetAttribute("descendant::Deployment/FTPPath", "Value", out strValue);
				strValue = strValue.Replace("%s", "{0}");
				strToReplace = fiProject.DirectoryName;
				strRet = string.Format(strValue, strToReplace);
				XmlUtils.SetPropertyValue(nodeFTP, "LocalPath", strRet);
			}
			// Unlike in SaveDeployOptions, a pfNone platform makes creation fail here. The copied
			// file already exists at that point and is left unsaved.
			if (!SetProduktVersionAndPlatformID(xmlDoc))
			{
				return false;
			}
			XmlUtils.SaveFormatted(xmlDoc, UserOptionsFile);
			return true;
		}

		/// <summary>
		/// Writes the platform's integer value and a fixed product version string as attributes on
		/// the root element. For pfNone it writes nothing and returns false.
		/// </summary>
		private bool SetProduktVersionAndPlatformID(XmlDocument xmlDoc)
		{
			if (PlatformType == PlatformType.pfNone)
			{
				return false;
			}
			XmlUtils.AddNodeAttribute(xmlDoc.DocumentElement, "PlatformID", ((int)PlatformType).ToString());
			XmlUtils.AddNodeAttribute(xmlDoc.DocumentElement, "ProductVersion", "3.3.6.2966");
			return true;
		}

		#endregion Methods
	}
}
