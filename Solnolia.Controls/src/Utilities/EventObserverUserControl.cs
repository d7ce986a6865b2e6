/*
 * Records the life of a Windows Forms panel as a timestamped, numbered list of text entries, so
 * that the order of window messages and control events can be studied later. The panel logs
 * selected messages in WndProc and selected events in its overrides, always before passing them to
 * the base, and sends each entry to SyncedTrace. SyncedTrace stores each entry as a
 * SyncedTraceItem and can write it to the trace output at once. An optional timer prints only the
 * entries added since its last tick. Disposing the panel stops the timer and makes SyncedTrace
 * write every entry, sorted by time, to a text file.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.Utilities
{
    /// <summary>
    /// Description of EventObserverUserControl.
    /// </summary>
    [ComVisible(false)]
    public class EventObserverUserControl : UserControl
    {
        /// <summary>
        /// Fixed folder for the saved trace files. Every instance writes here, and the folder is
        /// created on the first save if it is missing.
        /// </summary>
        private const string SaveDirectoryPath = @"c:\EventObserverFormTraces";

        /// <summary>
        /// Shared by every override below, and assigned only in the five-argument constructor. All
        /// the logging overrides dereference it without a null check.
        /// </summary>
        protected SyncedTrace m_Tracer;
        /// <summary>
        /// Reused buffer, cleared at the start of each OnLayout call, so that building the layout
        /// message does not allocate a new builder each time.
        /// </summary>
        protected StringBuilder m_TmpStrB;

        EventObserverType m_Type;
        /// <summary>
        /// Stays null when showTracesIntervalSec is zero or negative. Every use checks for null, so
        /// the periodic dump is simply turned off in that case.
        /// </summary>
        Timer m_ShowTracesTimer;

        /// <summary>
        /// Always throws NotSupportedException, so a derived panel must chain to the five-argument
        /// constructor.
        /// </summary>
        public EventObserverUserControl()
        {
            throw new NotSupportedException("the DefaultConstructor is not supported");
        }

        /// <summary>
        /// traceName appears in every printed line and in the saved file's name. initialCapacity
        /// pre-sizes the list, showTraces turns on immediate output for each entry, and
        /// showTracesIntervalSec sets the period of the incremental dump.
        /// </summary>
        public EventObserverUserControl(string traceName, int initialCapacity, int showTracesIntervalSec, bool showTraces, EventObserverType type) 
        {            
            m_Type = type;
            m_TmpStrB = new StringBuilder(200); // 200 characters are enough for the temporary string of traces

            // init traces dump timer
            if(showTracesIntervalSec > 0)
            {
                // This Windows Forms timer raises Tick on the UI thread, so the dump never runs at
                // the same time as the UI-thread logging. It is created stopped and is only
                // started in OnHandleCreated.
                m_ShowTracesTimer = new Timer();
                m_ShowTracesTimer.Tick += new EventHandler(m_ShowTracesTimer_Tick);
                // The interval is given in milliseconds, so 5 seconds becomes 5000. A very large
                // second count overflows the int multiplication.
                m_ShowTracesTimer.Interval = showTracesIntervalSec * 1000;
            }

            // Created last. Nothing in this constructor logs, so no override runs against a null
            // tracer before this line.
            m_Tracer = new SyncedTrace(SaveDirectoryPath, traceName, initialCapacity, showTraces);
        }

        void m_ShowTracesTimer_Tick(object sender, EventArgs e)
        {
            if(m_Tracer != null)
            {
                // The arguments mean unsorted and not all: each tick prints only the entries added
                // since the previous tick, in insertion order. For example, with 10 entries the
                // first tick prints positions 0 to 9 and the next tick starts at 10.
                m_Tracer.ShowTraces(false, false);
            }
        }

        /// <summary>
        /// Order matters here. The timer is stopped and released first so that no further
        /// incremental dump runs. The tracer then writes the full sorted file, and only after that
        /// is the base control torn down.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(m_ShowTracesTimer != null)
            {
                m_ShowTracesTimer.Stop();
                m_ShowTracesTimer.Dispose();
                m_ShowTracesTimer = null;
            }

            if (m_Tracer != null)
            {
                // Writes the file on every call, whatever the value of disposing. m_Tracer is not
                // set to null, so events raised later can still add entries, but those entries are
                // not in the file already written.
                m_Tracer.Dispose();
            }

            // If the base teardown destroys the window handle, the resulting messages and events
            // are traced after the file has been saved.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each listed message is recorded under its own name before the base handles it. A logged
        /// entry therefore comes before any event the base raises while handling that message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // The raw message number is cast to the WindowMessages enumeration, so only numbers
            // that match a case label below are logged.
            WindowMessages currentMsg = (WindowMessages)m.Msg;

            switch (currentMsg)
            {
               case WindowMessages.WM_CREATE:
                   m_Tracer.AddAndShowTrace("WM_CREATE");
                   break;
               case WindowMessages.WM_DESTROY:
                   m_Tracer.AddAndShowTrace("WM_DESTROY");
                   break;
               case WindowMessages.WM_MOVE:
                   m_Tracer.AddAndShowTrace("WM_MOVE");
                   break;
               case WindowMessages.WM_SIZE:
                   m_Tracer.AddAndShowTrace("WM_SIZE");
                   break;
               case WindowMessages.WM_ACTIVATE:
                   m_Tracer.AddAndShowTrace("WM_ACTIVATE");
                   break;
               case WindowMessages.WM_SETFOCUS:
                   m_Tracer.AddAndShowTrace("WM_SETFOCUS");
                   break;
               case WindowMessages.WM_KILLFOCUS:
                   m_Tracer.AddAndShowTrace("WM_KILLFOCUS");
                   break;
               case WindowMessages.WM_ENABLE:
                   m_Tracer.AddAndShowTrace("WM_ENABLE");
                   break;
               case WindowMessages.WM_SETREDRAW:
                   m_Tracer.AddAndShowTrace("WM_SETREDRAW");
                   break;
               case WindowMessages.WM_PAINT:
                   m_Tracer.AddAndShowTrace("WM_PAINT");
                   break;
               case WindowMessages.WM_CLOSE:
                   m_Tracer.AddAndShowTrace("WM_CLOSE");
                   break;
               case WindowMessages.WM_ERASEBKGND:
                   m_Tracer.AddAndShowTrace("WM_ERASEBKGND");
                   break;
               case WindowMessages.WM_SHOWWINDOW:
                   m_Tracer.AddAndShowTrace("WM_SHOWWINDOW");
                   break;
               case WindowMessages.WM_ACTIVATEAPP:
                   m_Tracer.AddAndShowTrace("WM_ACTIVATEAPP");
                   break;
               case WindowMessages.WM_CANCELMODE:
                   m_Tracer.AddAndShowTrace("WM_CANCELMODE");
                   break;
               case WindowMessages.WM_CHILDACTIVATE:
                   m_Tracer.AddAndShowTrace("WM_CHILDACTIVATE");
                   break;
               case WindowMessages.WM_MOVING:
                   m_Tracer.AddAndShowTrace("WM_MOVING");
                   break;
               case WindowMessages.WM_QUIT:
                   m_Tracer.AddAndShowTrace("WM_QUIT");
                   break;
               case WindowMessages.WM_NCPAINT:
                   m_Tracer.AddAndShowTrace("WM_NCPAINT");
                   break;
               case WindowMessages.WM_SIZING:
                   m_Tracer.AddAndShowTrace("WM_SIZING");
                   break;
               case WindowMessages.WM_WINDOWPOSCHANGED:
                   m_Tracer.AddAndShowTrace("WM_WINDOWPOSCHANGED");
                   break;
               case WindowMessages.WM_WINDOWPOSCHANGING:
                   m_Tracer.AddAndShowTrace("WM_WINDOWPOSCHANGING");
                   break;
               case WindowMessages.WM_NCACTIVATE:
                   m_Tracer.AddAndShowTrace("WM_NCACTIVATE");
                   break;
               case WindowMessages.WM_NCCREATE:
                   m_Tracer.AddAndShowTrace("WM_NCCREATE");
                   break;
               case WindowMessages.WM_NCDESTROY:
                   m_Tracer.AddAndShowTrace("WM_NCDESTROY");
                   break;
               // Any other message passes straight to the base without an entry.
               default:
                   break;
            }

            // Reached for every message, logged or not, so the control behaves like a plain
            // UserControl.
            base.WndProc(ref m);
        }

        /// <summary>
        /// This override, and every other one whose body only calls the base, adds no entry. The
        /// event is handled exactly as UserControl would handle it.
        /// </summary>
        protected override void OnAutoSizeChanged(EventArgs e)
        {
            base.OnAutoSizeChanged (e);
        }
        protected override void NotifyInvalidate(Rectangle invalidatedArea)
        {
            // Records the rectangle before the base raises its invalidation, so the entry comes
            // before the OnInvalidated entry for the same call.
            m_Tracer.AddAndShowTrace("NotifyInvalidate Rect: " + invalidatedArea.ToString());
            base.NotifyInvalidate (invalidatedArea);
        }
        protected override void OnAutoValidateChanged(EventArgs e)
        {
            base.OnAutoValidateChanged (e);
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged (e);
        }
        protected override void OnBackgroundImageChanged(EventArgs e)
        {
            base.OnBackgroundImageChanged (e);
        }
        protected override void OnBackgroundImageLayoutChanged(EventArgs e)
        {
            base.OnBackgroundImageLayoutChanged (e);
        }
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged (e);
        }
        protected override void OnCausesValidationChanged(EventArgs e)
        {
            base.OnCausesValidationChanged (e);
        }
        protected override void OnChangeUICues(UICuesEventArgs e)
        {
            base.OnChangeUICues (e);
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick (e);
        }
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged (e);
        }
        protected override void OnContextMenuChanged(EventArgs e)
        {
            base.OnContextMenuChanged (e);
        }
        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged (e);
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            // Logs the child's Name property, which is an empty string for a child that was never
            // given a name.
            m_Tracer.AddAndShowTrace("OnControlAdded: " + e.Control.Name);
            base.OnControlAdded (e);
        }
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnControlRemoved: " + e.Control.Name);
            base.OnControlRemoved (e);
        }
        protected override void OnCreateControl()
        {
            m_Tracer.AddAndShowTrace("OnCreateControl");
            base.OnCreateControl ();
        }
        protected override void OnCursorChanged(EventArgs e)
        {
            base.OnCursorChanged (e);
        }
        protected override void OnDockChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnDockChanged");
            base.OnDockChanged (e);
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick (e);
        }
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop (drgevent);
        }
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter (drgevent);
        }
        protected override void OnDragLeave(EventArgs e)
        {
            base.OnDragLeave (e);
        }
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            base.OnDragOver (drgevent);
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnEnabledChanged");
            base.OnEnabledChanged (e);
        }
        protected override void OnEnter(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnEnter");
            base.OnEnter (e);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged (e);
        }
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged (e);
        }
        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback (gfbevent);
        }
        protected override void OnGotFocus(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnGotFocus");
            base.OnGotFocus (e);
        }
        /// <summary>
        /// The entry is added before the base raises HandleCreated, and the timer starts only after
        /// that. So the incremental dumps begin once a window exists, and the first one already
        /// contains this entry.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnHandleCreated");
            base.OnHandleCreated (e);

            // Start runs on every handle creation, so a handle that is recreated starts the timer
            // again. The timer is not stopped when the handle is destroyed.
            if (m_ShowTracesTimer != null)
            {
                m_ShowTracesTimer.Start();
            }
        }
        protected override void OnHandleDestroyed(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnHandleDestroyed");
            base.OnHandleDestroyed (e);
        }
        protected override void OnHelpRequested(HelpEventArgs hevent)
        {
            base.OnHelpRequested (hevent);
        }
        protected override void OnImeModeChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnImeModeChanged");
            base.OnImeModeChanged (e);
        }
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnInvalidated");
            base.OnInvalidated (e);
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown (e);
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress (e);
        }
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp (e);
        }
        /// <summary>
        /// Builds one line from whichever layout details are present. For example, with no sited
        /// component, a child named button1 and the property Bounds, the line is "Layout Event-
        /// Control: button1 Prop: Bounds".
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Setting Length to zero empties the reused buffer, so text from the previous layout
            // call does not carry over.
            m_TmpStrB.Length = 0;

            // Site is null for a component that is not hosted in a designer or container, so its
            // name can only be read when both references exist.
            if (levent.AffectedComponent != null && levent.AffectedComponent.Site != null)
            {
                m_TmpStrB.Append("Comp-SiteName: " + levent.AffectedComponent.Site.Name);
            }
            if (levent.AffectedControl != null)
            {
                m_TmpStrB.Append(" Control: " + levent.AffectedControl.Name);
            }

            // Always appended. A null AffectedProperty concatenates as empty text, which leaves
            // "Prop: " with nothing after it.
            m_TmpStrB.Append(" Prop: " + levent.AffectedProperty);

            m_Tracer.AddAndShowTrace("Layout Event-" + m_TmpStrB.ToString());

            base.OnLayout(levent);
        }
        
        protected override void OnLeave(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnLeave");
            base.OnLeave (e);
        }
        protected override void OnLoad(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnLoad");
            base.OnLoad (e);
        }
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged (e);
        }
        protected override void OnLostFocus(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnLostFocus");
            base.OnLostFocus (e);
        }
        protected override void OnMarginChanged(EventArgs e)
        {
            base.OnMarginChanged (e);
        }
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged (e);
        }
        protected override void OnMouseClick(MouseEventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnMouseClick");
            base.OnMouseClick (e);
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick (e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnMouseClick");
            base.OnMouseDown (e);
        }
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter (e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove (e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel (e);
        }
        protected override void OnMove(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnMove");
            base.OnMove (e);
        }
        protected override void OnNotifyMessage(Message m)
        {
            // Both values are written as raw numbers, not as message names.
            m_Tracer.AddAndShowTrace("OnNotifyMessage + Msg: " + m.Msg.ToString() + " HWnd: " + m.HWnd.ToString());
            base.OnNotifyMessage (m);
        }
        protected override void OnPaddingChanged(EventArgs e)
        {
            base.OnPaddingChanged (e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The clip rectangle is the part being repainted, so the entries show how much of the
            // panel each paint covered.
            m_Tracer.AddAndShowTrace("OnPaint Rect: " + e.ClipRectangle.ToString());
            base.OnPaint (e);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnPaintBackground Rect: " + e.ClipRectangle.ToString());
            base.OnPaintBackground (e);
        }
        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged (e);
        }
        protected override void OnParentBackgroundImageChanged(EventArgs e)
        {
            base.OnParentBackgroundImageChanged (e);
        }
        protected override void OnParentBindingContextChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnParentBindingContextChanged");
            base.OnParentBindingContextChanged (e);
        }
        protected override void OnParentChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnParentChanged");
            base.OnParentChanged (e);
        }
        protected override void OnParentCursorChanged(EventArgs e)
        {
            base.OnParentCursorChanged (e);
        }
        protected override void OnParentEnabledChanged(EventArgs e)
        {
            // The parent's Enabled value is read only when a parent exists; without one, only the
            // event name is recorded.
            if (Parent != null)
            {
                m_Tracer.AddAndShowTrace("OnParentEnabledChanged Enabled: " + Parent.Enabled.ToString());
            }
            else
            {
                m_Tracer.AddAndShowTrace("OnParentEnabledChanged");
            }

            base.OnParentEnabledChanged (e);
        }
        protected override void OnParentFontChanged(EventArgs e)
        {
            base.OnParentFontChanged (e);
        }
        protected override void OnParentForeColorChanged(EventArgs e)
        {
            base.OnParentForeColorChanged (e);
        }
        protected override void OnParentRightToLeftChanged(EventArgs e)
        {
            base.OnParentRightToLeftChanged (e);
        }
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            // Same pattern as above, using the parent's Visible value.
            if (Parent != null)
            {
                m_Tracer.AddAndShowTrace("OnParentVisibleChanged Visible: " + Parent.Visible.ToString());
            }
            else
            {
                m_Tracer.AddAndShowTrace("OnParentVisibleChanged");
            }

            base.OnParentVisibleChanged (e);
        }
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown (e);
        }
        protected override void OnPrint(PaintEventArgs e)
        {
            base.OnPrint (e);
        }
        protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
        {
            base.OnQueryContinueDrag (qcdevent);
        }
        protected override void OnRegionChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnRegionChanged");
            base.OnRegionChanged (e);
        }
        protected override void OnResize(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnResize");
            base.OnResize (e);
        }
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged (e);
        }
        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll (se);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnSizeChanged");
            base.OnSizeChanged(e);
        }
        protected override void OnStyleChanged(EventArgs e)
        {
            m_Tracer.AddAndShowTrace("OnStyleChanged");
            base.OnStyleChanged (e);
        }
        protected override void OnSystemColorsChanged(EventArgs e)
        {
            base.OnSystemColorsChanged (e);
        }
        protected override void OnTabIndexChanged(EventArgs e)
        {
            base.OnTabIndexChanged (e);
        }
        protected override void OnTabStopChanged(EventArgs e)
        {
            base.OnTabStopChanged (e);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged (e);
        }
        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated (e);
        }
        
        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating (e);
        }
        
        protected override void OnVisibleChanged(EventArgs e)
        {
            // Visible is read before the base raises the event, and records the value the property
            // reports at that moment.
            m_Tracer.AddAndShowTrace("OnVisibleChanged Visible: " + Visible.ToString());
            base.OnVisibleChanged (e);
        }
    }

    /// <summary>
    /// Description of SyncedTraceItem.
    /// </summary>
    [ComVisible(false)]
    public class SyncedTraceItem
        : IComparable<SyncedTraceItem>
    {
        /// <summary>
        /// Time the entry was created, in DateTime ticks (100-nanosecond units) of local time.
        /// Sorting uses this value first.
        /// </summary>
        public long Ticks = long.MinValue;
        public string Trace = string.Empty;
        /// <summary>
        /// Position the entry had when it was added (the list's Count just before Add). It breaks
        /// ties when two entries share the same tick value.
        /// </summary>
        public int Index = -1;

        /// <summary>
        /// Always throws, so an entry can only be made with its text and index.
        /// </summary>
        public SyncedTraceItem()
        {
            throw new NotSupportedException("the Defaultconstructor is not supported!");
        }

        public SyncedTraceItem(string trace, int index)
        {
            // Taken when the entry is built, so the timestamp is the moment AddTrace or
            // AddAndShowTrace ran.
            Ticks = DateTime.Now.Ticks;
            Trace = trace;
            Index = index;
        }

        /// <summary>
        /// Orders entries by time and then by position. For example, two entries with equal Ticks
        /// and indexes 3 and 4 compare by index, so index 3 comes first. A null other returns -1,
        /// which places this entry before it.
        /// </summary>
        public int CompareTo(SyncedTraceItem other)
        {
            if (other != null)
            {
                int retVal = Ticks.CompareTo(other.Ticks);

                // A result of zero from the tick comparison means the clock did not advance
                // between the two entries, so the index decides.
                if (retVal == 0)
                {
                    retVal = Index.CompareTo(other.Index);
                }

                return retVal;
            }
            else
            {
                return -1;
            }
        }
    }

    /// <summary>
    /// Description of SyncedTrace.
    /// </summary>
    [ComVisible(false)]
    public class SyncedTrace : List<SyncedTraceItem>, IDisposable
    {
        protected DirectoryInfo m_SavetoDirectory;
        protected StringBuilder m_TmpStrB;
        /// <summary>
        /// Reused for every full or incremental output and cleared at the start of each one, so the
        /// returned string must be copied (ToString) before the next call.
        /// </summary>
        protected StringBuilder m_OutputStrB;
        protected readonly object m_LockObj;

        protected string m_TraceName = string.Empty;
        protected string m_SingleTraceStart = string.Empty;
        protected string m_SingleTraceMid = string.Empty;
        protected string m_SingleTraceEnd = string.Empty;
        protected string m_AllTracesStart = string.Empty;
        protected string m_AllTracesEnd = string.Empty;

        protected bool m_DirectShowTraces;
        /// <summary>
        /// Position where the next incremental dump starts. Only calls with showAll false move it
        /// forward, so a full output or a file save leaves it unchanged.
        /// </summary>
        protected int m_BeginWithNextTraceIndex;

        /// <summary>
        /// Always throws, so every trace needs a directory, a name, a capacity and a display flag.
        /// </summary>
        public SyncedTrace()
        {
            throw new NotSupportedException("the Defaultconstructor is not supported!");
        }

        /// <summary>
        /// initialCapacity is passed to the List base only to pre-size storage; the list still
        /// grows past it.
        /// </summary>
        public SyncedTrace(string saveToDirectory, string traceName, int initialCapacity, bool directShowTraces)
            : base(initialCapacity)
        {
            m_TmpStrB = new StringBuilder(200); // 200 characters are enough for the temporary string of traces
            m_OutputStrB = new StringBuilder(5000);
            m_LockObj = new object();
            m_TraceName = traceName;
            // Only wraps the path. No folder is created until SaveTracesToDirectory runs.
            m_SavetoDirectory = new DirectoryInfo(saveToDirectory);

            // The fixed parts of each line are built once. A printed line then reads: name,
            // timestamp ticks, position, a tab, and the trace text.
            m_SingleTraceStart = "SortedTrace(" + m_TraceName + ") [at Timestamp: ";
            m_SingleTraceMid   = " Position: ";
            m_SingleTraceEnd   = "]\tTrace: ";
            // The creation time is fixed here. The count appended after "Size: " is added on each
            // output, so every dump shows the same creation time with the current total.
            m_AllTracesStart   = "SortedTrace(" + m_TraceName + ") starts ********** CreationTime: " + DateTime.Now.ToString() + " Size: ";
            m_AllTracesEnd     = "SortedTrace(" + m_TraceName + ") ends ****************************************************";

            m_DirectShowTraces = directShowTraces;
        }

        #region IDisposable Member
        /// <summary>
        /// Saves every entry to the folder given at construction. Each call writes a new file, and
        /// two calls within the same second produce the same path, so the later write replaces the
        /// earlier file.
        /// </summary>
        public void Dispose()
        {
            if (m_SavetoDirectory != null)
            {
                SaveTracesToDirectory(m_SavetoDirectory);
            }
        }

        #endregion

        /// <summary>add traceOutput
        /// 
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddTrace(string traceOutput)
        {
            lock (m_LockObj)
            {
                // Count before Add equals the position the new entry takes, so Index starts at 0
                // and rises by one per entry.
                Add(new SyncedTraceItem(traceOutput, Count));
            }
        }

        /// <summary>add traceOutput and show it in the trace information via System.Diagnostics.Trace.WriteLine(...)
        /// 
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void AddAndShowTrace(string traceOutput)
        {
            lock (m_LockObj)
            {
                // Same numbering as AddTrace. The entry is stored whether or not it is shown.
                Add(new SyncedTraceItem(traceOutput, Count));

                // With display off, entries only appear through ShowTraces or the saved file.
                if (m_DirectShowTraces)
                {
                    m_TmpStrB.Length = 0;

                    m_TmpStrB.Append(m_SingleTraceStart);
                    // Count - 1 is the entry just added. Both locks are held, so no other add can
                    // slip in between the Add and this read.
                    m_TmpStrB.Append(this[Count - 1].Ticks.ToString());
                    m_TmpStrB.Append(m_SingleTraceMid);
                    m_TmpStrB.Append(this[Count - 1].Index.ToString());
                    m_TmpStrB.Append(m_SingleTraceEnd);
                    m_TmpStrB.Append(traceOutput);

                    // Writes through System.Diagnostics.Trace, so the line goes to whatever trace
                    // listeners are set up, such as the debugger output.
                    Trace.WriteLine(m_TmpStrB.ToString());
                }
            }
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void SaveTracesToDirectory(DirectoryInfo directory)
        {
            // A null folder does nothing, so neither a file nor a trace line is written.
            if (directory == null) return;

            // Create also makes any missing parent folders, so a fresh machine gets the folder on
            // the first save.
            if (!directory.Exists)
            {
                directory.Create();
            }

            DateTime now = DateTime.Now;
            // The name uses a two-digit year, month and day, then hour, minute and second without
            // zero padding. For example, a trace named Panel saved at 7:05:09 ends with
            // "_7h_5m_9s.txt".
            string filePath = directory.FullName + "\\" +
                              m_TraceName + now.ToString("_yy_MM_dd_") +
                              now.Hour.ToString() + "h_" +
                              now.Minute.ToString() + "m_" +
                              now.Second.ToString() + "s.txt";

            // Sorts the stored list in place and writes every entry, so after a save the list
            // stays in time order.
            File.WriteAllText(filePath, CreateOutputString(/*sorted*/ true, /*showall*/ true));

            Trace.WriteLine(m_TraceName + " - traces saved to: " + filePath);
        }

        /// <summary>
        /// Builds the text of a dump. showAll chooses between starting at entry 0 and starting at
        /// the saved position, and sorted first reorders the whole list by CompareTo. Any exception
        /// replaces the whole text with the exception's description.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        protected string CreateOutputString(bool sorted, bool showAll)
        {
            int index = -1;
            int tracesCount = -1;

            if(showAll)
            {
                index = 0;
            }
            else
            {
                // Resumes where the previous incremental dump stopped. If no entries have been
                // added since, the loop below does not run and only the header and footer are
                // produced.
                index = m_BeginWithNextTraceIndex;
            }

            // Clears the buffer left over from the previous output, because the builder is shared.
            m_OutputStrB.Length = 0;

            // Two blank lines set each dump apart from the surrounding trace output.
            m_OutputStrB.AppendLine();
            m_OutputStrB.AppendLine();

            SyncedTraceItem item = null;

            try
            {
                lock (m_LockObj)
                {
                    // Count is taken once under the lock, and entries added during the loop are
                    // left for the next dump. The header's Size is this total, not the number of
                    // entries printed.
                    tracesCount = Count;
                    m_OutputStrB.AppendLine(m_AllTracesStart + tracesCount.ToString());

                    if (sorted)
                    {
                        // Sorting moves entries within the list. An incremental dump with sorted
                        // true would then print whatever entries now sit after the saved position,
                        // not necessarily the newest ones.
                        Sort();
                    }
                    
                    for (; index < tracesCount; index++)
                    {
                        item = this[index];

                        // A null entry stops the output at that point, and the entries after it
                        // are not printed.
                        if (item == null) break;

                        m_OutputStrB.Append(m_SingleTraceStart);
                        m_OutputStrB.Append(item.Ticks.ToString());
                        m_OutputStrB.Append(m_SingleTraceMid);
                        m_OutputStrB.Append(item.Index.ToString());
                        m_OutputStrB.Append(m_SingleTraceEnd);
                        m_OutputStrB.AppendLine(item.Trace);
                    }
                }

                m_OutputStrB.AppendLine(m_AllTracesEnd);

                // Only incremental dumps move the start forward. For example, after printing
                // positions 10 to 12 of 13 entries, the next one starts at 13.
                if (!showAll)
                {
                    m_BeginWithNextTraceIndex = tracesCount;
                }
            }
            catch (Exception ex)
            {
                // Any text already built is dropped, so a failed dump returns only the exception
                // text and leaves the start position unchanged.
                m_OutputStrB.Length = 0;
                m_OutputStrB.Append(ex.ToString());
            }

            return m_OutputStrB.ToString();
        }

        /// <summary>
        /// Writes one dump to the trace output, or a notice when the list is empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public void ShowTraces(bool sorted, bool showAll)
        {
            // An empty list prints the notice instead of a header and footer with a size of zero.
            if (Count <= 0)
            {
                Trace.WriteLine(@"No Traces added!" + Environment.NewLine + @"Use AddTrace(string traceOutput) to fill the sorted dictionary!");
            }
            else
            {
                // Moves the incremental start forward when showAll is false, through
                // CreateOutputString.
                Trace.WriteLine(CreateOutputString(sorted, showAll));
            }
        }
    }
}
