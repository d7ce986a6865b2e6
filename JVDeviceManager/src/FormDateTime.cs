/*
 * Date/time page that shows a live clock and sets the device clock. A 500 ms timer copies the
 * current time into the time picker until the picker gets focus. Apply joins the calendar date
 * with the picker time, converts the result to UTC and passes it to SetSystemTime in coredll.dll.
 * It then calls ReloadFromDialogData, which restarts the live clock. OK applies the time before
 * closing through the base handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml;

namespace JVDeviceManager
{
    public class FormDateTime : FormBase
	{
        JVDateTimePicker timePicker;
        JVMonthCalendar monthCalendar;
        JVButton btnApply;
        Timer timer;
        Label lblCurrentTime;
        bool disableTimer;

        public FormDateTime()
        {
            InitializeComponent();
            InternalInitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblCurrentTime = new System.Windows.Forms.Label();
            this.monthCalendar = new JVMonthCalendar();
            this.btnApply = new JVButton();
            this.timer = new System.Windows.Forms.Timer();
            this.timePicker = new JVDateTimePicker(lblCurrentTime);
            this.SuspendLayout();

            //
            // timePicker
            //
            this.timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.timePicker.Location = new System.Drawing.Point(190, 36);
            this.timePicker.Name = "timePicker";
            this.timePicker.ShowUpDown = true;
            this.timePicker.Size = new System.Drawing.Size(125, 24);
            this.timePicker.TabIndex = 3;
            this.timePicker.GotFocus += new System.EventHandler(this.timePicker_GotFocus);
            //
            // lblCurrentTime
            //
            this.lblCurrentTime.Location = new System.Drawing.Point(190, 13);
            this.lblCurrentTime.Name = "lblCurrentTime";
            this.lblCurrentTime.Size = new System.Drawing.Size(100, 20);
            this.lblCurrentTime.Text = "Current &Time";
            //
            // monthCalendar
            //
            this.monthCalendar.Location = new System.Drawing.Point(3, 3);
            this.monthCalendar.MaxSelectionCount = 1;
            this.monthCalendar.Name = "monthCalendar";
            this.monthCalendar.Size = new System.Drawing.Size(178, 185);
            this.monthCalendar.TabIndex = 2;
            //
            // btnApply
            //
            this.btnApply.Location = new System.Drawing.Point(218, 147);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(72, 20);
            this.btnApply.TabIndex = 4;
            this.btnApply.Text = "&Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            //
            // timer
            //
            this.timer.Enabled = true;
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            //
            // FormDateTime
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.monthCalendar);
            this.Controls.Add(this.lblCurrentTime);
            this.Controls.Add(this.timePicker);
            this.Name = "FormDateTime";
            this.Text = "Date/Time";
            this.ResumeLayout(false);

        }

        private void InternalInitializeComponent()
        {
            this.monthCalendar.ShowToday = true;
            this.monthCalendar.MaxSelectionCount = 1;
        }

        public override DialogData CreateDialogData()
        {
            return new DialogDataDateTime();
        }

        public override bool SetVisibilityInApp(System.Xml.XmlDocument configDoc)
        {
            VisibleInList = true;
            return base.SetVisibilityInApp(configDoc);
        }

        public override bool ReloadFromDialogData()
        {
            // Clearing the flag lets timer_Tick overwrite the picker again after an apply or
            // reload.
            disableTimer = false;
            monthCalendar.TodayDate = System.DateTime.Now;
            return true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // Skipped while the user is editing the picker, so the ticks don't overwrite the typed
            // time.
            if (!disableTimer)
            {
                timePicker.Value = DateTime.Now;
            }
        }

        [DllImport("coredll.dll")]
        public static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);

        [DllImport("coredll.dll")]
        public static extern void GetLocalTime(ref SYSTEMTIME lpSystemTime);
        [DllImport("coredll.dll")]
        public static extern uint SetSystemTime(ref SYSTEMTIME lpSystemTime);

        // Store the date in a SYSTEMTIME structure.
        public struct SYSTEMTIME
        {
            /// <summary>
            /// Field order follows the native SYSTEMTIME layout that SetSystemTime reads;
            /// reordering these fields breaks the marshaled call.
            /// </summary>
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            SYSTEMTIME st = new SYSTEMTIME();
            // Combine the selected date and time, then convert to UTC.
            DateTime selected = this.monthCalendar.SelectionStart.Date + timePicker.Value.TimeOfDay;
            // SetSystemTime takes UTC, so a local 14:30 in a UTC+1 zone becomes 13:30, and a time
            // just after local midnight moves to the previous day.
            DateTime dtUniversal = selected.ToUniversalTime();

            st.wYear = (ushort)dtUniversal.Year;
            st.wMonth = (ushort)dtUniversal.Month;
            st.wDay = (ushort)dtUniversal.Day;
            st.wDayOfWeek = (ushort)dtUniversal.DayOfWeek;

            st.wHour = (ushort)dtUniversal.Hour;
            st.wMinute = (ushort)dtUniversal.Minute;
            st.wSecond = (ushort)dtUniversal.Second;
            st.wMilliseconds = (ushort)dtUniversal.Millisecond;

            SetSystemTime(ref st);
            // Turns the live clock back on and moves the calendar's today marker to the new time.
            ReloadFromDialogData();
        }

        protected override void buttonOK_Click(object sender, EventArgs e)
        {
            // Applies the picked time first, so closing with OK also sets the clock.
            btnApply_Click(sender, e);
            base.buttonOK_Click(sender, e);
        }

        private void timePicker_GotFocus(object sender, System.EventArgs e)
        {
            disableTimer = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && timer != null)
            {
                // Stopped before disposal so that timer_Tick no longer runs against the form's
                // controls.
                timer.Enabled = false;
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
	}

}
