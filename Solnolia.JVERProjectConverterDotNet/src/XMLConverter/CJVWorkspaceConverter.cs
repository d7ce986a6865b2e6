/*
 * Converts a workspace, or through ConvertSingleProject the converter's own project file, by
 * running the conversions selected in the initial data's ConversionType flags over each project.
 * ResolveLinkedItems reads every PROJECT node into two index-parallel lists of new and old paths.
 * Along the way it copies projects that lie outside the old working directory into the new one and
 * rewrites each node's path. ConvertProjects runs a CJVProjectConverter per entry and drops the
 * entries that fail. The full OO conversion runs two project passes, converting the resource files
 * from the shared CJVConversionDataManager between them. It then prunes unsupported project nodes,
 * obsolete files and first-level include cycles.
 */
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.ObjectPoolCompressor;
using Solnolia.JVERProjectConverterDotNet.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.Utils;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

using Trace = System.Diagnostics.Trace;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
	internal class CJVWorkspaceConverter : CJVBaseConverter
	{
		#region Construction
		/// <summary>
		/// Besides logging, this only prepares empty project lists and fetches the shared data
		/// manager without resetting it.
		/// </summary>
		public CJVWorkspaceConverter(SJVConverterInitialData initialData) : base(initialData, JVConversionItem.Workspace)
		{
			// show information
			Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_PRODUCTVERSION, InitialData.JVSProductVersion));
			Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, InitialData.ConversionType));

			m_strListNewProjects = new List<string>();
			m_strListOldProjects = new List<string>();

			m_conversionDataManager = CJVConversionDataManager.Instance();
		}
		#endregion

		
		#region Overwritten abstract methods

		/// <summary>
		/// The OO flag excludes the others: when it is set, no other flag is looked at. Otherwise
		/// each set flag runs in turn: deployment, then ISO device, then polygon points.
		/// </summary>
		public override bool Convert()
		{
			bool bSucceeded = false;

			Log(JVMessagetype.Start);

			// convert everything
			if (InitialData.ConversionType.HasFlag(ConversionType.noneOOProjectsToOOProjects))
			{
				// The ConversionType property is narrowed to the one flag being run.
				// ConvertProject passes it on and checks it against what each project still needs.
				ConversionType = ConversionType.noneOOProjectsToOOProjects;
				Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				bSucceeded = NoneOOProjectsToOOProjectsConversion();
			}

			else
			{
				// Starts true and is ANDed with each step. With none of the three flags set,
				// nothing runs and the result is true.
				bSucceeded = true;

				if (InitialData.ConversionType.HasFlag(ConversionType.removeDeploymentFromProjectFile))
				{
					ConversionType = ConversionType.removeDeploymentFromProjectFile;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

					// deployment stuff
					bSucceeded &= DeploymentConversion(false);
				}

				if (InitialData.ConversionType.HasFlag(ConversionType.updateISODeviceConfiguration))
				{
				    ConversionType = ConversionType.updateISODeviceConfiguration;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				    bSucceeded &= ISODeviceConversion(false);
				}

				if (InitialData.ConversionType.HasFlag(ConversionType.updateISOPolygonAndLinePoints))
				{
				    ConversionType = ConversionType.updateISOPolygonAndLinePoints;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				    bSucceeded &= ISOPolygonAndLinePointsConversion(false);
				}
			}

			Log(JVMessagetype.Stop);

			return bSucceeded;
		}
		#endregion


		#region Methods

		/// <summary>
		/// Mirrors Convert, but every step works only on this converter's own new and old file
		/// instead of the workspace's project list.
		/// </summary>
		public bool ConvertSingleProject()
		{
			bool bSucceeded = false;

			Log(JVMessagetype.Start);

			if (InitialData.ConversionType.HasFlag(ConversionType.noneOOProjectsToOOProjects))
			{
				ConversionType = ConversionType.noneOOProjectsToOOProjects;
				Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				bSucceeded = SingleNoneOOProjectToOOProjectConversion();
			}

			else
			{
				bSucceeded = true;

				if (InitialData.ConversionType.HasFlag(ConversionType.removeDeploymentFromProjectFile))
				{
					ConversionType = ConversionType.removeDeploymentFromProjectFile;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

					// deployment stuff
					bSucceeded &= DeploymentConversion(true);
				}

				if (InitialData.ConversionType.HasFlag(ConversionType.updateISODeviceConfiguration))
				{
				    ConversionType = ConversionType.updateISODeviceConfiguration;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				    bSucceeded &= ISODeviceConversion(true);
				}

				if (InitialData.ConversionType.HasFlag(ConversionType.updateISOPolygonAndLinePoints))
				{
				    ConversionType = ConversionType.updateISOPolygonAndLinePoints;
					Log(JVMessagetype.Message, string.Format(ResMsg.CURRENT_CONVERSIONTYPE, ConversionType));

				    bSucceeded &= ISOPolygonAndLinePointsConversion(true);
				}
			}

			Log(JVMessagetype.Stop);

			return bSucceeded;
		}


		bool NoneOOProjectsToOOProjectsConversion()
		{
			bool bSucceeded = false;
			try
			{
				// find the projects in workspace and store their full path
				ResolveLinkedItems();

				// This counter becomes the conversion step passed to ConvertProjects: 1 for the
				// first pass, 2 for the second. Only step 2 compresses object pools.
				int nConversionDesignation = 0;


				// special handling for active project
				// there is no JFWorkspace entry for the active so we have to assign the active project
				if (!m_strListNewProjects.Contains(ActiveProject))
				{
					// This runs after ResolveLinkedItems, so the attribute is compared with the
					// rewritten new paths. If it names no listed project, it is cleared.
					ActiveProject = string.Empty;
				}


				// step 1 convert the projects to OO projects
				nConversionDesignation++;
				// Failed projects are removed from both lists here. Resources and step 2 therefore
				// see only the remaining ones, and if none remain the rest is skipped and false is
				// returned.
				bSucceeded = ConvertProjects(nConversionDesignation);
				if (bSucceeded.Equals(true))
				{
					// convert resources
					ConvertResources();

					// step 2 convert the projects using new JRCs
					nConversionDesignation++;
					bSucceeded = ConvertProjects(nConversionDesignation);
					if (bSucceeded.Equals(true))
					{
					    // remove unsupported projects
					    RemoveUnsupportedProjects();

						// remove obsolete files
						RemoveObsoleteFiles(true);

						// remove first level cyclic dependencies
						CJVResourceConverter.RemoveFirstLevelCyclicDependencies(Document, InitialData);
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
				// The workspace document is saved whether or not the steps succeeded, including
				// after an exception.
				SaveDocument();
			}

			return bSucceeded;
		}


		/// <summary>
		/// This method and the two ISO methods below share one shape: one pass at step 1, so there
		/// is no object pool compression. They differ only in the ConversionType set by the caller.
		/// </summary>
		bool DeploymentConversion(bool bIsSingleProject)
		{
			bool bSucceeded = false;

			try
			{
				int nConvType = 0;
				// In single-project mode, the lists are replaced by this converter's own file.
				// Otherwise they are rebuilt from the workspace's PROJECT nodes.
				if (bIsSingleProject)
				{
					if ((m_strListNewProjects != null) && (m_strListOldProjects != null))
					{
						m_strListNewProjects.Clear();
						m_strListOldProjects.Clear();

						m_strListNewProjects.Add(NewFullFileName);
						m_strListOldProjects.Add(OldFullFileName);

						nConvType++;
						bSucceeded = ConvertProjects(nConvType);
					}
				}
				else
				{
					// find the projects in workspace and store their fullpath
					ResolveLinkedItems();

					nConvType++;
					bSucceeded = ConvertProjects(nConvType);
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

			return bSucceeded;
		}


		bool ISODeviceConversion(bool bIsSingleProject)
		{
			bool bSucceeded = false;

			try
			{
				int nConvType = 0;
				if (bIsSingleProject)
				{
					if ((m_strListNewProjects != null) && (m_strListOldProjects != null))
					{
						m_strListNewProjects.Clear();
						m_strListOldProjects.Clear();

						m_strListNewProjects.Add(NewFullFileName);
						m_strListOldProjects.Add(OldFullFileName);

						nConvType++;
						bSucceeded = ConvertProjects(nConvType);
					}
				}
				else
				{
					// find the projects in workspace and store their fullpath
					ResolveLinkedItems();

					nConvType++;
					bSucceeded = ConvertProjects(nConvType);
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

			return bSucceeded;
		}


		bool ISOPolygonAndLinePointsConversion(bool bIsSingleProject)
		{
			bool bSucceeded = false;

			try
			{
				int nConvType = 0;
				if (bIsSingleProject)
				{
					if ((m_strListNewProjects != null) && (m_strListOldProjects != null))
					{
						m_strListNewProjects.Clear();
						m_strListOldProjects.Clear();

						m_strListNewProjects.Add(NewFullFileName);
						m_strListOldProjects.Add(OldFullFileName);

						nConvType++;
						bSucceeded = ConvertProjects(nConvType);
					}
				}
				else
				{
					// find the projects in workspace and store their fullpath
					ResolveLinkedItems();

					nConvType++;
					bSucceeded = ConvertProjects(nConvType);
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

			return bSucceeded;
		}

			
		/// <summary>
		/// Unlike the workspace variant, this does not remove unsupported project nodes. It passes
		/// false to RemoveObsoleteFiles, so no workspace file is kept.
		/// </summary>
		bool SingleNoneOOProjectToOOProjectConversion()
		{
			bool bSucceeded = false;
			try
			{
				if ((m_strListNewProjects != null) && (m_strListOldProjects != null))
				{
					m_strListNewProjects.Clear();
					m_strListOldProjects.Clear();

					m_strListNewProjects.Add(NewFullFileName);
					m_strListOldProjects.Add(OldFullFileName);

					// step 1 convert the projects to OO projects
					int nConvType = 0;
					nConvType++;
					bSucceeded = ConvertProjects(nConvType);
					if (bSucceeded.Equals(true))
					{
						// convert resources
						ConvertResources();

						// step 2 convert the projects using new JRCs
						nConvType++;
						bSucceeded = ConvertProjects(nConvType);
						if (bSucceeded.Equals(true))
						{
							// remove obsolete files
							RemoveObsoleteFiles(false);

							// remove first level cyclic dependencies
							CJVResourceConverter.RemoveFirstLevelCyclicDependencies(Document, InitialData);
						}
					}
				}
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
				Trace.WriteLine(e.ToString());
			}

			return bSucceeded;
		}
		#endregion


		#region Overwritten abstract methods
		/// <summary>
		/// Both lists are cleared and refilled in node order, so index i in each refers to the same
		/// project. An exception stops the loop but keeps the entries collected so far.
		/// </summary>
		protected override void ResolveLinkedItems()
		{
			if ((m_strListNewProjects != null) && (m_strListOldProjects != null))
			{
				m_strListNewProjects.Clear();
				m_strListOldProjects.Clear();

				try
				{
					// find each project node and store its new and old full path

					// get the nodes
					m_nodeListProjects = Document.GetElementsByTagName(ResXML.PROJECT);
					foreach (XmlNode node in m_nodeListProjects)
					{
						// Nodes without a PATH attribute are skipped and never enter the lists.
						XmlAttribute attributePath = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.PATH);
						if (attributePath != null)
						{
						    // resolve the path and do a copy
							string strNewProject = ResolvePathAndCopyPath(attributePath.Value);
							if (strNewProject != null)
							{
								m_strListNewProjects.Add(strNewProject);
								// The old list gets the attribute text as it was before the
								// rewrite on the next line.
								m_strListOldProjects.Add(attributePath.Value);

								attributePath.Value = strNewProject;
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
		}
		#endregion


		#region Private methods
		/// <summary>
		/// The step number goes into each project's initial data, and step 2 also compresses the
		/// object pool of each project.
		/// </summary>
		bool ConvertProjects(int nConversionStep)
		{
			JVObjectPoolCompressor pObjectPoolCompressor = null;
			if (nConversionStep.Equals(2))
			{
				pObjectPoolCompressor = new JVObjectPoolCompressor();
			}

			// convert every project
            var dictErrorProjects = new Dictionary<string, string>();
		    // Removal waits until after the loop, because removing entries here would shift the
		    // indices shared by both lists.
		    for (int i = 0; i < m_strListNewProjects.Count; i++)
			{
				string strNewProject = m_strListNewProjects[i];
				string strOldProject = m_strListOldProjects[i];

				// important !!!
				// process new JRCs AFTER
				if (ConvertProject(strNewProject, strOldProject, nConversionStep).Equals(false))
				{
                    // found error in the converted project
                    if (!m_alreadyConverted)
                    {
                        // Projects reported as already converted are not recorded, so they stay in
                        // the lists and count toward success.
                        dictErrorProjects.Add(strNewProject, strOldProject);
                    }
				}

				// test version for compression of object pool
				if (nConversionStep.Equals(2) && !pObjectPoolCompressor.Equals(null))
				{
				    // test version for compression of object pool
					string strObjectPoolFullFileName = Path.Combine(NewWorkspaceDirectory, strNewProject);
					strObjectPoolFullFileName = Path.ChangeExtension(strObjectPoolFullFileName, ResFile.EXT_JOP);
					// The step check comes first, so Equals is never called on the null compressor
					// of step 1. The pool file is the project path under the new workspace
					// directory with its extension changed, and it is compressed whatever the
					// project's result.
					pObjectPoolCompressor.CompressObjectPool(strObjectPoolFullFileName);
				}
			}

            // remove error projects
            foreach (var kvp in dictErrorProjects)
            {
                // List.Remove drops the first equal entry in each list. For example, three
                // projects with one failing leave two, and the method returns true.
                m_strListNewProjects.Remove(kvp.Key);
                m_strListOldProjects.Remove(kvp.Value);
            }

			// succeeded if any project has been converted successfully
			return m_strListOldProjects.Count > 0;
		}


		/// <summary>
		/// Returns false both for a failure and for a project that needs no conversion.
		/// m_alreadyConverted tells the two apart for ConvertProjects.
		/// </summary>
		bool ConvertProject(string strNewProject, string strOldProject, int nConversionStep)
		{
			// important !!!
			// process linked resources BEFORE
			SJVConverterInitialData sInitialData = InitialData;
			// Working directories and the name are derived from the relative paths. For example,
			// new path '.\Lib\a.prj' under working directory D gives NewWorkingDir D\Lib and Name
			// a.prj.
			sInitialData.NewWorkingDir = Path.GetDirectoryName(Path.Combine(NewWorkingDirectory, strNewProject));
			sInitialData.OldWorkingDir = Path.GetDirectoryName(Path.Combine(OldWorkingDirectory, strOldProject));
			sInitialData.Name = Path.GetFileName(strNewProject);
			sInitialData.ConversionStep = nConversionStep;

            // is already converted
			ConversionType eConversionType;
			string strOldFullFileName = Path.Combine(sInitialData.OldWorkingDir, sInitialData.Name);
		    // The check is made on the old file, using the new file's name.
		    bool bConversionNeeded = InitialData.ProjectConverterDotNet.IsConversionNeeded(strOldFullFileName, out eConversionType);
            // Skips the project when no conversion is needed at all, or when the needed
            // conversions do not include the one currently running.
            if (bConversionNeeded == false || !eConversionType.HasFlag(ConversionType))
            {
                string strMessage = string.Format(ResMsg.PROJECT_WAS_ALREADY_CONVERTED, sInitialData.Name);
                Log(JVMessagetype.Message, strMessage);
                m_alreadyConverted = true;
                return false;
            }
            else
            {
                m_alreadyConverted = false;  
            }

			var projectConverter = new CJVProjectConverter(sInitialData);
			projectConverter.ConversionType = ConversionType;

			// A converted project on an unsupported platform still counts as failed, so it is
			// dropped from the lists and later from the workspace.
			return (projectConverter.Convert() && projectConverter.IsProjectPlatformSupported);
		}


		/// <summary>
		/// Converts each resource file registered in the shared data manager. The old path comes
		/// back upper-cased from the manager, and each file's result is ignored.
		/// </summary>
		void ConvertResources()
		{
			// One try covers the whole loop, so an exception stops the remaining files.
			try
			{
				var listNewResourceFiles = m_conversionDataManager.NewResourceFiles;
				foreach (string strNewResourceFile in listNewResourceFiles)
				{
					string strOldResourceFile = m_conversionDataManager.GetOldResourceFile(strNewResourceFile);

					SJVConverterInitialData sInitialData = InitialData;
					sInitialData.NewWorkingDir = Path.GetDirectoryName(strNewResourceFile);
					sInitialData.OldWorkingDir = Path.GetDirectoryName(strOldResourceFile);
					sInitialData.Name = Path.GetFileName(strNewResourceFile);

					CJVResourceConverter resourceConverter = new CJVResourceConverter(sInitialData);
					resourceConverter.Convert();
				}
			}
			catch (Exception e)
			{
				Log(JVMessagetype.Exception, e.ToString());
				Trace.WriteLine(e.ToString());
			}
		}


		/// <summary>
		/// Project nodes whose rewritten PATH is no longer in the new-project list are removed from
		/// the workspace root and logged.
		/// </summary>
		void RemoveUnsupportedProjects()
		{
            var listUnsupportedProjects = new List<XmlNode>();

			// Nodes are collected first and removed afterwards, because a GetElementsByTagName
			// list follows document changes.
			foreach (XmlNode node in m_nodeListProjects)
			{
                XmlAttribute attributePath = (XmlAttribute)node.Attributes.GetNamedItem(ResXML.PATH);
                if (attributePath != null)
				{
                    if (!m_strListNewProjects.Contains(attributePath.Value))
					{
                        listUnsupportedProjects.Add(node);
					}
				}
			}

            for (int i = 0; i < listUnsupportedProjects.Count; i++)
			{
                Document.DocumentElement.RemoveChild(listUnsupportedProjects[i]);

                string strProject = listUnsupportedProjects[i].Attributes.GetNamedItem(ResXML.PATH).Value;
				Log(JVMessagetype.Message, string.Format(ResMsg.REMOVE_UNSUPPORTED_PROJECTS, strProject));
			}
		}


		/// <summary>
		/// With excludes allowed, the current workspace file is kept. The second pass always runs
		/// with an empty exclude list.
		/// </summary>
		void RemoveObsoleteFiles(bool bAllowExcludes)
		{
			Log(JVMessagetype.Message, ResMsg.REMOVE_OBSOLETE_FILES);

			// remove obsolete workspace files
			var excludeFiles = new List<string>();

			// allow excludes
			if (bAllowExcludes)
			{
				// dont remove current workspace
				excludeFiles.Add(NewFileName);
			}

			// Workspace files are searched for under the new working directory and all its
			// subfolders.
			RemoveFiles(NewWorkingDirectory,
			            string.Format("*{0}", ResFile.EXT_JVW),
			            excludeFiles, SearchOption.AllDirectories);
			// Cleared so that the JVO pass below excludes nothing.
			excludeFiles.Clear();


			// remove obsolete JVO files
			RemoveFiles(NewWorkspaceDirectory,
			            string.Format("*{0}", ResFile.EXT_JVO),
			            excludeFiles, SearchOption.AllDirectories);
		}


		/// <summary>
		/// Returns the relative path unchanged when the project lies inside the old working
		/// directory. Otherwise it copies the project's whole folder into the new working directory
		/// and returns a path into that copy.
		/// </summary>
		string ResolvePathAndCopyPath(string strRelativePath)
		{
			// build the current full path
			string strFullPath = Path.Combine(OldWorkingDirectory, strRelativePath);
			strFullPath = Path.GetFullPath(strFullPath);

			// The separator appended after trimming keeps a sibling such as C:\Old\Ws2 from
			// matching C:\Old\Ws.
			if (!strFullPath.Contains(OldWorkingDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar))
			{
				// we have to move this project to our folder
				string strSourceFolder = Path.GetDirectoryName(strFullPath);
				var dirInfoWorkingDir = new DirectoryInfo(strSourceFolder);

				Log(JVConversionItem.Utility, JVMessagetype.Start);

				CJVFileUtils.CreateWorkingCopy(strSourceFolder, Path.Combine(NewWorkingDirectory, dirInfoWorkingDir.Name), true);

				Log(JVConversionItem.Utility, JVMessagetype.Stop);

				// reassign the relative path
				var fileInfo = new FileInfo(strFullPath);
				// For example, old directory C:\Old\Ws with '..\Shared\Lib\a.prj' resolves to
				// C:\Old\Shared\Lib\a.prj, which is outside. C:\Old\Shared\Lib is then copied to
				// NewWorkingDirectory\Lib, and '.\Lib\a.prj' is returned.
				strRelativePath = string.Format(".\\{0}\\{1}", dirInfoWorkingDir.Name, fileInfo.Name);
			}

			return strRelativePath;
		}
		#endregion


		#region Private properties
		/// <summary>
		/// Reads or writes the ACTIVEPROJECT attribute on the workspace root. A missing attribute
		/// is logged; reading it yields an empty string, and writing to it adds nothing.
		/// </summary>
		string ActiveProject
		{
			get
			{
				try
				{
					XmlNode nodeWorkspace = Document.DocumentElement;
                    var attributeActiveProject = (XmlAttribute)nodeWorkspace.Attributes.GetNamedItem(ResXML.ACTIVEPROJECT);
					return attributeActiveProject.Value;
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					Trace.WriteLine(e.ToString());
				}

				return string.Empty;
			}
			set
			{
				try
				{
					XmlNode nodeWorkspace = Document.DocumentElement;
                    var attributeActiveProject = (XmlAttribute)nodeWorkspace.Attributes.GetNamedItem(ResXML.ACTIVEPROJECT);
					attributeActiveProject.Value = value;
				}
				catch (Exception e)
				{
					Log(JVMessagetype.Exception, e.ToString());
					Trace.WriteLine(e.ToString());
				}
			}
		}
		#endregion


		#region Member variables
		/// <summary>
		/// Index-parallel with m_strListOldProjects: entry i of each list names the same project,
		/// new and old.
		/// </summary>
		private List<string> m_strListNewProjects;
		private List<string> m_strListOldProjects;

		/// <summary>
		/// Set by ResolveLinkedItems and null before it runs.
		/// </summary>
		private XmlNodeList m_nodeListProjects;

		private CJVConversionDataManager m_conversionDataManager;

		/// <summary>
		/// Set by ConvertProject and read by ConvertProjects right after each call, so it only ever
		/// describes the last project converted.
		/// </summary>
		private bool m_alreadyConverted;
		#endregion
	}
}
