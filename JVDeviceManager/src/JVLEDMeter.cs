/*
 * Five-segment level meter drawn as stacked colored bands. SetMeterLevel stores a level from 0 to
 * 5, restarts a 500 ms timer and repaints; if no new level arrives before the timer fires, the
 * level drops back to 0. CalculateRectangles splits the client height into the five bands whenever
 * the control is resized or Direction changes. OnPaint fills the bands from 1 up to the current
 * level.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
                    
namespace JVDeviceManager
{
    /// <summary>
    /// LED Meter control.
    /// </summary>
    public class JVLEDMeter : System.Windows.Forms.Control
    {
        public enum LEDDirection
        {
            Up,
            Down
        }

        /// <summary>
        /// Holds Up, the enum's first value, until the constructor assigns Down.
        /// </summary>
        private LEDDirection m_direction;
        private Timer m_timer;
        private int m_timeOutMS;
        

        private int m_currentLevel;
        private Rectangle m_rectLevel1;
        private Rectangle m_rectLevel2;
        private Rectangle m_rectLevel3;
        private Rectangle m_rectLevel4;
        private Rectangle m_rectLevel5;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public JVLEDMeter()
        {
            m_currentLevel = 0;
            m_timeOutMS = 500;
            InitializeComponent();
            CalculateRectangles();

            m_timer = new Timer();
            m_timer.Enabled = false;
            m_timer.Tick +=new EventHandler(m_timer_Tick);
            m_timer.Interval = m_timeOutMS;
            m_timer.Enabled = true;

            // Assigning Direction reruns CalculateRectangles, so the bands follow the Down layout
            // from construction on.
            this.Direction = LEDDirection.Down;
        }

        private void m_timer_Tick(object sender, EventArgs e)
        {
            // Repaints only when the level actually changes, so an idle meter is not redrawn on
            // every tick.
            if (m_currentLevel != 0)
            {
                m_currentLevel = 0;
                Invalidate();
            }
        }

        private void CalculateRectangles()
        {
            int Level;

            // Each band gets a fifth of the height, with one pixel skipped between bands; the last
            // band gets the height minus four shares. For Down with a height of 52, Level is 10:
            // bands 1 to 4 start at Y 0, 11, 22 and 33 with height 10, and band 5 starts at 44
            // with height 12.
            Level = this.ClientRectangle.Height / 5;

            m_rectLevel1 = new Rectangle();
            m_rectLevel2 = new Rectangle();
            m_rectLevel3 = new Rectangle();
            m_rectLevel4 = new Rectangle();
            m_rectLevel5 = new Rectangle();

            m_rectLevel1.Size = this.ClientRectangle.Size;
            m_rectLevel2.Size = this.ClientRectangle.Size;
            m_rectLevel3.Size = this.ClientRectangle.Size;
            m_rectLevel4.Size = this.ClientRectangle.Size;
            m_rectLevel5.Size = this.ClientRectangle.Size;

            //directions
            if (this.Direction == LEDDirection.Up)
            {
                // Up puts band 5 at the top and band 1 at the bottom, so the meter fills upward.
                m_rectLevel5.Height = Level;

                m_rectLevel4.Y = m_rectLevel5.Bottom + 1;
                m_rectLevel4.Height = Level;

                m_rectLevel3.Y = m_rectLevel4.Bottom + 1;
                m_rectLevel3.Height = Level;

                m_rectLevel2.Y = m_rectLevel3.Bottom + 1;
                m_rectLevel2.Height = Level;

                m_rectLevel1.Y = m_rectLevel2.Bottom + 1;
                m_rectLevel1.Height = this.ClientRectangle.Height - 4 * Level;
            }
            else if (this.Direction == LEDDirection.Down)
            {
                // Down puts band 1 at the top, so the meter fills downward.
                m_rectLevel1.Height = Level;

                m_rectLevel2.Y = m_rectLevel1.Bottom + 1;
                m_rectLevel2.Height = Level;

                m_rectLevel3.Y = m_rectLevel2.Bottom + 1;
                m_rectLevel3.Height = Level;

                m_rectLevel4.Y = m_rectLevel3.Bottom + 1;
                m_rectLevel4.Height = Level;

                m_rectLevel5.Y = m_rectLevel4.Bottom + 1;
                m_rectLevel5.Height = this.ClientRectangle.Height - 4 * Level;
            }
        }

        public void SetMeterLevel(int level)
        {
            // Values outside 0 to 5 are ignored and leave both the level and the timer unchanged.
            if (level >= 0 && level <= 5)
            {
                m_timer.Stop();
                // Stopping and starting resets the countdown, so the level stays lit for a full
                // 500 ms after each call.
                m_timer.Interval = m_timeOutMS;	// restart timer
                m_timer.Start();
                m_currentLevel = level;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            // The nested checks draw every band up to the level: level 3 fills bands 1 to 3 in
            // green, sea green and green-yellow, and level 0 draws nothing over the background.
            if (m_currentLevel > 0)
            {
                pe.Graphics.FillRectangle(Brushes.Green, m_rectLevel1);
                if (m_currentLevel > 1)
                {
                    pe.Graphics.FillRectangle(Brushes.SeaGreen, m_rectLevel2);
                    if (m_currentLevel > 2)
                    {
                        pe.Graphics.FillRectangle(Brushes.GreenYellow, m_rectLevel3);
                        if (m_currentLevel > 3)
                        {
                            pe.Graphics.FillRectangle(Brushes.Yellow, m_rectLevel4);
                            if (m_currentLevel > 4)
                            {
                                pe.Graphics.FillRectangle(Brushes.Red, m_rectLevel5);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground (e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            CalculateRectangles();
        }


        public LEDDirection Direction
        {
            get
            {
                return m_direction;
            }
            set
            {
                m_direction = value;
                CalculateRectangles();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped and freed whether or not disposing is true.
            m_timer.Enabled = false;
            m_timer.Dispose();

            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
