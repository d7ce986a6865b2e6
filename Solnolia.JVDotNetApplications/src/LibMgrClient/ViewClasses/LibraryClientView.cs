/*
 * Hosts the library pane: a horizontal split with the search pane on top and the image view below.
 * The constructor builds both panes around one ClientLibraryManager whose View is this control.
 * Docking and floating notifications from the loader are raised again as this control's own
 * events. OnLoad sizes the split from the panes' minimum and preferred sizes and makes the search
 * pane's OK the form's accept button. It also starts a timer that polls the manager's COM sink
 * every three seconds to keep the client state's demo flag and object limit current. Dispose
 * unhooks the loader, stops the timer, saves settings and disposes the panes and the manager.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Solnolia.Controls.GuiThread;
using Solnolia.JVDotNetApplications.LibMgrClient.Classes;
using Solnolia.JVDotNetApplications.Properties;
using Solnolia.JetUtilityServer.LibraryManager.DataClasses;
using Settings = Solnolia.JVDotNetApplications.Properties.Settings;
// ReSharper disable LocalizableElement

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    #region Class LibraryClientView

    /// <summary>
    /// Main library view as dockable view
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class LibraryClientView : UserControl
    {
        #region Const

        /// <summary>
        /// The gap between demo-version checks. OnLoad also runs the first check at once, so the
        /// state is set before the first tick.
        /// </summary>
        private const Int32 DemoVersionCheckerIntervalMs = 3000;

        #endregion

        #region Instance fields

        /// <summary>
        /// Created in OnLoad, replaced each time the control loads, and disposed in Dispose.
        /// </summary>
        private System.Windows.Forms.Timer _checkForDemoVersion;

        ///<summary>
        /// true if an error message box is shown
        ///</summary>
        private bool errorMsgShown;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Panel1 holds the SearchView and Panel2 the ImageView. Panel1 is fixed in OnLoad, so
        /// resizing only changes the image area.
        /// </summary>
        private SplitContainer LibMgrContainer;

        #endregion

        #region Construction and destruction

        internal ImageView ImageView { get; private set; }
        internal SearchView SearchView { get; private set; }
        /// <summary>
        /// Taken from SearchView so callers can reach them. Dispose only clears them, because
        /// SearchView disposes the combo tree.
        /// </summary>
        internal TreeView TreeView { get; private set; }
        internal ComboBoxTree ComboboxTree { get; set; }

        internal ClientLibraryManager LibraryManager { get; private set; }

        private LibMgrClientLoader LibMgrClientLoader { get; set; }

        /// <summary>
        /// Creates the library view with its search view and image view
        /// </summary>
        internal LibraryClientView(LibMgrClientLoader libMgrClientLoader)
        {
            InitializeComponent();

            // Turns off background painting and turns on double buffering, and ResizeRedraw
            // repaints the whole control after every resize.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);

            LibMgrClientLoader = libMgrClientLoader;
            // The loader may be null, and then WindowDocking and WindowFloating never fire.
            if (LibMgrClientLoader != null)
            {
                LibMgrClientLoader.WindowDocking += LibMgrClientLoaderWindowDocking;
                LibMgrClientLoader.WindowFloating += LibMgrClientLoaderWindowFloating;
            }


            // The order matters here. The manager comes first because the SearchView constructor
            // reads LibraryView.LibraryManager, and ImageView comes before SearchView because
            // SearchView is given it.
            LibraryManager = new ClientLibraryManager
                {
                    View = this
                };

            ImageView = new ImageView(this)
                {
                    Parent = LibMgrContainer.Panel2,
                    Dock = DockStyle.Fill
                };

            SearchView = new SearchView(ImageView, this)
                {
                    Parent = LibMgrContainer.Panel1,
                    Dock = DockStyle.Fill
                };
            // These can be read only once SearchView exists, since they come from it.
            TreeView = SearchView.TreeView;
            ComboboxTree = SearchView.ComboboxTree;
        }

        internal event Action WindowFloating;
        /// <summary>
        /// Raises the loader's notification again to this control's subscribers; with no subscriber
        /// it does nothing.
        /// </summary>
        private void LibMgrClientLoaderWindowFloating()
        {
            if (WindowFloating!=null)
	        {
                WindowFloating();
	        }
        }
        internal event Action WindowDocking;
        private void LibMgrClientLoaderWindowDocking()
        {
            if (WindowDocking != null)
            {
                WindowDocking();
            }
        }

        /// <summary>
        /// Undoes OnLoad's AttachControl and unhooks the loader so the loader stops calling into a
        /// disposed control. It then stops the timer and saves settings. The panes are disposed
        /// before the manager they use.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ControlEventObserver.DetachControl(this);

                if (LibMgrClientLoader != null)
                {
                    LibMgrClientLoader.WindowDocking -= LibMgrClientLoaderWindowDocking;
                    LibMgrClientLoader.WindowFloating -= LibMgrClientLoaderWindowFloating;
                    LibMgrClientLoader = null;
                }

                if (_checkForDemoVersion != null)
                {
                    _checkForDemoVersion.Dispose();
                    _checkForDemoVersion = null;
                }

                Settings.Default.Save();
                TreeView = null;
                ComboboxTree = null;

                if (ImageView != null)
                {
                    ImageView.Dispose();
                    ImageView = null;
                }
                if (SearchView != null)
                {
                    SearchView.Dispose();
                    SearchView = null;
                }
                if (LibraryManager != null)
                {
                    LibraryManager.Dispose();
                    LibraryManager = null;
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

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The image view is initialised before the minimum and preferred sizes are read below.
            ImageView.InitImageView();

            LibMgrContainer.Panel1MinSize = SearchView.MinimumSize.Height;
            LibMgrContainer.Panel2MinSize = 25;
            // The top panel is held at the search pane's minimum height plus 3 pixels, with a
            // fixed splitter.
            LibMgrContainer.SplitterDistance = SearchView.MinimumSize.Height + 3;
            LibMgrContainer.FixedPanel = FixedPanel.Panel1;
            LibMgrContainer.IsSplitterFixed = true;

            // Suppose the search pane's minimum is 60×105 (set in its constructor), margins are
            // zero as in the designer, the splitter is the default 4 pixels and the image view's
            // minimum height is h. Then the minimum is 60 wide and 105 + h + 4 high.
            LibMgrContainer.MinimumSize = new Size(
                SearchView.MinimumSize.Width + LibMgrContainer.Margin.Horizontal,
                SearchView.MinimumSize.Height + ImageView.MinimumSize.Height +
                LibMgrContainer.SplitterWidth + LibMgrContainer.Margin.Vertical);

            MinimumSize = new Size(60,
                                   LibMgrContainer.MinimumSize.Height + Margin.Vertical);

            // The width is the larger of the two preferred widths; the height is both preferred
            // heights plus the splitter.
            int width = (
                            (
                                (SearchView.PreferredSize.Width <= ImageView.PreferredSize.Width)
                                    ? ImageView.PreferredSize.Width
                                    : SearchView.PreferredSize.Width));
            int height = SearchView.PreferredSize.Height + ImageView.PreferredSize.Height + LibMgrContainer.SplitterWidth;
            
            LibMgrContainer.ClientSize = new Size(width, height);
            // Set again after ClientSize changes, so the top panel stays at the search minimum
            // plus 3.
            LibMgrContainer.SplitterDistance = SearchView.MinimumSize.Height + 3;

            SearchView.OK.DialogResult = DialogResult.OK;
            // ParentForm is null until the control sits in a form. In that case Enter does not
            // reach OK through the form, and only the search pane's own key handling does.
            if (ParentForm != null)
            {
                ParentForm.AcceptButton = SearchView.OK;
            }

            // loaded again (under Mono, when its window is made anew in the frame): the earlier timer would tick on
            // after the pane is gone
            if (_checkForDemoVersion != null)
            {
                _checkForDemoVersion.Dispose();
            }

            // Each load gets a new timer, and the direct call below does the first check without
            // waiting three seconds.
            _checkForDemoVersion = new System.Windows.Forms.Timer();
            _checkForDemoVersion.Tick += CheckForDemoVersionTick;
            _checkForDemoVersion.Interval = DemoVersionCheckerIntervalMs;
            _checkForDemoVersion.Start();
            CheckForDemoVersionTick(_checkForDemoVersion, new EventArgs());

            // Attached last, once loading has finished; Dispose detaches it.
            ControlEventObserver.AttachControl(this);
        }

        /// <summary>
        /// Calls IsDemoVersion on each tick, but writes the state only when the flag has changed or
        /// the object limit is still negative. For example, with DemoVersion false and a limit of
        /// −1, a sink answer of false still fetches the limit and stores it. If that limit is not
        /// negative, later ticks that also answer false write nothing. If the manager, state or
        /// sink is missing, the error box appears only on the first such tick, because
        /// errorMsgShown is never reset.
        /// </summary>
        private void CheckForDemoVersionTick(object sender, EventArgs e)
        {
            try
            {
                if (LibraryManager != null
                    && 
                    LibraryManager.ClientState != null
                    && 
                    LibraryManager.ComSink != null)
                {
                    bool demoVersion = LibraryManager.ComSink.IsDemoVersion();
                    if (LibraryManager.ClientState.DemoVersion != demoVersion || LibraryManager.ClientState.MaxNumberOfObjectInDemoMode < 0)
                    {
                        LibraryManager.ClientState.MaxNumberOfObjectInDemoMode =
                            LibraryManager.ComSink.GetMaxNumberOfObjects();
                        LibraryManager.ClientState.DemoVersion = demoVersion;
                    }
                }
                else if (!errorMsgShown)
                {
                    errorMsgShown = true;
                    MessageBox.Show("Cannot check for demo-version", "Version checker", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("CheckForDemoVersion Error: " + ex);
                // If the check throws, the client state is put into demo mode with a limit of 20
                // objects.
                if (LibraryManager.ClientState != null)
                {
                    LibraryManager.ClientState.MaxNumberOfObjectInDemoMode = 20;
                    LibraryManager.ClientState.DemoVersion = true;
                }
            }
        }

        /// <summary>
        /// On each resize, any open drop-down form of the tree combo is closed. The null checks
        /// cover resizes that happen while InitializeComponent runs, before SearchView exists, and
        /// after Dispose has cleared it.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            if ((SearchView != null) && (SearchView.ComboboxTree != null))
            {
                SearchView.ComboboxTree.CloseTreeViewForm();
            }
            base.OnResize(e);
        }

        #endregion

        #region Instance Methods

        #region internal methods

        /// <summary>
        /// Passes the selection on to the search pane's tree combo.
        /// </summary>
        internal void Select(Composite composite)
        {
            SearchView.Select(composite);
        }

        #endregion

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// The sizes set here are replaced in OnLoad by values computed from the two panes.
        /// </summary>
        private void InitializeComponent()
        {
            this.LibMgrContainer = new SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.LibMgrContainer)).BeginInit();
            this.LibMgrContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // LibMgrContainer
            // 
            this.LibMgrContainer.Dock = DockStyle.Fill;
            this.LibMgrContainer.Location = new Point(0, 0);
            this.LibMgrContainer.Margin = new Padding(0);
            this.LibMgrContainer.Name = "LibMgrContainer";
            this.LibMgrContainer.Orientation = Orientation.Horizontal;
            this.LibMgrContainer.Panel1MinSize = 50;
            this.LibMgrContainer.Panel2MinSize = 0;
            this.LibMgrContainer.Size = new Size(261, 378);
            this.LibMgrContainer.SplitterDistance = 184;
            this.LibMgrContainer.TabIndex = 0;
            // 
            // LibraryClientView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CausesValidation = false;
            this.Controls.Add(this.LibMgrContainer);
            this.Margin = new Padding(0);
            this.Name = "LibraryClientView";
            this.Size = new Size(261, 378);
            ((System.ComponentModel.ISupportInitialize)(this.LibMgrContainer)).EndInit();
            this.LibMgrContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        // ReSharper restore LocalizableElement
    }
    #endregion
}
