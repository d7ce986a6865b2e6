/*
 * NumericUpDown whose value can be stepped by a rotary encoder. RotaryEncoderManager delivers
 * actions to processRotaryEncoder, and a Subclasser feeds the encoder speed into the manager. The
 * manager's bounds start at 0 to 255 and are replaced by the control's Minimum and Maximum on each
 * focus.
 */
using System;
using System.Windows.Forms;
using Common;

namespace JVDeviceManager
{
  public class JVNumericUpDown : NumericUpDown
  {
    #region members
    protected RotaryEncoderManager m_rotMgr;
    private long m_oldValue;
    #endregion

    #region Constructor
    public JVNumericUpDown()
    {
      // Init rotary encoder manager
      m_rotMgr = new RotaryEncoderManager(this, null);
      // add eventhandler to evaluate events from rotary encoder
      m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
      m_rotMgr.MinValue = 0;
      m_rotMgr.MaxValue = 255;

      #region track current speed of rotary encoder
      // The subclasser field initializer below runs before this constructor body, so the field is
      // already set here.
      if (subclasser != null)
      {
        subclasser.AddWindow(Handle);
        subclasser.Message += new Common.MessageEventHandler(subclasser_Message);
      }
      #endregion
    }
    #endregion

    Subclasser subclasser = new Subclasser();

    /// <summary>
    /// Same speed decoding as the other encoder controls: bits 16 to 23 of LParam, with values
    /// outside 1 to 5 replaced by 1.
    /// </summary>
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
          m_rotMgr.CurrentSpeed         = ((args.LParam.ToInt32() >> 16) & 0xff);
          if (m_rotMgr.CurrentSpeed < 1 || m_rotMgr.CurrentSpeed > 5)
          {
            m_rotMgr.CurrentSpeed       = 1;
          }
          break;
      }
    }


    /// <summary>
    /// Value is decimal and the manager works in long, so the casts drop any fraction: 12.7 steps
    /// from 12. EnterInput saves the value and highlights the control, and Cancel restores the
    /// saved value. Always returns false.
    /// </summary>
    protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
    {
      switch (e.Action)
      {
        case RotaryEncoderManager.action.EnterInput:
          BackColor                     = System.Drawing.Color.Salmon;
          m_oldValue                    = (long)Value;
          break;
        case RotaryEncoderManager.action.LeaveInput:
          BackColor                     = System.Drawing.Color.Empty;
          break;
        case RotaryEncoderManager.action.ValueDown:
          Value                         = (Decimal)m_rotMgr.CalculateNewValue(false, (long)Value, e.Speed);
          break;
        case RotaryEncoderManager.action.ValueUp:
          Value                         = (Decimal)m_rotMgr.CalculateNewValue(true, (long)Value, e.Speed);
          break;
        case RotaryEncoderManager.action.Cancel:
          Value                         = (Decimal)m_oldValue;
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

    protected override void OnGotFocus(EventArgs e)
    {
      // Bounds set after construction reach the manager only here, which keeps its range matched
      // to the values Value accepts.
      m_rotMgr.MinValue                 = (long)Minimum;
      m_rotMgr.MaxValue                 = (long)Maximum;
      base.OnGotFocus(e);
    }
  }
}
