/*
 * Lists a project's Dll files and extended header files in a two-group list view and hands the
 * chosen full path back through m_CallbackSink.SetDlgParam. The constructor resolves the project
 * from its Guid only when the dialog type string names SelectCodeComponents. OnLoad fills both
 * groups from Model.Instance, so for any other type the list stays empty. OK, or a double-click
 * with exactly one row selected, returns that row's Name; any other selection, or Cancel, returns
 * an empty string. The Dll and header buttons browse for a file, ask through InsertFile whether to
 * copy it into the project folder, register the resulting path with the model and append a row to
 * the matching group.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;

using Solnolia.Common.JetViewSystem;
using Solnolia.JVWorkspace;
using Solnolia.JVDotNetApplications.Dialogs.Base;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVDotNetApplications.Dialogs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class DlgUCSelectFromList : DlgUserControlBase
    {
        /// <summary>
        /// Stays null unless the constructor received the SelectCodeComponents type. The browse
        /// handlers take the project folder from its ItemPath.
        /// </summary>
        private JVProjectItem m_ProjectItem    = null;
        /// <summary>
        /// OnLoad fills the list only for SelectCodeComponents, so this value decides whether the
        /// dialog shows anything.
        /// </summary>
        private SupportedDlgTypes m_ActDlgType = SupportedDlgTypes.None;
        /// <summary>
        /// Both groups are created in OnLoad and reused by the browse handlers to place newly added
        /// rows.
        /// </summary>
        private ListViewGroup m_DllGroup       = null;
        private ListViewGroup m_HeaderGroup = null;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.ColumnHeader columnHeaderFile;
        private System.Windows.Forms.ColumnHeader columnHeaderFilePath;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDll;
        private System.Windows.Forms.Button buttonHeader;

        /// <summary>
        /// Exposes the designer buttons through the base-class overrides as the dialog's cancel and
        /// accept buttons.
        /// </summary>
        public override IButtonControl CancelButton { get { return buttonCancel; } }
        public override IButtonControl OKButton { get { return buttonOk; } }

        //  string variables
        private string m_DialogTitle = "";      //Set in OnLoad

        //  Classes
        public DlgUCSelectFromList(string dlgType, Guid guidProject)
        {
            InitializeComponent();
            // The type is matched against the enum member's name as text, e.g.
            // "SelectCodeComponents". Any other string leaves m_ProjectItem null and m_ActDlgType
            // at NotInitialised.
            if (dlgType.Equals(SupportedDlgTypes.SelectCodeComponents.ToString()))
            {
                m_ProjectItem = Model.Instance.GetProjectFromGuid(guidProject);
                m_ActDlgType  = SupportedDlgTypes.SelectCodeComponents;
            }
            // Wired here rather than in InitializeComponent; it reuses the OK handler.
            listViewFiles.DoubleClick += new EventHandler(listViewFiles_DoubleClick);
        }

        /// <summary>
        /// Returns an empty title until OnLoad sets it.
        /// </summary>
        public override string Text { get { return m_DialogTitle; } }
        // Override Windows Form-Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps the first column's share of the width across resizes. The ratio is taken before
        /// base.OnSizeChanged and reapplied afterwards. For example, 184 of 592 px is about 0.31,
        /// so at 800 px the first column becomes 248 (the cast truncates) and the second takes the
        /// remaining 552.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            float columnWidthPercent = listViewFiles.Columns[0].Width;
            columnWidthPercent /= listViewFiles.ClientSize.Width;

            base.OnSizeChanged(e);
            listViewFiles.Columns[0].Width = (int) ( listViewFiles.ClientSize.Width * columnWidthPercent );
            // The second column takes whatever the first leaves, so together they fill the client
            // width.
            listViewFiles.Columns[1].Width = listViewFiles.ClientSize.Width - listViewFiles.Columns[0].Width;
        }
        //  Overwritten methods
        protected override void OnLoad(EventArgs e)
        {
            // Without a callback sink nothing is filled and base.OnLoad is skipped as well.
            if ((null == m_CallbackSink) || (null == listViewFiles))
                return;

            this.Cursor = Cursors.WaitCursor;
            // Clearing first makes a repeated load rebuild the list instead of appending duplicate
            // groups and rows.
            listViewFiles.Items.Clear();
            listViewFiles.Groups.Clear();

            if (m_ActDlgType == SupportedDlgTypes.SelectCodeComponents)
            {
                //  Seitentitel setzen
                m_DialogTitle = "Select a Dll-file";

                //  Options-Gruppe hinzufügen
                m_DllGroup = new ListViewGroup("Dll-files (.dll)");
                listViewFiles.Groups.Add(m_DllGroup);

                m_HeaderGroup = new ListViewGroup("extended Header-files (.h)");
                listViewFiles.Groups.Add(m_HeaderGroup);

                //  Dateien-Optionen in die Gruppe einfügen
                List<JVFileItem> files = Model.Instance.GetFileItemsByType(m_ProjectItem, WorkspaceItemType.CodeComponent, true);
                AddJVFilesToListViewGroup(files, m_DllGroup);

                List<JVFileItem> headers = Model.Instance.GetFileItemsByType(m_ProjectItem, WorkspaceItemType.CodeComponentHeader, true);
                AddJVFilesToListViewGroup(headers, m_HeaderGroup);
            }
            base.OnLoad(e);
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Adds one row per file, keyed by the full path in Name, and shows the file name and its
        /// directory. A path already in the list, in any group, is skipped, so a file returned for
        /// both types appears only in the group filled first. After a row is added, the COM wrapper
        /// of that file is released and the remaining count is traced. A null list or group adds
        /// nothing.
        /// </summary>
        private void AddJVFilesToListViewGroup( List<JVFileItem> files, ListViewGroup group )
        {
            if (null == files || null == group)
                return;

            ListViewItem item = null;
            string strFile = null; //Path
            int iRefCount;
            foreach (JVFileItem file in files)
            {
                item  = null;
                strFile = null;
                strFile = file.ItemPath;
                // The string indexer looks a row up by its Name and yields null when no row has
                // that key.
                item = listViewFiles.Items[strFile];
                if(null == item)
                {
                    item = new ListViewItem( new string[]{ Path.GetFileName(strFile), 
                                                           Path.GetDirectoryName(strFile)}, group);
                    item.Name = strFile;
                    listViewFiles.Items.Add(item);
                    // Released only after ItemPath has been read; the file object is not used
                    // again afterwards.
                    iRefCount = System.Runtime.InteropServices.Marshal.ReleaseComObject(file);
                    System.Diagnostics.Trace.WriteLine("DlgUCSelectFromList-->AddJVFilesToListViewGroup JVFile-counter: " + iRefCount.ToString());
                }
            }
        }

        //  Eventhandler
        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (null != m_CallbackSink)
            {
                // MultiSelect is off, so anything other than one selected row means nothing is
                // selected, and an empty string is returned.
                if (1 != listViewFiles.SelectedItems.Count)
                {
                    m_CallbackSink.SetDlgParam(string.Empty);
                    return;
                }
                // Name holds the full path, while the visible text is only the file name.
                string strFile = listViewFiles.SelectedItems[0].Name;
                m_CallbackSink.SetDlgParam(strFile);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (null != m_CallbackSink)
            {
                m_CallbackSink.SetDlgParam(string.Empty);
            }
        }

        private void listViewFiles_DoubleClick(object sender, EventArgs e)
        {
            // Uses the same single-selection condition as buttonOk_Click. That handler ignores its
            // arguments, so null is passed.
            if (listViewFiles.SelectedItems.Count == 1)
                buttonOk_Click(null, null);
        }

        /// <summary>
        /// Browses for one .dll file and stores its folder in JVEnvironment.ActualFolder, so the
        /// next browse starts there. InsertFile then offers to copy the file into the project
        /// folder. Only a copy the user confirmed changes the registered path to the copy's. An
        /// IOException while copying shows a message and adds nothing. Any other exception is only
        /// traced.
        /// </summary>
        private void buttonDll_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgBrowseFiles = new OpenFileDialog();
            dlgBrowseFiles.AddExtension = true;
            dlgBrowseFiles.CheckFileExists = true;
            dlgBrowseFiles.CheckPathExists = true;
            dlgBrowseFiles.DefaultExt = "dll";
            dlgBrowseFiles.DereferenceLinks = true;
            dlgBrowseFiles.Filter = "Dll-files (*.dll)|*.dll";
            dlgBrowseFiles.InitialDirectory = JVEnvironment.ActualFolder;
            dlgBrowseFiles.Multiselect = false;
            dlgBrowseFiles.RestoreDirectory = false;
            dlgBrowseFiles.SupportMultiDottedExtensions = false;
            dlgBrowseFiles.Title = "Select a Dll-file";

            if (DialogResult.OK == dlgBrowseFiles.ShowDialog())
            {
                if (!String.IsNullOrEmpty(dlgBrowseFiles.FileName))
                {
                    JVEnvironment.ActualFolder = Path.GetDirectoryName( dlgBrowseFiles.FileName );
                    try
                    {
                        //Check if the selected file is in the current project folder
                        InsertFile dlgInsertFile = new InsertFile();
                        dlgInsertFile.SourcePath = dlgBrowseFiles.FileName;
                        // The trailing backslash is needed because the target path is built by
                        // plain concatenation, e.g. C:\Proj\ plus lib.dll gives C:\Proj\lib.dll.
                        dlgInsertFile.TargetFolder = Path.GetDirectoryName(m_ProjectItem.ItemPath) + "\\";

                        string strTargetFile = null;
                        // Cancelling InsertFile does not abort: strTargetFile stays null and the
                        // original path is registered.
                        if ((DialogResult.OK == dlgInsertFile.ShowDialog(this)        ) &&        //and the user do not cancel the dialog
                            (true == dlgInsertFile.CopyFileToTargetFolder)            )        //and the user want to copy the file to the target folder
                        {
                            //Copy the file to the target folder
                            try
                            {
                                strTargetFile = dlgInsertFile.TargetFolder + Path.GetFileName(dlgBrowseFiles.FileName);
                                // Overwrite is on, so an existing file of the same name in the
                                // project folder is replaced.
                                File.Copy(dlgBrowseFiles.FileName, strTargetFile, true);
                            }
                            catch (IOException)
                            {
                                MessageBox.Show("Cannot copy file to Project folder." + Environment.NewLine + 
                                                "The Targetfile (" + strTargetFile + ")is write protected!", "Error");
                                return;
                            }
                        }
                        ListViewItem itemDll = null;

                        //JVFileItems are created in AddPath and AddFile
                        if (null == strTargetFile)
                        {
                            Model.Instance.AddFile(m_ProjectItem, null, dlgBrowseFiles.FileName);
                            //Add the file to the listview
                            itemDll = new ListViewItem(new string[] { Path.GetFileName(dlgBrowseFiles.FileName), 
                                                                      dlgBrowseFiles.FileName }, m_DllGroup);
                            itemDll.Name = dlgBrowseFiles.FileName;
                            
                       }
                        else
                        {
                            Model.Instance.AddFile(m_ProjectItem, null, strTargetFile);
                            //Add the file to the listview
                            itemDll = new ListViewItem(new string[] { Path.GetFileName(strTargetFile), 
                                                                                strTargetFile }, m_DllGroup);
                            itemDll.Name = strTargetFile;
                            
                        }
                        // The list sorts ascending, so the new row is placed by its name rather
                        // than appended at the end.
                        listViewFiles.Items.Add(itemDll);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same browse, copy and register steps as buttonDll_Click, filtered to .h
        /// files and placed in the header group.
        /// </summary>
        private void buttonHeader_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgBrowseFiles = new OpenFileDialog();
            dlgBrowseFiles.AddExtension = true;
            dlgBrowseFiles.CheckFileExists = true;
            dlgBrowseFiles.CheckPathExists = true;
            dlgBrowseFiles.DefaultExt = "h";
            dlgBrowseFiles.DereferenceLinks = true;
            dlgBrowseFiles.Filter = "Header-files (*.h)|*.h";
            dlgBrowseFiles.InitialDirectory = JVEnvironment.ActualFolder;
            dlgBrowseFiles.Multiselect = false;
            dlgBrowseFiles.RestoreDirectory = false;
            dlgBrowseFiles.SupportMultiDottedExtensions = false;
            dlgBrowseFiles.Title = "Select a extended Header-file";

            if (DialogResult.OK == dlgBrowseFiles.ShowDialog())
            {
                  JVEnvironment.ActualFolder = Path.GetDirectoryName( dlgBrowseFiles.FileName );
                if (!String.IsNullOrEmpty(dlgBrowseFiles.FileName))
                {
                    try
                    {
                        //Check if the selected file is in the current project folder
                        InsertFile dlgInsertFile = new InsertFile();
                        dlgInsertFile.SourcePath = dlgBrowseFiles.FileName;
                        dlgInsertFile.TargetFolder = Path.GetDirectoryName(m_ProjectItem.ItemPath) + "\\";

                        string strTargetFile = null;
                        if ((DialogResult.OK == dlgInsertFile.ShowDialog(this)) &&        //and the user do not cancel the dialog
                            (true == dlgInsertFile.CopyFileToTargetFolder))            //and the user want to copy the file to the target folder
                        {
                            //Copy the file to the target folder
                            try
                            {
                                strTargetFile = dlgInsertFile.TargetFolder + Path.GetFileName(dlgBrowseFiles.FileName);
                                // Overwrite is on here as well, so a header of the same name in
                                // the project folder is replaced.
                                File.Copy(dlgBrowseFiles.FileName, strTargetFile, true);
                            }
                            catch (IOException)
                            {
                                MessageBox.Show("Cannot copy file to Project folder." + Environment.NewLine +
                                                "The Targetfile (" + strTargetFile + ")is write protected!", "Error");
                                return;
                            }
                        }
                        ListViewItem item = null;

                        //JVFileItems are created in AddPath and AddFile
                        if (null == strTargetFile)
                        {
                            Model.Instance.AddFile(m_ProjectItem, null, dlgBrowseFiles.FileName);
                            //Add the file to the listview
                            item = new ListViewItem(new string[] { Path.GetFileName(dlgBrowseFiles.FileName), 
                                                                      dlgBrowseFiles.FileName }, m_HeaderGroup);
                            item.Name = dlgBrowseFiles.FileName;

                        }
                        else
                        {
                            Model.Instance.AddFile(m_ProjectItem, null, strTargetFile);
                            //Add the file to the listview
                            item = new ListViewItem(new string[] { Path.GetFileName(strTargetFile), 
                                                                       strTargetFile }, m_HeaderGroup);
                            item.Name = strTargetFile;

                        }
                        // As with Dll rows, the ascending sort positions the new row by name.
                        listViewFiles.Items.Add(item);
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(ex.ToString());
                    }
                }
            }
        }

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listViewFiles      = new System.Windows.Forms.ListView();
            this.columnHeaderFile   = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFilePath    = new System.Windows.Forms.ColumnHeader();
            this.buttonOk           = new System.Windows.Forms.Button();
            this.buttonCancel       = new System.Windows.Forms.Button();
            this.buttonDll          = new System.Windows.Forms.Button();
            this.buttonHeader = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listViewFiles
            // 
            this.listViewFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderFile,
            this.columnHeaderFilePath});
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.Location = new System.Drawing.Point(3, 3);
            this.listViewFiles.MultiSelect = false;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.ShowItemToolTips = true;
            this.listViewFiles.Size = new System.Drawing.Size(596, 244);
            this.listViewFiles.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.listViewFiles.TabIndex = 0;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderFile
            // 
            this.columnHeaderFile.Text = "Name";
            this.columnHeaderFile.Width = 184;
            // 
            // columnHeaderFilePath
            // 
            this.columnHeaderFilePath.Text = "Path";
            this.columnHeaderFilePath.Width = 399;
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(610, 3);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 25);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Text = "&Select";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(610, 31);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 25);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDll
            // 
            this.buttonDll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDll.Location = new System.Drawing.Point(610, 195);
            this.buttonDll.Name = "buttonDll";
            this.buttonDll.Size = new System.Drawing.Size(75, 23);
            this.buttonDll.TabIndex = 3;
            this.buttonDll.Text = "New &Dll-file";
            this.buttonDll.UseVisualStyleBackColor = true;
            this.buttonDll.Click += new System.EventHandler(this.buttonDll_Click);
            // 
            // buttonHeader
            // 
            this.buttonHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHeader.Location = new System.Drawing.Point(610, 224);
            this.buttonHeader.Name = "buttonHeader";
            this.buttonHeader.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.buttonHeader.Size = new System.Drawing.Size(75, 23);
            this.buttonHeader.TabIndex = 4;
            this.buttonHeader.Text = "New &Header";
            this.buttonHeader.UseVisualStyleBackColor = true;
            this.buttonHeader.Click += new System.EventHandler(this.buttonHeader_Click);
            // 
            // DlgUCSelectFromList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHeader);
            this.Controls.Add(this.buttonDll);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.listViewFiles);
            this.MinimumSize = new System.Drawing.Size(425, 250);
            this.Name = "DlgUCSelectFromList";
            this.Size = new System.Drawing.Size(691, 250);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
