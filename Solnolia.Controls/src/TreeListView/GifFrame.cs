/*
 * Holds one animation frame: its image and how long it is shown, both fixed at construction and
 * read-only afterwards.
 */
using System.Drawing;

namespace Solnolia.Controls.TreeListView
{
    /// <summary>
    /// Frame of gif
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class GifFrame
    {
        /// <summary>
        /// Frame image
        /// </summary>
        private Image _image;
        /// <summary>
        /// Frame image
        /// </summary>
        public Image Image
        {
            get { return _image; }
        }

        /// <summary>
        /// Delay in milliseconds
        /// </summary>
        private int _delay;
        /// <summary>
        /// Delay in milliseconds
        /// </summary>
        public int Delay
        {
            get { return _delay; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="im">image</param>
        /// <param name="del">delay</param>
        public GifFrame(Image im, int del)
        {
            // Only the reference is stored, so disposing the image elsewhere also affects this
            // frame.
            _image = im;
            _delay = del;
        }
    }
}
