/*
 * Provides a device file picker that lists folders and files under backslash paths, where "\" is
 * the root. Setting CurrentDirectory checks the folder through Common.DevicePath.Map, falls back
 * to the root, updates the path label and the Up button, and calls SelectDirectory to refill the
 * list. Nothing is listed until OnLoad sets m_Loaded, so folder and filter choices made earlier
 * are first listed then. Picking a file stores its bare name in CurrentFileName, and FileName
 * joins it to the current folder. OK refuses a blank name and otherwise closes the form, as Cancel
 * and Escape do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;
using JVDeviceManager.Controls;
using JVDeviceManager.FileOpenSave;

namespace JVDeviceManager
{
    public class JVOpenSaveFileDialog : FormBase
    {
        #region private type declarations

        /// <summary>
        /// Layout for the SHGetFileInfo call: the display and type names are fixed-length strings
        /// of 260 and 80 characters, and the marshalled size of this struct is passed as
        /// cbSizeFileInfo.
        /// </summary>
        public struct SHFILEINFO
        {
            public IntPtr hIcon;		// out: icon

            public IntPtr iIcon;		// out: icon branch

            public uint dwAttributes;	// out: system attributes (ptropterties!!)

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;// out: display name

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;	// type name (not used)
        };

        /// <summary>
        /// SelectDirectory combines SHGFI_ICON with SHGFI_SMALLICON to receive a small icon handle
        /// in hIcon.
        /// </summary>
        public const uint SHGFI_ICON = 0x100;		// out: icon
        public const uint SHGFI_LARGEICON = 0x0;	// out:large icon
        public const uint SHGFI_SMALLICON = 0x1;	// out:small icon

        #endregion

        #region private properties

        /// <summary>
        /// Members of this class
        /// </summary>
        private string m_Filter;
        /// <summary>
        /// Kept as the caller gave it; CurrentDirectory holds the slash-converted copy.
        /// </summary>
        private string m_InitialDirectory;
        /// <summary>
        /// Parsed form of m_Filter; while it is still null, SelectDirectory lists every file with
        /// "*".
        /// </summary>
        private FilterString m_FilterCollection;
        /// <summary>
        /// Device path with backslashes and no trailing separator, "\" for the root.
        /// </summary>
        private string m_currentDirectory;
        private string m_currentFileName;
        /// <summary>
        /// Set by OnLoad; until then SelectDirectory returns without touching the list.
        /// </summary>
        private bool m_Loaded;

        /// <summary>
        /// Controls of this object
        /// </summary>
        private FileListView lvFiles;
        private JVComboBox cbFileType;
        private JVTextBox edFileName;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblPath;
        private JVImageButton btnFolderNew;
        private JVImageButton btnFolderUp;
        private System.Windows.Forms.PictureBox pbDirectory;

        /// <summary>
        /// Retrieves information about an object in the file system, such as a file, folder, 
        /// directory, or drive root.
        /// </summary>
        /// <remarks>
        /// Documentation about SHGetFileInfo on http://www.pinvoke.net/default.aspx/coredll.SHGetFileInfo
        /// </remarks>
        /// <param name="pszPath">A pointer to a null-terminated string of maximum length MAX_PATH that contains the path and file name.</param>
        /// <param name="dwFileAttributes">A combination of one or more file attribute flags.</param>
        /// <param name="psfi">Pointer to a SHFILEINFO structure to receive the file information.</param>
        /// <param name="cbSizeFileInfo">The size, in bytes, of the SHFILEINFO structure pointed to by the psfi parameter.</param>
        /// <param name="uFlags">The flags that specify the file information to retrieve.</param>
        /// <returns></returns>
        [DllImport("coredll.dll")]
        public static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbSizeFileInfo,
            uint uFlags
            );

        #endregion

        #region public properties

        public JVOpenSaveFileDialog() : base()
        {
            // Must be false before the two initializers run, because setting the initial directory
            // calls SelectDirectory, which has to skip listing before the form is loaded.
            m_Loaded = false;

            InitializeComponent();
            InternalInitializeComponent();
        }

        #endregion

        #region private methods

        /// <summary>
        /// The list gets only the Name column, so the "Directory" or "File" tag that
        /// SelectDirectory stores in each item's second subitem is never shown.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(JVOpenSaveFileDialog));
            this.lvFiles = new FileListView();
            this.cbFileType = new JVComboBox();
            this.edFileName = new JVTextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblType = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.pbDirectory = new System.Windows.Forms.PictureBox();
            this.btnFolderNew = new JVImageButton();
            this.btnFolderUp = new JVImageButton();
            this.SuspendLayout();
            // 
            // lvFiles
            // 
            this.lvFiles.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top
                        | System.Windows.Forms.AnchorStyles.Bottom
                        | System.Windows.Forms.AnchorStyles.Left
                        | System.Windows.Forms.AnchorStyles.Right);
            this.lvFiles.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvFiles.Location = new System.Drawing.Point(4, 24);
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.Size = new System.Drawing.Size(309, 112);
            this.lvFiles.TabIndex = 2;
            this.lvFiles.View = System.Windows.Forms.View.Details;
            this.lvFiles.Columns.Add("Name", 285, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvFiles.ItemActivate += new System.EventHandler(this.lvFiles_ItemActivate);
            this.lvFiles.SelectedIndexChanged += new System.EventHandler(this.lvFiles_SelectedIndexChanged);
            // 
            // cbFileType
            // 
            this.cbFileType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left)));
            this.cbFileType.Location = new System.Drawing.Point(70, 163);
            this.cbFileType.Name = "cbFileType";
            this.cbFileType.Size = new System.Drawing.Size(243, 23);
            this.cbFileType.TabIndex = 4;
            this.cbFileType.SelectedValueChanged += new System.EventHandler(this.cbFileType_SelectedValueChanged);
            // 
            // edFileName
            // 
            this.edFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Left)));
            this.edFileName.Location = new System.Drawing.Point(70, 138);
            this.edFileName.Name = "edFileName";
            this.edFileName.Size = new System.Drawing.Size(243, 23);
            this.edFileName.TabIndex = 3;
            this.edFileName.Validated += new System.EventHandler(this.edFileName_Validated);
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblName.Location = new System.Drawing.Point(4, 141);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(60, 20);
            this.lblName.Text = "&Name:";
            // 
            // lblType
            // 
            this.lblType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblType.Location = new System.Drawing.Point(4, 166);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(60, 20);
            this.lblType.Text = "&Type:";
            // 
            // lblPath
            // 
            this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPath.Location = new System.Drawing.Point(22, 3);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(214, 20);
            this.lblPath.Text = @"\Flash\Solnolia\System";
            // 
            // pbDirectory
            // 
            this.pbDirectory.Image = ((System.Drawing.Image)(resources.GetObject("pbDirectory.Image")));
            this.pbDirectory.Location = new System.Drawing.Point(4, 4);
            this.pbDirectory.Name = "pbDirectory";
            this.pbDirectory.Size = new System.Drawing.Size(16, 16);
            // 
            // btnFolderNew
            // 
            this.btnFolderNew.Enabled = false;
            this.btnFolderNew.Location = new System.Drawing.Point(292, 2);
            this.btnFolderNew.Name = "btnFolderNew";
            this.btnFolderNew.Size = new System.Drawing.Size(21, 21);
            this.btnFolderNew.TabIndex = 5;
            this.btnFolderNew.Click += new System.EventHandler(this.btnFolderNew_Click);
            // 
            // btnFolderUp
            // 
            this.btnFolderUp.Location = new System.Drawing.Point(271, 2);
            this.btnFolderUp.Name = "btnFolderUp";
            this.btnFolderUp.Size = new System.Drawing.Size(21, 21);
            this.btnFolderUp.TabIndex = 6;
            this.btnFolderUp.Click += new System.EventHandler(this.btnFolderUp_Click);
            // 
            // JVOpenSaveFileDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.btnFolderUp);
            this.Controls.Add(this.btnFolderNew);
            this.Controls.Add(this.pbDirectory);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.lblType);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.edFileName);
            this.Controls.Add(this.cbFileType);
            this.Controls.Add(this.lvFiles);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JVOpenSaveFileDialog";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Runs after the name box passes validation on losing focus; the typed text becomes
        /// CurrentFileName as is, without any path being split out of it.
        /// </summary>
        private void edFileName_Validated(object sender, EventArgs e)
        {
            this.FileName = this.edFileName.Text;
        }

        /// <summary>
        /// Only the first selected item counts, and a folder leaves the file name unchanged.
        /// </summary>
        private void lvFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListViewItem selItem;
            foreach (int selectedInd in this.lvFiles.SelectedIndices)
            {
                selItem = this.lvFiles.Items[selectedInd];
                if (selItem != null)
                {
                    if (selItem.SubItems[1].Text.CompareTo("Directory") == 0)
                    {
                        break;
                    }
                    this.CurrentFileName = selItem.Text;
                    break;
                }
            }
        }

        /// <summary>
        /// The path is joined with a backslash unless the current folder is the root: "\" plus
        /// "Flash" gives "\Flash", and "\Flash" plus "Docs" gives "\Flash\Docs". A file is instead
        /// taken as the name and confirmed through buttonOK_Click.
        /// </summary>
        private void lvFiles_ItemActivate(object sender, EventArgs e)
        {
            ListViewItem selItem;
            StringBuilder newDir;
            foreach (int selectedInd in this.lvFiles.SelectedIndices)
            {
                selItem = this.lvFiles.Items[selectedInd];
                if (selItem != null)
                {
                    if (selItem.SubItems[1].Text.CompareTo("Directory") == 0)
                    {
                        newDir = new StringBuilder(CurrentDirectory);
                        if (newDir.Length > 1)
                        {
                            newDir.Append(@"\");
                        }
                        newDir.Append(selItem.Text);
                        CurrentDirectory = newDir.ToString();
                        break;
                    }
                    this.CurrentFileName = selItem.Text;
                    this.buttonOK_Click(sender, e);
                    break;
                }
            }
        }

        /// <summary>
        /// Loads the Up and New button images from embedded GIFs and sets the starting folder to
        /// the root. KeyPreview lets the form see Escape before its controls do.
        /// </summary>
        private void InternalInitializeComponent()
        {
            btnFolderNew.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons.FolderNew.gif"));
            btnFolderNew.GreyImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons.FolderNewGrey.gif"));
            btnFolderUp.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons.FolderUp.gif"));
            btnFolderUp.GreyImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".FileOpenSave.Icons.FolderUpGrey.gif"));

            InitialDirectory = @"\";
            edFileName.Focus();

            this.KeyPreview = true;
            this.KeyDown += new KeyEventHandler(JVOpenSaveFileDialog_KeyDown);
        }

        /// <summary>
        /// Escape or Cancel closes the dialog only while a button or the name box has focus; from
        /// the list or the type box the key is left unhandled and passes on to that control.
        /// </summary>
        private void JVOpenSaveFileDialog_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Cancel:
                case Keys.Escape:
                    if (
                        this.btnFolderUp.Focused ||
                        this.btnFolderNew.Focused ||
                        this.buttonCancel.Focused ||
                        this.buttonOK.Focused ||
                        this.edFileName.Focused
                        )
                    {
                        buttonCancel_Click(sender, e);
                        e.Handled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Returns a plain base DialogData rather than a derived type.
        /// </summary>
        public override DialogData CreateDialogData()
        {
            return new DialogData();
        }

        #endregion

        #region protected methods

        /// <summary>
        /// The base OnLoad runs first; then the flag is raised and the folder chosen before loading
        /// is listed for the first time.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            m_Loaded = true;
            SelectDirectory(CurrentDirectory);
        }

        #endregion

        #region eventhandler

        /// <summary>
        /// Drops the last path segment. "\Flash\Docs" splits into "", "Flash" and "Docs"; the loop
        /// keeps the non-empty parts before the last, giving "\Flash\", and removing the trailing
        /// backslash leaves "\Flash". "\Flash" splits into only two parts, so the result is the
        /// root "\".
        /// </summary>
        private void btnFolderUp_Click(object sender, EventArgs e)
        {
            string[] dirs = m_currentDirectory.Split('\\');
            StringBuilder dirBuilder = new StringBuilder(128);
            dirBuilder.Append(@"\");
            if (dirs.Length > 2)
            {
                for (int i = 0; i < dirs.Length - 1; i++)
                {
                    if (dirs[i].Length > 0)
                    {
                        dirBuilder.Append(dirs[i]);
                        dirBuilder.Append(@"\");
                    }
                }
                dirBuilder.Remove(dirBuilder.Length - 1, 1);
            }
            CurrentDirectory = dirBuilder.ToString();
        }

        private void btnFolderNew_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region properties
        /// <summary>
        /// Setting a filter reparses it and rebinds the type box; from then on SelectDirectory
        /// lists only files matching the selected pattern.
        /// </summary>
        public string Filter
        {
            get { return m_Filter; }
            set
            {
                m_Filter = value;
                m_FilterCollection = new FilterString(value);
                UpdateFilterInComboBox();
            }
        }

        /// <summary>
        /// Description is the text shown in the box, and FilterPattern becomes SelectedValue, which
        /// SelectDirectory passes to Directory.GetFiles as the search pattern.
        /// </summary>
        private void UpdateFilterInComboBox()
        {
            this.SuspendLayout();
            this.cbFileType.SuspendLayout();
            this.cbFileType.DataSource = m_FilterCollection.FilterCollection;
            this.cbFileType.DisplayMember = "Description";
            this.cbFileType.ValueMember = "FilterPattern";
            this.cbFileType.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Relists the current folder whenever the chosen pattern changes.
        /// </summary>
        private void cbFileType_SelectedValueChanged(object sender, EventArgs e)
        {
            SelectDirectory(CurrentDirectory);
        }

        public string InitialDirectory
        {
            get { return m_InitialDirectory; }
            // A null value is ignored, and the previous folder stays.
            set { if (value != null)
                {
                    m_InitialDirectory = value;
                    // Mono's path functions give a device folder with forward slashes (/Flash/Projects)
                    CurrentDirectory = value.Replace('/', '\\');
                }
            }
        }

        /// <summary>
        /// The getter joins folder and name with a backslash unless the folder is the root:
        /// "\Flash" and "a.txt" give "\Flash\a.txt", and "\" and "a.txt" give "\a.txt". The setter
        /// stores the value only as the name part.
        /// </summary>
        public string FileName
        {
            get
            {
                StringBuilder filename = new StringBuilder();
                filename.Append(CurrentDirectory);
                if (CurrentDirectory.Length > 1)
                {
                    filename.Append(@"\");
                }
                filename.Append(CurrentFileName);
                return filename.ToString();
            }
            set
            {
                CurrentFileName = value;
            }
        }

        protected string CurrentDirectory
        {
            get { return m_currentDirectory; }
            set
            {
                // An unknown folder is replaced by the root rather than rejected. The Up button is
                // enabled only below the root. Any exception from mapping or listing is swallowed,
                // leaving whatever state had been reached.
                try
                {
                    if (Directory.Exists(Common.DevicePath.Map(value)))
                    {
                        m_currentDirectory = value;
                    }
                    else
                    {
                        m_currentDirectory = @"\";
                    }
                    this.lblPath.Text = m_currentDirectory;
                    SelectDirectory(m_currentDirectory);
                    if (m_currentDirectory.Length > 1)
                    {
                        this.btnFolderUp.Enabled = true;
                    }
                    else
                    {
                        this.btnFolderUp.Enabled = false;
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        protected string CurrentFileName
        {
            get { return m_currentFileName; }
            set
            {
                // Keeps the name box in step with the field and selects its text, so typing
                // replaces it.
                try
                {
                    m_currentFileName = value;
                    this.edFileName.Text = value;
                    this.edFileName.SelectAll();
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Rebuilds the list for one folder, hidden while it fills: all folders come first, then
        /// the files. The image list is reset so shell icons start after the built-in ones, and a
        /// folder that no longer exists falls back to the root.
        /// </summary>
        private void SelectDirectory(string directory)
        {
            if (m_Loaded)
            {
                Cursor.Current = Cursors.WaitCursor;

                this.lvFiles.Visible = false;

                try
                {
                    this.lvFiles.Items.Clear();

                    int imgCount = this.lvFiles.ResetImageList();
                
                    // A folder is shown with the storage icon only when its attributes include
                    // both Directory and Temporary.
                    FileAttributes ignoreAttributes = FileAttributes.Directory | FileAttributes.Temporary;

                    if (!Directory.Exists(Common.DevicePath.Map(directory)))
                    {
                        directory = @"\";
                    }

                    string[] directories;
                    directories = Directory.GetDirectories(Common.DevicePath.Map(directory));
                    foreach (string dir in directories)
                    {
                        // Splitting on both separators leaves the last segment as the shown name,
                        // whichever slash the mapped path uses.
                        string[] subDirs = dir.Split(new char[] { '\\', '/' });
                        ListViewItem item = new ListViewItem(subDirs[subDirs.Length - 1]);
                        FileInfo dirInfo = new FileInfo(dir);
                        if ((dirInfo.Attributes & ignoreAttributes) == ignoreAttributes)
                        {
                            item.ImageIndex = FileListView.ICO_STORAGE;
                        }
                        else
                        {
                            item.ImageIndex = FileListView.ICO_DIR;
                        }
                        item.SubItems.Add("Directory");
                        this.lvFiles.Items.Add(item);
                    }

                    {
                        string filter = "*";
                        // Once a filter has been set, the pattern selected in the type box is
                        // used; without one, every file is listed.
                        if (m_FilterCollection != null)
                        {
                            filter = cbFileType.SelectedValue.ToString();
                        }
                        string[] files;
                        files = Directory.GetFiles(Common.DevicePath.Map(directory), filter);
                        foreach (string s in files)
                        {
                            string[] dirs = s.Split(new char[] { '\\', '/' });
                            ListViewItem item = new ListViewItem(dirs[dirs.Length - 1]);

                            SHFILEINFO shfi = new SHFILEINFO();
                            try
                            {
                                SHGetFileInfo(s, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICON | SHGFI_SMALLICON);
                            }
                            catch (Exception)
                            {
                            }
                            // without a shell icon the file keeps the list's own file icon
                            item.ImageIndex = FileListView.ICO_FILE;
                            if (shfi.hIcon != IntPtr.Zero)
                            {
                                // Each shell icon is appended to the image list, and its index
                                // counts up from the value ResetImageList returned, so the first
                                // file icon gets index 7 and the next gets 8.
                                Icon ico = Icon.FromHandle(shfi.hIcon);
                                this.lvFiles.SmallImageList.Images.Add(ico);
                                item.ImageIndex = imgCount++;
                            }
                            item.SubItems.Add("File");
                            this.lvFiles.Items.Add(item);
                        }
                
                        this.lvFiles.Visible = true;
                        Cursor.Current = Cursors.Default;
                    }
                }
                catch (Exception ex)
                {
                    // a folder that cannot be listed shows what was listed so far, and why it stopped
                    this.lvFiles.Visible = true;
                    Cursor.Current = Cursors.Default;
                    JVMessageBox.Show(ex.Message);
                }
            }
        }

        #endregion

        #region protected Methods
        protected override void buttonOK_Click(object sender, EventArgs e)
        {
            // A null or whitespace name keeps the dialog open and returns focus to the name box;
            // the answer to the message is not used.
            string fileChars = (CurrentFileName ?? "").Trim();
            if (fileChars.Length < 1)
            {
                StringBuilder infoMessage = new StringBuilder("Please enter a valid Filename!");
                JVMessageBox.Show(infoMessage.ToString(), this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                edFileName.Focus();
                return;
            }
            base.buttonOK_Click(sender, e);
            this.Close();
        }

        /// <summary>
        /// Cancel also closes the form after the base handler has run.
        /// </summary>
        protected override void buttonCancel_Click(object sender, EventArgs e)
        {
            base.buttonCancel_Click(sender, e);
            this.Close();
        }
        #endregion
    }
}
