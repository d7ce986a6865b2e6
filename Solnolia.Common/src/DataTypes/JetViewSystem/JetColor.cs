using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.ComponentModel;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    /// <summary>
    /// Jet Color Class.
    /// </summary>
    [TypeConverter(typeof(JetColorConverter))]
    public class JetColor
    {
        private byte _byRed;
        private byte _byGreen;
        private byte _byBlue;

        /// <summary>
        /// Constructor
        /// </summary>
        public JetColor()
        {

            Red = 0;
            Green = 0;
            Blue = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="byRed">Red value</param>
        /// <param name="byGeen">Green value</param>
        /// <param name="byBlue">Blue value</param>
        public JetColor(byte byRed, byte byGeen, byte byBlue)
        {
            Red = byRed;
            Green = byGeen;
            Blue = byBlue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="byRGB">Byte array, the first element is red, the second is green and the third is blue</param>
        public JetColor(byte[] byRGB)
        {
            if(byRGB.Length != 3)
                throw new Exception("Array must have a length of 3.");
            Red = byRGB[0];
            Green = byRGB[1];
            Blue = byRGB[2];
        }

        /// <summary>
        /// Constructor that creates a new JCL color out of an 32bit int
        /// </summary>
        /// <param name="nARGB">32bit (A)RGB COlor</param>
        public JetColor(int nARGB)
        {
            //Convert the color at first into a byte array
            byte[] byColorArray = BitConverter.GetBytes(nARGB);
            //Initialize the JetColor
            Red = byColorArray[0];
            Green = byColorArray[1];
            Blue = byColorArray[2];
        }

        /// <summary>
        /// Constructor that creates a new JetColor out of a System.Drawing.Color item
        /// </summary>
        /// <param name="color">Color which should be converted</param>
        public JetColor(Color color)
        {
            Red = color.R;
            Green = color.G;
            Blue = color.B;
        }

        /// <summary>
        /// Constructor based on color string.
        /// </summary>
        /// <param name="strColor">Color string. Supported formats: RGB(r,g,b),r;g;b,r,g,b,32bit color code, any string containing a hex or html value like #xxxxxx at the end, #RRGGBB</param>
        public JetColor(string strColor)
        {
            var bFound = false;
            //Trim it
            strColor = strColor.Trim();
            //Split it
            var strDelimiter = new[] { "RGB", ";", ",", "(", ")" };
            var strRgb = strColor.Split(strDelimiter, StringSplitOptions.RemoveEmptyEntries);

            if (strRgb.Length == 3)
            {
                Red = Convert.ToByte(strRgb[0]);
                Green = Convert.ToByte(strRgb[1]);
                Blue = Convert.ToByte(strRgb[2]);
                bFound = true;
            }

            int nIndex = strColor.IndexOfAny("#hHxX".ToCharArray());

            if (!bFound && nIndex > -1 && strColor.Length > nIndex + 6)
            {
                strColor = strColor.Substring(strColor.Length - 6);
                Red = Convert.ToByte(strColor.Substring(0, 2), 16);
                Green = Convert.ToByte(strColor.Substring(2, 2), 16);
                Blue = Convert.ToByte(strColor.Substring(4, 2), 16);
                bFound = true;
            }

            int nValue;
            if (!bFound && int.TryParse(strColor, out nValue))
            {
                //Convert the color at first into a byte array
                byte[] byColorArray = BitConverter.GetBytes(nValue);
                //Initialize the JetColor
                Red = byColorArray[0];
                Green = byColorArray[1];
                Blue = byColorArray[2];
                bFound = true;
            }
            if (!bFound)
            {
                throw new Exception("Cannot parse colorstring " + strColor);
            }

        }

        /// <summary>
        /// Gets the color string. Format: RGB(r,g,b)
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("RGB({0:0},{1:0},{2:0})", Red, Green, Blue);
        }

        /// <summary>
        /// Defines if the object is equal to this instance
        /// </summary>
        /// <param name="obj">Object which should be compared</param>
        /// <returns>Returns true if the given object contains the same values</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            var color = obj as JetColor;
            if (color == null)
                return false;
            return color.Red == Red
                && color.Green == Green
                && color.Blue == Blue;
        }

        /// <summary>
        /// Gets the hashcode of the object
        /// </summary>
        /// <returns>Returns the hashcode</returns>
        public override int GetHashCode()
        {
            return GetColor().GetHashCode(); 
        }

        /// <summary>
        /// Gets an HTML like color string containing the values of the RGB color settings.
        /// </summary>
        /// <returns>Returns </returns>
        public string ToHtmlColorString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", Red, Green, Blue);
        }

        /// <summary>
        /// Gets the rgb values in a byte array
        /// </summary>
        /// <returns>Returns byte[3] with red, green and blue color</returns>
        public byte[] GetRGB()
        {
            return new[]{Red,Green,Blue};
        }

        /// <summary>
        /// Converts the JCL color to an Int32 color.
        /// </summary>
        /// <returns>Returns the Int32 color value</returns>
        public int GetRGBInt32()
        {
            byte[] byColorArray = {Red, Green, Blue, 0};
            return BitConverter.ToInt32(byColorArray, 0);
        }

        /// <summary>
        /// Gets a .NET color object converted from this instance.
        /// </summary>
        /// <returns>Returns the converted color</returns>
        public Color GetColor()
        {
            return Color.FromArgb(Red, Green, Blue);
        }

        /// <summary>
        /// Gets or sets red color value.
        /// </summary>
        public byte Red
        {
            get { return _byRed; }
            set { _byRed = value; }
        }

        /// <summary>
        /// Gets or sets green color value
        /// </summary>
        public byte Green
        {
            get { return _byGreen; }
            set { _byGreen = value; }
        }

        /// <summary>
        /// Gets or sets blue color value.
        /// </summary>
        public byte Blue
        {
            get { return _byBlue; }
            set { _byBlue = value; }
        }

        /// <summary>
        /// Gets a color from a colorref int.
        /// </summary>
        /// <param name="colorRef">Color value</param>
        /// <returns></returns>
        public static Color FromColorRef(int colorRef)
        {
            return ColorTranslator.FromOle(colorRef);
        }

        /// <summary>
        /// Converts the color object to a colorref.
        /// </summary>
        /// <param name="color"></param>
        /// <returns>Returns colorref int</returns>
        public static int ToColorRef(Color color)
        {
            return ColorTranslator.ToOle(color);
        }

        /// <summary>
        /// Draws color with its rgb value
        /// </summary>
        /// <param name="graphics">Graphics object</param>
        /// <param name="bounds"></param>
        /// <param name="color"></param>
        public static void DrawColorWithRgbText(Graphics graphics, Rectangle bounds, Color color, Color rgbTextColor, Font font)
        {
            var rectangle = new Rectangle(new Point(bounds.X + 2, bounds.Y + 2), new Size(20, bounds.Height - 4));
            using (var b = new SolidBrush(color))
            {
                using (var textBrush = new SolidBrush(rgbTextColor))
                {
                    using (var p = new Pen(rgbTextColor))
                    {
                        graphics.FillRectangle(b, rectangle);
                        graphics.DrawRectangle(p, rectangle);
                        graphics.DrawString(ToRgb(color), font, textBrush, rectangle.Right + 7, bounds.Y + 2);
                    }
                }
            }
        }

        /// <summary>
        /// Converts a color as rgb string.
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static string ToRgb(Color color)
        {
            return string.Format("RGB({0},{1},{2})", color.R, color.G ,color.B);
        }
    }
}
