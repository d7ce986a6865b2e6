/*
 * Keeps the device's boot start choice in step with three stores. The first is a batch file
 * holding up to three USER_APPL_EXE lines, of which at most one is left uncommented. The second is
 * a browser start page value in the current user's registry, and the third is a Path attribute in
 * an XML file. LoadConfigFromDevice fills the public fields from the batch file and both project
 * stores. The dialog or ImportConfigFromXML then changes the fields, with import setting
 * IsModified. SaveConfigToDevice writes the fields back and first creates a default batch file if
 * none exists. ExportConfigToXML and ImportConfigFromXML carry the same fields as 0/1 flags and
 * text elements.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;

namespace JVDeviceManager
{
    /// <summary>
    /// All state lives in the public fields below, which the load, save, import and export
    /// overrides read and write directly; IsModified comes from DialogData.
    /// </summary>
    public class DialogDataStartup : DialogData
    {
        #region Private Fields
        /// <summary>
        /// XML file whose Path attribute on JVER-DeviceConfig/Start-Project holds the project path
        /// used with fileJVER.
        /// </summary>
        private static readonly string fileJVERDevice = Common.DevicePath.Map(@"\Flash\Solnolia\JVER\JVERDeviceCE.xml");
        /// <summary>
        /// Batch file run at boot; load and save find its USER_APPL_EXE block by a marker line or
        /// by the "rem $1" line, whose characters at index 4 and 5 are "$1".
        /// </summary>
        private static readonly string fileJVRStart = Common.DevicePath.Map(@"\Flash\JVRStart.bat");
        /// <summary>
        /// Written between quotes into the first USER_APPL_EXE line of the block; fileJVER goes
        /// into the second.
        /// </summary>
        private const string fileJetViewRuntime = @"\Flash\Solnolia\JetViewRuntime\JetViewCERT.exe";
        private const string fileJVER = @"\Flash\Solnolia\JVER\JVERCE.exe";
        #endregion

        #region Members
        /// <summary>
        /// After a load this is the OR of the three start flags; on save it gates whether any
        /// USER_APPL_EXE line is left uncommented at all.
        /// </summary>
        public bool m_hasStartApplication;

        /// <summary>
        /// Set when the first SET line of the block does not begin with "rem"; it also decides
        /// whether m_startProject is taken from the registry or from the XML file.
        /// </summary>
        public bool m_hasStartJetViewRuntime;

        /// <summary>
        /// Same test on the second SET line; on save this flag outranks the other two.
        /// </summary>
        public bool m_hasStartJVER;

        /// <summary>
        /// Read only from a third SET line, which is parsed only when the block has a $1 line;
        /// otherwise it keeps its previous value.
        /// </summary>
        public bool m_hasStartExternalApplication;

        /// <summary>
        /// One project path shared by both start modes: loaded from the registry when
        /// m_hasStartJetViewRuntime is set, otherwise from the XML file, and saved to each store
        /// whose flag is set.
        /// </summary>
        public string m_startProject;

        /// <summary>
        /// External program path taken from the third SET line; it stays null until a load finds
        /// that line or an import supplies it.
        /// </summary>
        public string m_startApplication;
        #endregion

        #region Functions

        /// <summary>
        /// Clears only the four flags; m_startProject and m_startApplication keep whatever they
        /// held.
        /// </summary>
        public override void InitializeProperties()
        {
            this.m_hasStartApplication = false;
            this.m_hasStartJetViewRuntime = false;
            this.m_hasStartJVER = false;
            this.m_hasStartExternalApplication = false;
        }

        /// <summary>
        /// Scans for the first line that is the marker or has "$1" at index 4, then reads the
        /// following lines by position and stops scanning after that block. Returns true once the
        /// file was read, even when no block was found and no field changed. Returns false when the
        /// file is missing or any exception occurs.
        /// </summary>
        public override bool LoadConfigFromDevice()
        {
            // readonly?
            bool readonlyValue = true;
            // does file JVRStart.bat exist on device?
            // if (JVRStart.bat exists) 
            if (File.Exists(fileJVRStart))
            {
                // Declared outside the try so that the catch can close a reader that was opened
                // before a failure.
                StreamReader srJVRStart = null;
                try
                {
                    srJVRStart = File.OpenText(fileJVRStart);
                    string line;
                    while ((line = srJVRStart.ReadLine()) != null)
                    {
                        //if ($1 statement exists)
                        line.TrimStart(new char[] { });
                        // Shorter lines are skipped because Substring(4, 2) would throw on them.
                        if (line.Length >= 6)
                        {
                            // Example: "rem $1 (don't delete this line)" has '$' at index 4 and
                            // '1' at index 5, so it matches, as does the marker line itself.
                            if (line.Substring(4, 2) == "$1" || line.StartsWith("rem  Add your application and needed files here", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // When the marker matched, the next line becomes the candidate, so
                                // the $1 line may follow the marker or be found on its own.
                                if (line.StartsWith("rem  Add your application and needed files here", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                }
                                //set readonly=false;
                                if (line.Substring(4, 2) == "$1")
                                {
                                    // A $1 line means the block has a third SET line for an
                                    // external program; without it only two lines are read.
                                    readonlyValue = false;
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                }

                                // does JetViewRuntime start in JVRStart.bat (SET USER_APPL_EXE = "\Flash\Solnolia\JetViewRuntime\JetViewCERT.exe") exist               
                                if (line.StartsWith("rem", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Lines are judged by position, not by the path they name: any
                                    // line starting with "rem" in any case counts as disabled, and
                                    // anything else, even a blank line, counts as enabled.
                                    this.m_hasStartJetViewRuntime = false;
                                }
                                else
                                {
                                    this.m_hasStartJetViewRuntime = true;
                                }
                                //read StartProject of JetViewRuntime (via registry HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\Start Page = "file:\\.....jview")
                                // remove "file://" string before start project, because of geting the local path

                                string startProjectJetViewRuntime = LoadJetViewRuntimeStartProject();

                                //does JVER A start in JVRStart.bat (SET USER_APPL_EXE = "\Flash\Solnolia\JVER\JVERCE.exe") exists
                                line = srJVRStart.ReadLine();
                                // End of file here exits the loop with the flags read so far; the
                                // method still closes the file and returns true.
                                if (line == null)
                                    break;
                                // Second line of the block, the slot that SaveConfigToDevice fills
                                // with the fileJVER command.
                                if (line.StartsWith("rem", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    this.m_hasStartJVER = false;
                                }
                                else
                                {
                                    this.m_hasStartJVER = true;
                                }
                                // read starr JVERCE Project via StartProject from JVERDeviceCE.xml

                                string startProjectJVER = LoadJVERStartProject();

                                // set StartProject to JetViewRuntime or JVER Project If JetViewRuntime or JVER starts
                                if (this.m_hasStartJetViewRuntime)
                                {
                                    // Only one path is kept: the registry value wins when the
                                    // first line is enabled, even if the second is enabled too;
                                    // otherwise the XML Path is used, which is "" when the file or
                                    // attribute is missing.
                                    this.m_startProject = startProjectJetViewRuntime;
                                }
                                else
                                {
                                    this.m_startProject = startProjectJVER;
                                }

                                //if (!readonly)
                                if (!readonlyValue)
                                {
                                    // does an external application start using JVRStart.bat (SET USER_APPL_EXE = "\Flash\Projects\MyProgram.exe") exist
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                    // Third line, read only when a $1 line was seen, for example
                                    // rem SET USER_APPL_EXE="\Flash\Projects\MyProgram.exe".
                                    if (line.StartsWith("rem", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        this.m_hasStartExternalApplication = false;
                                    }
                                    else
                                    {
                                        this.m_hasStartExternalApplication = true;
                                    }
                                    // read complete start external application path
                                    string[] tokens = line.Split(new char[] { '=' });
                                    // A line without '=' leaves m_startApplication unchanged.
                                    if (tokens.Length > 1)
                                    {
                                        // For the example above, tokens[1] is the quoted path;
                                        // both quotes become spaces, and Trim with an empty
                                        // character set removes the white space at both ends.
                                        this.m_startApplication = tokens[1].Replace('"', ' ').Trim(new char[] { });
                                    }
                                }
                                // Recomputed from the three flags here, so a stale
                                // m_hasStartExternalApplication from an earlier load still counts
                                // when the block had no $1 line.
                                if (this.m_hasStartJVER || this.m_hasStartJetViewRuntime || this.m_hasStartExternalApplication)
                                {
                                    m_hasStartApplication = true;
                                }
                                else
                                {
                                    m_hasStartApplication = false;
                                }
                                // Only the first matching block is read; the rest of the file is
                                // ignored.
                                break;
                            }
                        }
                    }
                    // Reached both after the block and when the file had no block at all; in the
                    // latter case every field keeps its previous value.
                    srJVRStart.Close();               
                    return true;
                }
                catch (Exception)
                {
                    // Any I/O error is swallowed and turns into false; fields assigned before the
                    // failure keep their new values.
                    if (srJVRStart != null)
                    {
                        srJVRStart.Close();
                    }
                }
            }
            return false;
        }

        //Bestätigen/speichert die gemachten Änderungen
        public override bool SaveConfigToDevice()
        {
            // Has the same meaning as in LoadConfigFromDevice: it stays true until a $1 line is
            // found, and then decides whether a third SET line is replaced or inserted.
            bool readonlyValue = true;
            #region Save start project in JetViewRuntime or JVER (PHP-Files)
            // The shared m_startProject goes to each store whose flag is set, so with both flags
            // set the registry and the XML file receive the same path.
            if (this.m_hasStartJetViewRuntime)
            {
                SaveJetViewRuntimeStartProject(this.m_startProject);
            }
            if (this.m_hasStartJVER)
            {
                SaveJVERStartProject(this.m_startProject);
            }
            #endregion
            #region save start mode in JVRStart.bat
            // set command variables
            const string set = "SET USER_APPL_EXE=\"";
            const string comment = "rem SET USER_APPL_EXE=\"";
            const string endQuotes = "\"";
            // Every command starts in its commented form; below, at most one of them is switched
            // to the active SET form.
            string setJVRT, setJVER, setExtApp;
            setJVRT = comment + fileJetViewRuntime + endQuotes;
            setJVER = comment + fileJVER + endQuotes;
            setExtApp = comment + m_startApplication + endQuotes;
            // When several flags are set, JVER comes first, then the runtime, then the external
            // program. Example: with m_hasStartApplication, m_hasStartJetViewRuntime and
            // m_hasStartJVER all true, only setJVER loses its "rem " prefix. With
            // m_hasStartApplication false all three stay commented, whatever the other flags say.
            if (this.m_hasStartApplication)
            {
                if (this.m_hasStartJVER)
                {
                    setJVER = set + fileJVER + endQuotes;
                }
                else if (this.m_hasStartJetViewRuntime)
                {
                    setJVRT = set + fileJetViewRuntime + endQuotes;
                }
                else if (this.m_hasStartExternalApplication)
                {
                    setExtApp = set + m_startApplication + endQuotes;
                }
            }
            // A missing batch file is first created from the default template, which already
            // contains a $1 line and three commented SET lines, so the rewrite below has a block
            // to update.
            if (!File.Exists(fileJVRStart))
            {
                CreateJVRStartFile(fileJVRStart);
            }
            //does JVRStartfile exist?
            // if (JVRStart.bat exist)
            if(File.Exists(fileJVRStart))
            {
                StreamReader srJVRStart = null;
                // Both writers are declared outside the try so that the catch can close them.
                StreamWriter swMemoryStream = null;
                try
                {
                    srJVRStart = File.OpenText(fileJVRStart);
                    // Output is built in memory because the file is still open for reading; it is
                    // written back only after all input has been copied.
                    Stream ms = new MemoryStream();
                    swMemoryStream = new StreamWriter(ms);
                    swMemoryStream.AutoFlush = false;
                    string line;
                    while ((line = srJVRStart.ReadLine()) != null)
                    {
                        // Each input line is copied before it is examined, so the matched line
                        // itself survives; the SET lines consumed afterwards by ReadLine inside the
                        // block are dropped and replaced by the new commands.
                        swMemoryStream.WriteLine(line);
                        // if ($1 statement exists)
                        if (line.Length >= 6)
                        {
                            if (line.Substring(4, 2) == "$1" || line.StartsWith("rem  Add your application and needed files here", StringComparison.CurrentCultureIgnoreCase))
                            {
                                if (line.StartsWith("rem  Add your application and needed files here", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                    // a $1 line after the marker is kept as well
                                    if (line.Substring(4, 2) == "$1")
                                        swMemoryStream.WriteLine(line);
                                }
                                // readonly = false
                                if (line.Substring(4, 2) == "$1")
                                {
                                    // Advances past the $1 line to the old first SET line.
                                    readonlyValue = false;
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                }
                                // if (readonly = true)
                                if (readonlyValue)
                                {
                                    // write $1 statement to JVRStart.bat
                                    swMemoryStream.WriteLine("rem $1 (don't delete this line)");
                                }
                                //write SET USER_APPL_EXE= in JVRStart.bat for JetViewRuntime
                                swMemoryStream.WriteLine(setJVRT);
                                // The old first SET line is replaced by setJVRT; when no $1 line
                                // existed, a new "rem $1" line was inserted before it, so the next
                                // load reads three lines. This read consumes the old second line,
                                // which setJVER replaces.
                                line = srJVRStart.ReadLine();
                                if (line == null)
                                    break;

                                // write SET USER_APPL_EXE = in JVRStart.bat for JVER
                                swMemoryStream.WriteLine(setJVER);

                                // if (readonly = false)
                                if (!readonlyValue)
                                {
                                    // Only a file that already had a $1 line has an old third line
                                    // to consume; otherwise setExtApp is inserted as a new line,
                                    // and copying then continues with the rest of the file.
                                    line = srJVRStart.ReadLine();
                                    if (line == null)
                                        break;
                                }
                                // write SET USER_APPL_EXE= in JVRStart.bat for external application            
                                swMemoryStream.WriteLine(setExtApp);
                            }
                        }

                    }
                    // The reader must be closed before the same file is reopened with
                    // FileMode.Truncate, which empties it for the copy.
                    srJVRStart.Close();
                    // write all data to memory stream
                    swMemoryStream.Flush();
                    // copy data from memory stream to JVRStart.bat file
                    FileStream fsJVRStart = new FileStream(fileJVRStart, FileMode.Truncate);
                    // After Flush the memory stream sits at its end, so it is rewound to copy from
                    // its first byte.
                    swMemoryStream.BaseStream.Seek(0, SeekOrigin.Begin);
                    int iValue;
                    // Copies byte by byte while ReadByte returns a value above zero; it returns -1
                    // at the end of the stream.
                    while ((iValue = swMemoryStream.BaseStream.ReadByte()) > 0)
                    {
                        fsJVRStart.WriteByte((byte)iValue);
                    }
                    swMemoryStream.Close();
                    fsJVRStart.Flush();
                    fsJVRStart.Close();              
                    return true;
                }
                catch (Exception)
                {
                    // Errors from reading, truncating or copying are swallowed and reported only
                    // as false.
                    if (srJVRStart != null)
                    {
                        srJVRStart.Close();
                    }
                    if (swMemoryStream != null)
                    {
                        swMemoryStream.Close();
                    }
                }
            }
            #endregion
            return false;
        }

        /// <summary>
        /// Creates new "Hello World" JVRStart.bat file
        /// </summary>
        /// <param name="fileJVRStart"> Path of JVRStart.bat file</param>
        private void CreateJVRStartFile(string fileJVRStart)
        {
            StreamWriter swJVRStartBat = null;
            try
            {
            // CreateText creates the file or overwrites an existing one. The content is the layout
            // that load and save parse: a header, then the $1 line and three commented SET lines
            // in the fixed order runtime, JVER, external program.
            swJVRStartBat = File.CreateText(fileJVRStart);
            if (swJVRStartBat != null)
            {
                swJVRStartBat.WriteLine("@echo off");
                swJVRStartBat.WriteLine("rem  ===============================================================");
                swJVRStartBat.WriteLine("rem  Solnolia AG");
                swJVRStartBat.WriteLine("rem  (c) 2007 Copyright Solnolia AG, Sampletown");
                swJVRStartBat.WriteLine("rem");
                swJVRStartBat.WriteLine("rem  WARNING: Don't modify this file!!!");
                swJVRStartBat.WriteLine("rem  Start one of the following apps at Startup of device");
                swJVRStartBat.WriteLine("rem  JetViewCERT.exe");
                swJVRStartBat.WriteLine("rem  JVERCE.exe");
                swJVRStartBat.WriteLine("rem  UserDefinedApplication");
                swJVRStartBat.WriteLine("rem  ===============================================================");
                swJVRStartBat.WriteLine("echo %0 ");
                swJVRStartBat.WriteLine("");
                swJVRStartBat.WriteLine("rem Add your application and needed files here");
                swJVRStartBat.WriteLine("rem $1 (don't delete this line)");
                swJVRStartBat.WriteLine("rem SET USER_APPL_EXE=\"\\Flash\\Solnolia\\JetViewRuntime\\JetViewCERT.exe\"");
                swJVRStartBat.WriteLine("rem SET USER_APPL_EXE=\"\\Flash\\Solnolia\\JVER\\JVERCE.exe\"");
                swJVRStartBat.WriteLine("rem SET USER_APPL_EXE=\"\\Flash\\Solnolia Files\\MyApplication.exe\"");
                swJVRStartBat.WriteLine("");
                swJVRStartBat.WriteLine("rem  Looking for all needed files");
                // At boot the START below runs only when the file named by the active SET exists;
                // otherwise control jumps to the end label.
                swJVRStartBat.WriteLine("IF NOT EXIST %USER_APPL_EXE% GOTO STARTAPP_DONE");
                swJVRStartBat.WriteLine("");
                swJVRStartBat.WriteLine("rem  All needed files were found, so we can start user application");
                swJVRStartBat.WriteLine("echo Starting user application %USER_APPL_EXE%");
                swJVRStartBat.WriteLine("START %USER_APPL_EXE%");
                swJVRStartBat.WriteLine("GOTO STARTAPP_DONE");
                swJVRStartBat.WriteLine("");
                swJVRStartBat.WriteLine(":STARTAPP_DONE");
                swJVRStartBat.WriteLine("echo %0 done.");
                swJVRStartBat.Flush();
                swJVRStartBat.Close();
                // Set to null after closing so that the catch does not close it a second time.
                swJVRStartBat = null;
            }
            }
            catch (Exception)
            {
                if (swJVRStartBat != null)
                {
                    swJVRStartBat.Close();
                }
            }
        }

        /// <summary>
        /// Reads in ("Flash\Solnolia\JVER\JVERDeviceCE.xml") the StartProject path of the JVER DemoApplication              
        /// </summary>
        /// <returns>
        /// path of JVER DemoApplication
        /// </returns>
        protected string LoadJVERStartProject()
        {
            // Stays "" when the file, the element or its Path attribute is missing; a missing
            // attribute throws inside the try, and that exception is swallowed.
            string startProjectJVER = "";
            if (File.Exists(fileJVERDevice))
            {
                XmlDocument xml = new XmlDocument();
                FileStream fs = null;
                try
                {
                    fs = new FileStream(fileJVERDevice, FileMode.Open, FileAccess.Read);
                    XmlTextReader reader = new XmlTextReader(fs);
                    // A null XmlResolver keeps the reader from fetching external DTDs or entities
                    // named in the file.
                    reader.XmlResolver = null;
                    xml.Load(reader);
                    // The stream is closed right after loading because the document keeps its own
                    // copy of the content.
                    fs.Close();
                    XmlNode node = xml.SelectSingleNode("JVER-DeviceConfig/Start-Project");
                    if (node != null)
                    {
                        startProjectJVER = node.Attributes["Path"].Value;
                    }
                }
                catch (Exception)
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            return (string)startProjectJVER.Clone();
        }

        /// <summary>
        ///  Writes to "Flash\Solnolia\JVER\JVERDeviceCE.xml" the StartProject path of the JVER DemoApplication
        /// </summary>
        /// <param name="StartProject"> Startpath of the JVER demoApplication</param>
        /// <returns>
        /// true, if file JVerDeviceCE.xml was found and path of JVER project could be written.
        /// false, file JVerDeviceCE.xml wasn't found or path of JVER project couldn't be written.
        /// </returns>
        protected bool SaveJVERStartProject(string StartProject)
        {
            if (File.Exists(fileJVERDevice))
            {
                XmlDocument xml = new XmlDocument();
                FileStream fs = null;
                try
                {
                    fs = new FileStream(fileJVERDevice, FileMode.Open, FileAccess.Read);
                    XmlTextReader reader = new XmlTextReader(fs);
                    reader.XmlResolver = null;
                    xml.Load(reader);
                    // Closed before Save because Save reopens the same path for writing.
                    fs.Close();
                    XmlNode node = xml.SelectSingleNode("JVER-DeviceConfig/Start-Project");
                    if (node != null)
                    {
                        XmlAttribute xAttr = node.Attributes["Path"];
                        if (xAttr != null)
                        {
                            xAttr.Value = StartProject;
                            // Save rewrites the whole file from the loaded document, so only the
                            // Path value changes.
                            xml.Save(fileJVERDevice);
                            return true;
                        }
                    }
                }
                catch (Exception)
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            return false;
        }

        /// <summary>
        ///  Read StartPage of JetViewRuntime via register.
        ///  Save value in HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\Start Page with "file:\\*" to save password, if local project.
        ///  Remove "file://" string before start project, because of getting the local path.
        /// </summary>
        /// <returns>
        /// path of JetViewRuntime project
        /// </returns>
        protected string LoadJetViewRuntimeStartProject()
        {
            // Stays "" when the key or value is missing: a null key or value makes the following
            // calls throw, and the catch swallows the exception.
            string startProject="";
            Microsoft.Win32.RegistryKey rk = null;
            try
            {
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main");             
                startProject = (string)rk.GetValue(@"Start Page");            
                //  Remove "file://" string before start project, because of geting the local path
                if (startProject.StartsWith("file:\\\\", StringComparison.CurrentCultureIgnoreCase))
                {
                    // The literal "file:\\\\" is the 7-character text file:\\, so Substring(7)
                    // strips it; for example file:\\\Flash\demo.jview becomes \Flash\demo.jview.
                    startProject = startProject.Substring(7);
                }
                rk.Close();           
            }
            catch (Exception)
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return (string)startProject.Clone();
        }

        /// <summary>
        /// Save startPage of JetviewRuntime in register
        /// </summary>
        /// <param name="StartProject"> Start project of JetViewRuntime</param>
        /// <returns>true, if successful</returns>
        protected bool SaveJetViewRuntimeStartProject(string StartProject)
        {
            // The key is opened writable; if it is missing, rk is null, and SetValue throws into
            // the catch.
            Microsoft.Win32.RegistryKey rk = null;
            try
            {
                //works only, with "file:\\"+JetViewProject
                rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Internet Explorer\Main", true);               
                //  Save value in HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\Start Page with "file:\\*" to save password, if local Project.
                if (!StartProject.StartsWith("file:\\\\", StringComparison.CurrentCultureIgnoreCase))
                {
                    // Adds the same 7-character prefix that LoadJetViewRuntimeStartProject strips,
                    // so a round trip returns the path unchanged; a value that already has the
                    // prefix is kept as it is.
                    StartProject = "file:\\\\" + StartProject;
                }
                rk.SetValue(@"Start Page",  StartProject, Microsoft.Win32.RegistryValueKind.String);
                // Flush asks for the changed key to be written out before it is closed.
                rk.Flush();
                rk.Close();
            }
            catch (Exception)
            {
                if (rk != null)
                {
                    rk.Close();
                }
            }
            return false;
        }

        /// <summary>
        /// Import startup settings from xml node.
        /// </summary>
        public override bool ImportConfigFromXML(XmlNode dataNode)
        {
            // A missing child element leaves its field unchanged, and IsModified is set only when
            // a present value differs. int.Parse throws on non-numeric text, and that exception is
            // not caught here.
            if (dataNode != null)
            {
                bool newVal;
                XmlNode node = dataNode.SelectSingleNode("HasStartup");
                if (node != null)
                {
                    // Any value above zero means true: "1" gives true, while "0" or "-1" give
                    // false.
                    newVal = Utils.GetBoolValFromInt(int.Parse(node.InnerText));
                    if (this.m_hasStartApplication != newVal)
                    {
                        this.m_hasStartApplication = newVal;
                        this.IsModified = true;
                    }
                }
                node = dataNode.SelectSingleNode("HasStartJetViewRT");
                if (node != null)
                {
                    newVal = Utils.GetBoolValFromInt(int.Parse(node.InnerText));
                    if (this.m_hasStartJetViewRuntime != newVal)
                    {
                        this.m_hasStartJetViewRuntime = newVal;
                        this.IsModified = true;
                    }
                }
                node = dataNode.SelectSingleNode("HasStartJVER");
                if (node != null)
                {
                    newVal = Utils.GetBoolValFromInt(int.Parse(node.InnerText));
                    if (this.m_hasStartJVER != newVal)
                    {
                        this.m_hasStartJVER = newVal;
                        this.IsModified = true;
                    }
                }
                node = dataNode.SelectSingleNode("StartProject");
                // Text fields are compared by string value; an empty element sets the field to "".
                if (node != null && this.m_startProject != node.InnerText)
                {
                    this.m_startProject = node.InnerText;
                    this.IsModified = true;
                }
                // The element name's spelling must match the one written by ExportConfigToXML
                // exactly.
                node = dataNode.SelectSingleNode("HasStartexternal");
                if (node != null)
                {
                    newVal = Utils.GetBoolValFromInt(int.Parse(node.InnerText));
                    if (this.m_hasStartExternalApplication != newVal)
                    {
                        this.m_hasStartExternalApplication = newVal;
                        this.IsModified = true;
                    }
                }
                node = dataNode.SelectSingleNode("StartExternal");
                if (node != null && this.m_startApplication != node.InnerText)
                {
                    this.m_startApplication = node.InnerText;
                    this.IsModified = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Export startup settings into xml file.
        /// </summary>
        public override bool ExportConfigToXML(XmlTextWriter writer)
        {
            // Writes the six elements in the order ImportConfigFromXML reads them, with flags as
            // "1" or "0" so that GetBoolValFromInt reads them back; the caller must open and close
            // the enclosing element.
            if (writer != null)
            {
                writer.WriteElementString("HasStartup", this.m_hasStartApplication ? "1" : "0");
                writer.WriteElementString("HasStartJetViewRT", this.m_hasStartJetViewRuntime ? "1" : "0");
                writer.WriteElementString("HasStartJVER", this.m_hasStartJVER ? "1" : "0");
                writer.WriteElementString("StartProject", this.m_startProject);
                writer.WriteElementString("HasStartexternal", this.m_hasStartExternalApplication ? "1" : "0");
                writer.WriteElementString("StartExternal", this.m_startApplication);
                return true;
            }
            return false;
        }
        #endregion
    }
}
