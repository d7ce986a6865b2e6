/*
 * Assigns numeric resource IDs (RIDs) to files referenced by project paths, works out where each
 * file is copied in the output, and writes the file table. GetRID is the entry point. It creates
 * one FileHolder per distinct path, ignoring case, and the holder's constructor works out a source
 * path from the project file. It also picks a target path: under the output path for files inside
 * the project, or in the default output folder with a numbered name for files outside it.
 * VerifyFiles records sources that are missing, so Save leaves them out. Save then has each
 * remaining holder copy its file and write its record, as an image or a generic file collection
 * depending on the manager's FileType.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solnolia.JVERCompilerDotNet.Singletons;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.JVERCompilerDotNet
{
	////////////////////////////////////////////////////////////////////////////////////
	// FileMgr
	//
	////////////////////////////////////////////////////////////////////////////////////
	public class FileMgr
	{
		/// <summary>
		/// Set at construction. It decides the type given to each new FileHolder and, in Save,
		/// whether the collection is written as images or as files.
		/// </summary>
		protected FileType				m_FileType = FileType.Other;

		/// <summary>
		/// Maps the lower-cased path to its holder, so repeated references and differently cased
		/// spellings of one path share a single RID.
		/// </summary>
		protected Dictionary<string, FileHolder>	m_dictFiles = new Dictionary<string, FileHolder>();
		/// <summary>
		/// Maps the lower-cased target path of each file outside the project to its holder.
		/// FileHolder checks it through DoesExternFileExits to give clashing file names a numbered
		/// suffix.
		/// </summary>
		protected Dictionary<string, FileHolder>	m_dictExternFiles = new Dictionary<string, FileHolder>();
		/// <summary>
		/// Lets VerifyFiles turn RIDs handed back by callers into their holders.
		/// </summary>
		protected Dictionary<int, FileHolder>		m_dictRIDtoFile = new Dictionary<int, FileHolder>();

		/// <summary>
		/// Holds the holders in creation order, which is the order Save writes them in.
		/// </summary>
		protected List<ISerialize>					m_listFiles = new List<ISerialize>();

		/// <summary>
		/// RIDs start at 1 so that 0 can mean "no file", which is what GetRID returns for an empty
		/// path.
		/// </summary>
		protected int									m_nNextRID = 1;
		protected string								m_sDefaultOutputFolder = "";

		/// <summary>
		/// RIDs whose source file was found missing. VerifyFiles adds each one at most once, and
		/// Save skips them.
		/// </summary>
		protected List<int>							m_listNonExistingFiles = new List<int>();


		////////////////////////////////////////////////////////////////////////////////////
		// FileMgr
		//
		////////////////////////////////////////////////////////////////////////////////////
		public FileMgr(string sDefaultOutputFolder, FileType type)
		{
			m_FileType = type;
			m_sDefaultOutputFolder = sDefaultOutputFolder;
		}

		////////////////////////////////////////////////////////////////////////////////////
		// Type
		//
		////////////////////////////////////////////////////////////////////////////////////
		public FileType		Type
		{
			get
			{
				return m_FileType;
			}
			set
			{
				m_FileType = value;
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// DefaultOutputFolder
		//
		////////////////////////////////////////////////////////////////////////////////////
		public string		DefaultOutputFolder
		{
			get
			{
				return m_sDefaultOutputFolder;
			}
			set
			{
				m_sDefaultOutputFolder = value;
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// GetRID
		//
		////////////////////////////////////////////////////////////////////////////////////
		public int GetRID(string sPath)
		{
			// An empty path gets RID 0, which GetRIDList then drops.
			if (sPath.Length < 1)
			{
				return 0;
			}
			if (m_dictFiles.ContainsKey(sPath.ToLower()))
			{
				FileHolder	file = m_dictFiles[sPath.ToLower()];
				return file.RID;
			}

			// The holder is built before it is registered in m_dictExternFiles. Its constructor's
			// search for a free target name therefore sees only earlier holders, never itself.
			FileHolder	holder = new FileHolder(this, sPath, m_nNextRID++, m_FileType);
			m_dictFiles[sPath.ToLower()] = holder;
			if (holder.IsExternFile)
			{
				m_dictExternFiles[holder.TargetPath.ToLower()] = holder;
			}
			m_listFiles.Add(holder);
			m_dictRIDtoFile[holder.RID] = holder;
			return holder.RID;
		}
		////////////////////////////////////////////////////////////////////////////////////
		// DoesExternFileExits
		//
		////////////////////////////////////////////////////////////////////////////////////
		public bool DoesExternFileExits(string sTargetPath)
		{
			return m_dictExternFiles.ContainsKey(sTargetPath.ToLower());
		}
		////////////////////////////////////////////////////////////////////////////////////
		// IsFileList
		//
		////////////////////////////////////////////////////////////////////////////////////
		public bool IsFileList(string sPath)
		{
			// A path counts as a list as soon as it contains a '\n'. Even "a.png\n" splits into
			// two parts and is treated as a list.
			string[]	files = sPath.Split('\n');
			return files.Length > 1;
		}
		////////////////////////////////////////////////////////////////////////////////////
		// GetRIDList
		//
		////////////////////////////////////////////////////////////////////////////////////
		public List<int> GetRIDList(string sPath)
		{
			List<int>	listRID = new List<int>();
			if (sPath.Length > 0)
			{
				// Example: "a.png\n\nb.png" splits into three parts. The empty middle part gets
				// RID 0 and is dropped, which leaves two RIDs. A path repeated in the list appears
				// twice with the same RID.
				string[]	files = sPath.Split('\n');
				foreach (string sTemp in files)
				{
					int	nRID = GetRID(sTemp);
					if (nRID > 0)
					{
						listRID.Add(nRID);
					}
				}
			}
			return listRID;
		}
		////////////////////////////////////////////////////////////////////////////////////
		// VerifyFiles
		//
		////////////////////////////////////////////////////////////////////////////////////
		public void VerifyFiles(List<int> listRID, Object parent)
		{
			foreach (int nRID in listRID)
			{
				// RIDs this manager never issued are skipped silently.
				if (m_dictRIDtoFile.ContainsKey(nRID))
				{
					FileHolder	holder = m_dictRIDtoFile[nRID];
					// Checking the missing list first means error 2701 is logged only once per
					// missing file, however many objects reference it.
					if (m_listNonExistingFiles.Contains(nRID) == false)
					{
						if (File.Exists(holder.SourcePath) == false)
						{
							// The parent's RID goes in as the object ID, so a positive value ties
							// the log entry to the referencing object.
							ErrorLogger.Log(2701, parent.RID, holder.SourcePath);
							m_listNonExistingFiles.Add(holder.RID);
						}
					}
				}
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Save
		//
		////////////////////////////////////////////////////////////////////////////////////
		public void Save(StreamWriter writer)
		{
			// Filtering here means no copy is tried and no record is written for a file
			// VerifyFiles found missing.
			List<ISerialize>		listFiles = new List<ISerialize>();
			foreach (FileHolder holder in m_listFiles)
			{
				if (m_listNonExistingFiles.Contains(holder.RID) == false)
				{
					listFiles.Add(holder);
				}
			}

			Utils.CollectionWriter	collection = new Utils.CollectionWriter(writer);
			if (Type == FileType.Image)
			{
				collection.WriteItems(listFiles, CollectionType.Images);
			}
			else
			{
				collection.WriteItems(listFiles, CollectionType.Files);
			}
		}
	}
	////////////////////////////////////////////////////////////////////////////////////
	// File
	//
	////////////////////////////////////////////////////////////////////////////////////
	[System.Diagnostics.DebuggerDisplay("RID={m_nRID}, Path={m_sPath}, RelPath={m_sRelPath}")]
	public class FileHolder : ISerialize
	{
		protected string			m_sPath = "";
		protected int				m_nRID;
		protected string			m_sSourcePath = "";
		protected string			m_sTargetPath = "";
		protected string			m_sRelPath ="";
		protected FileType			m_FileType;
		protected FileMgr			m_Parent;
		protected bool				m_bIsExternFile	= false;

		public bool		IsExternFile
		{
			get
			{
				return m_bIsExternFile;
			}
		}

		public int		RID
		{
			get
			{
				return m_nRID;
			}
		}
		public string	SourcePath
		{
			get
			{
				return m_sSourcePath;
			}
		}
		public string	TargetPath
		{
			get
			{
				return m_sTargetPath;
			}
		}
		public string	RelPath
		{
			get
			{
				return m_sRelPath;
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// File
		//
		////////////////////////////////////////////////////////////////////////////////////
		public FileHolder(FileMgr parent, string sPath, int nRID, FileType type)
		{
			m_Parent		= parent;
			m_FileType		= type;
			m_nRID			= nRID;

			// Backslashes become slashes and leading slashes are removed. For example,
			// "\img\a.png" becomes "img/a.png" before it is resolved against the project file.
			m_sPath			= sPath.Replace("\\", "/").TrimStart('/');
			string	sOutputFolder	= m_Parent.DefaultOutputFolder.Replace("\\", "/").ToLower();

            m_sSourcePath = JetFileUtils.MakeAbsolutePath(ProjectMgr.This.ProjectFile, m_sPath, false);
            m_sSourcePath = JetFileUtils.PathCanonicalize(m_sSourcePath);
			// Example: with ProjectPath "c:/proj" and source "c:/proj/img/a.png", the remainder is
			// "/img/a.png". With OutputPath "c:/out", the target becomes "c:/out/img/a.png".
			if (IsUnderFolder(m_sSourcePath, ProjectMgr.This.ProjectPath))
			{
				string		sRelPath	= m_sSourcePath.Substring(ProjectMgr.This.ProjectPath.Length);
				m_sTargetPath	= (ProjectMgr.This.OutputPath + sRelPath).Replace("\\", "/").ToLower();
			}
			else
			{
				// The file lies outside the project folder, so it is flattened into the default
				// output folder under its own file name.
				m_bIsExternFile = true;

				FileInfo	fileInfo	= new FileInfo(m_sSourcePath);
				string		sFileName	= JetFileUtils.GetBaseFilename(m_sSourcePath).ToLower();
				string		sExtension	= fileInfo.Extension.ToLower();
				// The default output folder is prefixed exactly as stored, lower-cased, with no
				// separator added.
				m_sTargetPath = sOutputFolder + sFileName + sExtension;

				int nCounter	= 1;
				// Example: a second outside file named "logo.png" from another folder becomes
				// "logo(1).png", and a third becomes "logo(2).png".
				while (m_Parent.DoesExternFileExits(m_sTargetPath))
				{
					m_sTargetPath = sOutputFolder + sFileName + "(" + nCounter + ")" + sExtension;
					++nCounter;
				}

			}

			// Removes the output path and one separator character. In the example above, RelPath
			// becomes "img/a.png". When the target is not longer than that, RelPath stays empty.
			if (m_sTargetPath.Length > ProjectMgr.This.OutputPath.Length + 1)
			{
				m_sRelPath		= m_sTargetPath.Substring(ProjectMgr.This.OutputPath.Length + 1);
			}
		}
		////////////////////////////////////////////////////////////////////////////////////
		// IsUnderFolder
		//
		////////////////////////////////////////////////////////////////////////////////////
		internal static bool IsUnderFolder(string sPath, string sFolder)
		{
			// The case-insensitive prefix test must match at position 0. The separator check below
			// then stops "c:/proj2/x" from counting as under "c:/proj", while "c:/proj/x" does
			// count.
			if (sPath.ToLower().IndexOf(sFolder.ToLower()) != 0)
			{
				return false;
			}
			// Accepts an exact match, an empty folder, or a folder that already ends in a
			// separator, since in those cases the prefix match alone is enough.
			if (sPath.Length == sFolder.Length || sFolder.Length == 0 || sFolder.EndsWith("\\") || sFolder.EndsWith("/"))
			{
				return true;
			}
			char	c = sPath[sFolder.Length];
			return c == '\\' || c == '/';
		}
		////////////////////////////////////////////////////////////////////////////////////
		// CopyToOutput
		//
		////////////////////////////////////////////////////////////////////////////////////
		protected bool CopyToOutput()
		{
			try
			{
				// Error codes 2702 and 2703 are logged with object ID 0, so ErrorLogger reports
				// them without an object.
				if (File.Exists(m_sSourcePath) == false)
				{
					ErrorLogger.Log(2702, 0, m_sSourcePath);
					return false;
				}
				FileInfo	fileInfo	= new FileInfo(m_sTargetPath);
				if (Directory.Exists(fileInfo.DirectoryName) == false)
				{
					Directory.CreateDirectory(fileInfo.DirectoryName);
				}
				// An existing target is deleted first because File.Copy with two arguments throws
				// when the destination exists.
				if (File.Exists(m_sTargetPath))
				{
					File.Delete(m_sTargetPath);
				}
				File.Copy(m_sSourcePath, m_sTargetPath);
				// The copy is confirmed by checking that the target now exists.
				if (File.Exists(m_sTargetPath) == false)
				{
					ErrorLogger.Log(2703, 0, m_sTargetPath);
					return false;
				}
			}
			catch
			{
				// Any exception during folder creation, delete or copy is reported as 2703 with
				// the source path and counts as failure.
				ErrorLogger.Log(2703, 0, m_sSourcePath);
				return false;
			}
			return true;
		}
		////////////////////////////////////////////////////////////////////////////////////
		// Save
		//
		////////////////////////////////////////////////////////////////////////////////////
		public void Save(StreamWriter writer)
		{
			// When the copy fails, nothing is written for this holder; CopyToOutput has already
			// logged the error.
			if (CopyToOutput() == false)
			{
				return;
			}
			Common.DataTypes.JetViewSystem.ObjectType	type = Common.DataTypes.JetViewSystem.ObjectType.OT_FILE;
			if (m_FileType == FileType.Image)
			{
				type = Common.DataTypes.JetViewSystem.ObjectType.OT_IMAGEFILE;
			}
			Utils.ObjectWriter	obj = new Utils.ObjectWriter(writer, type, m_nRID, 1);
			// The record carries the path relative to the output path, which may be empty as
			// described in the constructor.
			writer.WriteText(m_sRelPath);
			obj.Close();

		}
	}
}
