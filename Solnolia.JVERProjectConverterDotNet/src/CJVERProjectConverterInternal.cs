namespace Solnolia.JVERProjectConverterDotNet
{
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.JVERProjectConverterDotNet.Resources;
    using Solnolia.JVERProjectConverterDotNet.Singletons;
    using Solnolia.JVERProjectConverterDotNet.Utils;
    using Solnolia.JVERProjectConverterDotNet.XMLConverter;
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// This class provides the actual implementation of <see cref="CJVERProjectConverterExternal"/> and is the main class of the
    /// <b>JVERProjectConverterDotNet</b> assembly. 
    /// </summary>
    internal class CJVERProjectConverterInternal
    {
        #region ATTRIBUTE

        private SJVConverterInitialData ConverterInitialData { get; set; }

        #endregion ATTRIBUTE

        #region METHODE

        /// <summary>
        /// Initializes a new instance of the <see cref="CJVERProjectConverterInternal"/> class.
        /// </summary>
        /// <param name="initialData">The structure holding initial data.</param>
        public CJVERProjectConverterInternal(SJVConverterInitialData initialData)
        {
            this.ConverterInitialData = initialData;
            this.InitializeSingletons();
        }

        /// <summary>
        /// Handles the projectconversion process for entire JetViewSystem workspaces and single projects.
        /// </summary>
        /// <param name="bIsWorkspace">
        /// Indicates it the converter have to handle a complete JetViewSystem workspace respectively
        /// a single project.
        /// </param>
        /// <returns>Returns <c>true</c> if conversion succeeded, otherwise <c>false</c> is returned.</returns>
        public bool Convert(bool bIsWorkspace)
        {
            bool bSuccessCode = false;
            CJVConversionLogger logger = CJVConversionLogger.Instance();

            try
            {
                if (ConverterInitialData.ConversionType.HasFlag(ConversionType.conversionDialog))
                {
                    logger.Log(JVConversionItem.Utility, JVMessagetype.Start, OldWorkspaceDirectory, NewWorkspaceDirectory, string.Empty);
                    CJVFileUtils.CreateWorkingCopy(OldWorkspaceDirectory, NewWorkspaceDirectory, true);
                    logger.Log(JVConversionItem.Utility, JVMessagetype.Stop, OldWorkspaceDirectory, NewWorkspaceDirectory, string.Empty);
                }

                CJVWorkspaceConverter theConverter = new CJVWorkspaceConverter(this.ConverterInitialData);

                if (bIsWorkspace)
                {
                    bSuccessCode = theConverter.Convert();
                }
                else
                {
                    bSuccessCode = theConverter.ConvertSingleProject();
                }
            }
            catch (Exception except)
            {
                logger.Log(JVConversionItem.Converter, JVMessagetype.Exception, except.ToString());
                Trace.WriteLine(except.ToString());
            }
            finally
            {
                logger.StopLogging();
            }

            return bSuccessCode;
        }

        /// <summary>
        /// Initializes the singletons needed for conversion process.
        /// </summary>
        /// <exception cref="System.IO.IOException">
        /// Is thrown if the logfile could not be initialized.
        /// </exception>
        private void InitializeSingletons()
        {
            CJVConversionLogger pLogger = CJVConversionLogger.InstanceReseted();

            if (pLogger == null)
            {
                throw new IOException(ResExcept.CANNOT_INITIALIZE_LOGFILE);
            }

            pLogger.StartLogging(this.NewWorkspaceDirectory);

            CJVConversionDataManager pManager = CJVConversionDataManager.InstanceReseted();
            CJVObjectTemplateManager.PlatformTemplateDirectory = Common.JetViewSystem.JVSpecialFolder.PlatformsPath;
            CJVObjectTemplateManager pTemplateManager = CJVObjectTemplateManager.InstanceReseted();
        }

        /// <summary>
        /// Generates and returns a new file name out of the input information.
        /// </summary>
        /// <returns>Returns a new file name out of the input information.</returns>
        public string NewFileName
        {
            get
            {
                return this.ConverterInitialData.Name;
            }
        }

        /// <summary>
        /// Generates and returns a new complete filename out of the input information.
        /// </summary>
        /// <returns>Returns a new complete filename out of the input information.</returns>
        public string NewFullFileName
        {
            get
            {
                return Path.Combine(this.NewWorkingDirectory, this.NewFileName);
            }
        }

        /// <summary>
        /// Generates and returns a new path-part of complete filename out of the input information.
        /// </summary>
        /// <returns>Returns a new path-part of complete filename out of the input information.</returns>
        public string NewFullFilePath
        {
            get
            {
                return new FileInfo(this.NewFullFileName).DirectoryName;
            }
        }

        /// <summary>
        /// Gets the old workspace directory.
        /// </summary>
        /// <value>The old workspace directory.</value>
        public string OldWorkspaceDirectory
        {
            get
            {
                return this.ConverterInitialData.OldWorkspaceDir;
            }
        }

        /// <summary>
        /// Gets the old working directory.
        /// </summary>
        /// <value>The old working directory.</value>
        public string OldWorkingDirectory
        {
            get
            {
                return this.ConverterInitialData.OldWorkingDir;
            }
        }

        /// <summary>
        /// Gets the new workspace directory.
        /// </summary>
        /// <value>The new workspace directory.</value>
        public string NewWorkspaceDirectory
        {
            get
            {
                return this.ConverterInitialData.NewWorkspaceDir;
            }
        }

        /// <summary>
        /// Gets the new working directory.
        /// </summary>
        /// <value>The new working directory.</value>
        public string NewWorkingDirectory
        {
            get
            {
                return this.ConverterInitialData.NewWorkingDir;
            }
        }

        /// <summary>
        /// Gets the version of currently running JetViewSystem product version.
        /// </summary>
        /// <value>Returns the version of currently running JetViewSystem product version.</value>
        public string ProductVersion
        {
            get
            {
                return this.ConverterInitialData.JVSProductVersion;
            }
        }
        #endregion METHODE
    }
}
