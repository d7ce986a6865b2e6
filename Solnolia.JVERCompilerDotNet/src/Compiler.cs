/*
 * Drives one build of a JVER project, and separately a macro-only compile that lists macro extern
 * variables. StartCompiling loads the project and platform, clears the static registries, and
 * compiles events and objects. It then verifies macros and devices and writes the object pool
 * file, whose header holds offset slots that SaveStreamPointer fills as each section is written.
 * It finishes by saving resources and copying side files. Between almost every step
 * StopOnAbortionRequest checks CancelToken and throws to abort the build. The callback wrappers
 * pass logging and queries to JverCompiler.JvsCallback, and return defaults while JverCompiler is
 * unset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solnolia.JVERCompilerDotNet.Utils;
using System.Xml;
using Solnolia.JVERCompilerDotNet.Singletons;
using System.Threading;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Macros;

namespace Solnolia.JVERCompilerDotNet
{
	#region 910 compiler class

	public class Compiler
    {
        #region protected Variables
        protected ProjectMgr m_ProjectMgr  = null;
        protected ObjectCompiler m_ObjectCompiler       = null;

        protected Guid m_guidProject = Guid.Empty;
        protected Dictionary<Type, Int64> m_dictMessageBase = new Dictionary<Type, Int64>();
        #endregion

        protected bool m_bForceAbortion = false;
        #region public Properties
        public CancellationTokenSource CancelToken { get; set; }
        #endregion
        #region Constructor + Destructor
        /// <summary>
        /// Set by every constructor, so This names the most recently constructed Compiler;
        /// StopOnAbortionRequest does nothing while it is null.
        /// </summary>
        public static Compiler m_This = null;
        static public Compiler This
		{
			get { return m_This; }
		}
        /// <summary>
        /// True only while GetMacroExternVars runs; WriteBuildInfo checks it so the macro dump
        /// writes no build log lines.
        /// </summary>
        public static bool IsMacroCompiling { get; private set; }

        public Compiler(Guid guidProject)
		{
            m_This = this;
            m_guidProject = guidProject;
        }
		#endregion
        #region public Properties
        public JverCompiler JverCompiler { get; internal set; }
        public string ProjectFilePath    { get; internal set; }
        public ProjectMgr ProjectMgr
        {
            get { return m_ProjectMgr; }
        }

        /// <summary>
        /// Reads the project's build logger, so it is usable only once StartCompiling or
        /// GetMacroExternVars has created a ProjectMgr.
        /// </summary>
        public int ErrorCount
        {
            get { return m_ProjectMgr.BuildResultLogger.ErrorCount; }
        }
        #endregion
        #region call backs from JverCompiler
        #region SetPlatform
        /// <summary>
        /// Like the other callback wrappers below, this does nothing (or returns an empty string or
        /// 0) while no JverCompiler is attached.
        /// </summary>
        public void SetPlatform(int nPlatform)
        {

            if (JverCompiler == null)
                return;

            JverCompiler.JvsCallback.SetPlatform(nPlatform);
        }


        #endregion
        #region WriteBuildInfo
        public void WriteBuildInfo(string sText)
        {
            if (JverCompiler == null || IsMacroCompiling) return;
            JverCompiler.JvsCallback.LogInfo(LogInfoType.InfoNormal, sText, -1);
        }
        #endregion
        #region QueryInfo
        public string QueryInfo(string sQuery)
        {

            if (JverCompiler == null)
                return "";

            return JverCompiler.JvsCallback.QueryInfo(sQuery);
        }
        #endregion
        #region DecodeBase64
        public string DecodeBase64(string sText)
        {
            if (JverCompiler == null)
                return "";

            return JverCompiler.JvsCallback.Base64Decode(sText);
        }
        #endregion
        #region FindTransparentColor
        public int FindTransparentColor(string sImageFile)
        {
            if (JverCompiler == null)
                return 0;

            return JverCompiler.JvsCallback.FindTransparentColor(sImageFile);
        }
        #endregion
        #region GetCompilerSettings
        public string GetCompilerSettings()
        {
            if (JverCompiler == null)
                return "";

            return JverCompiler.JvsCallback.GetCompilerSettings();
        }
        #endregion
        #endregion

        #region StartCompiling

        /// <summary>
        /// Runs the full build in a fixed order: project load, platform, registry reset, project
        /// Init, events, object compile, macro and device checks, persistent RID save, object pool
        /// output, then resource files and copies. Later steps read what earlier ones produced; for
        /// example, the output sections write what DoExecute compiled.
        /// </summary>
        internal void StartCompiling()
        {
			StopOnAbortionRequest();

            // Start mark for the elapsed-time report at the end; TickCount counts milliseconds.
            int nStartTime = Environment.TickCount;

            WarningLogger.ResetHistory();
            ErrorLogger.ResetHistory();

            // THIS IS THE START POINT // THIS IS THE START POINT
            // THIS IS THE START POINT // THIS IS THE START POINT
            // THIS IS THE START POINT // THIS IS THE START POINT
            m_ProjectMgr = new ProjectMgr(this, ProjectFilePath, m_guidProject);

			StopOnAbortionRequest();
			
            //set (platform) dependet settings (including the gui elements right after loading the project
            SetPlatform(m_ProjectMgr.PlatformID);
            // SetPlatform is sent first with the project's PlatformID, and only then is the whole
            // platform XML queried and loaded.
            PlatformMgr.Load(JverCompiler.JvsCallback.QueryInfo("WholePlatformXMLStream"));

			StopOnAbortionRequest();

            WriteBuildInfo("-------- Build started, Project: " + ProjectMgr.ProjectBaseFileName +
                              ", Platform: " + PlatformMgr.PlatformName + " -----------\n\n");

			GetCompilerSettings();
			
			// These registries are static and outlive a single build, so they are emptied before
			// the project is initialized and the compile fills them again.
			ObjectHashTable.Clear();
            HotKeyMgr.Clear();
            StringMgr.Clear();
            m_ProjectMgr.Init();
			StopOnAbortionRequest();
			
            // event xml datei parsen und sachen darin abarbeiten
            EventXmlParser.Compile();
			StopOnAbortionRequest();
			
            // mit dem kompilieren des eigentlichen programms beginnen
            // --> compile each Object and sum the byte size of the compilation.
            m_ObjectCompiler = new ObjectCompiler(this, Common.Components.FileUtils.JetFileUtils.ReplaceFileExtension(ProjectFilePath, "jop"));
			StopOnAbortionRequest();
			
            // FileMode.CreateNew below throws if the file already exists, so any previous output
            // is removed first. If removing it fails, the build returns here without writing
            // anything.
            try
            {
                // delete the file out of the build folder
                if (File.Exists(ProjectMgr.ObjectPoolTargetFile))
                {
                    File.Delete(ProjectMgr.ObjectPoolTargetFile);
                }
            }
            catch
            {
                WriteBuildInfo("Error: Cannot create output file '" + ProjectMgr.ObjectPoolTargetFile + "'\n");
                WriteBuildInfo("Build aborted.\n");
                return;
            }

			StopOnAbortionRequest();
			
            WriteBuildInfo("Creating objects...\n");
            m_ObjectCompiler.DoExecute();
			StopOnAbortionRequest();
			
            // Runs after DoExecute so that the compiled objects exist when macro commands are
            // checked.
            var macroVerifier = new MacroCommandVerifier(m_ObjectCompiler);
            macroVerifier.VerifyMacros();
			StopOnAbortionRequest();
			
            m_ProjectMgr.ISODeviceMgr.Validate();
			StopOnAbortionRequest();
			
            // Persistent resource and tag RIDs are saved before any output is written.
            ResourceMgr.SavePersistRID(m_ProjectMgr);
            StopOnAbortionRequest();
            TagMgr.SavePersistRID(m_ProjectMgr);
            StopOnAbortionRequest();

            //output
            WriteBuildInfo("Creating output...\n");

            using (FileStream def = new FileStream(ProjectMgr.ObjectPoolTargetFile, FileMode.CreateNew))
            using (StreamWriter writer = new StreamWriter(def))
			{
                // Header layout: a marker text, file version 2, the start page, then one
                // placeholder slot per section. Each slot's position is kept so SaveStreamPointer
                // can patch it later.
                writer.WriteText("Solnolia.JVER.Project");
                writer.Write(2); // file version
                //start the streaming
                long nPosStartPage = writer.BaseStream.Position;
                writer.Write(ProjectMgr.This.StartPage);
                long nPosGlobalHashList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosStringList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosResList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosTagList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosImageList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosOthersList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosHotkeyList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosObjectList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosTPMaskList = writer.BaseStream.Position;
                writer.Write(0);
                long nPosISODeviceList = writer.BaseStream.Position;
                writer.Write(0);

                StopOnAbortionRequest();
                // Each section is preceded by SaveStreamPointer, which writes the section's start
                // offset into its header slot. The write order here differs from the slot order in
                // the header; the stored offsets, not the order, tie each slot to its section.
                SaveStreamPointer(writer, nPosObjectList);
                m_ObjectCompiler.SaveObjects(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosTPMaskList);
                m_ObjectCompiler.SaveMasks(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosImageList);
                m_ProjectMgr.ImageMgr.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosOthersList);
                m_ProjectMgr.OtherFileMgr.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosHotkeyList);
                StopOnAbortionRequest();
                HotKeyMgr.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosTagList);
                TagMgr.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosGlobalHashList);
                ObjectHashTable.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosStringList);
                StringMgr.Save(writer);
                StopOnAbortionRequest();
                SaveStreamPointer(writer, nPosISODeviceList);
                m_ProjectMgr.ISODeviceMgr.Save(writer);
                StopOnAbortionRequest();

                // A start page of -1 means none was set. It is then replaced by the first compiled
                // mask's RID, written over the start page slot, and the writer seeks back to the
                // end. With no mask, the -1 stays.
                if (ProjectMgr.This.StartPage == -1 && m_ObjectCompiler.FirstMask != null)
                {
                    long nPosCurrentEnd = writer.BaseStream.Position;
                    writer.Seek((int)nPosStartPage, SeekOrigin.Begin);
					writer.Write(m_ObjectCompiler.FirstMask.RID);
					writer.Seek((int)nPosCurrentEnd, SeekOrigin.Begin);
                }

				writer.Flush();
				writer.Close();
            }

            // Resource files and the event data are saved only after the object pool file is
            // closed.
            WriteBuildInfo("Creating resource files...\n");
            ResourceMgr.Save();
            StopOnAbortionRequest();
            EventXmlParser.Save();

            StopOnAbortionRequest();

			// The copy step and its log line are skipped when the project has no files of type
			// Other.
			var otherFiles = ProjectMgr.This.GetFiles(FileType.Other);
			if (otherFiles.Count > 0)
            {
                WriteBuildInfo("Copy other files...\n");
                ProjectMgr.This.CopyOtherFiles(otherFiles);
            }

			StopOnAbortionRequest();
			
            WriteBuildInfo("Copy settings...\n");
            m_ProjectMgr.CopySettingFiles();
            m_ProjectMgr.CopyUserManagementFile();
            m_ProjectMgr.CopyHardwareFile();

			StopOnAbortionRequest();
			
            // This only logs a warning; the build goes on.
            if (m_ProjectMgr.IsUseThisControllerEnabled())
                WarningLogger.Log(WarningLogger.JVERWarning.UseCurrentIP);

            WriteBuildInfo("Copy system resources...\n");
            m_ProjectMgr.CopySystemResources();

			StopOnAbortionRequest();

            WriteBuildInfo("Creating STX-Interface...\n");
            m_ProjectMgr.CreateSTXInterface();

			StopOnAbortionRequest();
			
			// Timing and counts go to the build log and the trace. The error count is also handed
			// to the host before the build result log is saved.
			WriteBuildInfo("\nTime for compiling: " + (Environment.TickCount - nStartTime) + "ms\n");
			WriteBuildInfo("\nBuild finished. " + m_ProjectMgr.BuildResultLogger.ErrorCount +
							" Error(s), " + m_ProjectMgr.BuildResultLogger.WarningCount + " Warning(s)\n");
			System.Diagnostics.Trace.TraceInformation("Time for compiling: " + (Environment.TickCount - nStartTime) + "ms");
			JverCompiler.JvsCallback.SetErrorCount(m_ProjectMgr.BuildResultLogger.ErrorCount);
			
			m_ProjectMgr.BuildResultLogger.Save();
		}
		
		/// <summary>
		/// Logs a cancel line and throws OperationCanceledException once cancellation is requested
		/// on CancelToken; with no token or no This it just returns. Inside StartCompiling the
		/// throw ends the build at the current step, and the using block closes the output stream.
		/// </summary>
		public void StopOnAbortionRequest()
		{
			if (This == null)
				return;
			
			// If the cancellation token is progressed to does indeed the cancellation => abort execution!
			var token = CancelToken;
			if (token != null && token.IsCancellationRequested)
			{
				WriteBuildInfo("\nCanceled by user.\n\n");
				token.Token.ThrowIfCancellationRequested();
			}
		}
		#endregion

		#region Stream handling
		/// <summary>
		/// Back-patches a header slot. It remembers the current position, where the next section
		/// starts, writes that as an int at nPosOfPointer, then returns there. Example: with the
		/// slot at 30 and the writer at 120, 120 is written at 30 and writing continues at 120.
		/// </summary>
		static private void SaveStreamPointer(StreamWriter sw, long nPosOfPointer)
		{
			long nPosIsList = sw.BaseStream.Position;
			sw.Seek((int)nPosOfPointer, SeekOrigin.Begin);
			sw.Write((int)nPosIsList);
			sw.Seek((int)nPosIsList, SeekOrigin.Begin);
		}
		#endregion

        #region Macro Dump for bind Dialog

		/// <summary>
		/// Compiles only the macros in the given XML and returns their extern variable names. The
		/// ProjectMgr is reused unless NeedNewInstance asks for a new one; in that case it is
		/// recreated and initialized. The platform is reloaded only when it is invalid or belongs
		/// to another platform, and the static registries are cleared on every call.
		/// </summary>
		public string GetMacroExternVars(string sXmlMacroDocContent)
        {
			IsMacroCompiling = true;
            string sExternVars = "";
            try
            {
                var xDoc = new XmlDocument();
 				xDoc.LoadXml(sXmlMacroDocContent);

                bool bForceProjectReinit = false;
                if (m_ProjectMgr == null || m_ProjectMgr.NeedNewInstance(this, ProjectFilePath, m_guidProject))
                {
                    m_ProjectMgr = new ProjectMgr(this, ProjectFilePath, m_guidProject);
                    bForceProjectReinit = true;
                }

                SetPlatform(m_ProjectMgr.PlatformID);
				if (!PlatformMgr.IsValid || m_ProjectMgr.PlatformID != PlatformMgr.PlatformID)
				{
					PlatformMgr.Load(JverCompiler.JvsCallback.QueryInfo("WholePlatformXMLStream"));
				}
			
				ObjectHashTable.Clear();
                HotKeyMgr.Clear();
                StringMgr.Clear();

                if (bForceProjectReinit)
                {
                    m_ProjectMgr.Init();
                }

				m_ObjectCompiler = new ObjectCompiler(this, xDoc);

                List<Macro> allMacroDataCol = m_ObjectCompiler.DoCompileMacrosOnly();

				// fill allExterVar into a single parameter string like: macroid1:varname11,varname12|macroid2:varname21|macroid3:...
				if (allMacroDataCol.Count == 1) // provide old interface (deprecated)
					sExternVars = allMacroDataCol[0].ExternVarNames;
				else if (allMacroDataCol.Count > 1)
				{
					foreach (var oneMacroData in allMacroDataCol)
					{
						// The separator goes before every entry but the first. Each entry holds at
						// least its RID and a colon, so the string is non-empty after the first
						// entry.
						if (!string.IsNullOrEmpty(sExternVars)) 
							sExternVars += '|';
						sExternVars += oneMacroData.RID.ToString() + ':' + oneMacroData.ExternVarNames;
					}
				}
            }
			catch(Exception e)
			{
				// Errors are only traced. The flag below is still cleared, and whatever was built
				// so far, often an empty string, is returned.
				System.Diagnostics.Trace.WriteLine(e.ToString());
			}

			IsMacroCompiling = false;
			return sExternVars;
        }
        #endregion
    }
    #endregion
}
