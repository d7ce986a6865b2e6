/*
 * A read-only WinForms dialog that pages through the components a keyword set matches below a root
 * composite. For each component it shows the type, path, author, creation time, description, a
 * preview image and the default and user keyword lists. OnLoad subscribes to the keyword set's
 * four change events and builds the Components list; the Shown handler then displays the starting
 * component. Each change event rebuilds the list on the UI thread and jumps back to the first
 * entry. Buttons, keys and the mouse wheel all move through SetSelection, which wraps past the
 * end.
 */
using Solnolia.Common.Components.Generics;
using Solnolia.Common.Components.Keywords;
using Solnolia.Common.Components.Reflection;
using Solnolia.Controls.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Component = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component;
using Composite = Solnolia.JetUtilityServer.LibraryManager.DataClasses.Composite;
using IComponent = Solnolia.Common.Components.Keywords.IComponent;

namespace Solnolia.JetUtilityServer.LibraryManager.ViewClasses
{
    /// <summary>
    /// Callers set KeywordSet, Root and PathSeparator before showing the form, because OnLoad and
    /// SetVisualStyle read all three; SelectedComponent is optional.
    /// </summary>
    internal class KeywordSetView : StorableForm
    {
        private const string StrRemoveAll = "Discard &All";
        private const string StrRemoveSingle = "&Discard";
        private const int PageUpDownStepWidth = 10;
        private const string DefaultPathSeparator = "\\";
        private IContainer components;
        private TabControl tcControl;
        private TabPage tpProperties;
        private FlowLayoutPanel flpControl;
        private Label label3;
        private Label lControlType;
        private Label label4;
        private Label lControlPath;
        private Label label5;
        private Label lAuthor;
        private Label label6;
        private Label lCreated;
        private Label label7;
        private Label lControlDescr;
        private TabPage tpKeywords;
        private Button bBack;
        private Button bForward;
        private Button bCancel;
        private Label lNavigate;
        private PictureBox pictureBoxPreview;
        private GroupBox gbControl;
        private TableLayoutPanel tableLayoutPanel2;
        private GroupBox groupBox1;
        private Label label2;
        private GroupBox groupBoxKeywordSetProp;
        private Panel panel1;
        private Label lInfo;
        private Button bOk;
        private Button buttonEdit;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem removeComponentToolStripMenuItem;
        private Label label8;
        private Label label9;
        private Button buttonRemove;
        private Label lLocation;
        private Label lKWSelection;
        private GroupBox groupBoxNavigate;
        private TableLayoutPanel tableLayoutPanel1;
        private ListBox listBoxUserKW;
        private Label label1;
        private Label lKeywordList;
        private ListBox listBoxDefaultKW;
        private Panel panel2;
        private Label labelDialogTitle;

        /// <summary>
        /// Required before load: OnLoad locks on it and subscribes to its events, and Dispose
        /// unsubscribes from it.
        /// </summary>
        internal KeywordSet KeywordSet { private get; set; }

        /// <summary>
        /// Optional starting component. OnLoad turns it into SelectedComponentIndex, and
        /// SetSelection overwrites it on every move.
        /// </summary>
        internal Component SelectedComponent { private get; set; }

        /// <summary>
        /// Replaces each "\\" in the paths shown for Root and for the selected component.
        /// </summary>
        internal string PathSeparator { private get; set; }

        /// <summary>
        /// Composite whose matched descendants fill Components; its full path is shown in the
        /// Location label.
        /// </summary>
        internal Composite Root { private get; set; }

        /// <summary>
        /// Position in Components of the component on display; it stays 0 when no SelectedComponent
        /// was given.
        /// </summary>
        private int SelectedComponentIndex { get; set; }

        /// <summary>
        /// Unscaled image of the current component, kept so that a resize rescales from the
        /// original and the double-click window can show it at full size.
        /// </summary>
        private Image Picture { get; set; }

        /// <summary>
        /// Snapshot of the matched components, rebuilt in OnLoad and after every keyword set change
        /// event.
        /// </summary>
        private IList<Component> Components { get; set; }

        public KeywordSetView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Unsubscribes even when disposing is false, so the keyword set no longer holds this form
        /// through its event delegates.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.KeywordSet != null)
            {
                this.KeywordSet.ComponentsAdded -= new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsAdded);
                this.KeywordSet.ComponentsChanged -= new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsChanged);
                this.KeywordSet.ComponentsRemoved -= new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsRemoved);
                this.KeywordSet.ComponentsRenamed -= new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsRenamed);
            }
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Subscribing under the KeywordSet lock matches the lock ReInitKeywordSet takes while it
        /// rebuilds the list. Nothing is displayed here; the Shown handler calls SetSelection once
        /// the form is laid out.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            lock (this.KeywordSet)
            {
                this.KeywordSet.ComponentsAdded += new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsAdded);
                this.KeywordSet.ComponentsChanged += new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsChanged);
                this.KeywordSet.ComponentsRemoved += new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsRemoved);
                this.KeywordSet.ComponentsRenamed += new Action<KeywordSet, IEnumerable<IComponent>>(this.KeywordSetComponentsRenamed);
            }
            this.SetVisualStyle();
            this.Components = this.KeywordSet.GetMatchedDescendants<Component>(this.Root).ToList<Component>();
            if (this.SelectedComponent == null)
                return;
            this.SelectedComponentIndex = this.Components.IndexOf(this.SelectedComponent);
        }

        /// <summary>
        /// Configures the form as a viewer: Cancel and Remove are hidden, and OK moves into
        /// Cancel's place with the caption Close. The form starts at its minimum size, which
        /// InitializeComponent sets to 671x554.
        /// </summary>
        private void SetVisualStyle()
        {
            this.SuspendLayout();
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bOk.DialogResult = DialogResult.OK;
            this.buttonEdit.DialogResult = DialogResult.None;
            this.buttonRemove.DialogResult = DialogResult.None;
            this.lInfo.Visible = false;
            this.lLocation.Text = StaticFunctions.ReplacePathSeparator(this.Root.Path.GetFullPath(), "\\", this.PathSeparator);
            this.lKWSelection.Text = this.KeywordSet.Keyword;
            this.buttonRemove.Visible = false;
            this.bCancel.Visible = false;
            this.bCancel.Enabled = false;
            this.bOk.Location = this.bCancel.Location;
            this.bOk.Text = "&Close";
            Size size = this.MinimumSize;
            if (!size.Equals(Size.Empty))
                this.MinimumSize = this.MinimumSize;
            this.MinimumSize = new Size(this.MinimumSize.Width, this.MinimumSize.Height);
            this.Size = new Size(this.MinimumSize.Width, this.MinimumSize.Height);
            this.listBoxDefaultKW.MouseWheel += new MouseEventHandler(this.ListBoxDefaultKwMouseWheel);
            this.listBoxUserKW.MouseWheel += new MouseEventHandler(this.ListBoxUserKwMouseWheel);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// When the tested point lies inside the computed rectangle, the list box keeps the wheel.
        /// Otherwise the event goes to the form's OnMouseWheel, which scrolls the properties panel
        /// or steps between components.
        /// </summary>
        private void ListBoxUserKwMouseWheel(object sender, MouseEventArgs e)
        {
            if (this.listBoxUserKW.RectangleToScreen(this.listBoxUserKW.Bounds).Contains(this.listBoxUserKW.PointToScreen(new Point(e.X, e.Y))))
                return;
            this.OnMouseWheel(e);
        }

        /// <summary>
        /// Same wheel routing as the user keyword list box, applied to the default keyword list
        /// box.
        /// </summary>
        private void ListBoxDefaultKwMouseWheel(object sender, MouseEventArgs e)
        {
            if (this.listBoxDefaultKW.RectangleToScreen(this.listBoxDefaultKW.Bounds).Contains(this.listBoxDefaultKW.PointToScreen(new Point(e.X, e.Y))))
                return;
            this.OnMouseWheel(e);
        }

        /// <summary>
        /// The event can arrive on another thread. BeginInvoke posts the rebuild to the UI thread
        /// without blocking the thread that raised it.
        /// </summary>
        private void KeywordSetComponentsRenamed(
          IKeywordSet keywordSet,
          IEnumerable<IComponent> libraryComponents)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ReInitKeywordSet));
            }
            else
            {
                this.ReInitKeywordSet();
            }
        }

        /// <summary>
        /// Handled like a rename: the whole list is rebuilt rather than the removed entries being
        /// taken out.
        /// </summary>
        private void KeywordSetComponentsRemoved(
          IKeywordSet keywordSet,
          IEnumerable<IComponent> libraryComponents)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ReInitKeywordSet));
            }
            else
            {
                this.ReInitKeywordSet();
            }
        }

        /// <summary>
        /// Changed components also trigger a full rebuild and a reset to the first entry.
        /// </summary>
        private void KeywordSetComponentsChanged(
          IKeywordSet keywordSet,
          IEnumerable<IComponent> libraryComponents)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ReInitKeywordSet));
            }
            else
            {
                this.ReInitKeywordSet();
            }
        }

        /// <summary>
        /// Added components trigger a full rebuild too, so they take their place in the order
        /// GetMatchedDescendants returns.
        /// </summary>
        private void KeywordSetComponentsAdded(
          IKeywordSet keywordSet,
          IEnumerable<IComponent> libraryComponents)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.ReInitKeywordSet));
            }
            else
            {
                this.ReInitKeywordSet();
            }
        }

        /// <summary>
        /// Rebuilds under the KeywordSet lock and always resets the display to index 0, so the
        /// user's previous position is lost. The wait cursor covers the rebuild.
        /// </summary>
        private void ReInitKeywordSet()
        {
            Cursor.Current = Cursors.WaitCursor;
            lock (this.KeywordSet)
            {
                this.Components = this.KeywordSet.GetMatchedDescendants<Component>(this.Root).ToList<Component>();
                this.SetSelection(0);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Shows a one-based position: index 4 in a list of 12 reads "5/ 12 Controls".
        /// </summary>
        private void UpdateNavigateLabel()
        {
            this.lNavigate.Text = string.Format("{0}/ {1} Controls", this.SelectedComponentIndex + 1, this.Components.Count);
        }

        /// <summary>
        /// Central display routine. An index past the end wraps to 0: with 5 components, 7 becomes
        /// 0. Negative indexes are not adjusted. On an empty list, Components[0] throws; the
        /// exception is written to standard error and the labels keep their old text.
        /// </summary>
        private void SetSelection(int newindex)
        {
            if (newindex > this.Components.Count - 1)
                newindex = 0;
            try
            {
                this.SelectedComponentIndex = newindex;
                this.SelectedComponent = this.Components[this.SelectedComponentIndex];
                // Reads every displayed field while holding the component's Gate, so they come
                // from one consistent state.
                lock (this.SelectedComponent.Gate)
                {
                    this.gbControl.Text = this.SelectedComponent.Name;
                    this.lControlPath.Text = StaticFunctions.ReplacePathSeparator(this.SelectedComponent.Path.GetPath(), "\\", this.PathSeparator);
                    this.lAuthor.Text = this.SelectedComponent.Author;
                    this.lCreated.Text = string.Format("{0}", this.SelectedComponent.ControlCreated);
                    this.lControlDescr.Text = this.SelectedComponent.Description;
                    int new_size;
                    // The preview is a square whose side is the smaller client dimension: a
                    // 168x124 client area gives 124.
                    if (this.pictureBoxPreview.ClientSize.Height >= this.pictureBoxPreview.ClientSize.Width)
                        new_size = this.pictureBoxPreview.ClientSize.Width;
                    else
                        new_size = this.pictureBoxPreview.ClientSize.Height;
                    // Only Control instances enable Edit, matching the check in ButtonEditClick.
                    // The Discard caption matters only while Remove is visible, and SetVisualStyle
                    // hides it.
                    if (this.SelectedComponent is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control)
                    {
                        this.Picture = ((Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control)this.SelectedComponent).Picture;
                        this.lControlType.Text = ((Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control)this.SelectedComponent).UserType;
                        this.buttonRemove.Text = "&Discard";
                        if (this.buttonRemove.Visible && !this.buttonRemove.Enabled)
                            this.buttonRemove.Enabled = true;
                        if (!this.buttonEdit.Enabled)
                            this.buttonEdit.Enabled = true;
                    }
                    else if (this.SelectedComponent is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory)
                    {
                        this.Picture = ((Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory)this.SelectedComponent).Picture;
                        this.lControlType.Text = this.SelectedComponent.ToDescription();
                        if (this.buttonRemove.Visible)
                            this.buttonRemove.Text = this.SelectedComponentIndex != 0 ? "&Discard" : "Discard &All";
                        this.buttonEdit.Enabled = false;
                    }
                    // The preview gets a scaled copy, while Picture keeps the original for
                    // OnSizeChanged and the full-size window.
                    this.pictureBoxPreview.Image = StaticFunctions.ScaleToFixedSize(this.Picture, new_size, Color.WhiteSmoke);
                    // Both lists are cleared first so keywords from the previous component do not
                    // remain.
                    this.listBoxDefaultKW.Items.Clear();
                    this.listBoxUserKW.Items.Clear();
                    this.listBoxDefaultKW.Items.AddRange(this.SelectedComponent.DefaultKeywords.ToArray<string>());
                    this.listBoxUserKW.Items.AddRange(this.SelectedComponent.UserKeywords.ToArray<string>());
                    this.UpdateNavigateLabel();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// From the last entry, moves to index 0.
        /// </summary>
        private void ButtonForwardClick(object sender, EventArgs e)
        {
            if (this.Components.Count - 1 > this.SelectedComponentIndex)
                this.SetSelection(this.SelectedComponentIndex + 1);
            else
                this.SetSelection(0);
        }

        /// <summary>
        /// From index 0, moves to the last entry: with 6 components, 0 goes to 5.
        /// </summary>
        private void ButtonBackClick(object sender, EventArgs e)
        {
            if (this.SelectedComponentIndex > 0)
                this.SetSelection(this.SelectedComponentIndex - 1);
            else
                this.SetSelection(this.Components.Count - 1);
        }

        /// <summary>
        /// Closes the full-size preview on any character key. The exact type test matches because
        /// that window is a plain Form.
        /// </summary>
        private static void FormKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!sender.GetType().Equals(typeof(Form)))
                return;
            ((Form)sender).Close();
        }

        /// <summary>
        /// Rescales the original Picture to the new square. The previous scaled image is disposed
        /// only when it is neither the original nor the new one, so the component's own image is
        /// never disposed. The null check also covers size changes before any component is shown.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (this.Picture != null)
            {
                int new_size = this.pictureBoxPreview.ClientSize.Height >= this.pictureBoxPreview.ClientSize.Width ? this.pictureBoxPreview.ClientSize.Width : this.pictureBoxPreview.ClientSize.Height;
                Image oldImage = this.pictureBoxPreview.Image;
                this.pictureBoxPreview.Image = StaticFunctions.ScaleToFixedSize(this.Picture, new_size, Color.WhiteSmoke);
                if (oldImage != null && oldImage != this.Picture && oldImage != this.pictureBoxPreview.Image)
                    oldImage.Dispose();
            }
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Opens a modal window with Picture at its natural size: the picture box and form both
        /// size to the image. Neither sender nor e is read, so OnKeyDown can call this with nulls
        /// for Ctrl+P. The form is disposed explicitly because a form shown with ShowDialog is not
        /// disposed when it closes.
        /// </summary>
        private void PictureBoxPreviewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            Form form = new Form()
            {
                MinimizeBox = false,
                MaximizeBox = false,
                ShowIcon = false,
                ShowInTaskbar = false,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                AutoSize = true,
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                StartPosition = FormStartPosition.CenterParent,
                Text = this.SelectedComponent.Name
            };
            PictureBox pictureBox = new PictureBox()
            {
                BorderStyle = BorderStyle.FixedSingle,
                SizeMode = PictureBoxSizeMode.AutoSize,
                Image = this.Picture,
                Dock = DockStyle.Fill
            };
            StatusBar statusBar = new StatusBar()
            {
                SizingGrip = false,
                Text = "Press any key to exit",
                Dock = DockStyle.Bottom
            };
            form.Controls.Add(pictureBox);
            form.Controls.Add(statusBar);
            form.KeyPress += new KeyPressEventHandler(KeywordSetView.FormKeyPress);
            form.ShowDialog((IWin32Window)this);
            form.Dispose();
        }

        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these keys reach the form before the
        /// focused control. Setting Handled and SuppressKeyPress keeps them from also acting on
        /// that control.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Up:
                case Keys.Right:
                case Keys.Oemplus:
                    this.bForward.PerformClick();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                // Page Up goes back 10 and clamps at 0. From index 0 it jumps to Count-11 instead:
                // with 25 components that is 14, and with 8 it is -3, which clamps to 0.
                case Keys.Prior:
                    int newindex1 = this.SelectedComponentIndex != 0 ? this.SelectedComponentIndex - 10 : this.Components.Count - 1 - 10;
                    if (newindex1 < 0)
                        newindex1 = 0;
                    this.SetSelection(newindex1);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                // Page Down goes forward 10 and clamps at the last index. From the last index it
                // jumps to 9: with 25 components, 24 goes to 9, while with 8 the 9 clamps back to
                // 7.
                case Keys.Next:
                    int newindex2 = this.SelectedComponentIndex != this.Components.Count - 1 ? this.SelectedComponentIndex + 10 : 9;
                    if (newindex2 > this.Components.Count - 1)
                        newindex2 = this.Components.Count - 1;
                    this.SetSelection(newindex2);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                // Backspace returns to the first component.
                case Keys.Back:
                    this.SetSelection(0);
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                case Keys.Left:
                case Keys.Down:
                case Keys.OemMinus:
                    this.bBack.PerformClick();
                    e.Handled = true;
                    e.SuppressKeyPress = true;
                    break;
                case Keys.P:
                    if (e.Control)
                    {
                        this.PictureBoxPreviewMouseDoubleClick(null, null);
                        e.Handled = true;
                        e.SuppressKeyPress = true;
                    }
                    else
                    {
                        base.OnKeyDown(e);
                    }
                    break;
                default:
                    base.OnKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Runs after load and layout. It displays the component found in OnLoad, or index 0 when
        /// none was given.
        /// </summary>
        private void JvKeywordSetViewShown(object sender, EventArgs e)
        {
            this.SetSelection(this.SelectedComponentIndex);
        }

        /// <summary>
        /// The properties panel gets the wheel first. Only when ScrollControl returns false does
        /// wheel-down (negative Delta) step forward and wheel-up step back.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!StaticFunctions.ScrollControl(this.flpControl, e, false))
            {
                if (e.Delta < 0)
                    this.bForward.PerformClick();
                else
                    this.bBack.PerformClick();
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// The bounds check and the Control test keep directories and out-of-range indexes from
        /// opening the configuration dialog. That dialog receives this form's handle and runs while
        /// the component's Gate is held. Exceptions are written to standard error.
        /// </summary>
        private void ButtonEditClick(object sender, EventArgs e)
        {
            if (this.Components == null || this.SelectedComponentIndex > this.Components.Count - 1)
                return;
            try
            {
                lock (this.Components[this.SelectedComponentIndex].Gate)
                {
                    if (!(this.Components[this.SelectedComponentIndex] is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Control))
                        return;
                    LibraryManager.Instance.DlgHandler.ShowComponentConfigurationDlg(this.Handle, this.Components[this.SelectedComponentIndex]);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the layout and wires the double-click, Edit, Back, Forward and Shown handlers. It
        /// also sets KeyPreview, which OnKeyDown depends on, and the 671x554 minimum size that
        /// SetVisualStyle uses as the starting size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.tcControl = new TabControl();
            this.tpProperties = new TabPage();
            this.flpControl = new FlowLayoutPanel();
            this.label3 = new Label();
            this.lControlType = new Label();
            this.label4 = new Label();
            this.lControlPath = new Label();
            this.label5 = new Label();
            this.lAuthor = new Label();
            this.label6 = new Label();
            this.lCreated = new Label();
            this.label7 = new Label();
            this.lControlDescr = new Label();
            this.tpKeywords = new TabPage();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.listBoxUserKW = new ListBox();
            this.label1 = new Label();
            this.lKeywordList = new Label();
            this.listBoxDefaultKW = new ListBox();
            this.gbControl = new GroupBox();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.groupBox1 = new GroupBox();
            this.pictureBoxPreview = new PictureBox();
            this.label2 = new Label();
            this.panel1 = new Panel();
            this.buttonRemove = new Button();
            this.buttonEdit = new Button();
            this.lInfo = new Label();
            this.lNavigate = new Label();
            this.bBack = new Button();
            this.bForward = new Button();
            this.bCancel = new Button();
            this.label8 = new Label();
            this.label9 = new Label();
            this.lLocation = new Label();
            this.lKWSelection = new Label();
            this.groupBoxKeywordSetProp = new GroupBox();
            this.bOk = new Button();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.removeComponentToolStripMenuItem = new ToolStripMenuItem();
            this.groupBoxNavigate = new GroupBox();
            this.panel2 = new Panel();
            this.labelDialogTitle = new Label();
            this.tcControl.SuspendLayout();
            this.tpProperties.SuspendLayout();
            this.flpControl.SuspendLayout();
            this.tpKeywords.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.gbControl.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((ISupportInitialize)this.pictureBoxPreview).BeginInit();
            this.panel1.SuspendLayout();
            this.groupBoxKeywordSetProp.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.groupBoxNavigate.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.tcControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tcControl.Controls.Add(this.tpProperties);
            this.tcControl.Controls.Add(this.tpKeywords);
            this.tcControl.Location = new Point(9, 19);
            this.tcControl.Name = "tcControl";
            this.tcControl.SelectedIndex = 0;
            this.tcControl.Size = new Size(439, 285);
            this.tcControl.TabIndex = 0;
            this.tpProperties.Controls.Add(this.flpControl);
            this.tpProperties.Location = new Point(4, 22);
            this.tpProperties.Name = "tpProperties";
            this.tpProperties.Padding = new Padding(3);
            this.tpProperties.Size = new Size(431, 259);
            this.tpProperties.TabIndex = 0;
            this.tpProperties.Text = "Properties";
            this.tpProperties.UseVisualStyleBackColor = true;
            this.flpControl.AutoScroll = true;
            this.flpControl.Controls.Add(this.label3);
            this.flpControl.Controls.Add(this.lControlType);
            this.flpControl.Controls.Add(this.label4);
            this.flpControl.Controls.Add(this.lControlPath);
            this.flpControl.Controls.Add(this.label5);
            this.flpControl.Controls.Add(this.lAuthor);
            this.flpControl.Controls.Add(this.label6);
            this.flpControl.Controls.Add(this.lCreated);
            this.flpControl.Controls.Add(this.label7);
            this.flpControl.Controls.Add(this.lControlDescr);
            this.flpControl.Dock = DockStyle.Fill;
            this.flpControl.FlowDirection = FlowDirection.TopDown;
            this.flpControl.Location = new Point(3, 3);
            this.flpControl.Name = "flpControl";
            this.flpControl.Padding = new Padding(7);
            this.flpControl.Size = new Size(425, 253);
            this.flpControl.TabIndex = 0;
            this.flpControl.WrapContents = false;
            this.label3.AutoSize = true;
            this.label3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label3.Location = new Point(10, 7);
            this.label3.Name = "label3";
            this.label3.Size = new Size(39, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Type:";
            this.lControlType.AutoSize = true;
            this.lControlType.Location = new Point(10, 22);
            this.lControlType.Margin = new Padding(3, 2, 3, 5);
            this.lControlType.Name = "lControlType";
            this.lControlType.Size = new Size(31, 13);
            this.lControlType.TabIndex = 1;
            this.lControlType.Text = "Type";
            this.label4.AutoSize = true;
            this.label4.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label4.Location = new Point(10, 43);
            this.label4.Margin = new Padding(3, 3, 3, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(37, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Path:";
            this.lControlPath.AutoSize = true;
            this.lControlPath.Location = new Point(10, 58);
            this.lControlPath.Margin = new Padding(3, 2, 3, 5);
            this.lControlPath.Name = "lControlPath";
            this.lControlPath.Size = new Size(29, 13);
            this.lControlPath.TabIndex = 3;
            this.lControlPath.Text = "Path";
            this.label5.AutoSize = true;
            this.label5.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label5.Location = new Point(10, 79);
            this.label5.Margin = new Padding(3, 3, 3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(48, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Author:";
            this.lAuthor.AutoSize = true;
            this.lAuthor.Location = new Point(10, 94);
            this.lAuthor.Margin = new Padding(3, 2, 3, 5);
            this.lAuthor.Name = "lAuthor";
            this.lAuthor.Size = new Size(38, 13);
            this.lAuthor.TabIndex = 5;
            this.lAuthor.Text = "Author";
            this.label6.AutoSize = true;
            this.label6.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label6.Location = new Point(10, 115);
            this.label6.Margin = new Padding(3, 3, 3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(85, 13);
            this.label6.TabIndex = 6;
            this.label6.Text = "Creation time:";
            this.lCreated.AutoSize = true;
            this.lCreated.Location = new Point(10, 130);
            this.lCreated.Margin = new Padding(3, 2, 3, 5);
            this.lCreated.Name = "lCreated";
            this.lCreated.Size = new Size(56, 13);
            this.lCreated.TabIndex = 7;
            this.lCreated.Text = "Created at";
            this.label7.AutoSize = true;
            this.label7.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.label7.Location = new Point(10, 151);
            this.label7.Margin = new Padding(3, 3, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(75, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Description:";
            this.lControlDescr.AutoSize = true;
            this.lControlDescr.Location = new Point(10, 166);
            this.lControlDescr.Margin = new Padding(3, 2, 3, 5);
            this.lControlDescr.Name = "lControlDescr";
            this.lControlDescr.Size = new Size(60, 13);
            this.lControlDescr.TabIndex = 9;
            this.lControlDescr.Text = "Description";
            this.tpKeywords.Controls.Add(this.tableLayoutPanel1);
            this.tpKeywords.Location = new Point(4, 22);
            this.tpKeywords.Name = "tpKeywords";
            this.tpKeywords.Padding = new Padding(3);
            this.tpKeywords.Size = new Size(431, 259);
            this.tpKeywords.TabIndex = 1;
            this.tpKeywords.Text = "UserKeywords";
            this.tpKeywords.UseVisualStyleBackColor = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel1.Controls.Add(this.listBoxUserKW, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lKeywordList, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.listBoxDefaultKW, 0, 1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel1.Size = new Size(425, 253);
            this.tableLayoutPanel1.TabIndex = 0;
            this.listBoxUserKW.Dock = DockStyle.Fill;
            this.listBoxUserKW.FormattingEnabled = true;
            this.listBoxUserKW.HorizontalScrollbar = true;
            this.listBoxUserKW.Location = new Point(3, 149);
            this.listBoxUserKW.Name = "listBoxUserKW";
            this.listBoxUserKW.Size = new Size(419, 101);
            this.listBoxUserKW.TabIndex = 12;
            this.label1.AutoSize = true;
            this.label1.Dock = DockStyle.Fill;
            this.label1.Location = new Point(3, 3);
            this.label1.Margin = new Padding(3);
            this.label1.Name = "label1";
            this.label1.Size = new Size(419, 14);
            this.label1.TabIndex = 9;
            this.label1.Text = "Default keywords";
            this.lKeywordList.AutoSize = true;
            this.lKeywordList.Dock = DockStyle.Fill;
            this.lKeywordList.Location = new Point(3, 129);
            this.lKeywordList.Margin = new Padding(3);
            this.lKeywordList.Name = "lKeywordList";
            this.lKeywordList.Size = new Size(419, 14);
            this.lKeywordList.TabIndex = 8;
            this.lKeywordList.Text = "User defined keywords";
            this.listBoxDefaultKW.BackColor = SystemColors.Control;
            this.listBoxDefaultKW.Dock = DockStyle.Fill;
            this.listBoxDefaultKW.FormattingEnabled = true;
            this.listBoxDefaultKW.HorizontalScrollbar = true;
            this.listBoxDefaultKW.Location = new Point(3, 23);
            this.listBoxDefaultKW.Name = "listBoxDefaultKW";
            this.listBoxDefaultKW.Size = new Size(419, 100);
            this.listBoxDefaultKW.TabIndex = 11;
            this.gbControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gbControl.Controls.Add(this.tcControl);
            this.gbControl.Controls.Add(this.tableLayoutPanel2);
            this.gbControl.Location = new Point(4, 163);
            this.gbControl.Name = "gbControl";
            this.gbControl.Size = new Size(657, 310);
            this.gbControl.TabIndex = 1;
            this.gbControl.TabStop = false;
            this.gbControl.Text = "Object name";
            this.tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel2.Location = new Point(463, 19);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 70f));
            this.tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 30f));
            this.tableLayoutPanel2.Size = new Size(188, 285);
            this.tableLayoutPanel2.TabIndex = 1;
            this.groupBox1.Controls.Add(this.pictureBoxPreview);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(182, 193);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Preview";
            this.pictureBoxPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBoxPreview.BackColor = SystemColors.Window;
            this.pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxPreview.Location = new Point(6, 15);
            this.pictureBoxPreview.MinimumSize = new Size(90, 90);
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.Size = new Size(170, 126);
            this.pictureBoxPreview.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBoxPreview.TabIndex = 0;
            this.pictureBoxPreview.TabStop = false;
            this.pictureBoxPreview.MouseDoubleClick += new MouseEventHandler(this.PictureBoxPreviewMouseDoubleClick);
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.Location = new Point(6, 141);
            this.label2.Name = "label2";
            this.label2.Size = new Size(170, 48);
            this.label2.TabIndex = 0;
            this.label2.Text = "(Doubleclick on the preview (Ctrl - p) to see it in the original size)";
            this.panel1.Controls.Add(this.buttonRemove);
            this.panel1.Controls.Add(this.buttonEdit);
            this.panel1.Controls.Add(this.lInfo);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 199);
            this.panel1.Margin = new Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(188, 86);
            this.panel1.TabIndex = 5;
            this.buttonRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonRemove.Location = new Point(3, 57);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new Size(76, 26);
            this.buttonRemove.TabIndex = 1;
            this.buttonRemove.Text = "&Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonEdit.Location = new Point(109, 57);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new Size(76, 26);
            this.buttonEdit.TabIndex = 2;
            this.buttonEdit.Text = "&Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new EventHandler(this.ButtonEditClick);
            this.lInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lInfo.Location = new Point(3, 0);
            this.lInfo.Margin = new Padding(10);
            this.lInfo.Name = "lInfo";
            this.lInfo.Size = new Size(182, 59);
            this.lInfo.TabIndex = 0;
            this.lInfo.Text = "Helpinfo ect.";
            this.lNavigate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lNavigate.Location = new Point(94, 19);
            this.lNavigate.Margin = new Padding(0);
            this.lNavigate.Name = "lNavigate";
            this.lNavigate.Size = new Size(253, 21);
            this.lNavigate.TabIndex = 1;
            this.lNavigate.Text = "20/352 Objects";
            this.lNavigate.TextAlign = ContentAlignment.MiddleCenter;
            this.bBack.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.bBack.Location = new Point(7, 16);
            this.bBack.Margin = new Padding(0);
            this.bBack.Name = "bBack";
            this.bBack.Size = new Size(76, 26);
            this.bBack.TabIndex = 0;
            this.bBack.Text = "<<<";
            this.bBack.UseVisualStyleBackColor = true;
            this.bBack.Click += new EventHandler(this.ButtonBackClick);
            this.bForward.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.bForward.Location = new Point(356, 16);
            this.bForward.Margin = new Padding(0);
            this.bForward.Name = "bForward";
            this.bForward.Size = new Size(76, 26);
            this.bForward.TabIndex = 2;
            this.bForward.Text = ">>>";
            this.bForward.UseVisualStyleBackColor = true;
            this.bForward.Click += new EventHandler(this.ButtonForwardClick);
            this.bCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bCancel.DialogResult = DialogResult.Cancel;
            this.bCancel.Location = new Point(576, 489);
            this.bCancel.MinimumSize = new Size(67, 26);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new Size(76, 26);
            this.bCancel.TabIndex = 3;
            this.bCancel.Text = "&Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            this.label8.AutoSize = true;
            this.label8.Location = new Point(6, 33);
            this.label8.Margin = new Padding(3, 0, 3, 3);
            this.label8.Name = "label8";
            this.label8.Size = new Size(51, 13);
            this.label8.TabIndex = 0;
            this.label8.Text = "Location:";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(3, 68);
            this.label9.Margin = new Padding(3, 2, 3, 3);
            this.label9.Name = "label9";
            this.label9.Size = new Size(96, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Keyword selection:";
            this.lLocation.AutoSize = true;
            this.lLocation.Location = new Point(111, 33);
            this.lLocation.Margin = new Padding(3, 0, 3, 3);
            this.lLocation.Name = "lLocation";
            this.lLocation.Size = new Size(0, 13);
            this.lLocation.TabIndex = 1;
            this.lKWSelection.AutoSize = true;
            this.lKWSelection.Location = new Point(111, 68);
            this.lKWSelection.Margin = new Padding(3, 2, 3, 3);
            this.lKWSelection.Name = "lKWSelection";
            this.lKWSelection.Size = new Size(0, 13);
            this.lKWSelection.TabIndex = 3;
            this.groupBoxKeywordSetProp.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxKeywordSetProp.Controls.Add(this.label8);
            this.groupBoxKeywordSetProp.Controls.Add(this.lKWSelection);
            this.groupBoxKeywordSetProp.Controls.Add(this.lLocation);
            this.groupBoxKeywordSetProp.Controls.Add(this.label9);
            this.groupBoxKeywordSetProp.Location = new Point(4, 56);
            this.groupBoxKeywordSetProp.Name = "groupBoxKeywordSetProp";
            this.groupBoxKeywordSetProp.Size = new Size(657, 101);
            this.groupBoxKeywordSetProp.TabIndex = 0;
            this.groupBoxKeywordSetProp.TabStop = false;
            this.groupBoxKeywordSetProp.Text = "KeywordSet properties";
            this.bOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bOk.DialogResult = DialogResult.OK;
            this.bOk.Location = new Point(470, 489);
            this.bOk.MinimumSize = new Size(67, 26);
            this.bOk.Name = "bOk";
            this.bOk.Size = new Size(76, 26);
            this.bOk.TabIndex = 4;
            this.bOk.Text = "&Ok";
            this.bOk.UseVisualStyleBackColor = true;
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[1]
            {
        this.removeComponentToolStripMenuItem
            });
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.ShowImageMargin = false;
            this.contextMenuStrip1.Size = new Size(177, 26);
            this.removeComponentToolStripMenuItem.ImageScaling = ToolStripItemImageScaling.None;
            this.removeComponentToolStripMenuItem.Name = "removeComponentToolStripMenuItem";
            this.removeComponentToolStripMenuItem.ShortcutKeyDisplayString = "";
            this.removeComponentToolStripMenuItem.ShortcutKeys = Keys.Delete;
            this.removeComponentToolStripMenuItem.Size = new Size(176, 22);
            this.removeComponentToolStripMenuItem.Text = "remove Component";
            this.removeComponentToolStripMenuItem.TextImageRelation = TextImageRelation.TextAboveImage;
            this.groupBoxNavigate.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBoxNavigate.Controls.Add(this.lNavigate);
            this.groupBoxNavigate.Controls.Add(this.bBack);
            this.groupBoxNavigate.Controls.Add(this.bForward);
            this.groupBoxNavigate.Location = new Point(13, 473);
            this.groupBoxNavigate.Margin = new Padding(0);
            this.groupBoxNavigate.Name = "groupBoxNavigate";
            this.groupBoxNavigate.Size = new Size(439, 49);
            this.groupBoxNavigate.TabIndex = 2;
            this.groupBoxNavigate.TabStop = false;
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackColor = Color.DarkGray;
            this.panel2.BorderStyle = BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.labelDialogTitle);
            this.panel2.Location = new Point(4, 11);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(657, 39);
            this.panel2.TabIndex = 12;
            this.labelDialogTitle.Dock = DockStyle.Fill;
            this.labelDialogTitle.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            this.labelDialogTitle.Location = new Point(0, 0);
            this.labelDialogTitle.Name = "labelDialogTitle";
            this.labelDialogTitle.Size = new Size(655, 37);
            this.labelDialogTitle.TabIndex = 0;
            this.labelDialogTitle.Text = "Solnolia Visualisation Object Library";
            this.labelDialogTitle.TextAlign = ContentAlignment.MiddleCenter;
            this.AcceptButton = this.bOk;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.ClientSize = new Size(663, 530);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.groupBoxNavigate);
            this.Controls.Add(this.gbControl);
            this.Controls.Add(this.groupBoxKeywordSetProp);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.KeyPreview = true;
            this.MinimumSize = new Size(671, 554);
            this.Name = "KeywordSetView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KeywordSet overview";
            this.Shown += new EventHandler(this.JvKeywordSetViewShown);
            this.tcControl.ResumeLayout(false);
            this.tpProperties.ResumeLayout(false);
            this.flpControl.ResumeLayout(false);
            this.flpControl.PerformLayout();
            this.tpKeywords.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.gbControl.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            ((ISupportInitialize)this.pictureBoxPreview).EndInit();
            this.panel1.ResumeLayout(false);
            this.groupBoxKeywordSetProp.ResumeLayout(false);
            this.groupBoxKeywordSetProp.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.groupBoxNavigate.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
