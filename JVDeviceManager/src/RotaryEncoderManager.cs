/*
 * Drives a control from a rotary encoder that arrives as three key codes (F21 left, F22 right, F23
 * enter) through a four-state machine: NotFocused, Focused, Input and ControlInput. The focus
 * handlers and ProcessOnKeyDown move between states through SetState, which turns the timeout
 * timer on only for Input, and the timer's tick cancels editing after m_timeOutMS. At each step
 * the manager raises processRotaryEncoder with an action, and a handler that returns true stops
 * the rest of that step, including any state change. MinValue, MaxValue, CalculateSteps and
 * CalculateNewValue give clamped value changes whose step grows with speed and with the size of
 * the range.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace JVDeviceManager
{
    public class RotaryEncoderManager : IDisposable
    {
        /// <summary>
        /// Handlers return true to claim an action, and the manager then skips whatever it would do
        /// next for it, state changes included. With several subscribers the multicast delegate
        /// returns only the last one's result.
        /// </summary>
        public delegate bool ProcessRotaryEncoderEventHandler (object sender, ProcessRotaryEncoderEventArgs e);

        // constants taken from winuser.h
        public const int KEYEVENTF_KEYDOWN = 0x0000;
        public const int KEYEVENTF_KEYUP = 0x0002;
        /// <summary>
        /// Combined with key-down or key-up in every keybd_event call below.
        /// </summary>
        public const int KEYEVENTF_SILENT = 0x0004;

        public class KEYEVENTF
        {
            public const int KEYDOWN = KEYEVENTF_KEYDOWN;
            public const int KEYUP = KEYEVENTF_KEYUP;
        }

        /// <summary>
        /// Input means the value is being edited with the encoder. ControlInput means Enter handed
        /// input over to m_controlInput, and only in that state does the secondary control's
        /// LostFocus have an effect.
        /// </summary>
        public enum state
        {
            NotFocused = 0,
            Focused = 1,
            Input = 2,
            ControlInput = 3
        }

        /// <summary>
        /// Left, Right and Enter are raw encoder events raised before any state handling. The other
        /// values mark transitions or value changes that the handler may act on.
        /// </summary>
        public enum action
        {
            Left = 0,
            Right = 1,
            Enter = 2,
            EnterInput = 3,
            LeaveInput = 4,
            ValueDown = 5,
            ValueUp = 6,
            OK = 7,
            Cancel = 8,
            TimeOut = 9,
            EnterControlInput = 10,
            LeaveControlInput = 11,
            // sent as key codes (VK_UP, VK_DOWN)
            Up = 0x26,
            Down = 0x28
        }

        public event ProcessRotaryEncoderEventHandler processRotaryEncoder;

   	    [DllImport("coredll.dll", CharSet=CharSet.Unicode)]
	    public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Created only when a primary control is given, so SetTimer and Dispose check it for null.
        /// </summary>
        private Timer m_timer;
        protected Control m_control;
        protected Control m_controlInput;
        /// <summary>
        /// Set once in the constructor. It decides whether Enter in Input finishes editing or moves
        /// on to ControlInput.
        /// </summary>
        private Boolean m_HasControlInput;
        /// <summary>
        /// Timeout in milliseconds for Input. SetTimer copies it into the timer's Interval each
        /// time it arms the timer.
        /// </summary>
        private int m_timeOutMS = 2500;
        /// <summary>
        /// Writing this public field directly bypasses SetState, so the timer is not switched to
        /// match the new state.
        /// </summary>
        public state m_state = state.NotFocused;

        #region accelerate value change
        private Int64 m_MinValue = 0;
        private Int64 m_MaxValue = 255;
        private int m_CurrentSpeed = 1;
        /// <summary>
        /// Step sizes for speeds 1 to 5, read as m_steps[speed - 1]. CalculateSteps rewrites
        /// entries 0 to 4 whenever MinValue or MaxValue changes.
        /// </summary>
        Int64[] m_steps = new Int64[] { 1, 2, 3, 4, 5 };
        #endregion

        /// <summary>
        /// Either control may be null. Without control there is no timer and no key or focus
        /// handling. Without controlInput, Enter in Input always confirms the value.
        /// </summary>
        public RotaryEncoderManager(Control control, Control controlInput)
        {
            // With the default range 0..255 this yields steps 1, 2, 3, 4, 5.
            CalculateSteps();

            m_control = control;
            m_controlInput = controlInput;

            m_HasControlInput = (m_controlInput != null);

            // continue only if control not null
            if (m_control != null)
            {
                m_control.KeyDown += new KeyEventHandler(this.ProcessOnKeyDown);
                m_control.GotFocus += new EventHandler(this.ProcessGotFocus);
                m_control.LostFocus += new EventHandler(this.ProcessLostFocus);

                m_timer = new Timer();
                m_timer.Tick += new EventHandler(m_timer_Tick);

                // deactivate timer
                SetTimer(false);

            }

            if (m_controlInput != null)
            {
                m_controlInput.LostFocus += new EventHandler(controlInput_LostFocus);
            }

        }

        /// <summary>
        /// In ControlInput, losing focus on the secondary control returns to Input, which re-arms
        /// the timeout, unless the LeaveControlInput handler returns true. Focus loss in other
        /// states is ignored.
        /// </summary>
        private void controlInput_LostFocus(object sender, EventArgs e)
        {
            switch (m_state)
            {
                case state.ControlInput: 
                    {
                        if (OnRotaryEncoderEvent(sender, action.LeaveControlInput) == true) return;
                        SetState(state.Input);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Focused and Input drop to NotFocused before raising events, so handlers see NotFocused
        /// as OldState. From Input, OK comes before LeaveInput, so losing focus while editing
        /// confirms the value. ControlInput is left unchanged.
        /// </summary>
        private void ProcessLostFocus(object sender, EventArgs e)
        {
            state state = m_state;

            switch (state)
            {
                case state.NotFocused:
                    {
                        // Already NotFocused: only LeaveInput is raised, with no state change.
                        if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;
                        break;
                    }
                case state.Focused:
                    {
                        SetState(state.NotFocused);

                        if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;
                        break;
                    }
                case state.Input:
                    {
                        SetState(state.NotFocused);

                        if (OnRotaryEncoderEvent(sender, action.OK)) return;
                        if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Only NotFocused becomes Focused; gaining focus in Input or ControlInput keeps the
        /// current mode.
        /// </summary>
        private void ProcessGotFocus(object sender, EventArgs e)
        {
            switch (m_state)
            {
                case state.NotFocused:
                    {
                        SetState(state.Focused);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// In Input this raises TimeOut, Cancel and LeaveInput in that order, then returns to
        /// Focused, which stops the timer. A true return from any of them ends the tick and leaves
        /// the state in Input.
        /// </summary>
        private void m_timer_Tick(object sender, EventArgs e)
        {
            switch (this.m_state)
            {
                case state.Input:
                    if (OnRotaryEncoderEvent(sender, action.TimeOut)) return;
                    if (OnRotaryEncoderEvent(sender, action.Cancel)) return;
                    if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;

                    SetState(state.Focused);

                    break;
                default:
                    {
                        break;
                    }
            }

            // Reached unless a handler returned true above, so after a normal timeout the speed
            // falls back to 1.
            this.CurrentSpeed = 1;
        }

        /// <summary>
        /// Stores the new state first, then enables the timer only for Input and disables it for
        /// the other three states. Returns the previous state and raises no event.
        /// </summary>
        public state SetState(state State)
        {
            state OldState = m_state;
            m_state = State;

            switch (State)
            {
                case state.NotFocused:
                    {
                        SetTimer(false);
                        break;
                    }
                case state.Focused:
                    {
                        SetTimer(false);
                        break;
                    }
                case state.Input:
                    {
                        SetTimer(true);
                        break;
                    }
                case state.ControlInput:
                    {
                        SetTimer(false);
                        break;
                    }
            }

            return OldState;
        }

        public state GetState()
        {
            return m_state;
        }

        /// <summary>
        /// Input and ControlInput get OK and then LeaveInput; every other state gets only
        /// LeaveInput. All paths end in NotFocused unless a handler returns true. The manager
        /// itself is passed as sender.
        /// </summary>
        public void ExitModesWithOK()
        {
            switch (m_state)
            {
                case state.Input:
                case state.ControlInput:
                    if (OnRotaryEncoderEvent(this, action.OK)) return;
                    if (OnRotaryEncoderEvent(this, action.LeaveInput)) return;
                    SetState(state.NotFocused);
                    break;
                default:
                    {
                        if (OnRotaryEncoderEvent(this, action.LeaveInput)) return;
                        SetState(state.NotFocused);
                        break;
                    }
            }
        }

        /// <summary>
        /// Same sequence as ExitModesWithOK, but with Cancel instead of OK, so a handler can
        /// discard the edited value.
        /// </summary>
        public void ExitModesWithCancel()
        {
            switch (m_state)
            {
                case state.Input:
                case state.ControlInput:
                    if (OnRotaryEncoderEvent(this, action.Cancel)) return;
                    if (OnRotaryEncoderEvent(this, action.LeaveInput)) return;
                    SetState(state.NotFocused);
                    break;
                default:
                    {
                        if (OnRotaryEncoderEvent(this, action.LeaveInput)) return;
                        SetState(state.NotFocused);
                        break;
                    }
            }
        }

        /// <summary>
        /// Keys other than F21, F22, F23 and Escape pass through untouched. For the three encoder
        /// keys the raw Left, Right or Enter action is raised before any state logic, so a true
        /// return there suppresses all built-in behaviour. Virtual, so a subclass can change the
        /// mapping.
        /// </summary>
        public virtual void ProcessOnKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                // Left
                case Keys.F21:
                    {
                        if (OnRotaryEncoderEvent(sender, action.Left)) return;

                        switch (m_state)
                        {
                            case state.NotFocused:
                            case state.Focused:
                                {
                                    // simulate Shift+Tab for focus change
                                    keybd_event((byte)Keys.ShiftKey, 0, KEYEVENTF_SILENT, 0);
                                    keybd_event((byte)Keys.Tab, 0, KEYEVENTF_SILENT, 0);
                                    keybd_event((byte)Keys.Tab, 0, KEYEVENTF_KEYUP|KEYEVENTF_SILENT, 0);
                                    keybd_event((byte)Keys.ShiftKey, 0, KEYEVENTF_KEYUP|KEYEVENTF_SILENT , 0);
                                    break;
                                }
                            case state.Input:
                                {
                                    // In Input, a left turn is reported as ValueDown, and
                                    // SetTimer(true) is called again after each turn. A true
                                    // return from the handler skips that call.
                                    if (OnRotaryEncoderEvent(sender, action.ValueDown)) return;
                                    SetTimer(true);
                                    break;
                                }
                            case state.ControlInput:
                                {
                                    // Turns in ControlInput raise only the raw Left event above.
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }

                // Right
                case Keys.F22:
                    {
                        if (OnRotaryEncoderEvent(sender, action.Right)) return;

                        switch (m_state)
                        {
                            case state.NotFocused:
                            case state.Focused:
                                {
                                    // simulate Tab for focus change
                                    keybd_event((byte)Keys.Tab, 0, KEYEVENTF_SILENT, 0);
                                    keybd_event((byte)Keys.Tab, 0, KEYEVENTF_KEYUP|KEYEVENTF_SILENT , 0);
                                    break;
                                }
                            case state.Input:
                                {
                                    if (OnRotaryEncoderEvent(sender, action.ValueUp)) return;
                                    SetTimer(true);
                                    break;
                                }
                            case state.ControlInput:
                                {
                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }
                        break;
                    }

                // Enter
                case Keys.F23:
                    {
                        if (OnRotaryEncoderEvent(sender, action.Enter)) return;

                        switch (m_state)
                        {
                            // interprete Enter as ok if in Input
                            case state.NotFocused:
                            case state.ControlInput:
                                {
                                    break;
                                }
                            case state.Focused:
                                {
                                    // Focused: Enter starts editing, and entering Input arms the
                                    // timeout.
                                    if (OnRotaryEncoderEvent(sender, action.EnterInput)) return;
                                    SetState(state.Input);
                                    break;
                                }
                            case state.Input:
                                {
                                    // Without a secondary control, Enter confirms with OK and
                                    // LeaveInput and returns to Focused. With one, the state
                                    // switches to ControlInput before EnterControlInput is raised,
                                    // so that handler sees ControlInput as OldState, and its
                                    // return value cannot undo the switch.
                                    if (m_HasControlInput == false)
                                    {
                                        if (OnRotaryEncoderEvent(sender, action.OK)) return;
                                        if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;

                                        SetState(state.Focused);
                                    }
                                    else
                                    {
                                        SetState(state.ControlInput);
                                        if (OnRotaryEncoderEvent(sender, action.EnterControlInput)) return;
                                    }

                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }

                        break;
                    }

                // Escape
                case Keys.Escape:
                    {
                        // Escape acts only in Input: Cancel, then LeaveInput, then Focused. It
                        // also marks the key handled so the form does not process it too. No raw
                        // action is raised for Escape.
                        switch (m_state)
                        {
                            case state.Input:
                                {
                                    if (OnRotaryEncoderEvent(sender, action.Cancel)) return;
                                    if (OnRotaryEncoderEvent(sender, action.LeaveInput)) return;

                                    SetState(state.Focused);

                                    e.Handled = true;

                                    break;
                                }
                            default:
                                {
                                    break;
                                }
                        }

                        // Runs for Escape in every state, unless a handler returned true in the
                        // Input branch.
                        this.CurrentSpeed = 1;

                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the args from the current m_state, the action and CurrentSpeed. With no
        /// subscribers it returns false, so callers carry on with their default handling.
        /// </summary>
        public bool OnRotaryEncoderEvent(object sender, action Action)
        {
            if (processRotaryEncoder != null)
            {
                ProcessRotaryEncoderEventArgs args = new ProcessRotaryEncoderEventArgs(m_state, Action, this.CurrentSpeed);
                return this.processRotaryEncoder(sender, args);
            }

            return false;
        }

        /// <summary>
        /// False only disables the timer. True copies m_timeOutMS into Interval, then enables it.
        /// Does nothing once m_timer is null, either without a primary control or after Dispose.
        /// </summary>
        protected void SetTimer(bool bState)
        {
            if (m_timer == null) return;

            if (bState == false)
            {
                m_timer.Enabled = false;
                return;
            }

            m_timer.Interval = m_timeOutMS;
            m_timer.Enabled = true;
        }

        /// <summary>
        /// A MinValue above MaxValue makes the range negative, which CalculateSteps treats like a
        /// small range (steps 1 to 5).
        /// </summary>
        public Int64 MinValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                CalculateSteps();
            }
        }

        public Int64 MaxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                CalculateSteps();
            }
        }

        /// <summary>
        /// Passed as Speed in every event and reset to 1 on timeout ticks and Escape. It is stored
        /// without a range check; CalculateNewValue maps speeds outside 1 to 5 to step m_steps[0].
        /// </summary>
        public int CurrentSpeed
        {
            get { return m_CurrentSpeed; }
            set
            {
                m_CurrentSpeed = value;
            }
        }

        /// <summary>
        /// Chooses steps from range = MaxValue - MinValue. Under 500: 1,2,3,4,5. Under 10,000:
        /// 1,4,20,100,500. Under 1,000,000: 1,10,100,1000,10000. Entry 0 is always 1.
        /// </summary>
        public void CalculateSteps()
        {
            m_steps[0] = 1;
            Int64 range = m_MaxValue - m_MinValue;
            if (range < 500)
            {
                m_steps[1] = 2;
                m_steps[2] = 3;
                m_steps[3] = 4;
                m_steps[4] = 5;
            }
            else if (range < 10000)
            {
                m_steps[1] = 4;
                m_steps[2] = 20;
                m_steps[3] = 100;
                m_steps[4] = 500;
            }
            else if (range < 1000000)
            {
                m_steps[1] = 10;
                m_steps[2] = 100;
                m_steps[3] = 1000;
                m_steps[4] = 10000;
            }
            else
            {
                m_steps[1] = 10;
                m_steps[2] = 100;
                // Example: range 100,000,000 gives Log10 8, magnitute 6, steps[3] = 10^5 and
                // steps[4] = 10^7. Range 5,000,000 gives Log10 6.70, rounded to 7, so magnitute 5;
                // integer division 5/3 = 1, giving 10^4 and 10^5.
                int magnitute = Convert.ToInt32(Math.Log10(range))-2;
                m_steps[3] = Convert.ToInt64(Math.Pow(10, (magnitute/3)+3));
                m_steps[4] = Convert.ToInt64(Math.Pow(10, ((magnitute / 3) * 2) + 3));
            }
        }

        /// <summary>
        /// Takes the step from speed, then clamps the result to the bounds. Example: range 0..255,
        /// current 253, Up, speed 5 gives step 5; 258 exceeds 255, so the result is 255. Down from
        /// 2 with step 3 gives 0.
        /// </summary>
        public Int64 CalculateNewValue(Boolean Up, Int64 currentValue, int speed)
        {
            Int64 newValue = currentValue;
            Int64 step;

            if ((speed > 5) || (speed < 1))
            {
                step = m_steps[0];
            }
            else
            {
                step = m_steps[speed - 1];
            }

            if (Up)
            {
                if (m_MaxValue >= (currentValue + step)) newValue = currentValue + step;
                else newValue = m_MaxValue;
            }
            else
            {
                if (m_MinValue <= (currentValue - step)) newValue = currentValue - step;
                else newValue = m_MinValue;
            }

            return newValue;
        }

        /// <summary>
        /// The new delegates compare equal to the ones added in the constructor, because target and
        /// method match, so -= removes them. The timer is then stopped, unhooked, disposed and
        /// nulled, so later SetTimer calls do nothing. The controls themselves are not disposed.
        /// </summary>
        public void Dispose()
        {
            if (m_control != null)
            {
                m_control.KeyDown -= new KeyEventHandler(this.ProcessOnKeyDown);
                m_control.GotFocus -= new EventHandler(this.ProcessGotFocus);
                m_control.LostFocus -= new EventHandler(this.ProcessLostFocus);
            }

            if (m_controlInput != null)
            {
                m_controlInput.LostFocus -= new EventHandler(controlInput_LostFocus);
            }

            this.SetTimer(false); // deactivate timer

            if (m_timer != null)
            {
                m_timer.Tick -= new EventHandler(m_timer_Tick);
                m_timer.Dispose();
                m_timer = null;
            }
        }
    }


    /// <summary>
    /// Read-only values for a single event.
    /// </summary>
    public class ProcessRotaryEncoderEventArgs : EventArgs
    {
        private RotaryEncoderManager.state _state;
        private RotaryEncoderManager.action _action;
        private int _speed;

        /// <summary>
        /// oldState is whatever m_state held when the event was raised. In paths that call SetState
        /// first, it is already the new state.
        /// </summary>
        public ProcessRotaryEncoderEventArgs(RotaryEncoderManager.state oldState, RotaryEncoderManager.action action, int speed)
        {
            _state = oldState;
            _action = action;
            _speed = speed;
        }

        public RotaryEncoderManager.state OldState
        {
            get { return _state; }
        }

        public RotaryEncoderManager.action Action
        {
            get { return _action; }
        }

        public int Speed
        {
            get { return _speed; }
        }
    }
}
