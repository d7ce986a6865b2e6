/*
 * Month calendar whose selected day is stepped by a rotary encoder. RotaryEncoderManager turns
 * encoder input into actions passed to processRotaryEncoder. Meanwhile a Subclasser watches the
 * control's window messages and stores the encoder's reported speed in the manager's CurrentSpeed,
 * which then sets how many days each step moves.
 */
using System;
using System.Windows.Forms;

namespace JVDeviceManager
{
  public class JVMonthCalendar : MonthCalendar
  {
    #region members
    protected RotaryEncoderManager m_rotMgr;
    private Common.Subclasser subclasser = new Common.Subclasser();
    #endregion

    #region constructor
    public JVMonthCalendar()
    {
      // Init rotary encoder manager
      m_rotMgr = new RotaryEncoderManager(this, null);
      // add eventhandler to evaluate events from rotary encoder
      m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);

      #region track current speed of rotary encoder
      if (subclasser != null)
      {
        // Reading Handle creates the window handle now, so the subclasser can hook the control
        // from construction on.
        subclasser.AddWindow(Handle);
        subclasser.Message += new Common.MessageEventHandler(subclasser_Message);
      }
      #endregion

    }
    #endregion

    #region methods
    private void subclasser_Message(object source, Common.MessageEventArgs args)
    {
      /// Test if current speed of rotary encoder was send
      if (args.Msg != 256)
        return;

      switch(args.WParam.ToInt32())
      {
        // Current Speed 
        case 132:
          // The speed sits in bits 16 to 23 of LParam, so LParam 0x00030000 gives 3. Anything
          // outside 1 to 5, such as 0 or 7, falls back to 1. Both encoders write the same
          // CurrentSpeed.
          m_rotMgr.CurrentSpeed = (args.LParam.ToInt32() >> 16) & 0xff;
          if (m_rotMgr.CurrentSpeed < 1 || m_rotMgr.CurrentSpeed > 5)
          {
            m_rotMgr.CurrentSpeed = 1;
          }
          break;
        // Current Speed for second Rotary Encoder 
        case 133:
          m_rotMgr.CurrentSpeed = (args.LParam.ToInt32() >> 16) & 0xff;
          if (m_rotMgr.CurrentSpeed < 1 || m_rotMgr.CurrentSpeed > 5)
          {
            m_rotMgr.CurrentSpeed = 1;
          }
          break;
      }


    }



    /// <summary>
    /// Steps keep selection start and end equal, so exactly one day stays selected and bolded; with
    /// CurrentSpeed 3, ValueUp from the 10th selects the 13th. LeaveInput clears the bolding.
    /// Always returns false.
    /// </summary>
    protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
    {
      DateTime selStart;
      switch (e.Action)
      {
        case RotaryEncoderManager.action.EnterInput:
          BoldedDates = new DateTime[] { SelectionStart };
          break;
        case RotaryEncoderManager.action.LeaveInput:
          BoldedDates = new DateTime[0];
          break;
        case RotaryEncoderManager.action.ValueDown:
          selStart = SelectionStart;
          selStart = selStart.AddDays(-1 * m_rotMgr.CurrentSpeed);
          SelectionStart = selStart;
          SelectionEnd = SelectionStart;
          BoldedDates = new DateTime[] { SelectionStart };
          break;
        case RotaryEncoderManager.action.ValueUp:
          selStart = SelectionStart;
          selStart = selStart.AddDays(m_rotMgr.CurrentSpeed);
          SelectionStart = selStart;
          SelectionEnd = SelectionStart;
          BoldedDates = new DateTime[] { SelectionStart };
          break;
        case RotaryEncoderManager.action.Left:
          break;
        case RotaryEncoderManager.action.Right:
          break;
        case RotaryEncoderManager.action.Enter:
          break;
        case RotaryEncoderManager.action.OK:
          break;
        case RotaryEncoderManager.action.Cancel:
          break;
        case RotaryEncoderManager.action.TimeOut:
          break;
      }
      return false;
    }
    #endregion


  }
}
