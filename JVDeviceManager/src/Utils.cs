/*
 * Static helpers for the rest of the program. StopProcess and StartProcess wrap the native
 * JVSystem.dll exports and map any failure to false. ExecuteConfigWriter runs ConfigWriter.exe
 * from the program's folder with a ten second limit. The other helpers convert between int and
 * bool for the XML settings and shorten a path with an ellipsis until it fits a pixel width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;


namespace JVDeviceManager
{
    class Utils
    {
        # region Solnolia special functions

        #region Common native functions

        /// <summary>
        /// Native calls that take the process name, plus its path for start, and return success; a
        /// missing DLL surfaces as an exception on first call, which the wrappers below catch.
        /// </summary>
        [DllImport("JVSystem.dll")]
        private static extern bool JVStopProcess(String process);

        [DllImport("JVSystem.dll")]
        private static extern bool JVStartProcess(String process, String processPath);

        #endregion

        public static void ExecuteConfigWriter()
        {
            // The process gets at most this long to finish; after it the process is closed or
            // killed without any further wait.
            int waitingTimeMs = 10000; // 10s
            string programPath = JVDeviceManager.Program.GetFullPathName();
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = programPath + "\\ConfigWriter.exe";
            if (File.Exists(psi.FileName))
            {
                
                try
                {
                    using (Process proc = Process.Start(psi))
                    {
                        proc.WaitForExit(waitingTimeMs);
                        if (!proc.HasExited)
                        {
                            // A process that is still responding is asked to close its main window;
                            // one that is not responding is killed.
                            if (proc.Responding)
                            {
                                proc.CloseMainWindow();
                            }
                            else
                            {
                                proc.Kill();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Errors from starting or waiting reach the caller unchanged.
                    throw;
                }
            }
            else
            {
                // A missing program is reported only to the user; nothing is thrown.
                JVMessageBox.Show("Program " + psi.FileName + " doesn't exist!","Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        #region Public Functions

        /// <summary>
        /// Stops program process
        /// </summary>
        /// <param name="Process">Name of process, which want to be stopped</param>
        /// <returns> 
        /// true if succesful
        /// false if unsuccesful
        /// </returns>        
        public static bool StopProcess(string Process)
        {
            bool retValue=false;
            try
            {
                 // Any exception from the native call, including a missing DLL, becomes false.
                 retValue=JVDeviceManager.Utils.JVStopProcess(Process);
            }
            catch (Exception)
            {
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// Start program process
        /// </summary>
        /// <param name="Process">Name of process, which want to be started</param>
        /// <param name="ProcessPath">PathName of process, which want to be started</param>
        /// <param name="StartOnce">? es existiert keine Referenz auf diesen Parameter</param>
        /// <returns>
        /// true, wenn erfolgreich
        /// false, wenn nicht erfolgreich
        /// </returns>
        public static bool StartProcess(string Process, string ProcessPath, bool StartOnce)
        {
            bool retValue = false;
            try
            {
                // Exceptions from the native call are mapped to false just as in StopProcess.
                retValue = JVStartProcess(Process, ProcessPath);
            }
            catch (Exception)
            {
                retValue = false;
            }
            return retValue;
        }

        /// <summary>
        /// General function of converting int to bool
        /// </summary>
        public static bool GetBoolValFromInt(int val)
        {
            // Only positive values map to true; zero and negative values give false.
            if (val > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// General function of converting bool to int
        /// </summary>
        public static int GetIntValFromBool(bool val)
        {
            if (val == true)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Shortens a backslash-separated path for display. It keeps the last segment after "\...\"
        /// and prepends leading segments one at a time while the text fits width pixels. Example: a
        /// too-wide "\Flash\Projects\Demo\main.jview" first becomes "\...\main.jview". It then
        /// tries "\Flash\...\main.jview" and "\Flash\Projects\...\main.jview", keeping the last
        /// candidate that fits.
        /// </summary>
        public static string FitFullNameToWidth(Graphics graphics, string fullname, int width, Font font)
        {
            string retVal = fullname;            
            SizeF size1 = graphics.MeasureString(retVal, font);
            if (size1.Width > width)
            {
                // A leading backslash yields an empty first token, which the loop skips.
                string[] tokens = retVal.Split(new char[] {'\\'});
                int count = tokens.Length;
                // A name with no backslash gives a single token, so the result is "\...\" followed
                // by the whole name.
                string strStart = "\\...\\" + tokens[count - 1];
                // check length, if to small
                size1 = graphics.MeasureString(strStart, font);
                // If even the bare tail is too wide, it is returned anyway, wider than width.
                if (size1.Width > width)
                {
                    return strStart;
                }
                int i = 0;
                string strStartNext = "";
                // at least one \ in start string must be shown
                string strTemp = strStart;               
                // Stops at the first candidate that no longer fits, or once every segment except
                // the last has been added.
                while (size1.Width <= width && i < count - 1)
                {                   
                    if (tokens[i].Length > 0)
                    {
                        strStartNext = strStartNext + "\\" + tokens[i++];
                        retVal = strStartNext + strStart;
                        size1 = graphics.MeasureString(retVal, font);
                        if (size1.Width <= width)
                        {
                            strTemp = retVal;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
                // strTemp holds the longest candidate that fit, or the bare tail when the first
                // folder already made it too wide.
                retVal = strTemp;
            }
            return retVal;
        }

        #endregion
        #endregion
    }
}
