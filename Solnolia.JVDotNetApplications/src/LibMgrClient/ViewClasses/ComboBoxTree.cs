/*
 * Implements a combo-box-style control whose drop-down is a TreeView hosted in a borderless,
 * non-top-level Form parented to the LibraryClientView. The drop-down button toggles that popup.
 * The popup hides again when the tree or form loses focus while the mouse is outside the popup and
 * the button or control. A sizing grip in the popup's corner lets the user drag its height, which
 * is saved to Settings on dispose and restored at construction. The displayed path text follows
 * the client state's path delimiter and is rewritten on the UI thread when that state changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Solnolia.JVDotNetApplications.Properties;

namespace Solnolia.JVDotNetApplications.LibMgrClient.ViewClasses
{
    /// <summary>
    /// ComVisible(false) keeps this control out of COM type registration.
    /// </summary>
    [ComVisible(false)]
    internal sealed class ComboBoxTree : UserControl
    {
        #region Fields

        private readonly TextBox _tbSelectedValue;
        private ButtonEx _btnSelect;
        private bool _buttonPressed = true;
        private bool _disposed;
        /// <summary>
        /// Distance from the cursor to the popup client area's right and bottom edges, recorded at
        /// grip mouse down so each mouse move keeps the same gap while resizing.
        /// </summary>
        private Point _dragOffset;
        /// <summary>
        /// Popup hosting the tree; because TopLevel is false it lives inside _parent's client area,
        /// so its Bounds and Location are in _parent coordinates.
        /// </summary>
        private Form _frmTreeView;
        private LabelEx _lblSizingGrip;
        /// <summary>
        /// While true, RelocateGrip and the popup sizing in OnLayout are skipped.
        /// </summary>
        private bool _onResize;
        private LibraryClientView _parent;
        private Panel _pnlBack;
        private Panel _pnlTree;
        /// <summary>
        /// Delimiter used for display; the constructor replaces this default with the client
        /// state's delimiter, and Text and Select turn backslash paths into it.
        /// </summary>
        private string _pathSeparator = "\\";
        private TreeView _tvTreeView;

        #endregion

        #region Constructor

        public ComboBoxTree(LibraryClientView parentForm)
        {
            if (parentForm != null)
            {
                _parent = parentForm;
            }

            InitializeComponent();

            // Opaque together with UserPaint means no background erase, and double buffering with
            // AllPaintingInWmPaint draws each ResizeRedraw repaint off-screen before showing it.
            SetStyle(ControlStyles.Opaque, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.ContainerControl, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);

            _pnlBack = new Panel
            {
                BorderStyle = BorderStyle.Fixed3D,
                BackColor = Color.White,
                AutoScroll = false,
                TabStop = false,
            };

            _tbSelectedValue = new TextBox
            {
                BorderStyle = BorderStyle.None,
            };

            _btnSelect = new ButtonEx { FlatStyle = FlatStyle.Flat };
            // A click opens or closes the popup; a drag entering the button goes to the library
            // manager's drag-and-drop handler, which may trigger that click.
            _btnSelect.Click += ToggleTreeView;
            _btnSelect.DragEnter += DragEnterEvent;
            
            _lblSizingGrip = new LabelEx
            {
                Size = new Size(9, 9),
                BackColor = Color.Transparent,
                Cursor = Cursors.SizeNS
            };
            // MouseDown stores the drag offset that MouseMove then uses to compute the new popup
            // height.
            _lblSizingGrip.MouseMove += SizingGripMouseMove;
            _lblSizingGrip.MouseDown += SizingGripMouseDown;

            _tvTreeView = new TreeView(_parent)
            {
                BorderStyle = BorderStyle.None,
                Location = new Point(0, 0),
            };
            // Hiding the tree hides the popup form; the tree losing focus hides it unless the
            // mouse is over the button or the popup.
            _tvTreeView.VisibleChanged += TvTreeViewVisibleChanged;
            _tvTreeView.tree.LostFocus += TreeLostFocus;
            _tvTreeView.InitTreeView();
            _tvTreeView.tree.ShowNodeToolTips = true;

            _frmTreeView = new Form
            {
                TopLevel = false,
                Parent = _parent,
                ShowInTaskbar = false,
                AutoSize = false,
                BackColor = SystemColors.Control,
                FormBorderStyle = FormBorderStyle.None,
                StartPosition = FormStartPosition.Manual,                
            };
            _frmTreeView.GotFocus += FrmTreeViewGotFocus;
            _frmTreeView.Leave += FrmTreeViewLeave;

            _pnlTree = new Panel
            {
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.White
            };
            _pnlTree.Controls.Add(_lblSizingGrip);
            _pnlTree.Controls.Add(_tvTreeView);
            _frmTreeView.Controls.Add(_pnlTree);

            // Restores the height saved at dispose, with a floor of 100: a saved 80 gives 200x100
            // and 300 gives 200x300; the width is later reset from this control's width.
            if (Settings.Default.JVTreeViewHeight > 100) _frmTreeView.Size = new Size(200, Settings.Default.JVTreeViewHeight);
            else _frmTreeView.Size = new Size(200, 100);

            // Enter in the popup triggers the host form's accept button, and Escape clicks
            // _btnSelect, which toggles the open popup closed.
            if (_parent.ParentForm != null)
            {
                _frmTreeView.AcceptButton = _parent.ParentForm.AcceptButton;
                _frmTreeView.CancelButton = _btnSelect;
            }

            _pnlBack.Controls.AddRange(new Control[] { _btnSelect, _tbSelectedValue });
            Controls.Add(_pnlBack);

            _tbSelectedValue.TabStop = true;
            _tbSelectedValue.TabIndex = 3;
            _btnSelect.TabStop = true;
            _btnSelect.TabIndex = 4;
            _tvTreeView.TabStop = false;
            _tvTreeView.TabIndex = 5;

            // This subscription is removed in Dispose; the current delimiter is read now so the
            // first Text or Select already uses it.
            _parent.LibraryManager.ClientState.ActualStateChanged += ClientViewStateActualStateChanged;
            _pathSeparator = _parent.LibraryManager.ClientState.ActualUsedState.PathDelimiter;
        }

        #endregion

        #region Properties

        [Browsable(true), Description("The text in the ComboBoxTree control"), Category("Appearance")]
        public override string Text
        {
            get { return _tbSelectedValue.Text; }
            // Values are taken with backslash separators; when the active delimiter differs, each
            // backslash is replaced, e.g. with "/" the value "Lib\Dir" shows as "Lib/Dir", and the
            // getter returns that converted text.
            set
            {
                if (!"\\".Equals(_pathSeparator))
                {
                    _tbSelectedValue.Text = value.Replace("\\", _pathSeparator);
                }
                else
                {
                    _tbSelectedValue.Text = value;
                }


            }
        }

        [Category("Behavior"), Browsable(true),
         Description("Gets or sets the separator for the selected node's value")]
        public bool AbsoluteChildrenSelectableOnly { private get; set; }

        /// <summary>
        /// Only the width takes effect, because OnLayout forces Height to the text box height plus
        /// 9.
        /// </summary>
        protected override Size DefaultSize
        {
            get { return new Size(150, 50); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The flag set inside Dispose(bool) makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!_disposed)
            {
                Dispose(true);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _disposed = true;

                if (_tvTreeView != null)
                {
                    _tvTreeView.Dispose();
                    _tvTreeView = null;
                }

                // Stores the popup height before the form is destroyed, so the next instance
                // restores it through JVTreeViewHeight.
                if (_frmTreeView != null)
                {
                    Settings.Default.JVTreeViewHeight = _frmTreeView.Height;
                    Settings.Default.Save();

                    _frmTreeView.Close();
                    _frmTreeView.Dispose();
                    _frmTreeView = null;
                }

                _btnSelect = null;
                _lblSizingGrip = null;
                _pnlBack = null;
                _pnlTree = null;

                // Unhooks from the client state, so the state no longer references this control.
                if (_parent != null && _parent.LibraryManager.ClientState != null)
                {
                    _parent.LibraryManager.ClientState.ActualStateChanged -= ClientViewStateActualStateChanged;
                    _parent = null;
                }
            }

            base.Dispose(disposing);
        }

        private void DragEnterEvent(object sender, DragEventArgs e)
        {
            // Without a parent or a drag-and-drop handler the drag is refused.
            if (_parent == null || _parent.LibraryManager.DnDHandler == null)
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // When the handler accepts the drag, clicking the button toggles the popup, which
            // opens it if it is hidden.
            if (_parent.LibraryManager.DnDHandler.HandleDragEnter(sender, e))
            {
                _btnSelect.PerformClick();
            }
        }

        private void TreeLostFocus(object sender, EventArgs e)
        {
            // Both rectangles are converted to screen coordinates to compare with MousePosition.
            // If the mouse is over the button, the popup stays open and the button's click closes
            // it; hiding here would let that click reopen it.
            var mousePosition = MousePosition;
            var rectBtnArea = _pnlBack.RectangleToScreen(_btnSelect.Bounds);
            var rectTreeArea = _parent.RectangleToScreen(_frmTreeView.Bounds);

            if (!rectBtnArea.Contains(mousePosition) && !rectTreeArea.Contains(mousePosition))
            {
                _frmTreeView.Hide();
            }
        }

        private void TvTreeViewVisibleChanged(object sender, EventArgs e)
        {
            if (!_tvTreeView.Visible)
            {
                CloseTreeViewForm();
            }
        }

        private void FrmTreeViewGotFocus(object sender, EventArgs e)
        {
            // Focus given to the form is passed on to the tree, with the grip and tree raised
            // above the panel.
            _lblSizingGrip.BringToFront();
            _tvTreeView.BringToFront();
            _tvTreeView.Focus();
        }

        private void ClientViewStateActualStateChanged(LibMgrClient.Classes.LibMgrViewState newState)
        {
            // BeginInvoke runs the update on the thread that owns the handle; before the handle
            // exists the change is dropped and the delimiter read in the constructor stays.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new Action<LibMgrClient.Classes.LibMgrViewState>(InvokeClientViewStateActualStateChanged), newState); 
            }
        }

        private void InvokeClientViewStateActualStateChanged(LibMgrClient.Classes.LibMgrViewState newState)
        {
            // Converts the existing text from the old delimiter to the new one, e.g. "A/B" with
            // old "/" and new "\" becomes "A\B"; an empty new delimiter is ignored.
            if (_pathSeparator != null && newState != null && !string.IsNullOrEmpty(newState.ActualUsedState.PathDelimiter))
            {
                lock (_pathSeparator)
                {
                    if (!_pathSeparator.Equals(newState.ActualUsedState.PathDelimiter))
                    {
                        _tbSelectedValue.Text =
                            _tbSelectedValue.Text.Replace(_pathSeparator, newState.ActualUsedState.PathDelimiter);
                        _pathSeparator = newState.ActualUsedState.PathDelimiter;
                    }
                }
            }
        }

        private void FrmTreeViewLeave(object sender, EventArgs e)
        {
            // Hides only when the mouse is outside both the popup and this control, so clicking
            // back onto the control leaves the popup open.
            var rect0 = _frmTreeView.RectangleToScreen(_frmTreeView.ClientRectangle);
            var mousePos = MousePosition;
            var rect1 = RectangleToScreen(ClientRectangle);

            if (!rect0.Contains(mousePos) && !rect1.Contains(mousePos))
            {
                _frmTreeView.Hide();
            }
        }

        public void CloseTreeViewForm()
        {
            _frmTreeView.Hide();
        }

        public TreeView GetTreeView()
        {
            return _tvTreeView;
        }

        /// <summary>
        /// Keeps the 9x9 grip one pixel inside the popup's bottom-right corner, e.g. a 200x150
        /// popup puts it at Left 190, Top 140.
        /// </summary>
        private void RelocateGrip()
        {
            if (!_onResize)
            {
                _lblSizingGrip.Top = _frmTreeView.Height - _lblSizingGrip.Height - 1;
                _lblSizingGrip.Left = _frmTreeView.Width - _lblSizingGrip.Width - 1;
            }
        }

        internal void ToggleTreeView(object sender, EventArgs e)
        {
            if (!_frmTreeView.Visible)
            {
                if (!_buttonPressed)
                {
                    _buttonPressed = true;
                }

                // Maps this control's client rectangle into _parent coordinates, where the child
                // popup form is positioned.
                Rectangle myRect1 = RectangleToScreen(ClientRectangle);
                var myRect = _parent.RectangleToClient(myRect1);

                // tvInlist is how far the popup's current bottom reaches below the image view
                // list's bottom, in screen pixels; the height shrinks by that much, e.g. bottoms
                // at 620 and 580 cut 40, and a negative value is clamped to 0.
                var iViewRect = _parent.ImageView.RectangleToScreen(_parent.ImageView.list.Bounds);
                var tvRect = _frmTreeView.Parent.RectangleToScreen(_frmTreeView.Bounds);
                var tvInlist = tvRect.Bottom - iViewRect.Bottom;

                if (tvInlist < 0) tvInlist = 0;

                // Places the popup just under the control, inset one pixel left and right and
                // overlapping its bottom edge by two.
                _frmTreeView.Bounds = new Rectangle(new Point(myRect.Location.X + 1, myRect.Location.Y + myRect.Height - 2), new Size(myRect.Width - 2, _frmTreeView.Bounds.Height - tvInlist));
                _frmTreeView.Show();

                // Sizes are applied after Show; the tree leaves a grip-sized strip at the right
                // and bottom.
                _pnlTree.Size = _frmTreeView.Size;

                _tvTreeView.Width = _frmTreeView.ClientSize.Width - _lblSizingGrip.Width;
                _tvTreeView.Height = _frmTreeView.ClientSize.Height - _lblSizingGrip.Width;

                _frmTreeView.BringToFront();
                _frmTreeView.Focus();

                _lblSizingGrip.BringToFront();
                _tvTreeView.BringToFront();

                RelocateGrip();
            }
            else
            {
                _frmTreeView.Hide();
                if (_buttonPressed == false)
                {
                    _buttonPressed = true;
                }
            }
        }

        /// <summary>
        /// Selects the node that represents the assigned composite or the root node if <paramref name="composite"/> is null.
        /// </summary>
        /// <param name="composite">The composite to display as selected value.</param>
        public void Select(JetUtilityServer.LibraryManager.DataClasses.Composite composite)
        {
            // Null selects the first root node, showing its FullPath without delimiter conversion
            // and passing its Tag as a Composite, which is null if the Tag holds anything else.
            if (composite == null)
            {
                if (_tvTreeView.Nodes.Count > 0)
                {
                    _tbSelectedValue.Text = _tvTreeView.Nodes[0].FullPath;
                    _tvTreeView.SelectItem(_tvTreeView.Nodes[0].Tag as JetUtilityServer.LibraryManager.DataClasses.Composite);
                }
            }
            else
            {
                // The composite's full path is shown with every backslash replaced by the active
                // delimiter, then the matching tree item is selected.
                if ("\\".Equals(_pathSeparator))
                {
                    _tbSelectedValue.Text = composite.Path.GetFullPath();
                }
                else
                {
                    _tbSelectedValue.Text = composite.Path.GetFullPath().Replace("\\", _pathSeparator);
                }
                _tvTreeView.SelectItem(composite);
            }
        }
        #endregion

        private void SizingGripMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The cursor is mapped to _parent coordinates, and adding the drag offset gives
                // the wanted popup bottom. That bottom is capped 20 pixels above _parent's height,
                // e.g. height 600 caps it at 580.
                Point formPointToClient = _parent.PointToClient(Cursor.Position);

                if (formPointToClient.Y + _dragOffset.Y >= _parent.Height - 20)
                {
                    formPointToClient.Y = _parent.Height - 20 - _dragOffset.Y;
                }

                // New height is bottom minus popup top, at least 50, e.g. cursor Y 400, offset 3
                // and top 150 give 253.
                int newSize = formPointToClient.Y + _dragOffset.Y - _frmTreeView.Location.Y;
                if (newSize < 50)
                {
                    newSize = 50;
                }

                _frmTreeView.Size = new Size(_frmTreeView.Size.Width, newSize);
                _pnlTree.Size = _frmTreeView.Size;

                // The tree shrinks by the grip size so the grip stays visible in the corner.
                _tvTreeView.Size = new Size(
                    _frmTreeView.Size.Width - _lblSizingGrip.Width,
                    _frmTreeView.Size.Height - _lblSizingGrip.Height);

                RelocateGrip();
            }
        }

        private void SizingGripMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point cursorPosition = Cursor.Position;
                // Absolute distances from the cursor to the popup's right and bottom client edges,
                // so the edge follows the cursor with the same gap.
                int cursorRightOffset = Math.Abs(cursorPosition.X - _frmTreeView.RectangleToScreen(_frmTreeView.ClientRectangle).Right);
                int cursorBottomOffset = Math.Abs(cursorPosition.Y - _frmTreeView.RectangleToScreen(_frmTreeView.ClientRectangle).Bottom);

                _dragOffset = new Point(cursorRightOffset, cursorBottomOffset);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.CausesValidation = false;
            this.Name = "ComboBoxTree";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Places the text box and drop-down button accordingly.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Forces the height to the text box height plus 9 on every layout, overriding any
            // height set elsewhere.
            Height = _tbSelectedValue.Height + 9;

            _pnlBack.Size = new Size(Width, Height);

            _btnSelect.Size = new Size(17, 18);
            // The button is 17x18 at the right with a 4-pixel margin, e.g. Width 150 puts it at X
            // 129 and makes the text box 129 wide starting at X 2.
            _btnSelect.Location = new Point(Width - _btnSelect.Width - 4, 0);

            _tbSelectedValue.Location = new Point(2, 2);
            _tbSelectedValue.Width = Width - _btnSelect.Width - 4;

            if (!_onResize)
            {
                // The popup width tracks this control's width minus 2, matching the inset in
                // ToggleTreeView; its height is kept.
                _frmTreeView.Size = new Size(Size.Width - 2, _frmTreeView.Size.Height);
                _pnlTree.Size = _frmTreeView.Size;
                if (_tvTreeView != null)
                {
                    _tvTreeView.Width = _frmTreeView.ClientSize.Width - _lblSizingGrip.Width;
                    _tvTreeView.Height = _frmTreeView.ClientSize.Height - _lblSizingGrip.Width;
                }
                RelocateGrip();
            }
        }

        #region not as user controls derived classes

        /// <summary>
        /// Label that paints a size-grip glyph over its whole area and takes no tab stop.
        /// </summary>
        private class LabelEx : Label
        {
            public LabelEx()
            {
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.UserPaint, true);
                TabStop = false;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                ControlPaint.DrawSizeGrip(e.Graphics, Color.Black, 1, 0, Size.Width, Size.Height);
            }
        }

        /// <summary>
        /// Button drawn as a combo-box drop-down arrow; AllowDrop lets DragEnter reach the handler,
        /// and State records pressed or normal for painting.
        /// </summary>
        private sealed class ButtonEx : Button
        {
            public ButtonEx()
            {
                AllowDrop = true;
                SetStyle(ControlStyles.DoubleBuffer, true);
                SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                SetStyle(ControlStyles.AllPaintingInWmPaint, true);
                SetStyle(ControlStyles.UserPaint, true);
                TabStop = true;
            }

            #region Properties and events

            private Rectangle FocusRect { get; set; }

            private ComboBoxState State { get; set; }

            #endregion

            #region Overriding of Button class

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
                // Focus rectangle inset 2 pixels on every side.
                FocusRect = new Rectangle(2, 2, Width - 4, Height - 4);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                State = ComboBoxState.Pressed;
                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                State = ComboBoxState.Normal;
                base.OnMouseUp(e);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);

                // Uses the visual-style renderer when supported, otherwise draws the classic combo
                // button, pushed while State is Pressed.
                if (ComboBoxRenderer.IsSupported)
                {
                    ComboBoxRenderer.DrawDropDownButton(e.Graphics, new Rectangle(0, 0, Width, Height), State);
                }
                else
                {
                    ButtonState buttonState = ButtonState.Normal;

                    if (State == ComboBoxState.Pressed)
                    {
                        buttonState = ButtonState.Pushed;
                    }

                    ControlPaint.DrawComboButton(e.Graphics, 0, 0, Width, Height, buttonState);
                }

                if (Focused)
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, FocusRect);
                }
            }

            #endregion
        }

        #endregion
    }
}
