/*
 * Overwrites the alpha byte of every pixel of a 32-bit ARGB bitmap in place, leaving the color
 * bytes unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Solnolia.Controls.TreeListView
{
    [ComVisible(false)]
    public static class BitmapHelper
    {
        [ComVisible(false)]
        private struct PixelData
        {
            /// <summary>
            /// Field order matches the byte order of a Format32bppArgb pixel in memory: blue,
            /// green, red, then alpha.
            /// </summary>
            public byte B;
            public byte G;
            public byte R;
            public byte A;
        }

        public unsafe static void SetAlphaChanelValue(Bitmap image, byte value)
        {
            if (image == null)
                throw new ArgumentNullException("image");

            if (image.PixelFormat != PixelFormat.Format32bppArgb)
                throw new ArgumentException("Wrong PixelFormat");

            BitmapData bitmapData = image.LockBits(
                new Rectangle(0, 0, image.Width, image.Height),
                ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);

            PixelData *pPixel = (PixelData*)bitmapData.Scan0;

            for (int i = 0; i < bitmapData.Height; i++)
            {
                for (int j = 0; j < bitmapData.Width; j++)
                {
                    pPixel->A = value;
                    pPixel++;
                }
                // Skips any padding at the end of each row, which is the stride minus the width
                // times four bytes; this is zero when rows have no padding.
                pPixel += bitmapData.Stride - (bitmapData.Width * 4);
            }
            image.UnlockBits(bitmapData);
        }
    }
}
