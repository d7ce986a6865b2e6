/*
 * Builds list view items for display templates, each with an icon loaded from a file beside the
 * template's own file and scaled to a 64-pixel square. The static constructor creates one shared
 * ImageList and puts a fallback picture at index 0. CreateDisplayListViewItem appends each icon it
 * finds to that list, and uses index 0 when the icon file is missing. Each item keeps its template
 * and the bitmap it was given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.Controls.Properties;
using Solnolia.Common.JetViewSystem.Platforms;
using Solnolia.Common.Components.Generics;
using Solnolia.Common.JetViewSystem.Display;

namespace Solnolia.Controls.UserControls
{
    [ComVisible(false)]
    public class DisplayListViewItem : ListViewItem, IDisposable
    {
        /// <summary>
        /// Edge length in pixels for every icon: images are scaled to it, and the ImageList's
        /// ImageSize uses it too.
        /// </summary>
        public static readonly Int32 m_MaxImageSize = 64;
        public static readonly Bitmap[] m_StaticListViewImages = null;
        public static readonly StringBuilder m_ToolTipStringBuilder = null;
        /// <summary>
        /// Shared by all items, so each found icon adds one entry and indexes keep growing. The
        /// index given to an item points into this list.
        /// </summary>
        public static readonly ImageList m_ImageList = null;
        public static readonly Color m_ControlBackgroundColor = Color.White;

        private Image m_Image;
        private Boolean m_Disposed = false;
        private JVDisplayTemplate m_DisplayTemplate;

        public static DisplayListViewItem CreateDisplayListViewItem(JVDisplayTemplate display)
        {
            if (display == null)
            {
                return null;
            }

            lock (display)
            {
                try
                {
                    Int32 imageindex = -1;
                    Bitmap image = null;
                    // Example: a template at "dir\\a.tpl" with LargeIconName "a.bmp" gives
                    // "dir\\a.bmp".
                    string filePath = Path.GetDirectoryName(display.FullFileName) + "\\" + display.LargeIconName;

                    if (File.Exists(filePath))
                    {
                        Bitmap loaded = (Bitmap)Bitmap.FromFile(filePath);
                        image = StaticFunctions.ScaleToFixedSize(loaded, m_MaxImageSize, m_ControlBackgroundColor);
                        // The loaded bitmap is disposed only when scaling returned a different
                        // object. If the same object came back, disposing it would destroy the
                        // image being kept.
                        if (!ReferenceEquals(loaded, image))
                        {
                            loaded.Dispose();
                        }
                        imageindex = m_ImageList.Images.Add(image, Color.Empty);
                    }

                    // Still -1 only when no icon file exists. It becomes 0, the fallback entry
                    // added by the static constructor.
                    if (imageindex < 0)
                    {
                        imageindex = 0;
                    }

                    return new DisplayListViewItem(display, imageindex, image);
                }
                catch (Exception thrownEx)
                {
                    // Any failure here, such as a file that is not a valid image, is rethrown with
                    // the original exception's text appended to the message.
                    throw new ApplicationException("Unknown Error while creating of an JVListViewItem!" +
                                                   Environment.NewLine + "See inner Exception for Details" +
                                                   Environment.NewLine + thrownEx.ToString());
                }
            }
        }

        /// <summary>
        /// Runs before first use of the type, so m_ImageList and its index-0 fallback exist before
        /// any item adds to them.
        /// </summary>
        static DisplayListViewItem()
        {
            m_StaticListViewImages = new Bitmap[1];
            m_StaticListViewImages[0] = StaticFunctions.ScaleToFixedSize(Solnolia.Controls.Properties.Resources.NoDisplayImage, 
                                                m_MaxImageSize, Color.White);

            m_ImageList = new ImageList();
            m_ImageList.ImageSize = new Size(m_MaxImageSize, m_MaxImageSize);
            m_ImageList.ColorDepth = ColorDepth.Depth16Bit;
            m_ImageList.Images.AddRange(m_StaticListViewImages);

            m_ToolTipStringBuilder = new StringBuilder(50);
        }
        private DisplayListViewItem() : base()
        {
        }
        private DisplayListViewItem(JVDisplayTemplate display, Int32 imageIndex, Bitmap image)
            : base(display.Name, imageIndex)
        {
            m_DisplayTemplate = display;
            // A null image means no icon file was found, so the item keeps the shared fallback
            // bitmap instead of one of its own.
            if (image == null)
            {
                m_Image = m_StaticListViewImages[0];
            }
            else
            {
                m_Image = image;
            }

            // Setting Name makes the item reachable by key through the list view's Items
            // collection.
            this.Name = display.Name;
        }

        public JVDisplayTemplate DisplayTemplate
        {
            get { return m_DisplayTemplate; }
        }

        #region IDisposable Members

        /// <summary>
        /// Marks the item as disposed, which IsDisposed then reports; repeated calls return at
        /// once.
        /// </summary>
        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
        }

        public bool IsDisposed
        {
            get { return (m_Disposed); }
        }
        #endregion
    }
}
