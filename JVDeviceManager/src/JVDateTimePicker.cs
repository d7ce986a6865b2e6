/*
 * Date/time picker that a rotary encoder steps in minutes. A subclasser watches the control's
 * window messages, and for the rotate message it stores the speed carried in LParam on the
 * RotaryEncoderManager. processRotaryEncoder uses that stored speed as the minute step and
 * highlights an optional label while input is active.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JVDeviceManager
{
    public class JVDateTimePicker : DateTimePicker
    {
        /// <summary>
        /// The rotate message and its two direction codes in WParam. Both directions only extract
        /// the speed.
        /// </summary>
        private const int MSG_ROTATE = 0x0100;
        private const int RE_ROTATELEFT = 0x84;
        private const int RE_ROTATERIGHT = 0x85;
        /// <summary>
        /// Any speed outside 1 to 5 is replaced by MIN_SPEED.
        /// </summary>
        private const int MIN_SPEED = 1;
        private const int MAX_SPEED = 5;

        protected RotaryEncoderManager m_rotMgr;
        private Label m_label;
        /// <summary>
        /// Created by the field initializer, so it already exists when either constructor registers
        /// the window handle.
        /// </summary>
        private Common.Subclasser subclasser = new Common.Subclasser();

        public JVDateTimePicker()
            : base()
        {
            m_label = null;
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
            if (subclasser != null)
            {
                subclasser.AddWindow(base.Handle);
                subclasser.Message += new Common.MessageEventHandler(subclasser_Message);
            }
        }

        /// <summary>
        /// The speed is bits 16 to 23 of LParam. For example, 0x00030000 gives 3, while 0x00070000
        /// gives 7, which is out of range and becomes 1. Other messages and codes are ignored.
        /// </summary>
        private void subclasser_Message(object source, Common.MessageEventArgs args)
        {
            int msg = args.Msg;
            switch (msg)
            {
                case MSG_ROTATE:
                    IntPtr code = args.WParam;
                    switch (code.ToInt32())
                    {
                        case RE_ROTATELEFT:
                            m_rotMgr.CurrentSpeed = (args.LParam.ToInt32() >> 16) & 0xFF;
                            if (m_rotMgr.CurrentSpeed < MIN_SPEED || m_rotMgr.CurrentSpeed > MAX_SPEED)
                            {
                                m_rotMgr.CurrentSpeed = MIN_SPEED;
                            }
                            break;
                        case RE_ROTATERIGHT:
                            m_rotMgr.CurrentSpeed = (args.LParam.ToInt32() >> 16) & 0xFF;
                            if (m_rotMgr.CurrentSpeed < MIN_SPEED || m_rotMgr.CurrentSpeed > MAX_SPEED)
                            {
                                m_rotMgr.CurrentSpeed = MIN_SPEED;
                            }
                            break;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Same setup as the parameterless constructor, but with a label that is highlighted during
        /// input.
        /// </summary>
        public JVDateTimePicker(Label label)
            : base()
        {
            m_label = label;
            m_rotMgr = new RotaryEncoderManager(this, null);
            m_rotMgr.processRotaryEncoder += new RotaryEncoderManager.ProcessRotaryEncoderEventHandler(processRotaryEncoder);
            if (subclasser != null)
            {
                subclasser.AddWindow(base.Handle);
                subclasser.Message += new Common.MessageEventHandler(subclasser_Message);
            }
        }
        #region Rotary encoder processing

        /// <summary>
        /// Entering input turns the label salmon, and leaving gives it the parent's background
        /// again. ValueUp and ValueDown move Value by CurrentSpeed minutes; at speed 3, 10:00
        /// becomes 10:03 or 9:57. Returns false for every action.
        /// </summary>
        protected virtual bool processRotaryEncoder(object sender, ProcessRotaryEncoderEventArgs e)
        {
            switch (e.Action)
            {
                // highlight base label when we enter Input
                case RotaryEncoderManager.action.EnterInput:
                    if (m_label != null)
                    {
                        m_label.BackColor = Color.Salmon;
                    }
                    break;
                // unhighlight base label when we leave Input
                case RotaryEncoderManager.action.LeaveInput:
                    if (m_label != null)
                    {
                        m_label.BackColor = m_label.Parent.BackColor;
                    }
                    break;
                // increase or decrease Minute value by speed
                case RotaryEncoderManager.action.ValueDown:
                    Value = Value.AddMinutes(-1*m_rotMgr.CurrentSpeed);
                    break;
                case RotaryEncoderManager.action.ValueUp:
                    Value = Value.AddMinutes(m_rotMgr.CurrentSpeed);
                    break;
                    // left and right not supported if not in Input
                case RotaryEncoderManager.action.Left:
                case RotaryEncoderManager.action.Right:
                case RotaryEncoderManager.action.Enter:
                case RotaryEncoderManager.action.OK:
                case RotaryEncoderManager.action.Cancel:
                case RotaryEncoderManager.action.TimeOut:
                    break;
            }
            return false;
        }

        #endregion
    }
}
