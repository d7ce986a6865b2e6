/*
 * Shows the search pane: a keyword combo box with history, an OK button and a ComboBoxTree for
 * choosing where to search. It shares the ClientLibraryManager of its LibraryClientView, whose
 * ClientState holds the keyword history and the last used selection. On load it asks the manager
 * for the last selected tree component, waiting up to 30 seconds. When that arrives, it restores
 * the keyword and the selection and clicks OK if CreateSelection was set. OK takes the composite
 * tagged on the selected tree node, records the keyword and asks the manager to create the
 * image-view selection. State-change notifications are posted to the UI thread to rebuild the
 * keyword list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
// ReSharper disable LocalizableElement

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    #region Class SearchView

    /// <summary>
    /// Search Pane with Searchterm / Range / Search results
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal sealed class SearchView : UserControl
    {
        #region Instance fields

        private System.ComponentModel.IContainer components;
        private Label searchScopeLabel;
        private Label searchForLabel;
        private ComboBox ComboBoxSearchFor;
        /// <summary>
        /// OK is public so LibraryClientView can make it the form's accept button.
        /// </summary>
        public Panel ComboBoxTreePanel;
        public Button OK;

        #endregion

        #region Construction and destruction

        public ComboBoxTree ComboboxTree { get; private set; }
        
        public TreeView TreeView { get; private set; }

        /// <summary>
        /// Whatever text the box shows, whether typed or picked from the list.
        /// </summary>
        public string Keyword { get { return ComboBoxSearchFor.Text; } }
        private ImageView ImageView { get; set; }

        private LibraryClientView LibraryView { get; set; }

        private ClientLibraryManager LibraryManager { get; set; }

        internal void Select(Composite composite)
        {
            ComboboxTree.Select(composite);
        }

        /// <summary>
        /// The notification may come from any thread, so the update is posted with BeginInvoke.
        /// Before the handle exists BeginInvoke cannot post, so the notification is dropped.
        /// </summary>
        private void ClientViewStateActualStateChanged(LibMgrViewState newState)
        {
            if (IsHandleCreated)
            {
                BeginInvoke(new Action<LibMgrViewState>(SetConfigParameters), new object[] { newState });
            }
        }

        /// <summary>
        /// A null state falls back to the manager's ClientState. The text now in the box is passed
        /// on as the keyword to select again.
        /// </summary>
        private void SetConfigParameters(LibMgrViewState newState)
        {
            LibMgrViewState libMgrViewState = (newState == null)
                                                     ? LibraryManager.ClientState
                                                     : newState;

            if (libMgrViewState == null)
            {
                return;
            }
            InitSearchForCombobox(libMgrViewState, ComboBoxSearchFor.Text);
        }

        /// <summary>
        /// view is used at once to get its manager, so it must not be null. The state handler is
        /// hooked only if ClientState already exists at this point.
        /// </summary>
        internal SearchView(ImageView display,
            LibraryClientView view)
        {
            InitializeComponent();

            LibraryView = view;
            LibraryManager = LibraryView.LibraryManager;

            ImageView = display;
            if (view != null && LibraryManager.ClientState != null)
            {
                LibraryManager.ClientState.ActualStateChanged += ClientViewStateActualStateChanged;
            }

            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // The tree combo's control is created before it is parented and docked to fill
            // ComboBoxTreePanel.
            ComboboxTree = new ComboBoxTree(LibraryView)
                {
                    AbsoluteChildrenSelectableOnly = true,
                    Location = new Point(0, 0),
                    Name = "comboBoxTree"
                };
            ComboboxTree.CreateControl();
            ComboboxTree.Parent = ComboBoxTreePanel;
            ComboboxTree.Dock = DockStyle.Fill;
            ComboBoxTreePanel.Anchor = ((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            ComboBoxTreePanel.BackColor = SystemColors.Control;

            ComboBoxSearchFor.SelectedIndexChanged += ComboBoxSearchForSelectedIndexChanged;
                
            // Read from the tree combo, so it has to come after the combo exists.
            TreeView = ComboboxTree.GetTreeView();

            // Replaces the designer's minimum width of 168 with 60 and keeps the designer's height
            // of 105.
            MinimumSize = new Size(60, Size.Height);

            searchForLabel.Text = Resources.JvSearchViewSearchForLabel;
            searchScopeLabel.Text = Resources.JvSearchViewSearchScopeLabel;

            
        }

        /// <summary>
        /// TreeView was taken from ComboboxTree, so it is only cleared here; disposing the combo
        /// handles it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                LibraryView = null;
                ImageView = null;
                TreeView = null;

                if (ComboboxTree != null)
                {
                    ComboboxTree.Dispose();
                    ComboboxTree = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Events

        /// <summary>
        /// Does nothing without a client state or a last used state. Otherwise the saved tree
        /// component is looked up and OnLastSelectionLoaded is called with the result.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (LibraryManager.ClientState == null)
            {
                return;
            }
            if (LibraryManager.ClientState.ActualUsedState == null)
            {
                return;
            }
            LibraryManager.FindComponent<Composite>(
                LibraryManager.ClientState.ActualUsedState.SelectedTreeComponent,
                OnLastSelectionLoaded,
                TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// The callback may arrive on another thread. It is posted back to the UI thread, and there
        /// the state checks are repeated before it is used.
        /// </summary>
        private void OnLastSelectionLoaded(Composite composite)
        {
            if (composite == null)
            {
                return;
            }
            if (!IsHandleCreated)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<Composite>(OnLastSelectionLoaded), composite);
                return;
            }

            if (LibraryManager.ClientState == null)
            {
                return;
            }
            if (LibraryManager.ClientState.ActualUsedState == null)
            {
                return;
            }

            // The keyword list is restored with the saved keyword selected, then the composite is
            // selected. If CreateSelection was saved, OK is clicked, which runs OkClick as a user
            // click would.
            InitSearchForCombobox(LibraryManager.ClientState, LibraryManager.ClientState.ActualUsedState.Keyword);
            Select(composite);
            if (LibraryManager.ClientState.ActualUsedState.CreateSelection)
            {
                OK.PerformClick();
            }
        }

        /// <summary>
        /// Adds both the current text and the new keyword to the state's history, skipping blanks.
        /// It then rebuilds the items from SearchForComboBoxItems and lets the drop-down show one
        /// more than the counter. For example, with "abc" typed and "xyz" passed, both are added,
        /// the list is rebuilt and "xyz" is selected. A blank new keyword clears the selection
        /// instead. Changing SelectedItem can raise SelectedIndexChanged, which writes
        /// ActualUsedState.Keyword.
        /// </summary>
        private void InitSearchForCombobox(LibMgrViewState libMgrViewState,
            string newSelectedKeyword)
        {
            if (libMgrViewState == null)
            {
                return;
            }

            string currentKeyword = ComboBoxSearchFor.Text;
            if (!string.IsNullOrWhiteSpace(currentKeyword))
            {
                libMgrViewState.AddSearchForKeyword(currentKeyword);
            }
            if (!string.IsNullOrWhiteSpace(newSelectedKeyword))
            {
                libMgrViewState.AddSearchForKeyword(newSelectedKeyword);
            }

            ComboBoxSearchFor.MaxDropDownItems = libMgrViewState.SearchForComboBoxItemsCounter + 1;
            ComboBoxSearchFor.Items.Clear();
            ComboBoxSearchFor.Items.AddRange(libMgrViewState.SearchForComboBoxItems.ToArray());
            if (string.IsNullOrWhiteSpace(newSelectedKeyword))
            {
                ComboBoxSearchFor.SelectedItem = null;
            }
            else
            {
                ComboBoxSearchFor.SelectedItem = newSelectedKeyword;
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return clicks OK; every other key goes to the base handling.
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Return))
            {
                OK.PerformClick();
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>
        /// A key typed into the search panel stays its box's: the panel has no menu, and Mono hands a key on to any menu of
        /// the form whose shortcut it is (Delete in the search box deleted the object view's selection).
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return false;
        }

        #endregion

        #region Instance Methods

        #region private methods

        /// <summary>
        /// Does nothing when no node is selected or the node's Tag is not a Composite. It selects
        /// the composite, records the keyword, and only then asks the manager to build the
        /// image-view selection.
        /// </summary>
        private void OkClick(object sender, EventArgs e)
        {
            if (this.TreeView.tree.SelectedNode == null)
            {
                return;
            }
            Composite composite = this.TreeView.tree.SelectedNode.Tag as Composite;
            if (composite == null)
            {
                return;
            }
            Select(composite);
            InitSearchForCombobox(LibraryManager.ClientState, ComboBoxSearchFor.Text);
            LibraryManager.CreateImageViewSelection(composite);
        }

        private void ComboBoxSearchForSelectedIndexChanged(object sender, EventArgs e)
        {
            // Blank text, or the text "empty" in any case, clears the keyword. If an item is
            // selected, the selection is cleared first and the method returns. Clearing raises
            // this event again, and on that second pass SelectedItem is null, so the keyword is
            // set to null then. Both branches need ActualUsedState to be non-null.
            if (string.IsNullOrWhiteSpace(ComboBoxSearchFor.Text)
                ||
                ComboBoxSearchFor.Text.Equals("empty", StringComparison.OrdinalIgnoreCase))
            {
                if (ComboBoxSearchFor.SelectedItem != null)
                {
                    ComboBoxSearchFor.SelectedItem = null;
                    return;
                }
                LibraryManager.ClientState.ActualUsedState.Keyword = null;
            }
            else
            {
                LibraryManager.ClientState.ActualUsedState.Keyword = ComboBoxSearchFor.Text;
            }
        }

        /// <summary>
        /// Gives the combo box, which usually has the focus, the same Return-to-OK behaviour as the
        /// pane.
        /// </summary>
        private void SearchForTxtKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.KeyCode == Keys.Return) || (e.KeyCode == Keys.Return))
            {
                OK.PerformClick();
            }
        }

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The label texts set here are replaced by resource strings in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ComboBoxSearchFor = new ComboBox();
            this.OK = new Button();
            this.searchScopeLabel = new Label();
            this.searchForLabel = new Label();
            this.ComboBoxTreePanel = new Panel();
            this.SuspendLayout();
            // 
            // ComboBoxSearchFor
            // 
            this.ComboBoxSearchFor.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ComboBoxSearchFor.AutoCompleteMode = AutoCompleteMode.Suggest;
            this.ComboBoxSearchFor.AutoCompleteSource = AutoCompleteSource.CustomSource;
            this.ComboBoxSearchFor.BackColor = SystemColors.Window;
            this.ComboBoxSearchFor.Location = new Point(0, 27);
            this.ComboBoxSearchFor.Margin = new Padding(3, 5, 3, 3);
            this.ComboBoxSearchFor.Name = "ComboBoxSearchFor";
            this.ComboBoxSearchFor.Size = new Size(106, 21);
            this.ComboBoxSearchFor.TabIndex = 1;
            this.ComboBoxSearchFor.KeyDown += new KeyEventHandler(this.SearchForTxtKeyDown);
            // 
            // OK
            // 
            this.OK.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.OK.Location = new Point(110, 25);
            this.OK.Name = "OK";
            this.OK.Size = new Size(58, 25);
            this.OK.TabIndex = 2;
            this.OK.Text = "&OK";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new EventHandler(this.OkClick);
            // 
            // searchScopeLabel
            // 
            this.searchScopeLabel.Location = new Point(-3, 59);
            this.searchScopeLabel.Name = "searchScopeLabel";
            this.searchScopeLabel.Size = new Size(56, 13);
            this.searchScopeLabel.TabIndex = 3;
            this.searchScopeLabel.Text = "Search &in:";
            // 
            // searchForLabel
            // 
            this.searchForLabel.BackColor = SystemColors.Control;
            this.searchForLabel.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.searchForLabel.Location = new Point(-3, 9);
            this.searchForLabel.Name = "searchForLabel";
            this.searchForLabel.Size = new Size(62, 13);
            this.searchForLabel.TabIndex = 0;
            this.searchForLabel.Text = "Search &for:";
            // 
            // ComboBoxTreePanel
            // 
            this.ComboBoxTreePanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ComboBoxTreePanel.BackColor = SystemColors.Control;
            this.ComboBoxTreePanel.Location = new Point(0, 77);
            this.ComboBoxTreePanel.Margin = new Padding(0);
            this.ComboBoxTreePanel.Name = "ComboBoxTreePanel";
            this.ComboBoxTreePanel.Size = new Size(168, 28);
            this.ComboBoxTreePanel.TabIndex = 4;
            // 
            // SearchView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ComboBoxTreePanel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.searchScopeLabel);
            this.Controls.Add(this.ComboBoxSearchFor);
            this.Controls.Add(this.searchForLabel);
            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.MinimumSize = new Size(168, 105);
            this.Name = "SearchView";
            this.Size = new Size(168, 105);
            this.ResumeLayout(false);
        }

        #endregion

        // ReSharper restore LocalizableElement
    }
    #endregion
}
