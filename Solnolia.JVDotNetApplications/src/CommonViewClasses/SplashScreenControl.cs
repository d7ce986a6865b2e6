/*
 * Shows a caption above an image and a second caption below it. Static helpers dock such a control
 * over a parent's whole client area and later take every instance out again. The labels and panel
 * come from the designer layout. The picture box inside the panel is made on the first get or set
 * of Image. Both captions start empty.
 */
#region Using directives
using System.Drawing;
using System.Windows.Forms;

using System.Runtime.InteropServices;

#endregion
namespace Solnolia.JVDotNetApplications.CommonViewClasses
{
    [ComVisible(false)]
    public partial class SplashScreenControl : UserControl
    {
        #region static functions

        /// <summary>
        /// With a null parent, the control is returned unattached and not shown. Otherwise it is
        /// added to the parent, docked to fill, and brought to the top of the z-order so it covers
        /// the parent's other children.
        /// </summary>
        public static SplashScreenControl CreateSplashScreen( Control parent, string bottomText, string topText, Image image)
        {
            SplashScreenControl splashScreen = new SplashScreenControl();
            if (splashScreen == null)
                return null;

            splashScreen.TextOnBottom = bottomText;
            splashScreen.TextOnTop = topText;
            splashScreen.Image = image;

            if ( parent != null )
            {
                parent.Controls.Add( splashScreen );
                splashScreen.Dock = DockStyle.Fill;
                splashScreen.BringToFront();
                splashScreen.Show();
            }
            return splashScreen;
        }

        /// <summary>
        /// Removes every SplashScreenControl child of parent and returns the last one removed.
        /// Returns null when parent is null or holds none.
        /// </summary>
        public static SplashScreenControl RemoveSplashScreenCtrl( Control parent )
        {
            if (parent == null)
                return null;

            SplashScreenControl ctrl = null;
            for ( int i = 0; i < parent.Controls.Count; i++)
            {
                SplashScreenControl found = parent.Controls[i] as SplashScreenControl;
                if ( found != null )
                {
                    ctrl = found;
                    parent.Controls.RemoveAt(i);
                    // RemoveAt shifts the following children down one index, so stepping back
                    // rechecks the same slot. For children [A, S1, S2], removing S1 at index 1
                    // moves S2 to index 1, which is checked next.
                    i--;
                }
            }
            return ctrl;
        }
        #endregion

        #region member variables

        private PictureBox _ImageBox = null;

        /// <summary>
        /// Creates the picture box once, with the image centred and not scaled, and docked to fill
        /// panelPicture between the two labels.
        /// </summary>
        PictureBox GetPicturBox()
        {
            if( _ImageBox == null)
            {
                _ImageBox = new System.Windows.Forms.PictureBox();
                _ImageBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
                panelPicture.Controls.Add(_ImageBox);
                _ImageBox.Dock = DockStyle.Fill;
            }
            return _ImageBox;
        }
        #endregion

        #region constructor/destructor

        /// <summary>
        /// Clears the designer's placeholder captions so an unset caption shows nothing.
        /// </summary>
        public SplashScreenControl()
        {
            InitializeComponent();

            labelTop.Text = string.Empty;
            labelBottom.Text = string.Empty;
        }

        #endregion

        #region public properties



        #endregion

        #region public functions

        public string TextOnTop
        {
            set { labelTop.Text = value; }
            get { return labelTop.Text; }
        }
        public string TextOnBottom
        {
            set { labelBottom.Text = value; }
            get { return labelBottom.Text; }
        }
        public Label LabelOnTop { get { return labelTop; } }
        public Label LabelOnBottom { get { return labelBottom; } }

        public Image Image
        {
            set { GetPicturBox().Image = value; }
            get { return GetPicturBox().Image; }
        }
        #endregion

        #region private Implementation
        #endregion

    }
}
