/*
 * Shows a modal grid of flat color buttons built from Colors and reports the clicked one through
 * SelectedColor. The caller fills Colors, and optionally ColorSize, ButtonPadding and
 * SelectedColor, before showing the form. OnLoad then adds one button per color to the flow panel,
 * wraps rows after a count chosen from the list length, and focuses the first button whose color
 * equals SelectedColor. Clicking a button copies its BackColor into SelectedColor and sets
 * DialogResult to OK, which closes a form shown with ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Solnolia.Controls.Configuration;
using System.Linq;
using System.ComponentModel;

namespace Solnolia.Controls.Dialogs
{
    public class JetColorDialog : StorableForm
    {
        private IContainer components;
        private FlowLayoutPanel _flowLayoutPanelColors;

        public JetColorDialog()
        {
            ShowInTaskbar = false;
            
            InitializeComponent();
        }

        /// <summary>
        /// Supplies the configuration name that the StorableForm base class asks for.
        /// </summary>
        protected override string GetXmlConfigName()
        {
            return "ColorDialog";
        }

        public List<Color> Colors
        {
            get;
            set;
        }
        public Size ColorSize
        {
            get;
            set;
        }

        public Color SelectedColor { get; set; }

        public Padding ButtonPadding { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // With a null or empty Colors list no buttons are made and the form keeps its designer
            // size.
            if (Colors == null || Colors.Count < 1)
            {
                return;
            }

            if (ColorSize.IsEmpty)
                ColorSize = new Size(30, 15);

            // Width is the number of buttons per row. It is 16 for 256 or more colors, 8 for 16 to
            // 255, and 16 for fewer than 16, which keeps a short list on one row. For example, 20
            // colors give rows of 8, 8 and 4.
            Size iterationSize = new Size();

            if (Colors.Count >= 256)
            {
                iterationSize.Height = 16;
                iterationSize.Width = 16;
            }
            else if (Colors.Count >= 16)
            {
                iterationSize.Height = 8;
                iterationSize.Width = 8;
            }
            else
            {
                iterationSize.Height = Colors.Count % 16 + 1;
                iterationSize.Width = 16;
            }

            Boolean colorFound = false;
            Int32 colorIter = 0;

            foreach (var actButton in
                from backgroundColor in Colors select CreateColoredButton(backgroundColor) into actButton where !(actButton == null) select actButton)
            {
                actButton.Click += ActButtonClick;
                _flowLayoutPanelColors.Controls.Add(actButton);
                colorIter++;
                if (colorIter >= iterationSize.Width)
                {
                    // A flow break after every Width-th button starts a new row whatever the panel
                    // width.
                    _flowLayoutPanelColors.SetFlowBreak(actButton, true);
                    colorIter = 0;
                }

                // Only the first matching button is focused, so a duplicate color later in the
                // list does not move the focus.
                if (!colorFound && actButton.BackColor == SelectedColor)
                {
                    actButton.Select();
                    colorFound = true;
                }
            }

            // Set after the buttons are added, so the form grows to fit the finished grid.
            this.AutoSize = true;
        }

        private Button CreateColoredButton(Color backgroundColor)
        {
            return new Button
            {
                Size = ColorSize,
                BackColor = backgroundColor,
                FlatStyle = FlatStyle.Flat,
                Margin = ButtonPadding
            };
        }

        private void ActButtonClick(object sender, EventArgs e)
        {
            Control controlButton = sender as Button;
            if (controlButton == null)
            {
                return;
            }

            SelectedColor = controlButton.BackColor;
            DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && ((this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._flowLayoutPanelColors = new FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanelColors
            // 
            this._flowLayoutPanelColors.AutoSize = true;
            this._flowLayoutPanelColors.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._flowLayoutPanelColors.Dock = DockStyle.Fill;
            this._flowLayoutPanelColors.Location = new Point(0, 0);
            this._flowLayoutPanelColors.Name = "_flowLayoutPanelColors";
            this._flowLayoutPanelColors.Size = new Size(93, 12);
            this._flowLayoutPanelColors.TabIndex = 2;
            // 
            // JetColorDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(93, 12);
            this.Controls.Add(this._flowLayoutPanelColors);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JetColorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select a color";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
