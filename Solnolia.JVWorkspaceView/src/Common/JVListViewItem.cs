/*
 * Wraps display templates as list view items that carry a 64-pixel icon. A static constructor
 * builds one shared image list whose slot 0 holds a scaled placeholder. The factory method loads
 * the template's large icon from the template's own folder, scales it, appends it to the shared
 * list and uses the returned index, falling back to slot 0 when no icon file exists. Dispose only
 * records a flag.
 */
using System;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem.Display;
using Solnolia.Common.JetViewSystem;
using System.Drawing;
using System.IO;
using Solnolia.Common.Components.Generics;
using System.Text;

namespace Solnolia.JVWorkspaceView.Common
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class JVListViewItem : ListViewItem, IDisposable
    {
        public static readonly int m_MaxImageSize = 64;
        public static readonly Bitmap[] m_StaticListViewImages = null;
        public static readonly StringBuilder m_ToolTipStringBuilder = null;
        public static readonly ImageList m_ImageList = null;
        public static readonly System.Drawing.Color m_ControlBackgroundColor = Color.White;
        private JVDisplayTemplate m_DisplayTemplate;
        private Image m_Image;
        private bool m_Disposed;

        static JVListViewItem()
        {
            m_StaticListViewImages = new Bitmap[1];
            // Slot 0 is the placeholder that items fall back to when their template has no icon
            // file.
            m_StaticListViewImages[0] = StaticFunctions.ScaleToFixedSize(Solnolia.JVWorkspaceView.Properties.Resources.NoDisplayImage, m_MaxImageSize, Color.White);
            m_ImageList = new ImageList();
            m_ImageList.ImageSize = new Size(m_MaxImageSize, m_MaxImageSize);
            m_ImageList.ColorDepth = ColorDepth.Depth16Bit;
            m_ImageList.Images.AddRange(m_StaticListViewImages);
            m_ToolTipStringBuilder = new StringBuilder(50);
        }

        private JVListViewItem()
        {
        }

        private JVListViewItem(JVDisplayTemplate display, int imageIndex, Bitmap image)
            : base(display.Name, imageIndex)
        {
            m_DisplayTemplate = display;
            // A null image means no icon file was found, so the shared placeholder is stored
            // instead.
            if (image == null)
                m_Image = m_StaticListViewImages[0];
            else
                m_Image = image;
            base.Name = display.Name;
        }

        public static JVListViewItem CreateJVListViewItem(JVDisplayTemplate display)
		{
			try
			{
				if (display == null)
					return null;
				// Locking on the template keeps two threads that create items for the same
				// template from interleaving.
				lock (display)
				{
                    int index = -1;
                    Bitmap image = null;
					// The icon is looked up beside the template file, e.g. "C:\t\a.jvd" with
					// "big.png" gives "C:\t\big.png".
					string path = Path.GetDirectoryName(display.FullFileName) + "\\" + display.LargeIconName;

					if (File.Exists(path))
					{
                        // Image.FromFile keeps the file open while the image lives, so only the
                        // scaled copy is kept and the loaded bitmap is disposed.
                        using (Bitmap loaded = (Bitmap) Image.FromFile(path))
                            image = StaticFunctions.ScaleToFixedSize(loaded, m_MaxImageSize, m_ControlBackgroundColor);
                        index = m_ImageList.Images.Add(image, Color.Empty);
                    }
                    // Index is still -1 when no icon was loaded; 0 selects the placeholder.
                    if (index < 0)
                        index = 0;
				    return new JVListViewItem(display, index, image);
				}
			}
            catch (Exception ex)
            {
                // Any failure, including unreadable icon files, surfaces as ApplicationException
                // with the original exception text appended.
                throw new System.ApplicationException("Unknown Error while creating of an JVListViewItem!" + Environment.NewLine +
                    "See inner Exception for Details" + Environment.NewLine + ex.ToString());
            }
        }

        public JVDisplayTemplate DisplayTemplate
        {
            get { return m_DisplayTemplate; }
        }

        public void Dispose()
        {
            // Repeated calls only keep the flag set.
            if (m_Disposed == false)
            {
                m_Disposed = true;
            }
        }

        public bool IsDisposed
        {
            get { return m_Disposed; }
        }
    }
}
