/*
 * Text box for a whole number within Minimum and Maximum, driven either by the keyboard or by a
 * rotary encoder. OnKeyDown flags keys other than digits, Backspace and F21 to F23, and OnKeyPress
 * drops the flagged keys. Encoder actions arrive through RotaryEncoderManager at
 * processRotaryEncoder, which computes a new Value from the manager's bounds and speed; a
 * Subclasser keeps that speed current. Value and Text stay linked: the Value setter writes Text,
 * and OnTextChanged parses Text back into _Value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
  public class JVNumericTextBox : TextBox
  {
    #region events
      #region CurrentSpeedChanged
      /// <summary>
      /// Raised after each encoder step with that step's speed; nothing is raised when no handler
      /// is attached.
      /// </summary>
      public delegate void OnCurrentSpeedChangedEventHandler(object sender, int speed);
      public event OnCurrentSpeedChangedEventHandler CurrentSpeedChanged;
      public void OnCurrentSpeedChanged(int speed)
      {
        if (CurrentSpeedChanged != null)
        {
          CurrentSpeedChanged(this, speed);
        }
      }
      #endregion
    #endregion

    #region members
    /// <summary>
    /// Set by OnKeyDown and read by the following OnKeyPress for the same key.
    /// </summary>
    private bool nonNumberEntered;
    protected RotaryEncoderManager m_rotMgr;

    /// <summary>
    /// Value captured on EnterInput and restored on Cancel.
    /// </summary>
    private long m_oldValue;
    private long _Minimum;
    private long _Maximum;
    private long _Value;

    private Common.Subclasser subclasser = new Common.Subclasser();
    #endregion

    #region properties

    public long Minimum
    {
      #region get
      get
      {
        return _Minimum;
      }
      #endregion
      #region set
      // m_rotMgr is still null when the constructor sets Minimum and Maximum, so the check skips
      // it there; the constructor copies both bounds afterwards.
      set
      {
        _Minimum = value;
        if (m_rotMgr != null)
          m_rotMgr.MinValue = value;
      }
      #endregion
    }
    public long Maximum
    {
      #region get
      get
      {
        return _Maximum;
      }
      #endregion
      #region set
      set
      {
        _Maximum = value;
        if (m_rotMgr != null)
          m_rotMgr.MaxValue = value;
      }
      #endregion
    }
    public long Value
    {
      #region get
      get
      {
        return _Value;
      }
      #endregion
      #region set
      // Out-of-range values are ignored, but Text is still rewritten: with bounds 0 to 100,
      // setting 150 keeps the old value and redisplays it. Writing Text also runs OnTextChanged,
      // which parses the same number back.
      set
      {
        if (value >= Minimum && value <= Maximum)
          _Value                        = value;

        Text                            = _Value.ToString();
      }
      #endregion
    }



    #endregion

    #region Constructor
    public JVNumericTextBox()
    {
      // Bounds are set before Value so the range check accepts 0.
      Minimum                           = 0;
      Maximum                           = 100;
      Value                             = 0;

      AcceptsReturn                     = false;
      AcceptsTab                        = false;
      Multiline                         = false;
      WordWrap                          = false;

      // Init rotary encoder manager
      m_rotMgr                          = new RotaryEncoderManager(this, null);
      m_rotMgr.MinValue                 = Minimum;
      m_rotMgr.MaxValue                 = Maximum;
      // add eventhandler to evaluate events from rotary encoder
      m_rotMgr.processRotaryEncoder     += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);

      #region track current speed of rotary encoder
      if (subclasser != null)
      {
        subclasser.AddWindow(Handle);
        subclasser.Message              += new Common.MessageEventHandler(subclasser_Message);
      }
      #endregion
    }
    #endregion

    #region Methods
    private void subclasser_Message(object source, Common.MessageEventArgs args)
    {
      /// Test if current speed of rotary encoder was send
      if (args.Msg != 256)
        return;

      switch(args.WParam.ToInt32())
      {
        // Current Speed 
        case 132:
          m_rotMgr.CurrentSpeed         = ((args.LParam.ToInt32() >> 16) & 0xff);
          if (m_rotMgr.CurrentSpeed < 1 || m_rotMgr.CurrentSpeed > 5)
          {
            m_rotMgr.CurrentSpeed       = 1;
          }
        break;
        // Current Speed for second Rotary Encoder 
        case 133:
          m_rotMgr.CurrentSpeed       = ((args.LParam.ToInt32() >> 16) & 0xff);
          if (m_rotMgr.CurrentSpeed < 1 || m_rotMgr.CurrentSpeed > 5)
          {
            m_rotMgr.CurrentSpeed       = 1;
          }
        break;
      }
    }

    protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
    {
      nonNumberEntered                  = false;

      #region test if number key was entered the first time
      // Windows Forms does not treat the return key
      // as a non-number. So, handle it specially here.
      if ((e.KeyCode < Keys.D0 || e.KeyCode > Keys.D9) && 
           (e.KeyCode < Keys.NumPad0 || e.KeyCode > Keys.NumPad9) &&
           (e.KeyCode != Keys.Back))
      {
        nonNumberEntered                = true;
      }
      #endregion

      // F21 to F23 are let through as numeric even though the test above flagged them.
      if (e.KeyCode >= Keys.F21 && e.KeyCode <= Keys.F23)
      nonNumberEntered                  = false;

      base.OnKeyDown(e);		// Do default event processing.
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      // Don't send nonNumberEntered key paresses to 
      // the control.
      if (nonNumberEntered == true)
      {
        e.Handled = true;
      }

      base.OnKeyPress(e);	  // Do default event processing.
    }

    /// <summary>
    /// The new value passes through the Value setter, so a result outside Minimum and Maximum
    /// leaves Value unchanged. EnterInput highlights the box and LeaveInput restores the default
    /// color. Always returns false.
    /// </summary>
    protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
    {
      switch (e.Action)
      {
        case RotaryEncoderManager.action.EnterInput:
          BackColor                     = System.Drawing.Color.Salmon;
          m_oldValue                    = Value;
        break;
        case RotaryEncoderManager.action.LeaveInput:
          BackColor                     = System.Drawing.Color.Empty;
        break;
        case RotaryEncoderManager.action.ValueDown:
          Value                         = m_rotMgr.CalculateNewValue(false, Value, e.Speed);
          OnCurrentSpeedChanged(e.Speed);
          break;
        case RotaryEncoderManager.action.ValueUp:
          Value                         = m_rotMgr.CalculateNewValue(true, Value, e.Speed);
          OnCurrentSpeedChanged(e.Speed);
          break;
        case RotaryEncoderManager.action.Cancel:
          Value                         = m_oldValue;
          break;
        case RotaryEncoderManager.action.Left:
          break;
        case RotaryEncoderManager.action.Right:
          break;
        case RotaryEncoderManager.action.Enter:
          break;
        case RotaryEncoderManager.action.TimeOut:
          break;
      }
      return false;
    }

    protected override void OnTextChanged(EventArgs e)
    {
      try
      {
        // Text that doesn't parse, such as empty text or letters, throws here and leaves _Value at
        // its previous number; no range check is applied to parsed text.
        _Value                          = long.Parse(this.Text);
      }
      catch(Exception)
      {
      }
      base.OnTextChanged(e);
    }

    #endregion
  }
}
