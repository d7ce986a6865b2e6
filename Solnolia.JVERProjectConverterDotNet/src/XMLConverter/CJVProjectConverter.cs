/*
 * Converts a project document into a newer layout, with the routine chosen by ConversionType. It
 * can rewrite item paths against a new working directory and copy files over from the old one,
 * collect resource items into a main resource include file, and move the embedded deployment
 * settings into a separate user-options document. It also drives the device, object pool and mask
 * converters. Each routine catches and logs its exceptions and calls SaveDocument in a finally
 * block, except when the platform check returns early. The node lists and link flag filled while
 * paths are resolved are read afterwards by ReorderResourceNodes, ResolveDocumentRoot and
 * ResolveResourcePath, so ResolveLinkedItems has to run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Solnolia.JVERProjectConverterDotNet.ConsistencyChecker;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.JetViewSystem;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.Utils;
using Solnolia.JVERProjectConverterDotNet.XMLWriter;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    /// <summary>
    /// Runs as the JVConversionItem.Project converter. Its fields hold state for one conversion run
    /// on one project document.
    /// </summary>
    class CJVProjectConverter : CJVBaseConverter
	{
		// This class takes care of the conversion of projects (e.g. .jvp files)
		#region Member variables
		private bool m_bIsLastResolvedPathALink;
		/// <summary>
		/// Read once from the project root at construction. It is pfNone when the attribute is
		/// missing or cannot be parsed.
		/// </summary>
		private PlatformType m_ePlatformID;
		List<string> m_strListItems;
		/// <summary>
		/// Resource (.jrc) item nodes in document order, keeping only the first node for each
		/// original path value. ReorderResourceNodes moves them to the end of the root.
		/// </summary>
		private List<XmlNode> m_xmlNodeListResources;
		/// <summary>
		/// Item nodes whose .jrc path repeats an earlier one. ReorderResourceNodes detaches them
		/// from the document.
		/// </summary>
		private List<XmlNode> m_xmlNodeListResourcesToRemove;
		/// <summary>
		/// Keyed by the unresolved path attribute value with the default case-sensitive string
		/// comparer, so "A.jrc" and "a.jrc" count as different resources.
		/// </summary>
		private Dictionary<string, XmlNode> m_xmlNodeDictionaryResources;
		/// <summary>
		/// Passed to the object pool converter and then to the mask converters when ISO polygon and
		/// line points are updated.
		/// </summary>
		private Dictionary<uint, Point> m_offset4IdMap;
        /// <summary>
        /// Collects the resource files to include in the main resource file. In step 2 it also
        /// receives the checker's duplicate resource map.
        /// </summary>
        private CJVConversionDataManager m_conversionDataManager;
        private CJVObjectTemplateManager m_objectTemplateManager;
		#endregion Member variables


		/// <summary>
		/// PlatformID reads Document, so the base constructor must have made the project document
		/// available before this body runs.
		/// </summary>
		public CJVProjectConverter(SJVConverterInitialData initialData)
			: base(initialData, JVConversionItem.Project)
		{
			m_bIsLastResolvedPathALink = false;
			m_ePlatformID = PlatformID;
			m_strListItems = new List<string>();
            m_xmlNodeListResources = new List<XmlNode>();
            m_xmlNodeListResourcesToRemove = new List<XmlNode>();
            m_xmlNodeDictionaryResources = new Dictionary<string, XmlNode>();
			m_offset4IdMap = new Dictionary<uint, Point>();
			m_conversionDataManager = CJVConversionDataManager.InstanceReseted();
			m_objectTemplateManager = CJVObjectTemplateManager.InstanceReseted(NewFullFileName);
		}


		/// <summary>
		/// Wraps one conversion routine between start and stop log entries. A ConversionType value
		/// that matches none of the four cases returns false without changing anything.
		/// </summary>
		public override bool Convert()
		{
			bool bReturnValue = false;

			Log(JVMessagetype.Start);

            switch (ConversionType)
            {
                case ConversionType.noneOOProjectsToOOProjects:
                {
                    bReturnValue = NoneOOProjectsToOOProjectsConversion();
				    break;
				}
                case ConversionType.removeDeploymentFromProjectFile:
				{
				    bReturnValue = DeploymentConversion();
				    break;
				}
				case ConversionType.updateISODeviceConfiguration:
				{
                    bReturnValue = ISODeviceConversion();
				    break;
				}
                case ConversionType.updateISOPolygonAndLinePoints:
                {
                    bReturnValue = ISOPolygonAndLinePointsConversion();
                    break;
                }
            }

			Log(JVMessagetype.Stop);

			return bReturnValue;
		}

		#region Conversion methods

		/// <summary>
		/// Returns false without saving when the platform is unsupported, because that return comes
		/// before the try/finally. Otherwise the document is saved even after a failure. A
		/// ConversionStep other than 1 or 2 only saves and returns false.
		/// </summary>
		private bool NoneOOProjectsToOOProjectsConversion()
		{
			bool bReturnValue = false;

            if (!IsProjectPlatformSupported)
            {
                string strLogMessage = string.Format(ResWarnMsg.PROJECT_NOT_CONVERTED_UNSUPPORTED_PLATFORM, m_ePlatformID.ToString());
                Log(JVMessagetype.Warning, strLogMessage);
                return bReturnValue;
            }

            try
            {
                SJVConverterInitialData convInitialData = InitialData;

                // Step 1 must run before step 2. Step 1 rewrites paths and creates the main
                // resource file and device files that the mask conversion in step 2 works with.
                switch (convInitialData.ConversionStep)
                {
                    case 1:
                    {
                        // ResolveLinkedItems fills the resource node lists and registers resource
                        // files. ReorderResourceNodes reads both, so the order of these two calls
                        // cannot be swapped.
                        ResolveLinkedItems();
                        ReorderResourceNodes();
                        RemoveObsoleteDirectories();
                        // Also removes the deployment node from the project document, and the
                        // SaveDocument call in the finally block then persists that removal.
                        ConvertDeploymentSettings();
                        ConvertJVERDeviceFiles();
                        ConvertISODevicesFile();

                        bReturnValue = true;
                        break;
                    }
                    case 2:
                    {
                        // A failure in the consistency check is only logged, so the masks are
                        // still converted, just without an updated duplicate map.
                        try
                        {
                            var checker = new CJVResourceConsistencyChecker(InitialData);
                            checker.CheckResourceConsistency();
                            m_conversionDataManager.DuplicateResourceID2ResourceFilesMap = checker.DuplicateResourceID2ResourceFilesMap;
                        }
                        catch (Exception e)
                        {
                            Log(JVMessagetype.Exception, e.ToString());
                            Trace.WriteLine(e.ToString());
                        }

                        ConvertMasks();

                        bReturnValue = true;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Log(JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
            finally
            {
                SaveDocument();
            }

			return bReturnValue;
		}

		/// <summary>
		/// Only moves the deployment settings out of the project. Saving afterwards is what makes
		/// the removal of the deployment node permanent.
		/// </summary>
		private bool DeploymentConversion()
		{
			bool bReturnValue = false;

            try
            {
                ConvertDeploymentSettings();

                bReturnValue = true;
            }
            catch (Exception e)
            {
                Log(JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
            finally
            {
                SaveDocument();
            }

			return bReturnValue;
		}

        /// <summary>
        /// ConvertISODevicesFile logs and swallows its own exceptions, so a failed device
        /// conversion does not turn this result false.
        /// </summary>
        private bool ISODeviceConversion()
        {
			bool bReturnValue = false;

            try
            {
                ConvertISODevicesFile();

                bReturnValue = true;
            }
            catch (Exception e)
            {
                Log(JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
            finally
            {
                SaveDocument();
            }

            return bReturnValue;
        }

        /// <summary>
        /// The object pool is converted before the masks because it receives m_offset4IdMap, which
        /// the masks then use. A non-ISO platform skips both calls but still saves and returns
        /// true.
        /// </summary>
        private bool ISOPolygonAndLinePointsConversion()
        {
			bool bReturnValue = false;

            try
            {
                if (PlatformIdentification.IsISOPlatform(Platform, true))
                {
                    ConvertObjectPool();
                    ConvertMasks();
                }

                bReturnValue = true;
            }
            catch (Exception e)
            {
                Log(JVMessagetype.Exception, e.ToString());
                Trace.WriteLine(e.ToString());
            }
            finally
            {
                SaveDocument();
            }

			return bReturnValue;
        }

		#endregion

		#region Resolve methods

		/// <summary>
		/// Item paths are resolved first, because ResolveDocumentRoot decides from
		/// m_xmlNodeListResources whether the root needs a main resource path.
		/// </summary>
		protected override void ResolveLinkedItems()
		{
			ResolveItemPaths();
			ResolveDocumentRoot();
		}

		private void ResolveItemPaths()
		{
			if (m_strListItems != null)
			{
				m_strListItems.Clear();
			}
			else
			{
				return;
			}

			try
			{
				// Matches elements with this tag at any depth, not only the direct children of the
				// root.
				XmlNodeList xmlNodeListItems = Document.GetElementsByTagName(ResXML.ITEM);
				foreach (XmlNode node in xmlNodeListItems)
				{
					XmlAttribute attributePath = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.PATH);
					if (attributePath != null && attributePath.Value != null)
					{
						// The .jrc check uses the unresolved path. For example, two items both
						// named "res\a.jrc" keep the first node and queue the second for removal,
						// although the second is still resolved below.
						if (Path.GetExtension(attributePath.Value).Equals(ResFile.EXT_JRC, StringComparison.OrdinalIgnoreCase))
						{
							if (!m_xmlNodeDictionaryResources.ContainsKey(attributePath.Value))
							{
								m_xmlNodeDictionaryResources.Add(attributePath.Value, node);
								m_xmlNodeListResources.Add(node);
							}
							else
							{
								m_xmlNodeListResourcesToRemove.Add(node);
							}
						}
					
						string newItemPath = ResolvePathAndCopyItem(attributePath.Value);
						// Read after the resolve call but before the assignment, so this still
						// holds the original relative path.
						string oldItemPath = attributePath.Value;
						if (newItemPath != null)
						{
							attributePath.Value = newItemPath;
						}

						ResolveCommServiceIncludes(oldItemPath, newItemPath);
						ResolveMask(oldItemPath, attributePath);

						// Resource and comm-service attributes are resolved only when the item now
						// points to an existing file in the new working directory. A directory
						// path or a missing file skips them.
						string strItemPath = Path.Combine(NewWorkingDirectory, attributePath.Value);
						if (File.Exists(strItemPath) && (!File.GetAttributes(strItemPath).Equals(FileAttributes.Directory)))
						{
							ResolveResourcePath(node);
							ResolveCommServicesPath(node);
						}
					}
				}
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
				Trace.WriteLine(e.ToString());
			}
		}

		/// <summary>
		/// Points the root's resource path at the main .jrc when any resource item was found. An
		/// existing value is kept under the old-resource-path attribute before it is overwritten.
		/// </summary>
		private void ResolveDocumentRoot()
		{
			XmlAttribute attribute = null;

			if (m_xmlNodeListResources.Count > 0)
			{
				attribute = (XmlAttribute)Document.DocumentElement.Attributes.GetNamedItem(ResXML.RESOURCEPATH);
				if (attribute == null)
				{
					XmlUtils.AddNodeAttribute(Document.DocumentElement, ResXML.RESOURCEPATH, ResXML.MAINJRC);
				}
				else
				{
					XmlUtils.AddNodeAttribute(Document.DocumentElement, ResXML.OLDRESOURCEPATH, attribute.Value);
					attribute.Value = ResXML.MAINJRC;
				}
			}

			// Resolve project services
			ResolveCommServicesPath(Document.DocumentElement);

			// Resolve project start page
			attribute = (XmlAttribute)Document.DocumentElement.Attributes.GetNamedItem(ResXML.STARTPAGE);
			// The start page goes through the same resolution as items, including mask image
			// resolution when a .jvi path changed.
			if (attribute != null)
			{
				string name = ResolvePathAndCopyItem(attribute.Value);
				string oldItemPath = attribute.Value;
				if (name != null)
				{
					attribute.Value = name;
				}
				ResolveMask(oldItemPath, attribute);
			}
		}

		/// <summary>
		/// Replaces an item's resource path with the main .jrc. The resolved file is registered for
		/// inclusion in the main resource file.
		/// </summary>
		private void ResolveResourcePath(XmlNode node)
		{
			XmlAttribute attribute = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.RESOURCEPATH);
			if (attribute != null)
			{
				// m_bIsLastResolvedPathALink is read right after this call, because the next
				// resolve call resets it.
				string strItemPath = ResolvePathAndCopyItem(attribute.Value);
				if (strItemPath != null)
				{
					// Registered as a normalized full path. For example, with NewWorkingDirectory
					// "C:\New" and the resolved path "res\a.jrc", "C:\New\res\a.jrc" is
					// registered.
					string newJRCFilePath = Path.GetFullPath(Path.Combine(NewWorkingDirectory, strItemPath));
                    m_conversionDataManager.AddResourceFileToInclude(newJRCFilePath);

					// A rewritten link has no old-to-new file pair to record. Only copied or
					// already present files are paired with their old location.
					if (!m_bIsLastResolvedPathALink)
					{
						string oldJRCFilePath = Path.GetFullPath(Path.Combine(OldWorkingDirectory, attribute.Value));
						m_conversionDataManager.AddResourceFile(newJRCFilePath, oldJRCFilePath);
					}

                    // The resolved path is kept under OLDRESOURCEPATH, and ConvertMasks later
                    // passes that value to each mask converter.
                    XmlUtils.AddNodeAttribute(node, ResXML.OLDRESOURCEPATH, strItemPath);
					attribute.Value = ResXML.MAINJRC;
				}
			}
		}

		/// <summary>
		/// Leaves the comm-services attribute unchanged when no attribute exists or resolution
		/// gives null.
		/// </summary>
		private void ResolveCommServicesPath(XmlNode node)
		{
			XmlAttribute attributeCommServicesPath = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.COMMSERVICESPATH);
			if (attributeCommServicesPath != null)
			{
				string strItemPath = ResolvePathAndCopyItem(attributeCommServicesPath.Value);
				if (strItemPath != null)
				{
					attributeCommServicesPath.Value = strItemPath;
				}
			}
		}

		/// <summary>
		/// Runs the comm-service converter for a .jcs item. The mask directories are set to the
		/// item's folders in the old and new working directories. The extension comparison is
		/// case-sensitive.
		/// </summary>
		private void ResolveCommServiceIncludes(string strOldItemPath, string strNewItemPath)
		{
			if (Path.GetExtension(strNewItemPath).Equals(ResFile.EXT_JCS))
			{
				SJVConverterInitialData convInitialData = InitialData;

                convInitialData.Name = Path.GetFileName(strNewItemPath);
                convInitialData.OldMaskDir = Path.Combine(convInitialData.OldWorkingDir, Path.GetDirectoryName(strOldItemPath));
                convInitialData.NewMaskDir = Path.Combine(convInitialData.NewWorkingDir, Path.GetDirectoryName(strNewItemPath));

                JVCommServiceConverter conv = new JVCommServiceConverter(convInitialData);
                conv.Convert();
			}
		}

		/// <summary>
		/// Returns a path relative to NewWorkingDirectory. It tries these cases in order: the path
		/// already exists in the new directory, exactly one matching file exists in that directory
		/// or a direct subdirectory, the path is a link into the old workspace, or the item is
		/// copied from the old working directory.
		/// </summary>
		private string ResolvePathAndCopyItem(string strRelativePath)
		{
			string fullNewItemPath = Path.Combine(NewWorkingDirectory, strRelativePath);
			m_bIsLastResolvedPathALink = false;
			if (File.Exists(fullNewItemPath) || Directory.Exists(fullNewItemPath))
			{
				// Links are already resolved
				return strRelativePath;
			}

			m_bIsLastResolvedPathALink = false;

            // GetFullPath collapses ".." segments. The directory test below only matches when
            // NewWorkingDirectory has the same form as GetDirectoryName's result, with no trailing
            // separator.
            string strFullPath = Path.GetFullPath(Path.Combine(NewWorkingDirectory, strRelativePath));
            string strSearchedDirectory = Path.GetDirectoryName(strFullPath);
            string strSearchedFile = Path.GetFileName(strRelativePath);

            if (!string.IsNullOrEmpty(strSearchedFile))
            {
                if (strSearchedDirectory.Equals(NewWorkingDirectory, StringComparison.OrdinalIgnoreCase))
                {
                    DirectoryInfo fileInDirectory = new DirectoryInfo(strSearchedDirectory);
                    if (fileInDirectory != null)
                    {
                        // The file name is used as a search pattern, and the path counts as
                        // resolved only when exactly one file matches.
                        FileInfo[] fileInDirectoryContent = fileInDirectory.GetFiles(strSearchedFile, SearchOption.TopDirectoryOnly);
                        if (fileInDirectoryContent != null && fileInDirectoryContent.Length == 1)
                        {
                            return strRelativePath;
                        }
                    }
                }

                DirectoryInfo workspaceDirectory = new DirectoryInfo(NewWorkingDirectory);
                if (workspaceDirectory != null)
                {
                    DirectoryInfo[] filePrincipalSubdirectory = workspaceDirectory.GetDirectories();
                    foreach (DirectoryInfo directory in filePrincipalSubdirectory)
                    {
                        // Only direct subdirectories of the working directory are checked, and the
                        // full name comparison here is case-sensitive.
                        if (directory.FullName == strSearchedDirectory)
                        {
                            FileInfo[] fileInDirectoryContent = directory.GetFiles(strSearchedFile, SearchOption.TopDirectoryOnly);
                            if (fileInDirectoryContent != null && fileInDirectoryContent.Length == 1)
                            {
                                return strRelativePath;
                            }
                        }
                    }
                }
            }

            // The same relative path is resolved against the old working directory to find the
            // source file.
            string strOldFullPath = Path.GetFullPath(Path.Combine(OldWorkingDirectory, strRelativePath));
            bool bCopyItem = false;

			// Setting bCopyItem first keeps the link branch from running, so .jvi files are always
			// copied, even when they lie inside the old workspace.
			if (strOldFullPath.EndsWith(ResFile.EXT_JVI, StringComparison.OrdinalIgnoreCase))
			{
				bCopyItem = true;
			}

			// MUST must behind the file extension
			if (!bCopyItem && strOldFullPath.ToUpper().Contains(OldWorkspaceDirectory.ToUpper()))
			{
				m_bIsLastResolvedPathALink = true;

				if (!string.IsNullOrEmpty(strSearchedFile))
				{
					DirectoryInfo newWorkspaceDirectory = new DirectoryInfo(NewWorkspaceDirectory);

					// The first component that is not "." or ".." becomes the directory search
					// pattern. For "..\..\Lib\Img\a.bmp" this is "Lib". With no such component,
					// "*" searches every top-level directory.
					string[] arrayDirs = strRelativePath.Split(splitCharsPath, StringSplitOptions.RemoveEmptyEntries);
					string strDirSearchPattern = "*";
					for (int i = 0; i < arrayDirs.Length; i++)
					{
						if ((!string.IsNullOrEmpty(arrayDirs[i])) && !arrayDirs[i].Equals(".") && !arrayDirs[i].Equals(".."))
						{
							strDirSearchPattern = arrayDirs[i];
							break;
						}
					}

					DirectoryInfo[] directories = newWorkspaceDirectory.GetDirectories(strDirSearchPattern, SearchOption.TopDirectoryOnly);
					foreach (DirectoryInfo directory in directories)
					{
						// Tracing "..\..\Lib\Img\a.bmp" with a workspace folder "Lib": the
						// components are "..", "..", "Lib", "Img", and str is "..". "Lib" matches,
						// IndexOf gives 6, and the result is "..\Lib\Img\a.bmp". The name match is
						// case-sensitive, while IndexOf ignores case.
						string[] stringToCompare = (Path.GetDirectoryName(strRelativePath)).Split(splitCharsPath, StringSplitOptions.RemoveEmptyEntries);

						string str = stringToCompare[0];
						foreach (string item in stringToCompare)
						{
							if ((string.CompareOrdinal(item, directory.Name)).Equals(0))
							{
								int iCharIndex = strRelativePath.IndexOf(directory.Name, StringComparison.OrdinalIgnoreCase);
								strRelativePath = strRelativePath.Substring(iCharIndex);
								strRelativePath = string.Format("{0}\\{1}", str, strRelativePath);
								break;
							}
						}
					}
				}
				else
				{
					// Without a file name, the path names a directory. The directory is created
					// under the new working directory if needed, and its relative path is
					// returned.
					FileInfo fileInfoLinkInNewPath = new FileInfo(strFullPath);
					if (!fileInfoLinkInNewPath.Directory.Exists)
					{
						fileInfoLinkInNewPath.Directory.Create();
					}
					strRelativePath = JetFileUtils.RelativePathTo(NewWorkingDirectory, fileInfoLinkInNewPath.Directory.FullName);
				}
			}
			else
			{
				bCopyItem = true;
			}

			if (bCopyItem)
			{
				FileInfo fileInfo = new FileInfo(strOldFullPath);
				if (fileInfo.Exists)
				{
					bool bDirectoryExists = false;
					DirectoryInfo dirTmp = null;
                    // The whole directory tree of the new working directory is listed once and
                    // searched for every path component.
                    DirectoryInfo[] dirsInNewWorkspace = new DirectoryInfo(NewWorkingDirectory).GetDirectories("*", SearchOption.AllDirectories);
                    string[] strComponents = strOldFullPath.Split('\\');

					// Components are scanned from the drive downwards, and the first one that
					// names any directory in the new tree wins. For "C:\Old\Images\a.bmp" with a
					// new folder "Images", the copy goes there. If no component matches, it goes
					// to the working directory root.
					foreach (string strDirName in strComponents)
					{
						foreach (DirectoryInfo dir in dirsInNewWorkspace)
						{
							if (dir.Name.Equals(strDirName, StringComparison.OrdinalIgnoreCase))
							{
								dirTmp = dir;
								bDirectoryExists = true;
								break;
							}
						}

						if (bDirectoryExists)
						{
							break;
						}
					}

					string pathToCopyTo;
					if (dirTmp != null)
					{
						pathToCopyTo = Path.Combine(dirTmp.FullName, fileInfo.Name);
					}
					else
					{
						pathToCopyTo = Path.Combine(NewWorkingDirectory, fileInfo.Name);
					}

					FileInfo fileInfo2 = new FileInfo(pathToCopyTo);
					// An existing file at the target is overwritten.
					File.Copy(strOldFullPath, pathToCopyTo, true);
                    strRelativePath = JetFileUtils.RelativePathTo(NewWorkingDirectory, fileInfo2.FullName);
					Log(JVMessagetype.Message, string.Format(ResMsg.COPY_FILE_TO_NEW_WORKINGDIR, strOldFullPath, fileInfo2.FullName));
				}
				else
				{
					// When the source file is missing, only its target directory is created. The
					// returned path then names that directory, not a file.
					string newFullPath = Path.GetDirectoryName(strFullPath);
					DirectoryInfo directoryInfo = new DirectoryInfo(newFullPath);
					if (!directoryInfo.Exists)
					{
						directoryInfo.Create();
					}

					strRelativePath = JetFileUtils.RelativePathTo(NewWorkingDirectory, directoryInfo.FullName);
				}
			}

            return strRelativePath;
		}
		#endregion Resolve methods

		#region Resource methods

		/// <summary>
		/// Appends the main .jrc item and file first, so the moved resource items end up after it.
		/// Each moved node goes directly under the root, even if it was nested before.
		/// </summary>
		private void ReorderResourceNodes()
		{
			if (m_xmlNodeListResources.Count > 0)
			{
				XmlNode nodeMainResource = Document.CreateElement(ResXML.ITEM);
				if (nodeMainResource != null)
				{
					XmlUtils.AddNodeAttribute(nodeMainResource, ResXML.PATH, ResXML.MAINJRC);
					XmlUtils.AddNodeAttribute(nodeMainResource, ResXML.FLAGS, "0x0");
					XmlUtils.AddNodeAttribute(nodeMainResource, ResXML.ISMODIFIED, "1");
					Document.DocumentElement.AppendChild(nodeMainResource);
					CreateMainResourceFile();
				}
			}

			foreach (XmlNode node in m_xmlNodeListResources)
			{
				node.ParentNode.RemoveChild(node);
				Document.DocumentElement.AppendChild(node);

				CJVResourceConverter conv = new CJVResourceConverter(new SJVConverterInitialData
				{
					Name = node.Attributes.GetNamedItem(ResXML.PATH).Value,
					NewWorkingDir = InitialData.NewWorkingDir
				});
				// Runs on the item's already resolved path, which is relative to the new working
				// directory.
				conv.ReplaceAllMutatedVowels(true);
			}

			// Detached only after the loop above. The nodes must still have a parent here, or
			// RemoveChild would fail.
			foreach (XmlNode node in m_xmlNodeListResourcesToRemove)
			{
				node.ParentNode.RemoveChild(node);
			}
		}

		/// <summary>
		/// Builds the template, fills the languages and includes, and writes the result into the
		/// new working directory. Any failure is logged and no main resource file is written.
		/// </summary>
		private void CreateMainResourceFile()
		{
			string strXmlTemplate = CreateMainResourceFileXmlTemplate();
			if (strXmlTemplate != null)
			{
				try
				{
					XmlDocument xmlResourceDocument = new XmlDocument();
					xmlResourceDocument.LoadXml(strXmlTemplate);
					AddMainResourceFileLanguages(xmlResourceDocument);
					AddMainResourceFileIncludes(xmlResourceDocument);

					string strMainResourceFile = Path.Combine(NewWorkingDirectory, ResFile.FILE_MAINJRC);
					XmlUtils.SaveFormatted(xmlResourceDocument, strMainResourceFile);
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					Trace.WriteLine(e.ToString());
				}
			}
		}

		/// <summary>
		/// Produces an empty resource skeleton. Its defaults are a column width of 150, a row
		/// height of 20 and a default language of 0, and the platform is written as the enum's
		/// integer value. The attribute values are inserted without XML escaping.
		/// </summary>
		private string CreateMainResourceFileXmlTemplate()
		{
			StringBuilder sb = new StringBuilder();
			if (sb != null)
			{
				string strStartTagWithAttributes = "<{0} {1}>";
				string strStartTag = "<{0}>";
				string strEndTag = "</{0}>";

				string strAttributes = string.Format("{0}=\"{1}\" {2}=\"{3}\"",
					ResXML.PRODUCTVERSION, InitialData.JVSProductVersion, ResXML.PLATFORM, (int)m_ePlatformID);
				sb.AppendLine(string.Format(strStartTagWithAttributes, ResXML.JVRESOURCE, strAttributes));

				sb.AppendLine(string.Format(strStartTag, ResXML.LAYOUT));
				strAttributes = string.Format("{0}=\"150\"", ResXML.DEFAULTWIDTH);
				sb.AppendLine(string.Format(strStartTagWithAttributes, ResXML.COLS, strAttributes));
				sb.AppendLine(string.Format(strEndTag, ResXML.COLS));
				strAttributes = string.Format("{0}=\"20\"", ResXML.DEFAULTHEIGHT);
				sb.AppendLine(string.Format(strStartTagWithAttributes, ResXML.ROWS, strAttributes));
				sb.AppendLine(string.Format(strEndTag, ResXML.ROWS));
				sb.AppendLine(string.Format(strEndTag, ResXML.LAYOUT));

				strAttributes = string.Format("{0}=\"0\"", ResXML.DEFAULT);
				sb.AppendLine(string.Format(strStartTagWithAttributes, ResXML.LANGUAGES, strAttributes));
				sb.AppendLine(string.Format(strEndTag, ResXML.LANGUAGES));

				sb.AppendLine(string.Format(strStartTag, ResXML.RESOURCES));
				sb.AppendLine(string.Format(strEndTag, ResXML.RESOURCES));

				sb.AppendLine(string.Format(strStartTag, ResXML.INCLUDES));
				sb.AppendLine(string.Format(strEndTag, ResXML.INCLUDES));

				sb.AppendLine(string.Format(strEndTag, ResXML.JVRESOURCE));

				return sb.ToString();
			}

			return null;
		}

		/// <summary>
		/// Takes the default language and language list from the first registered resource file.
		/// Without one, the languages element keeps its default of 0 and has no children.
		/// </summary>
		private void AddMainResourceFileLanguages(XmlDocument xmlResourceDocument)
		{
			string strFirstResourceFile = m_conversionDataManager.GetFirstResourceFileToInclude();
			if (!string.IsNullOrEmpty(strFirstResourceFile))
			{
				SJVConverterInitialData convInitialData = InitialData;
				convInitialData.Name = Path.GetFileName(strFirstResourceFile);
				// Registered files are full paths, and Path.Combine returns a rooted second
				// argument unchanged. The directory therefore comes from the file's own full path.
				convInitialData.NewWorkingDir = Path.GetDirectoryName(Path.Combine(NewWorkingDirectory, strFirstResourceFile));
				CJVResourceConverter conv = new CJVResourceConverter(convInitialData);

				int iDefaultLanguage = conv.DefaultLanguage;
				XmlNode nodeLanguages = xmlResourceDocument.DocumentElement.SelectSingleNode(ResXML.LANGUAGES);
				if (nodeLanguages != null)
				{
					// The template always writes this attribute, so GetNamedItem cannot return
					// null here.
					nodeLanguages.Attributes.GetNamedItem(ResXML.DEFAULT).Value = iDefaultLanguage.ToString();

					foreach (SJVResourceLanguage language in conv.Languages)
					{
						XmlNode nodeLanguage = xmlResourceDocument.CreateElement(ResXML.LANGUAGE);
						if (nodeLanguage != null)
						{
							XmlUtils.AddNodeAttribute(nodeLanguage, ResXML.NAME, language.m_strLanguageName);
							XmlUtils.AddNodeAttribute(nodeLanguage, ResXML.LOCALEID, language.m_strLocaleID);
							nodeLanguages.AppendChild(nodeLanguage);
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes one include element per registered file, with the path relative to the new
		/// working directory inside a CDATA section. Dictionary keys are unique, so each file is
		/// listed only once.
		/// </summary>
		private void AddMainResourceFileIncludes(XmlDocument xmlResourceDocument)
		{
			XmlNode nodeIncludes = xmlResourceDocument.DocumentElement.SelectSingleNode(ResXML.INCLUDES);
			if (nodeIncludes != null)
			{
				Dictionary<string, string>.KeyCollection resourceFiles = m_conversionDataManager.NewResourceFilesToInclude;
				foreach (string strResourceFile in resourceFiles)
				{
					XmlNode nodeInclude = xmlResourceDocument.CreateElement(ResXML.INCLUDE);
					nodeIncludes.AppendChild(nodeInclude);

					XmlNode nodePath = xmlResourceDocument.CreateElement(ResXML.PATH);
					nodeInclude.AppendChild(nodePath);

					string strRelativePath = JetFileUtils.RelativePathTo(NewWorkingDirectory, strResourceFile);
					XmlNode nodeCData = xmlResourceDocument.CreateCDataSection(strRelativePath);
					nodePath.AppendChild(nodeCData);
				}
			}
		}

		#endregion Resource methods

		#region Deployment conversion methods

		/// <summary>
		/// Entries have the form "name:value". The name before the first colon must match exactly,
		/// and the value is everything after that colon, so "key:a:b" yields "a:b". The first
		/// matching entry wins, and no match yields an empty string.
		/// </summary>
		private static string GetSringAttributeFromDeploymentStringArray(string[] strDeploymentValues,
			string strAttributeName)
		{
			string strValue;

			foreach (string strTmpValue in strDeploymentValues)
			{
				string[] valueArray = strTmpValue.Split(':');
				if (valueArray[0].Equals(strAttributeName))
				{
					strValue = strTmpValue.Substring(valueArray[0].Length + 1, strTmpValue.Length - valueArray[0].Length - 1);
					return strValue;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// A matching entry with an integer value decides the result: "x:0" gives false and "x:2"
		/// gives true. A non-integer value such as "x:yes" is skipped, and the scan continues
		/// through later entries before falling back to the default.
		/// </summary>
		private static bool GetBoolAttributeFromDeploymentStringArray(string[] strDeploymentValues,
			string strAttributeName, bool bDefaultValue)
		{
			string strValue;

			foreach (string strTmpValue in strDeploymentValues)
			{
				string[] valueArray = strTmpValue.Split(':');
				if (valueArray[0].Equals(strAttributeName))
				{
					strValue = strTmpValue.Substring(valueArray[0].Length + 1, strTmpValue.Length - valueArray[0].Length - 1);
					int iValue;
					if (int.TryParse(strValue, out iValue))
					{
						if (iValue.Equals(0))
						{
							return false;
						}
						
						return true;
					}
				}
			}

			return bDefaultValue;
		}

		/// <summary>
		/// Moves the semicolon-separated deployment string out of the project into a new
		/// user-options document. That document has one deployment sheet containing file-system,
		/// ActiveSync and FTP sheets. It is written even when the project has no deployment node.
		/// </summary>
		private void ConvertDeploymentSettings()
		{
			// A single empty entry means every lookup misses. String properties then come out
			// empty and booleans take their defaults.
			string[] strDeploymentValues = { "" };

			// Get the deployment values
			XmlNode nodeDeploymentSchema = Document.DocumentElement.SelectSingleNode(ResXML.DEPLOYMENT);
			if (nodeDeploymentSchema != null)
			{
				char[] seperator = { ';' };
				// Only the first child's value is read, and empty segments such as those from ";;"
				// are dropped. The node is removed from the project document, so the settings live
				// only in the new file.
				strDeploymentValues = nodeDeploymentSchema.FirstChild.Value.Split(seperator, StringSplitOptions.RemoveEmptyEntries);
				nodeDeploymentSchema.ParentNode.RemoveChild(nodeDeploymentSchema);
			}

			XmlDocument xmlDeployment = new XmlDocument();
			XmlNode projectUserOptions = xmlDeployment.CreateElement(ResXML.JETVIEW_PROJECTUSEROPTIONS);
			xmlDeployment.AppendChild(projectUserOptions);
			XmlUtils.AddNodeAttribute(projectUserOptions, ResXML.VERSION, "1.0");
			XmlUtils.AddNodeAttribute(projectUserOptions, ResXML.PLATFORMID, ((int)PlatformID).ToString());
			XmlUtils.AddNodeAttribute(projectUserOptions, ResXML.PRODUCTVERSION, "");
			SetProduktVersion(projectUserOptions);

			// Create first property sheet
			XmlNode nodePropertySheetDeployment = XmlUtils.CreateAndAppendPropertySheet(projectUserOptions, ResXML.DEPLOYMENT);

			// Some keys are looked up with a prefix but stored as properties under the bare name.
			// Booleans are stored as bool.ToString text, "True" or "False".
			string strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.DEPLOY_DOT + ResXML.VERSION);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetDeployment, ResXML.VERSION, strAttributeValue, true);
			
			// AUTODEPLOY and ANONYMOUS default to false. SETPROJECTASSTARTUPPROJECT and
			// PASSIVEMODE default to true.
			bool bAttributeValue = GetBoolAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.AUTODEPLOY, false);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetDeployment, ResXML.AUTODEPLOY, bAttributeValue.ToString(), true);
			
			bAttributeValue = GetBoolAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.DEPLOY_DOT + ResXML.SETPROJECTASSTARTUPPROJECT, true);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetDeployment, ResXML.SETPROJECTASSTARTUPPROJECT, bAttributeValue.ToString(), true);
			
			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.LANGUAGESNOTTODEPLOY);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetDeployment, ResXML.LANGUAGESNOTTODEPLOY, strAttributeValue, true);

			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.TARGETTYPE);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetDeployment, ResXML.TARGETTYPE, strAttributeValue, true);

			// Create second property sheet "FileSystem"
			XmlNode nodePropertySheetFilesystem = XmlUtils.CreateAndAppendPropertySheet(nodePropertySheetDeployment, ResXML.FILESYSTEM);
			XmlUtils.AddNodeAttribute(nodePropertySheetFilesystem, ResXML.TARGETTYPE, "0");
			
			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.PATH);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.PATH, strAttributeValue, true);

			// Create second property sheet "ActiveSync"
			nodePropertySheetFilesystem = XmlUtils.CreateAndAppendPropertySheet(nodePropertySheetDeployment, ResXML.ACTIVESYNC);
			XmlUtils.AddNodeAttribute(nodePropertySheetFilesystem, ResXML.TARGETTYPE, "1");
			
			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.PATHCE);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.PATHCE, strAttributeValue, true);

			// Create second property sheet "FTP"
			nodePropertySheetFilesystem = XmlUtils.CreateAndAppendPropertySheet(nodePropertySheetDeployment, ResXML.FTP);
			XmlUtils.AddNodeAttribute(nodePropertySheetFilesystem, ResXML.TARGETTYPE, "2");

			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.HOSTNAME);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.HOSTNAME, strAttributeValue, true);

			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.USERID);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.USERID, strAttributeValue, true);

			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.PASSWORD);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.PASSWORD, strAttributeValue, true);

			strAttributeValue = GetSringAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.LOCALPATH);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.LOCALPATH, strAttributeValue, true);

			bAttributeValue = GetBoolAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.ANONYMOUS, false);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.ANONYMOUS, bAttributeValue.ToString(), true);

			bAttributeValue = GetBoolAttributeFromDeploymentStringArray(strDeploymentValues, ResXML.FTP_DOT + ResXML.PASSIVEMODE, true);
			XmlUtils.CreateAndAppendProperty(nodePropertySheetFilesystem, ResXML.PASSIVEMODE, bAttributeValue.ToString(), true);

			try
			{
                // Written next to the new project file, with the same name and the user-options
                // extension.
                string strTmpFullFileName = Path.ChangeExtension(NewFullFileName, ResFile.EXT_JPUO);
                XmlUtils.SaveFormatted(xmlDeployment, strTmpFullFileName);
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
				Trace.WriteLine(e.ToString());
			}
		}
		#endregion Deployment conversion methods

		#region ISO Device Template conversion methods
		/// <summary>
		/// Converts the device file named after the project with the .jvd extension. Errors are
		/// logged but not traced, and they are swallowed.
		/// </summary>
		private void ConvertISODevicesFile()
		{
            SJVConverterInitialData convInitialData = InitialData;

			try
			{
                convInitialData.Name = Path.ChangeExtension(InitialData.Name, ResFile.EXT_JVD);
                CJVISODeviceConverter conv = new CJVISODeviceConverter(convInitialData);
                conv.Convert();
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
            }
        }

        /// <summary>
        /// The PC and CE device files are converted in separate try blocks, so a failure on the
        /// first does not skip the second.
        /// </summary>
        private void ConvertJVERDeviceFiles()
        {
            SJVConverterInitialData convInitialData = InitialData;

            try
            {
                convInitialData.Name = ResFile.JVER_DEVICE_PC;
                CJVJVERDeviceConverter conv = new CJVJVERDeviceConverter(convInitialData);
                conv.Convert();
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
            }

            try
            {
                convInitialData.Name = ResFile.JVER_DEVICE_CE;
                CJVJVERDeviceConverter conv = new CJVJVERDeviceConverter(convInitialData);
                conv.Convert();
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
            }
        }

        #endregion ISO Device Template conversion

        #region Mask conversion methods

        /// <summary>
        /// One object pool writer is shared by all mask converters. Each mask updates the writer's
        /// directories and conversion item before it is processed. The writer is saved once after
        /// all masks, except in ISO point-update mode, where only proxies are updated.
        /// </summary>
        private void ConvertMasks()
        {
			CJVObjectPoolWriter objectPoolnWriter = PrepareForMaskConversion();
			if(objectPoolnWriter != null)
			{
				// search for all .jvi files
				XmlNodeList xmlNodeListItems = Document.GetElementsByTagName(ResXML.ITEM);
				foreach (XmlNode node in xmlNodeListItems)
				{
					XmlAttribute attributePath = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.PATH);
					// A lowercase substring test, not an extension check, so any path containing
					// the .jvi text is treated as a mask.
					if (attributePath != null && attributePath.Value.ToLower().Contains(ResFile.EXT_JVI))
					{
						// Taken fresh from InitialData for each item. An old resource path is set
						// only for items that carry the attribute.
						SJVConverterInitialData convInitialData = InitialData;

						XmlNode oldResourcePath = node.Attributes.GetNamedItem(ResXML.OLDRESOURCEPATH);
						if (oldResourcePath != null)
						{
							convInitialData.OldResourcePath = oldResourcePath.Value;
						}

						convInitialData.NewMaskDir = Path.GetDirectoryName(Path.Combine(NewWorkingDirectory, attributePath.Value));
						// The same relative path is resolved against the old working directory to
						// find the mask's original folder.
						convInitialData.OldMaskDir = Path.GetDirectoryName(Path.Combine(OldWorkingDirectory, attributePath.Value));
						convInitialData.Name = Path.GetFileName(attributePath.Value);
						CJVMaskConverter conv = new CJVMaskConverter(convInitialData, objectPoolnWriter);

						SJVConverterInitialData objectPoolWriterInitialData = objectPoolnWriter.ConverterInitialData;
						objectPoolWriterInitialData.NewMaskDir = conv.InitialData.NewMaskDir;
						objectPoolWriterInitialData.OldMaskDir = conv.InitialData.OldMaskDir;
						objectPoolWriterInitialData.ConversionItem = conv.InitialData.ConversionItem;
						objectPoolnWriter.ConverterInitialData = objectPoolWriterInitialData;

						if (ConversionType.Equals(ConversionType.updateISOPolygonAndLinePoints))
						{
							conv.UpdateProxiesForISOPolygonAndLinePoints(m_offset4IdMap);
						}
						else
						{
							conv.Convert();
						}
					}
				}

				if (!ConversionType.Equals(ConversionType.updateISOPolygonAndLinePoints))
				{
					objectPoolnWriter.SaveDocument();
				}
			}
        }

		/// <summary>
		/// The platform's object templates are activated before the writer is created. The writer
		/// targets the project name with the object pool extension.
		/// </summary>
		private CJVObjectPoolWriter PrepareForMaskConversion()
		{
			m_objectTemplateManager.SetActiveObjectTemplatesForPlatform(m_ePlatformID);

			SJVConverterInitialData convInitialData = InitialData;
			convInitialData.Name = Path.ChangeExtension(InitialData.Name, ResFile.EXT_JOP);
			return new CJVObjectPoolWriter(convInitialData);
		}

		/// <summary>
		/// Targets the same object pool file name as the writer in ConvertMasks. It receives
		/// m_offset4IdMap, which later reaches UpdateProxiesForISOPolygonAndLinePoints.
		/// </summary>
		private void ConvertObjectPool()
        {
            SJVConverterInitialData convInitialData = InitialData;
            convInitialData.Name = Path.ChangeExtension(InitialData.Name, ResFile.EXT_JOP);
            JVObjectPoolConverter conv = new JVObjectPoolConverter(convInitialData, m_offset4IdMap);
            conv.Convert();
        }
        #endregion Mask conversion methods

		/// <summary>
		/// The deployment and output folders are removed only for supported platforms. The obj
		/// folder is removed regardless.
		/// </summary>
		private void RemoveObsoleteDirectories()
		{
			Log(JVMessagetype.Message, ResMsg.REMOVE_OBSOLETE_DIRECTORIES);

			if (IsProjectPlatformSupported)
			{
			    CJVFileUtils.RemoveDirectory(NewFullFilePath, ResFile.FILE_DEPLOYMENT, m_eConversionItem);
			    CJVFileUtils.RemoveDirectory(NewFullFilePath, ResFile.FILE_OUTPUT, m_eConversionItem);
			}

            CJVFileUtils.RemoveDirectory(NewFullFilePath, ResFile.FILE_OBJ, m_eConversionItem);
		}

		/// <summary>
		/// Uses one platform check for the non-OO-to-OO conversion flag and the other check for
		/// every other conversion type.
		/// </summary>
		public bool IsProjectPlatformSupported
		{
			get
			{
			    if (InitialData.ConversionType.HasFlag(ConversionType.noneOOProjectsToOOProjects))
			    {
			        return CJVObjectTemplateManager.IsProjectPlatformSupported(m_ePlatformID);
			    }

			    return CJVObjectTemplateManager.IsProjectPlatformSupported2(m_ePlatformID);
			}
		}

		/// <summary>
		/// Runs only when a .jvi path was changed by resolution, and the extension comparison is
		/// case-sensitive. Both mask directories are taken relative to the new working directory,
		/// so the file is expected to be there under both paths.
		/// </summary>
		private void ResolveMask(string strOldItemPath, XmlAttribute attributePath)
		{
			if (Path.GetExtension(strOldItemPath).Equals(ResFile.EXT_JVI) &&
				(!strOldItemPath.Equals(attributePath.Value)))
			{
				SJVConverterInitialData convInitialData = InitialData;
				convInitialData.OldMaskDir = Path.GetDirectoryName(Path.Combine(InitialData.NewWorkingDir, strOldItemPath));
				convInitialData.NewMaskDir = Path.GetDirectoryName(Path.Combine(InitialData.NewWorkingDir, attributePath.Value));
				convInitialData.Name = Path.GetFileName(strOldItemPath);
				var conv = new CJVMaskConverter(convInitialData, null);
				conv.ResolveImages();
			}
		}

		#region Properties
		/// <summary>
		/// Enum.Parse ignores case and accepts either a member name or a numeric string. A numeric
		/// string gives the enum value with that number. A missing attribute throws inside the try,
		/// which is logged, and the property returns pfNone.
		/// </summary>
		private PlatformType PlatformID
		{
			get
			{
				try
				{
					// <jvproject version="8.65" platformid="8">
					XmlNode projectNode = Document.DocumentElement;
					XmlAttribute attribute = (XmlAttribute)projectNode.Attributes.GetNamedItem(ResXML.PLATFORMID);
					return (PlatformType)Enum.Parse(typeof(PlatformType), attribute.Value, true);
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					Trace.WriteLine(e.ToString());
				}

				return PlatformType.pfNone;
			}
		}
        #endregion Properties

		#region Member variables
		/// <summary>
		/// Both separator characters are used when splitting relative paths in
		/// ResolvePathAndCopyItem, so "\" and "/" are both treated as directory boundaries.
		/// </summary>
		private static char[] splitCharsPath = new char[] {Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar};
		#endregion Member variables
	}
}
