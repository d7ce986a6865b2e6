namespace Solnolia.JVERProjectConverterDotNet.Singletons
{
    using System;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    using Solnolia.Common.DataTypes.Resources;
    using Solnolia.JVERProjectConverterDotNet.Resources;

    /// <summary>
    /// Class that handles the logging process of the complete conversion progress. To provide one and only one instance of
    /// logger object this class was implemented using the Singleton design pattern.
    /// </summary>
    /// <seealso cref="CJVConversionDiagnosticLogger"/>
    internal class CJVConversionLogger : IDisposable
    {
        /// <summary>
        /// unique instance of the logger.
        /// </summary>
        private static CJVConversionLogger m_instance = null;

        /// <summary>
        /// The file object
        /// </summary>
        private StreamWriter m_logFile;

        /// <summary>
        /// The current indentation level of the log entries.
        /// </summary>
        private int m_nIndent;

        /// <summary>
        /// The number of logged errors.
        /// </summary>
        private int m_nErrorCount;

        /// <summary>
        /// The number of logged warnings.
        /// </summary>
        private int m_nWarningCount;

        /// <summary>
        /// The number of logged exceptions.
        /// </summary>
        private int m_nExceptionCount;

        /// <summary>
        /// Initializes a new instance of the <see cref="CJVConversionLogger" /> class.<br/>
        /// The Singleton constructor
        /// </summary>
        protected CJVConversionLogger()
        {
            Initialize();
        }

        public static CJVConversionLogger InstanceReseted()
        {
            return Instance(true);
        }

        public static CJVConversionLogger Instance()
        {
            return Instance(false);
        }

        /// <summary>
        /// Returns unique instance of the logger.
        /// </summary>
        /// <param name="bReset">if set to <c>true</c> instance will be initialized.</param>
        /// <returns>
        /// Returns unique instance of the logger.
        /// </returns>
        private static CJVConversionLogger Instance(bool bReset)
        {
            if (m_instance == null)
            {
                m_instance = new CJVConversionLogger();
            }
            else
            {
                if (bReset)
                {
                    m_instance.Initialize();
                }
            }

            return m_instance;
        }

        private void Initialize()
        {
            m_nIndent = 0;
            m_nErrorCount = 0;
            m_nWarningCount = 0;
            m_nExceptionCount = 0;
        }

        /// <summary>
        /// Started the logging process.
        /// </summary>
        /// <param name="strTargetDir">The complete path of converter target directory.</param>
        public void StartLogging(string strTargetDir)
        {
            if (!Directory.Exists(strTargetDir))
            {
                Directory.CreateDirectory(strTargetDir);
            }

            String strLogfilePath = Path.Combine(strTargetDir, String.Format(ResFile.FILE_LOGFILE, string.Empty));
            m_logFile = new StreamWriter(strLogfilePath);
            m_logFile.AutoFlush = true;
        }

        /// <summary>
        /// Stopped the logging process and closes the logfile.
        /// </summary>
        public void StopLogging()
        {
            Log(JVConversionItem.Converter, JVMessagetype.Result, string.Empty);
            m_logFile.Close();
        }

        /// <summary>
        /// Writes a message without source and target file into the logfile.
        /// </summary>
        /// <param name="conversionItem">The item which is currently converted.</param>
        /// <param name="eMessagetype">The type of the message.</param>
        /// <param name="strMessage">The message.</param>
        public void Log(JVConversionItem conversionItem, JVMessagetype eMessagetype, string strMessage)
        {
            Log(conversionItem, eMessagetype, string.Empty, string.Empty, strMessage);
        }

        /// <summary>
        /// Writes a message into the logfile.
        /// </summary>
        /// <param name="eConversionItem">The item which is currently converted.</param>
        /// <param name="eMessagetype">The type of the message.</param>
        /// <param name="strSourceFile">The source file.</param>
        /// <param name="strTargetFile">The target file.</param>
        /// <param name="strMessage">The message.</param>
        public void Log(JVConversionItem eConversionItem, JVMessagetype eMessagetype, string strSourceFile, string strTargetFile, string strMessage)
        {
            StringBuilder sbLog = new StringBuilder();
            string strLine;

            switch (eMessagetype)
            {
                case JVMessagetype.Start:
                    sbLog.AppendLine();
                    strLine = String.Format(ResMsg.START_CONVERSION, eMessagetype.ToString(), eConversionItem.ToString());
                    sbLog.AppendLine(PadLeft(strLine));
                    strLine = String.Format(ResMsg.SOURCE_FILE, strSourceFile.ToUpper());
                    sbLog.AppendLine(PadLeft(strLine));
                    strLine = String.Format(ResMsg.TARGET_FILE, strTargetFile.ToUpper());
                    sbLog.AppendLine(PadLeft(strLine));
                    m_nIndent++;
                    break;

                case JVMessagetype.StartCheck:
                    sbLog.AppendLine();
                    strLine = String.Format(ResMsg.START_CHECK, eMessagetype.ToString(), eConversionItem.ToString());
                    sbLog.AppendLine(PadLeft(strLine));
                    strLine = String.Format(ResMsg.SOURCE_FILE, strSourceFile.ToUpper());
                    sbLog.AppendLine(PadLeft(strLine));
                    m_nIndent++;
                    break;

                case JVMessagetype.Stop:
                    m_nIndent--;
                    strLine = String.Format(ResMsg.STOP_CONVERSION, eMessagetype.ToString(), eConversionItem.ToString());
                    sbLog.AppendLine(PadLeft(strLine));
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.StopCheck:
                    m_nIndent--;
                    strLine = String.Format(ResMsg.STOP_CHECK, eMessagetype.ToString(), eConversionItem.ToString());
                    sbLog.AppendLine(PadLeft(strLine));
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.Message:
                    strLine = String.Format(ResMsg.MESSAGE, eMessagetype.ToString(), strMessage);
                    sbLog.AppendLine(PadLeft(strLine));
                    break;

                case JVMessagetype.NewLine:
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.Enumerate:
                    m_nIndent++;
                    sbLog.AppendLine(PadLeft(strMessage));
                    m_nIndent--;
                    break;

                case JVMessagetype.Warning:
                    m_nWarningCount++;
                    strLine = String.Format(ResMsg.MESSAGE, eMessagetype.ToString(), strMessage);
                    sbLog.AppendLine();
                    sbLog.AppendLine(strLine);
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.Error:
                    m_nErrorCount++;
                    strLine = String.Format(ResMsg.MESSAGE, eMessagetype.ToString(), strMessage);
                    sbLog.AppendLine();
                    sbLog.AppendLine(strLine);
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.ErrorSolution:
                    sbLog.AppendLine(strMessage);
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.Exception:
                    m_nExceptionCount++;
                    strLine = String.Format(ResMsg.MESSAGE, JVMessagetype.Error.ToString(), strMessage);
                    sbLog.AppendLine();
                    sbLog.AppendLine(strLine);
                    sbLog.AppendLine();
                    break;

                case JVMessagetype.Result:
                    sbLog.AppendLine();
                    sbLog.AppendLine(ResMsg.SUMMARY);
                    sbLog.AppendLine();
                    strLine = String.Format(ResMsg.MESSAGE, WarningCount.ToString(), JVMessagetype.Warning.ToString());
                    sbLog.AppendLine(strLine);
                    strLine = String.Format(ResMsg.MESSAGE, (ErrorCount + ExceptionCount).ToString(), JVMessagetype.Error.ToString());
                    sbLog.AppendLine(strLine);
                    sbLog.AppendLine();
                    break;
            }

            m_logFile.Write(sbLog.ToString());
        }

        /// <summary>
        /// Indents the line according to the current indentation level.
        /// </summary>
        /// <param name="strLine">The line to indent.</param>
        /// <returns>Returns the indented line.</returns>
        private string PadLeft(string strLine)
        {
            return strLine.PadLeft(strLine.Length + 8 * m_nIndent);
        }

        /// <summary>
        /// Gets the number of logged errors.
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return m_nErrorCount;
            }
        }

        /// <summary>
        /// Gets the number of logged warnings.
        /// </summary>
        public int WarningCount
        {
            get
            {
                return m_nWarningCount;
            }
        }

        /// <summary>
        /// Gets the number of logged exceptions.
        /// </summary>
        public int ExceptionCount
        {
            get
            {
                return m_nExceptionCount;
            }
        }

        /// <summary>
        /// Releases the logfile.
        /// </summary>
        public void Dispose()
        {
            if (m_logFile != null)
            {
                m_logFile.Dispose();
                m_logFile = null;
            }
        }
    }
}
