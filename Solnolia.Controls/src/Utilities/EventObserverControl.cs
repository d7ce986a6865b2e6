/*
 * Lets a Windows Forms control log most layout, focus, paint and window-lifetime notifications
 * while behaving exactly like a plain control: each logging override hands a short label to
 * m_Tracer.AddAndShowTrace and then calls the base handler. Raw window messages are caught in
 * WndProc and higher-level events in the On... overrides, so one user action can add both kinds of
 * entry, for example a WM_PAINT line followed by an OnPaint line. The constructor builds the trace
 * object once, and every override, the optional timer and Dispose share it. The constructor also
 * creates the timer, but it starts only after the window handle exists, and each tick calls
 * ShowTraces until Dispose stops it.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Solnolia.Controls.Utilities
{
  /// <summary>
  /// Must be built with the parameterized constructor; every logging override calls m_Tracer
  /// without a null check and relies on it being set there.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class EventObserverControl : Control
  {
    /// <summary>
    /// Set once in the constructor and never reassigned in this class.
    /// </summary>
    protected SyncedTrace m_Tracer;
    private EventObserverType m_Type;
    /// <summary>
    /// Scratch buffer reused by OnLayout so that each layout pass needs no new builder; each call
    /// clears it first.
    /// </summary>
    protected StringBuilder m_TmpStrB;
    /// <summary>
    /// Null when the constructor received an interval of zero or less; every use checks for that.
    /// </summary>
    private System.Windows.Forms.Timer m_ShowTracesTimer;
    /// <summary>
    /// Folder path passed to SyncedTrace together with the trace name.
    /// </summary>
    private const String SaveDirectoryPath = @"c:\EventObserverFormTraces";

    /// <summary>
    /// Always throws, so the control can only be created through the parameterized constructor
    /// below.
    /// </summary>
    public EventObserverControl()
    {
      throw new NotSupportedException("the DefaultConstructor is not supported");
    }

    /// <summary>
    /// showTracesIntervalSec affects only the timer; traceName, initialCapacity and showTraces go
    /// straight to SyncedTrace.
    /// </summary>
    public EventObserverControl(String traceName, int initialCapacity, int showTracesIntervalSec, bool showTraces,
                                 EventObserverType type)
    {
      m_Type = type;
      m_TmpStrB = new StringBuilder(200);
      // An interval of zero or less leaves m_ShowTracesTimer null, which turns periodic display
      // off and makes later timer code skip itself.
      if (showTracesIntervalSec > 0)
      {
        m_ShowTracesTimer = new Timer();
        m_ShowTracesTimer.Tick += new EventHandler(m_ShowTracesTimer_Tick);
        // Converts seconds to milliseconds, so 5 gives 5000; the product is an int, so inputs
        // above 2,147,483 overflow in an unchecked build, and any result below 1 makes the
        // Interval setter throw.
        m_ShowTracesTimer.Interval = showTracesIntervalSec * 1000;
      }
      // The timer created above is not started here, so no tick can reach m_Tracer before this
      // assignment.
      m_Tracer = new SyncedTrace(SaveDirectoryPath, traceName, initialCapacity, showTraces);
    }

    /// <summary>
    /// A Windows Forms timer raises Tick through the UI message loop, so this runs on the UI thread
    /// between other messages; the null check skips the call if m_Tracer is absent.
    /// </summary>
    void m_ShowTracesTimer_Tick(object sender, EventArgs e)
    {
      if (m_Tracer != null)
        m_Tracer.ShowTraces(false, false);
    }

    /// <summary>
    /// Runs the same cleanup whether disposing is true or false.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (m_ShowTracesTimer != null)
      {
        // Stopped before disposal and then set to null, so a repeated Dispose call skips this
        // block.
        m_ShowTracesTimer.Stop();
        m_ShowTracesTimer.Dispose();
        m_ShowTracesTimer = null;
      }
      if (m_Tracer != null)
      {
        m_Tracer.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Casts the raw message number to WindowMessages; numbers that match none of the cases below
    /// pass on without a trace entry.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      switch ((WindowMessages)m.Msg)
      {
        // Each case only logs the message name; no case changes m or returns early.
        case WindowMessages.WM_PAINT:
          {
            m_Tracer.AddAndShowTrace("WM_PAINT");
            break;
          }
        case WindowMessages.WM_SHOWWINDOW:
          {
            m_Tracer.AddAndShowTrace("WM_SHOWWINDOW");
            break;
          }
        case WindowMessages.WM_ERASEBKGND:
          {
            m_Tracer.AddAndShowTrace("WM_ERASEBKGND");
            break;
          }
        case WindowMessages.WM_KILLFOCUS:
          {
            m_Tracer.AddAndShowTrace("WM_KILLFOCUS");
            break;
          }

        case WindowMessages.WM_MOVE:
          {
            m_Tracer.AddAndShowTrace("WM_MOVE");
            break;
          }

        case WindowMessages.WM_SETFOCUS:
          {
            m_Tracer.AddAndShowTrace("WM_SETFOCUS");
            break;
          }

        case WindowMessages.WM_SETREDRAW:
          {
            m_Tracer.AddAndShowTrace("WM_SETREDRAW");
            break;
          }
        case WindowMessages.WM_SIZE:
          {
            m_Tracer.AddAndShowTrace("WM_SIZE");
            break;
          }
        case WindowMessages.WM_WINDOWPOSCHANGED:
          {
            m_Tracer.AddAndShowTrace("WM_WINDOWPOSCHANGED");
            break;
          }
        case WindowMessages.WM_WINDOWPOSCHANGING:
          {
            m_Tracer.AddAndShowTrace("WM_WINDOWPOSCHANGING");
            break;
          }
        case WindowMessages.WM_ACTIVATE:
          {
            m_Tracer.AddAndShowTrace("WM_ACTIVATE");
            break;
          }
        case WindowMessages.WM_ACTIVATEAPP:
          {
            m_Tracer.AddAndShowTrace("WM_ACTIVATEAPP");
            break;
          }
        case WindowMessages.WM_CANCELMODE:
          {
            m_Tracer.AddAndShowTrace("WM_CANCELMODE");
            break;
          }
        case WindowMessages.WM_CHILDACTIVATE:
          {
            m_Tracer.AddAndShowTrace("WM_CHILDACTIVATE");
            break;
          }
        case WindowMessages.WM_CLOSE:
          {
            m_Tracer.AddAndShowTrace("WM_CLOSE");
            break;
          }
        case WindowMessages.WM_CREATE:
          {
            m_Tracer.AddAndShowTrace("WM_CREATE");
            break;
          }
        case WindowMessages.WM_DESTROY:
          {
            m_Tracer.AddAndShowTrace("WM_DESTROY");
            break;
          }
        case WindowMessages.WM_ENABLE:
          {
            m_Tracer.AddAndShowTrace("WM_ENABLE");
            break;
          }
        case WindowMessages.WM_QUIT:
          {
            m_Tracer.AddAndShowTrace("WM_QUIT");
            break;
          }
        case WindowMessages.WM_NCACTIVATE:
          {
            m_Tracer.AddAndShowTrace("WM_NCACTIVATE");
            break;
          }
        case WindowMessages.WM_NCCREATE:
          {
            m_Tracer.AddAndShowTrace("WM_NCCREATE");
            break;
          }
        case WindowMessages.WM_NCDESTROY:
          {
            m_Tracer.AddAndShowTrace("WM_NCDESTROY");
            break;
          }
        case WindowMessages.WM_NCPAINT:
          {
            m_Tracer.AddAndShowTrace("WM_NCPAINT");
            break;
          }
        case WindowMessages.WM_NCCALCSIZE:
          {
            m_Tracer.AddAndShowTrace("WM_NCCALCSIZE");
            break;
          }
        case WindowMessages.WM_NCHITTEST:
          {
            m_Tracer.AddAndShowTrace("WM_NCHITTEST");
            break;
          }
        case WindowMessages.WM_NCLBUTTONDOWN:
          {
            m_Tracer.AddAndShowTrace("WM_NCLBUTTONDOWN");
            break;
          }
        case WindowMessages.WM_NCRBUTTONDOWN:
          {
            m_Tracer.AddAndShowTrace("WM_NCRBUTTONDOWN");
            break;
          }
        case WindowMessages.WM_NCMBUTTONDOWN:
          {
            m_Tracer.AddAndShowTrace("WM_NCMBUTTONDOWN");
            break;
          }
        case WindowMessages.WM_NCXBUTTONDOWN:
          {
            m_Tracer.AddAndShowTrace("WM_NCXBUTTONDOWN");
            break;
          }
        case WindowMessages.WM_MOVING:
          {
            m_Tracer.AddAndShowTrace("WM_MOVING");
            break;
          }
        case WindowMessages.WM_SIZING:
          {
            m_Tracer.AddAndShowTrace("WM_SIZING");
            break;
          }
      }
      // Every message, logged or not, reaches the base procedure after its trace entry, so the log
      // shows a message before the control's own handling of it, for example WM_PAINT before
      // OnPaint.
      base.WndProc(ref m);
    }

    /// <summary>
    /// Overrides like this one only call the base method; they keep that event out of the trace and
    /// change nothing else.
    /// </summary>
    protected override void OnAutoSizeChanged(EventArgs e)
    {
      base.OnAutoSizeChanged(e);
    }

    /// <summary>
    /// Logs the rectangle before the base raises Invalidated, so this entry comes before the
    /// matching OnInvalidated entry; Rectangle.ToString gives text like
    /// {X=0,Y=0,Width=100,Height=20}.
    /// </summary>
    protected override void NotifyInvalidate(System.Drawing.Rectangle invalidatedArea)
    {
      m_Tracer.AddAndShowTrace("NotifyInvalidate Rect: " + invalidatedArea.ToString());
      base.NotifyInvalidate(invalidatedArea);
    }
    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged(e);
    }
    protected override void OnBackgroundImageChanged(EventArgs e)
    {
      base.OnBackgroundImageChanged(e);
    }
    protected override void OnBackgroundImageLayoutChanged(EventArgs e)
    {
      base.OnBackgroundImageLayoutChanged(e);
    }
    protected override void OnBindingContextChanged(EventArgs e)
    {
      base.OnBindingContextChanged(e);
    }
    protected override void OnCausesValidationChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnCausesValidationChanged");
      base.OnCausesValidationChanged(e);
    }
    protected override void OnChangeUICues(UICuesEventArgs e)
    {
      base.OnChangeUICues(e);
    }
    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);
    }
    protected override void OnClientSizeChanged(EventArgs e)
    {
      base.OnClientSizeChanged(e);
    }
    protected override void OnContextMenuChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnContextMenuChanged");
      base.OnContextMenuChanged(e);
    }
    protected override void OnContextMenuStripChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnContextMenuStripChanged");
      base.OnContextMenuStripChanged(e);
    }
    protected override void OnControlAdded(ControlEventArgs e)
    {
      // Name is an empty string for an unnamed child, so the entry then ends right after the
      // colon.
      m_Tracer.AddAndShowTrace("OnControlAdded: " + e.Control.Name);
      base.OnControlAdded(e);
    }
    protected override void OnControlRemoved(ControlEventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnControlRemoved: " + e.Control.Name);
      base.OnControlRemoved(e);
    }
    protected override void OnCreateControl()
    {
      m_Tracer.AddAndShowTrace("OnCreateControl");
      base.OnCreateControl();
    }

    protected override void OnCursorChanged(EventArgs e)
    {
      base.OnCursorChanged(e);
    }
    protected override void OnDockChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnDockChanged");
      base.OnDockChanged(e);
    }
    protected override void OnDoubleClick(EventArgs e)
    {
      base.OnDoubleClick(e);
    }
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);
    }
    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      base.OnDragEnter(drgevent);
    }
    protected override void OnDragLeave(EventArgs e)
    {
      base.OnDragLeave(e);
    }
    protected override void OnDragOver(DragEventArgs drgevent)
    {
      base.OnDragOver(drgevent);
    }
    protected override void OnEnabledChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnEnabledChanged");
      base.OnEnabledChanged(e);
    }
    protected override void OnEnter(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnEnter");
      base.OnEnter(e);
    }
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
    }
    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged(e);
    }
    protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
    {
      base.OnGiveFeedback(gfbevent);
    }
    protected override void OnGotFocus(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnGotFocus");
      base.OnGotFocus(e);
    }
    protected override void OnHandleCreated(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnHandleCreated");
      base.OnHandleCreated(e);
      // The timer starts only once a window handle exists; a recreated handle calls Start again,
      // which leaves a running timer running, and nothing in this class stops it in
      // OnHandleDestroyed, so it ticks until Dispose.
      if (m_ShowTracesTimer != null)
        m_ShowTracesTimer.Start();
    }
    protected override void OnHandleDestroyed(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnHandleDestroyed");
      base.OnHandleDestroyed(e);
    }
    protected override void OnHelpRequested(HelpEventArgs hevent)
    {
      base.OnHelpRequested(hevent);
    }
    protected override void OnImeModeChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnImeModeChanged");
      base.OnImeModeChanged(e);
    }
    protected override void OnInvalidated(InvalidateEventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnInvalidated");
      base.OnInvalidated(e);
    }
    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
    }
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);
    }
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
    }
    protected override void OnLayout(LayoutEventArgs levent)
    {
      // Setting Length to zero clears the shared builder so that text from the previous layout
      // pass is not carried over.
      m_TmpStrB.Length = 0;
      // Each part is added only when present, so the text can begin with a space: an unsited
      // control named panel1 changing Bounds gives "Layout Event- Control: panel1 Prop: Bounds".
      if (levent.AffectedComponent != null)
      {
        if (levent.AffectedComponent.Site != null)
          m_TmpStrB.Append("Comp-SiteName: " + levent.AffectedComponent.Site.Name);
      }
      if (levent.AffectedControl != null)
      {
        m_TmpStrB.Append(" Control: " + levent.AffectedControl.Name);
      }
      // A null AffectedProperty concatenates as an empty string, so the entry then ends in "Prop:
      // ".
      m_TmpStrB.Append(" Prop: " + levent.AffectedProperty);
      m_Tracer.AddAndShowTrace("Layout Event-" + m_TmpStrB.ToString());
      base.OnLayout(levent);
    }
    protected override void OnLeave(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnLeave");
      base.OnLeave(e);
    }
    protected override void OnLocationChanged(EventArgs e)
    {
      base.OnLocationChanged(e);
    }
    protected override void OnLostFocus(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnLostFocus");
      base.OnLostFocus(e);
    }
    protected override void OnMarginChanged(EventArgs e)
    {
      base.OnMarginChanged(e);
    }
    protected override void OnMouseCaptureChanged(EventArgs e)
    {
      base.OnMouseCaptureChanged(e);
    }
    protected override void OnMouseClick(MouseEventArgs e)
    {
      // Among mouse events only click and button-down are logged, so pointer movement, hover and
      // wheel add no entries.
      m_Tracer.AddAndShowTrace("OnMouseClick");
      base.OnMouseClick(e);
    }
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);
    }
    protected override void OnMouseDown(MouseEventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnMouseDown");
      base.OnMouseDown(e);
    }
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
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
      base.OnMouseMove(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
    }
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
    }
    protected override void OnMove(EventArgs e)
    {
      // One move can add both a WM_MOVE entry from WndProc and this OnMove entry.
      m_Tracer.AddAndShowTrace("OnMove");
      base.OnMove(e);
    }
    protected override void OnNotifyMessage(Message m)
    {
      // The base class calls this only when the EnableNotifyMessage control style is set; Msg and
      // HWnd are written as decimal numbers.
      m_Tracer.AddAndShowTrace("OnNotifyMessage + Msg: " + m.Msg.ToString() + " HWnd: " + m.HWnd.ToString());
      base.OnNotifyMessage(m);
    }
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
    }
    protected override void OnPaint(PaintEventArgs e)
    {
      // ClipRectangle is the area being repainted, which is smaller than the client area after a
      // partial invalidation.
      m_Tracer.AddAndShowTrace("OnPaint Rect: " + e.ClipRectangle.ToString());
      base.OnPaint(e);
    }
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // During a normal WM_PAINT the base paints the background before calling OnPaint, so this
      // entry comes before the OnPaint entry for the same rectangle.
      m_Tracer.AddAndShowTrace("OnPaintBackground Rect: " + e.ClipRectangle.ToString());
      base.OnPaintBackground(e);
    }
    protected override void OnParentBackColorChanged(EventArgs e)
    {
      base.OnParentBackColorChanged(e);
    }
    protected override void OnParentBackgroundImageChanged(EventArgs e)
    {
      base.OnParentBackgroundImageChanged(e);
    }
    protected override void OnParentBindingContextChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnParentBindingContextChanged");
      base.OnParentBindingContextChanged(e);
    }
    protected override void OnParentChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnParentChanged");
      base.OnParentChanged(e);
    }
    protected override void OnParentCursorChanged(EventArgs e)
    {
      base.OnParentCursorChanged(e);
    }
    protected override void OnParentEnabledChanged(EventArgs e)
    {
      // Without a parent the entry is written with no Enabled value.
      if (this.Parent != null)
        m_Tracer.AddAndShowTrace("OnParentEnabledChanged Enabled: " + this.Parent.Enabled.ToString());
      else
        m_Tracer.AddAndShowTrace("OnParentEnabledChanged");
      base.OnParentEnabledChanged(e);
    }
    protected override void OnParentFontChanged(EventArgs e)
    {
      base.OnParentFontChanged(e);
    }
    protected override void OnParentForeColorChanged(EventArgs e)
    {
      base.OnParentForeColorChanged(e);
    }
    protected override void OnParentRightToLeftChanged(EventArgs e)
    {
      base.OnParentRightToLeftChanged(e);
    }
    protected override void OnParentVisibleChanged(EventArgs e)
    {
      // Same null-parent handling as OnParentEnabledChanged, here reporting Visible.
      if (this.Parent != null)
        m_Tracer.AddAndShowTrace("OnParentVisibleChanged Visible: " + this.Parent.Visible.ToString());
      else
        m_Tracer.AddAndShowTrace("OnParentVisibleChanged");
      base.OnParentVisibleChanged(e);
    }
    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
    {
      base.OnPreviewKeyDown(e);
    }
    protected override void OnPrint(PaintEventArgs e)
    {
      base.OnPrint(e);
    }
    protected override void OnQueryContinueDrag(QueryContinueDragEventArgs qcdevent)
    {
      base.OnQueryContinueDrag(qcdevent);
    }
    protected override void OnRegionChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnRegionChanged");
      base.OnRegionChanged(e);
    }
    protected override void OnResize(EventArgs e)
    {
      // One size change can add WM_SIZE, OnSizeChanged, OnResize and Layout entries, each written
      // as its handler runs.
      m_Tracer.AddAndShowTrace("OnResize");
      base.OnResize(e);
    }
    protected override void OnRightToLeftChanged(EventArgs e)
    {
      base.OnRightToLeftChanged(e);
    }
    protected override void OnSizeChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnSizeChanged");
      base.OnSizeChanged(e);
    }
    protected override void OnStyleChanged(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnStyleChanged");
      base.OnStyleChanged(e);
    }
    protected override void OnSystemColorsChanged(EventArgs e)
    {
      base.OnSystemColorsChanged(e);
    }
    protected override void OnTabIndexChanged(EventArgs e)
    {
      base.OnTabIndexChanged(e);
    }
    protected override void OnTabStopChanged(EventArgs e)
    {
      base.OnTabStopChanged(e);
    }
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
    }
    protected override void OnValidated(EventArgs e)
    {
      m_Tracer.AddAndShowTrace("OnValidated");
      base.OnValidated(e);
    }
    protected override void OnValidating(CancelEventArgs e)
    {
      // Logged before the base raises Validating, so the entry appears even when a handler
      // cancels; OnValidated is reached only when validation is not cancelled.
      m_Tracer.AddAndShowTrace("OnValidating");
      base.OnValidating(e);
    }
    protected override void OnVisibleChanged(EventArgs e)
    {
      // Visible reads false while any parent is hidden, so the logged value can differ from the
      // last value assigned to the property.
      m_Tracer.AddAndShowTrace("OnVisibleChanged Visible: " + this.Visible.ToString());
      base.OnVisibleChanged(e);
    }
  }
}
