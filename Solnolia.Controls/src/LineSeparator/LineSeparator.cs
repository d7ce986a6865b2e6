/*
 * Draws a horizontal divider two pixels high: a gray line along the top pixel row and a white line
 * in the row below it, each spanning the full width. The size limits set in the constructor pin
 * the height to 2 and keep the width between 0 and 2000.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;




namespace Solnolia.Controls.LineSeparator
{
    /// <summary>
    /// Das LineSeparator-Control besteht im Wesentlichen aus zwei Linien.
    /// Die erste Linie hat die Farbe Grau. Die zweite Linie ist darunter und ist weiß.
    /// </summary>
    public class LineSeparator : UserControl
    {
        /// <summary>
        /// Container für das LineSeparator-Control.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Konstruktor für das LineSeparator-Control.
        /// </summary>
        public LineSeparator()
        {
            // Runs first so the size limits set next override the designer size of 168 by 67; the
            // maximum height of 2 then clamps the control to 2 pixels high.
            InitializeComponent();

            //Bei dem Ereignis Paint des Controls wird die Methode LineSeparator_Paint aufgerufen.
            this.Paint += new PaintEventHandler(LineSeparator_Paint);
            this.MaximumSize = new System.Drawing.Size(2000, 2);
            this.MinimumSize = new System.Drawing.Size(0, 2);
            // Default width, inside the allowed range of 0 to 2000.
            this.Width = 350;
        }

        /// <summary>
        /// Zeichnet die zwei Linien des LineSeparator-Controls.
        /// </summary>
        /// <param name="sender">Wer hat das Ereignis ausgelöst?</param>
        /// <param name="e">Daten des Paint-Ereignisses.</param>
        private void LineSeparator_Paint(Object sender, PaintEventArgs e)
        {
            //In e.Graphics stehen alle grafischen Methoden bereit.
            Graphics g = e.Graphics;
            //Eine graue Linie am oberen Rand des Controls wird gezeichnet.
            g.DrawLine(System.Drawing.Pens.Gray, new Point(0, 0), new Point(this.Width, 0));
            //Eine weiße Linie unterhalb der grauen Linie wird gezeichnet.
            g.DrawLine(Pens.White, new Point(0, 1), new Point(this.Width, 1));
        }

        /// <summary>
        /// Gibt die Ressourcen des LineSeparator-Controls frei.
        /// </summary>
        /// <param name="disposing">true, wenn verwaltete Ressourcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            // Painting uses the shared Pens.Gray and Pens.White instances, which belong to the
            // framework, so only the designer container is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Bei dieser Methode bekommt man die Möglichkeit den Initialisierungscode des Controls anzupassen.
        /// Jedoch ist von einem verändern abzuraten.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // LineSeparator
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Name = "LineSeparator";
            this.Size = new System.Drawing.Size(168, 67);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
