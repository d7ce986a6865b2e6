/*
 * Wraps a point list control with move, add and remove buttons, forwarding Points and
 * MinPointCount to it and enabling Remove only while the list holds more points than the minimum.
 * Every action that can change the count, and every change of either property, recomputes that
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Solnolia.Controls.Dialogs.DlgEditPoints
{
    /// <summary>
    /// The control which allows to edit a list of points by adding, removing, moving and editing.
    /// </summary>
    public partial class EditPointListUserControl : UserControl
    {
        /// <summary>
        /// Constructs a new instance of the <see cref="EditPointListUserControl"/> class.
        /// </summary>
        public EditPointListUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list of points to edit.<br/>
        /// Also determines which points will be returned after the user closes the editor.
        /// </summary>
        public List<Point> Points
        {
            get
            {
                return _pointListUserControl.Points;
            }
            set
            {
                // The same list instance skips the update; a different list with the same contents
                // still recomputes the button.
                if (_pointListUserControl.Points == value)
                    return;

                _pointListUserControl.Points = value;
                UpdateRemoveButtonState();
            }
        }

        /// <summary>
        /// Lower bound on the point count, enforced here only through the Remove button's enabled
        /// state.
        /// </summary>
        public int MinPointCount
        {
            get
            {
                return _pointListUserControl.MinPointCount;
            }
            set
            {
                if (_pointListUserControl.MinPointCount == value)
                    return;

                _pointListUserControl.MinPointCount = value;
                UpdateRemoveButtonState();
            }
        }

        private void _buttonMoveUp_Click(object sender, EventArgs e)
        {
            // Reordering leaves the count unchanged, so the Remove button is not recomputed.
            _pointListUserControl.MovePointUp();
        }

        private void _buttonMoveDown_Click(object sender, EventArgs e)
        {
            _pointListUserControl.MovePointDown();
        }

        private void _buttonAdd_Click(object sender, EventArgs e)
        {
            _pointListUserControl.AddNewPoint();

            UpdateRemoveButtonState();
        }

        private void _buttonRemove_Click(object sender, EventArgs e)
        {
            _pointListUserControl.RemovePoints();

            UpdateRemoveButtonState();
        }

        private void UpdateRemoveButtonState()
        {
            // Strictly greater: with a minimum of 2, three points enable Remove and two disable
            // it.
            _buttonRemove.Enabled = Points.Count > MinPointCount;
        }

    }
}
