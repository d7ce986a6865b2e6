/*
 * Collects what is needed to add a project, either a new one (platform, display, name, location,
 * workspace choice) or an existing .jvp file, and exposes the result through read-only properties
 * once the dialog closes with OK. On load, the platform list is filled and a platform is selected,
 * which fills the display combo with only the displays that support that platform. The display
 * chosen for each platform is cached, so switching platforms and back restores it. btnAdd_Click
 * validates the inputs and builds the project and workspace paths, while btnAddExisting_Click
 * skips that and records only the chosen file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using Solnolia.Common.JetViewSystem;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.JVWorkspace;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.FileUtils;

namespace Solnolia.JVWorkspaceView.Dialogs
{
    public partial class DlgAddISOProject : Form, IDlgAddProject
    {
        /// <summary>
        /// Stays empty unless a new workspace is being created, because only that branch of
        /// btnAdd_Click assigns it.
        /// </summary>
        protected string m_sWorkspacePath = "";
        protected string m_sProjectPath = "";

        /// <summary>
        /// These stay null and pfNone when an existing project was chosen.
        /// </summary>
        protected JVDisplayTemplate m_DisplayTemplate;
        protected PlatformType m_PlatformType;
        protected bool m_AddToCurrentWorkspace;
        protected bool m_AddExisting;

        /// <summary>
        /// Last display picked for each platform type. It is written by
        /// comboBoxDisplays_SelectedIndexChanged and read by LoadDisplayDropdown to restore the
        /// choice.
        /// </summary>
        Dictionary<PlatformType, JVDisplayTemplate> m_dictDisplaySelectionCache = new Dictionary<PlatformType, JVDisplayTemplate>();

        public DlgAddISOProject()
        {
            InitializeComponent();
        }

        private void DlgAddProject_Load(object sender, EventArgs e)
        {
            DisplayName = "Display1";
            textBoxDisplayName.Text = DisplayName;

            // Holds the list position of the default template. Count - 1 is that position because
            // the item was just appended.
            int nIndexDefault = -1;
            foreach (JVPlatformTemplate lpTemplate in JVPlatformMgr.Templates)
            {
                listBoxPlatform.Items.Add(lpTemplate.Name);
                if (lpTemplate == JVPlatformMgr.DefaultTemplate)
                {
                    nIndexDefault = listBoxPlatform.Items.Count - 1;
                }
            }

            if (nIndexDefault > -1)
            {
                listBoxPlatform.SelectedIndex = nIndexDefault;
            }
            else
            {
                // With no default in the list, the first platform is selected, or nothing when the
                // list is empty.
                listBoxPlatform.SelectedIndex = ((listBoxPlatform.Items.Count > 0) ? 0 : -1);
            }

            // If no platform could be selected, the index never changed and no
            // SelectedIndexChanged fired, so this call makes sure the combo is filled, in that
            // case with every display.
            LoadDisplayDropdown();

            if (Model.Instance.WorkspaceItem != null)
            {
                // Add another project to the existing workspace.
                string sParentDir = Path.GetDirectoryName(Model.Instance.WorkspaceItem.ItemPath);

                // Probes for a free MyProjectN folder beside the workspace file. For example, if
                // MyProject1 and MyProject2 exist, nIdx ends at 3. The folder name matches the
                // per-project folder btnAdd_Click builds.
                int nIdx = 1;
                string sPath = sParentDir + "\\" + "MyProject";
                string sPath2 = sPath + nIdx;
                while (Directory.Exists(sPath2))
                {
                    nIdx++;
                    sPath2 = sPath + nIdx;
                }

                textBoxProjectName.Text = "MyProject" + nIdx;
                textBoxLocation.Text = sParentDir;
                // The workspace name is not used while adding to the current workspace. If the
                // user switches to a new workspace, btnAdd_Click will require a name.
                textBoxWorkspaceName.Text = "";
                radioButtonCurrentWorkspace.Checked = true;
                radioButtonCurrentWorkspace.Enabled = true;
            }
            else
            {
                // Create a new workspace containing a new project.
                string sParentDir = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);

                // Same probing as above, but over MyWorkspaceN folders. The project name can stay
                // fixed because it will live inside the new workspace folder.
                int nIdx = 1;
                string sPath = sParentDir + "\\" + "MyWorkspace";
                string sPath2 = sPath + nIdx;
                while (Directory.Exists(sPath2))
                {
                    nIdx++;
                    sPath2 = sPath + nIdx;
                }

                textBoxWorkspaceName.Text = "MyWorkspace" + nIdx;
                textBoxProjectName.Text = "MyProject";
                textBoxLocation.Text = sParentDir;
                radioButtonNewWorkspace.Checked = true;
                // With no workspace loaded there is nothing to add to, so only the new-workspace
                // option remains.
                radioButtonCurrentWorkspace.Enabled = false;
            }
        }

          // Aktualisieren welche Anzeigen in der Combobox "Display:" zur Auswahl stehen.
        void LoadDisplayDropdown()
        {

            // The cached display is read before Clear, since clearing resets the combo's
            // selection.
            JVPlatformTemplate platform = GetSelectedPlatform();
            JVDisplayTemplate oldSelection = null;
            
            if (platform != null && m_dictDisplaySelectionCache.ContainsKey(platform.PlatformType))
            {
                oldSelection = m_dictDisplaySelectionCache[platform.PlatformType];
            }
            
            comboBoxDisplays.Items.Clear();

            int nIndexNew = -1;
            // Aktualisieren welche Anzeigen in der Combobox "Display:" zur Auswahl stehen.
            foreach (JVDisplayTemplate template in JVDisplayTemplates.Items)
            {


                // With no platform selected, every display template is offered. Names already
                // listed are skipped, so only the first template with a given name appears, which
                // is the same one GetSelectedDisplay finds.
                bool add = true;
                if (platform != null)
                {
                    add = template.DoesSupportPlatform(platform.PlatformType);
                }
                add = add && !(comboBoxDisplays.Items.Contains(template.Name));
                if (add)
                {
                    comboBoxDisplays.Items.Add(template.Name);
                    // Reference comparison restores the exact template cached for this platform.
                    if (template == oldSelection)
                    {
                        nIndexNew = comboBoxDisplays.Items.Count - 1;
                    }
                }

            }

            if (nIndexNew > -1)
            {
                comboBoxDisplays.SelectedIndex = nIndexNew;
            }
            else
            {
                // Setting the index raises comboBoxDisplays_SelectedIndexChanged, which stores
                // this fallback display in the cache for the current platform.
                comboBoxDisplays.SelectedIndex = ((comboBoxDisplays.Items.Count > 0) ? 0 : -1);
            }

        }

        /// <summary>
        /// The folder browser starts at the typed location, and the text box is changed only when
        /// the user confirms.
        /// </summary>
        private void buttonBrowseLocation_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog browseDlg = new FolderBrowserDialog();
            browseDlg.Description = "Location";
            browseDlg.SelectedPath = textBoxLocation.Text;
            DialogResult eResult = browseDlg.ShowDialog(this);
            if (eResult == DialogResult.OK)
            {
                textBoxLocation.Text = browseDlg.SelectedPath;
            }
            browseDlg.Dispose();
        }

        /// <summary>
        /// The file dialog only accepts an existing file. On OK, the path is recorded, the display
        /// and platform are reset, and the dialog closes without any of the new-project validation.
        /// </summary>
        private void btnAddExisting_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Add Project";
            dlg.Filter = "JetView Project Files (*.jvp)|*.jvp|All Files (*.*)|*.*";
            dlg.InitialDirectory = JetFileUtils.JVGetPath(FolderID.DEFAULT_PROJECTFOLDER);
            dlg.CheckPathExists = true;
            dlg.CheckFileExists = true;
            dlg.AddExtension = true;
            dlg.DefaultExt = ".jvp";

            DialogResult eResult = dlg.ShowDialog(this);
            dlg.Dispose();
            if (eResult != DialogResult.OK)
            {
                return;
            }

            // Diesen Pfad im Programm als letzen Stand merken.
            JVEnvironment.ActualFolder = Path.GetDirectoryName(dlg.FileName);

            // The project name is the file name without extension, for example C:\X\Foo.jvp gives
            // "Foo". CanAddProject receives that name and the full file path.
            string sProjectName = Path.GetFileNameWithoutExtension(dlg.FileName);
            if (!Model.Instance.CanAddProject(sProjectName, dlg.FileName))
            {
                MessageBox.Show("A project with the same name or location exists already!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_sProjectPath = dlg.FileName;
            m_DisplayTemplate = null;
            m_PlatformType = PlatformType.pfNone;
            // The workspace radio choice is still recorded, so the caller knows where to put the
            // existing project.
            m_AddToCurrentWorkspace = radioButtonCurrentWorkspace.Checked;
            m_AddExisting = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Reads the text box directly, so after OK it returns the trimmed name written back in
        /// btnAdd_Click.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return textBoxDisplayName.Text;
            }

            set
            {
                textBoxDisplayName.Text = value;
            }
        }

        public string WorkspacePath
        {
            get
            {
                return m_sWorkspacePath;
            }
        }

        public string ProjectPath
        {
            get
            {
                return m_sProjectPath;
            }
        }

        public JVDisplayTemplate DisplayTemplate
        {
            get
            {
                return m_DisplayTemplate;
            }
        }

        public PlatformType PlatformType
        {
            get
            {
                return m_PlatformType;
            }
        }

        public bool AddToCurrentWorkspace
        {
            get
            {
                return m_AddToCurrentWorkspace;
            }
        }

        public bool AddExisting
        {
            get
            {
                return m_AddExisting;
            }
        }

        /// <summary>
        /// Checks run in order, and each failure shows a message and returns with the dialog still
        /// open. Fields assigned before the failing check, such as m_AddToCurrentWorkspace and
        /// m_PlatformType, keep their new values.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            
            // Recorded first because the AddToCurrentWorkspace property decides below which checks
            // run and which path layout is built.
            m_AddToCurrentWorkspace = radioButtonCurrentWorkspace.Checked;

            if (string.IsNullOrEmpty(textBoxDisplayName.Text.Trim()))
            {
                MessageBox.Show("Please enter a valid display name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (string.IsNullOrEmpty(textBoxProjectName.Text.Trim()))
            {
                MessageBox.Show("Please enter a valid project name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (string.IsNullOrEmpty(textBoxLocation.Text.Trim()))
            {
                MessageBox.Show("Please enter a valid location!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            m_PlatformType = PlatformType.pfNone;
            JVPlatformTemplate platformTemplate = GetSelectedPlatform();
            if (platformTemplate != null)
            {
                m_PlatformType = platformTemplate.PlatformType;
            }
            if (m_PlatformType == PlatformType.pfNone)
            {
                MessageBox.Show("Please select a platform!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Resolved from the combo by name, so it is null when the combo is empty.
            m_DisplayTemplate = GetSelectedDisplay();

            if (m_DisplayTemplate == null)
            {
                MessageBox.Show("Please select a display!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // The trimmed name is written back into the text box through the property.
            DisplayName = textBoxDisplayName.Text.Trim();

            if (DisplayName == "")
            {
                MessageBox.Show("Please select a display name!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // A trailing .jvw is removed in any letter case, for example "Site.JVW" becomes
            // "Site". The name is validated only when a new workspace is created.
            string sWorkspaceName = StripExtension(textBoxWorkspaceName.Text.Trim(), ".jvw");
            if (!AddToCurrentWorkspace)
            {
                // Workspace name and new folder is only necessary if we create a new workspace.
                if (string.IsNullOrEmpty(sWorkspaceName) || sWorkspaceName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
                {
                    MessageBox.Show("Please select a valid name for the new workspace!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // A trailing .jvp is removed the same way. The remaining name must be non-empty and
            // contain no characters invalid in file names.
            string sProjectName = StripExtension(textBoxProjectName.Text.Trim(), ".jvp");
            if (string.IsNullOrEmpty(sProjectName) || sProjectName.IndexOfAny(Path.GetInvalidFileNameChars()) > -1)
            {
                MessageBox.Show("Please select a valid name for the new project!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Forward slashes are normalised and a trailing separator is guaranteed, for example
            // "C:/Dev" becomes "C:\Dev\", so the concatenations below stay well formed.
            string sParentDir = textBoxLocation.Text.Replace('/', Path.DirectorySeparatorChar);
            if (!sParentDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                sParentDir += Path.DirectorySeparatorChar;
            }
            if (string.IsNullOrEmpty(sParentDir) || sParentDir.IndexOfAny(Path.GetInvalidPathChars()) > -1)
            {
                MessageBox.Show("Please select a valid location for the new project!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Unlike the add-existing case, CanAddProject here gets the parent directory, not a
            // full file path.
            if (!Model.Instance.CanAddProject(sProjectName.Trim(), sParentDir.Trim()))
            {
                MessageBox.Show("A project with the same name or location exists already!", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // With parent C:\Dev\, project P and workspace W: current workspace gives
            // C:\Dev\P\P.jvp. A new workspace with its own folder gives C:\Dev\W\P\P.jvp and
            // C:\Dev\W\W.jvw. Without that folder it gives C:\Dev\P\P.jvp and C:\Dev\P\W.jvw.
            if (AddToCurrentWorkspace)
            {
                // In opened Workspace
                m_sProjectPath = sParentDir + sProjectName + Path.DirectorySeparatorChar + sProjectName + ".jvp";
                m_sWorkspacePath = "";
            }
            else if(checkBoxCreateSolutionFolder.Checked)
            {
                m_sProjectPath = sParentDir + sWorkspaceName + Path.DirectorySeparatorChar + sProjectName + Path.DirectorySeparatorChar + sProjectName + ".jvp";
                m_sWorkspacePath = sParentDir + sWorkspaceName + Path.DirectorySeparatorChar + sWorkspaceName + ".jvw";
            }
            else
            {
                m_sProjectPath = sParentDir + sProjectName + Path.DirectorySeparatorChar + sProjectName + ".jvp";
                m_sWorkspacePath = sParentDir + sProjectName + Path.DirectorySeparatorChar + sWorkspaceName + ".jvw";
            }

            // And finally check if we have no unwanted override of a solution.
            string sFolder = Path.GetDirectoryName(m_sProjectPath);
            // Only files directly in the project folder count, since GetFiles does not recurse. A
            // missing folder, or one holding only subfolders, is accepted.
            if (Directory.Exists(sFolder))
            {
                DirectoryInfo startDirectory = new DirectoryInfo(sFolder);
                if ((startDirectory != null) && (startDirectory.GetFiles().Length > 0))
                {
                    MessageBox.Show("The selected project folder location exits already and it contains some files! Please choose another location.", JVEnvironment.AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            // Marks a new project so the caller uses the built paths and the chosen template.
            m_AddExisting = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Compares lowercased copies so the suffix test ignores case, but cuts from the original
        /// string so its casing is kept, for example "MyProj.JVP" with ".jvp" gives "MyProj". Null
        /// or empty input is returned unchanged.
        /// </summary>
        protected string StripExtension(string sPath, string sExt)
        {
            if (string.IsNullOrEmpty(sPath) || string.IsNullOrEmpty(sExt))
            {
                return sPath;
            }

            string sResult = sPath;
            sExt = sExt.ToLower();
            sPath = sPath.ToLower();
            if (sPath.EndsWith(sExt))
            {
                sResult = sResult.Substring(0, sPath.Length - sExt.Length);
            }
            return sResult;
        }

        /// <summary>
        /// The list holds only template names, so the selection is mapped back through
        /// JVPlatformMgr. Null means nothing is selected.
        /// </summary>
        private JVPlatformTemplate GetSelectedPlatform()
        {
            string sPlatform = JVConvert.toString(listBoxPlatform.SelectedItem);
            if (!string.IsNullOrEmpty(sPlatform))
            {
                return JVPlatformMgr.FindPlatformTemplateByName(sPlatform);
            }
            return null;
        }

        /// <summary>
        /// Linear search by name that returns the first match. It returns null when the combo has
        /// no selection.
        /// </summary>
        private JVDisplayTemplate GetSelectedDisplay()
        {
            string sSelected = JVConvert.toString(comboBoxDisplays.SelectedItem);
            if (!string.IsNullOrEmpty(sSelected))
            {
                foreach (JVDisplayTemplate lpItem in JVDisplayTemplates.Items)
                {
                    if (lpItem.Name == sSelected)
                    {
                        return lpItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the platform label, then refilters the displays, since each platform supports a
        /// different set.
        /// </summary>
        private void listBoxPlatform_SelectedIndexChanged(object sender, EventArgs e)
        {
            JVPlatformTemplate lpSelectedPlatform = GetSelectedPlatform();
            if (lpSelectedPlatform != null)
            {
                labelSelectedPlatform.Text = lpSelectedPlatform.Name;
            }
            else
            {
                labelSelectedPlatform.Text = "<none selected>";
            }

            LoadDisplayDropdown();
        }

        /// <summary>
        /// Stores the current display for the current platform. Nothing is stored while either is
        /// null, for example right after the combo is cleared.
        /// </summary>
        private void comboBoxDisplays_SelectedIndexChanged(object sender, EventArgs e)
        {
            JVPlatformTemplate lpSelectedPlatform = GetSelectedPlatform();
            JVDisplayTemplate lpSelectedDisplay = GetSelectedDisplay();

            if (lpSelectedPlatform != null && lpSelectedDisplay != null)
            {
                m_dictDisplaySelectionCache[lpSelectedPlatform.PlatformType] = lpSelectedDisplay;
            }
        }

        /// <summary>
        /// The explicit interface member forwards to Form.ShowDialog, so callers holding only
        /// IDlgAddProject still get a modal dialog and its result.
        /// </summary>
        DialogResult IDlgAddProject.ShowDialog(IWin32Window owner)
        {
            return ShowDialog(owner);
        }

    }
}
