/*
 * Converts loosely typed values, such as database fields that may hold DBNull, into bool, int,
 * uint, decimal, double, string, DateTime, Guid, Color and enum values, and checks addresses and
 * identifiers against patterns. Most conversions come as a pair: CanConvertToX predicts success,
 * and toX(value, default) converts, returning the default instead of throwing on null, DBNull,
 * empty or unreadable input. One-argument overloads fix the default. Decimal and double text is
 * first rewritten to use the current culture's decimal separator. The generic ConvertTo and
 * TryConvertTo go through TryChangeType, which tries FromDisplayValue, enum names, boolean text
 * and finally Convert.ChangeType, in that order.
 */
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Reflection;
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using System.Diagnostics;

namespace Solnolia.Common.Components.Conversion
{
    public static class JVConvert
    {
        /// <summary>
        /// Resolves a relative path against the process's current directory through
        /// FileInfo.FullName, so "data\x.txt" becomes a full path. Null or empty input comes back
        /// unchanged, and any exception from FileInfo, such as one for invalid characters, yields
        /// an empty string.
        /// </summary>
        public static string PathCanonicalize(string sPath)
        {
            if (string.IsNullOrEmpty(sPath))
            {
                return sPath;
            }

            try
            {
                var fi = new System.IO.FileInfo(sPath);
                if (fi != null)
                {
                    return fi.FullName;
                }
            }
            catch
            {
            }
            return "";
        }

        /// <summary>
        /// Strings pass only when they are exactly "0", "", "false", "1" or "true". The test is
        /// case-sensitive, so "True" gives false here although toBool reads it. Other types are
        /// judged by Boolean.TryParse on their text, so a bool passes but the int 1 (text "1") does
        /// not.
        /// </summary>
        public static bool CanConvertToBool(object Wert)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return false;

            string s;
            if (Wert.GetType() == typeof(string))
            {
                s = Wert.ToString();
                return ((s == "0") || (s == "") || (s == "false") || (s == "1") || (s == "true"));
            }
            else
            {
                Boolean b = false;
                return Boolean.TryParse(Wert.ToString(), out b);
            }
        }

        /// <summary>
        /// A string never yields bDefault. The exact tokens are tried first; then the lowercased,
        /// trimmed text is compared with four false words, and anything else is true, so "abc" and
        /// " 0" both give true. Other types go through Convert.ToBoolean, where any nonzero number
        /// is true; a type that cannot convert falls back to bDefault.
        /// </summary>
        public static bool toBool(object Wert, bool bDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return bDefault;

            string s;
            if (Wert.GetType() == typeof(string))
            {
                s = Wert.ToString();

                if ((s == "0") || (s == "") || (s == "false"))
                    return false;
                else if ((s == "1") || (s == "true"))
                    return true;
                else
                {
                    s = s.ToLower().Trim();
                    if ((s == "false") || (s =="falsch") || (s=="off") || (s=="no"))
                        return false;
                    return true;
                }
            }
            else
            {
                bool b = bDefault;
                try
                {
                    b = Convert.ToBoolean(Wert);
                }
                catch
                {
                    b = bDefault;
                }
                return b;
            }
        }

        public static bool toBool(this object Wert)
        {
            return toBool(Wert, false);
        }

        /// <summary>
        /// Judges by int.TryParse on the value's text. The double 3.0 (text "3") passes, while the
        /// double 2.5 and numbers beyond the Int32 range fail, even though toInt returns 2 for 2.5.
        /// </summary>
        public static bool CanConvertToInt(object Wert)
        {
            if ((Wert == null)||
                (Wert == System.DBNull.Value))
                return false;

            if (Wert.GetType() == typeof(string))
            {
                if (Wert.ToString() == "")
                    return false;
            }
            if (Wert.GetType() == typeof(System.DBNull))
                return false;

            int n = 0;
            return (int.TryParse (Wert.ToString(), out n));
        }

        public static int toInt(object Wert, int nDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return nDefault;

            if (Wert.GetType() == typeof(string))
            {
                if (Wert.ToString() == "")
                    return nDefault;
            }
            if (Wert.GetType() == typeof (System.DBNull))
                return nDefault;
            int n = nDefault;
            try
            {
                // Numeric types convert directly and are rounded to the nearest integer, with ties
                // going to even, so 2.5 gives 2 and 3.5 gives 4. Everything else goes through its
                // text: "2.5" throws a FormatException and out-of-range values throw an
                // OverflowException, and both return nDefault.
                if ((Wert is decimal) || (Wert is double) || (Wert is float))
                    n = Convert.ToInt32 (Wert);
                else
                    n = Convert.ToInt32 (Wert.ToString());
            }
            catch
            {
                n = nDefault;
            }
            return n;
        }

        public static int toInt(this object Wert)
        {
            return toInt (Wert, 0);
        }
    

        /// <summary>
        /// Reads the value as an int, with 0 for null, DBNull, empty or unreadable input.
        /// </summary>
        public static int toRID(object Wert)
        {
            return toInt(Wert, 0);
        }

        /// <summary>
        /// The checked cast throws OverflowException outside -32768 to 32767, and the catch turns
        /// that into 0. So 40000 gives 0 rather than a wrapped value, and input that toInt cannot
        /// read also gives 0.
        /// </summary>
        public static Int16 toInt16(object Wert)
        {
            try
            {
                return checked((Int16)JVConvert.toInt(Wert));
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// UInt32.TryParse on the text rejects negatives such as "-1" and anything above
        /// 4294967295.
        /// </summary>
        public static bool CanConvertToDWord(object Wert)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return false;

            if (Wert.GetType() == typeof(string))
            {
                if (Wert.ToString() == "")
                    return false;
            }
            if (Wert.GetType() == typeof(System.DBNull))
                return false;

            uint n = 0;
            return (UInt32.TryParse(Wert.ToString(), out n));
        }

        /// <summary>
        /// Every type, numbers included, is converted through its text. So the double 2.5 fails
        /// with a FormatException and gives nDefault, unlike toInt, which rounds it. Negative text
        /// overflows and also gives nDefault.
        /// </summary>
        public static uint toDWord(object Wert, uint nDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return nDefault;

            if (Wert.GetType() == typeof(string))
            {
                if (Wert.ToString() == "")
                    return nDefault;
            }
            if (Wert.GetType() == typeof(System.DBNull))
                return nDefault;
            uint n = nDefault;
            try
            {
                n = Convert.ToUInt32(Wert.ToString());
            }
            catch
            {
                n = nDefault;
            }
            return n;
        }

        public static uint toDWord(this object Wert)
        {
            return toDWord(Wert, 0);
        }

        /// <summary>
        /// Only string input is normalised: the separator that is not the current culture's
        /// currency decimal separator is replaced by it. Under a culture using ",", the text "1.5"
        /// becomes "1,5" and parses as 1.5. The rewrite also hits thousands separators, so
        /// "1,000.5" under a "." culture becomes "1.000.5" and is rejected. Other types are parsed
        /// from their own culture-formatted text.
        /// </summary>
        public static bool CanConvertToDecimal(object Wert)
        {
            bool bRet = false;
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return bRet;
            try
            {
                if (Wert.GetType() == typeof(string))
                {
                    string s = (string)Wert;
                    string dec = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

                    if (dec == ",")
                    {
                        s = s.Replace(".", dec);
                    }
                    else
                    {
                        s = s.Replace(",", dec);
                    }
                    decimal d = 0.0M;
                    bRet = decimal.TryParse(s, out d);
                }
                else
                {
                    decimal d = 0.0M;
                    bRet = decimal.TryParse(Wert.ToString(), out d);
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }


        /// <summary>
        /// Strings get the same separator rewrite as in CanConvertToDecimal before
        /// Convert.ToDecimal parses them with the current culture. Other types convert numerically
        /// without passing through text. Any failure returns nDefault.
        /// </summary>
        public static decimal toDecimal(object Wert, decimal nDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return nDefault;

            decimal n = nDefault;
            try
            {
                if (Wert.GetType() == typeof(string))
                {
                    string s = (string)Wert;
                    string dec = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
                    
                    if (dec == ",")
                    {
                        s = s.Replace(".", dec);
                    }
                    else
                    {
                        s = s.Replace(",", dec);
                    }

                    n = Convert.ToDecimal(s);
                }
                else
                {
                    n = Convert.ToDecimal(Wert);
                }
            }
            catch
            {
                return nDefault;
            }
            return n;
        }

        public static decimal toDecimal(object Wert)
        {
            return toDecimal(Wert, 0.0M);
        }

        /// <summary>
        /// Unlike the decimal check, this applies the separator rewrite to the text of every type,
        /// not only strings, before double.TryParse reads it with the current culture.
        /// </summary>
        public static bool CanConvertToDouble(object Wert)
        {
            bool bRet = false;
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return bRet;
            try
            {
                string s = Wert.ToString();
                string dec = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

                if (dec == ",")
                {
                    s = s.Replace(".", dec);
                }
                else
                {
                    s = s.Replace(",", dec);
                }
                double d = 0.0;
                bRet = double.TryParse(s, out d);
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Follows the same path as CanConvertToDouble, converting every value through its
        /// normalised text, so a decimal or int argument is also formatted and parsed again. Any
        /// exception returns nDefault.
        /// </summary>
        public static double toDouble(object Wert, double nDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return nDefault;

            double n = nDefault;
            try
            {
                string s = Wert.ToString();
                string dec = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;

                if (dec == ",")
                {
                    s = s.Replace(".", dec);
                }
                else
                {
                    s = s.Replace(",", dec);
                }

                n = System.Convert.ToDouble(s);
            }
            catch
            {
                return nDefault;
            }
            return n;
        }

        public static double toDouble(object Wert)
        {
            return toDouble(Wert, 0.0);
        }

        /// <summary>
        /// Narrows the double result: values beyond the float range become positive or negative
        /// infinity, and precision beyond about seven digits is lost.
        /// </summary>
        public static float toFloat(object Wert)
        {
            return (float)toDouble(Wert, 0.0);
        }

        /// <summary>
        /// There is no default parameter and no DBNull test. DBNull's text is empty, so DBNull,
        /// like null, negatives and non-integers, returns 0.
        /// </summary>
        public static UInt32 ToUInt(object Wert)
        {
            if (Wert == null)
                return 0;

            string val = Wert.ToString();
            UInt32 nRetVal = 0;
            if (val == null ||
                !UInt32.TryParse(val, out nRetVal))
            {
                return 0;
            }
            return nRetVal;
        }

        /// <summary>
        /// Returns false only for null, DBNull or a ToString call that throws; any other value
        /// counts as convertible.
        /// </summary>
        public static bool CanConvertToString(object Wert)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return false;
            try
            {
                string s = Wert.ToString();
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null and DBNull give an empty string rather than null, so callers need no null check;
        /// the one-argument overload trims by default.
        /// </summary>
        public static string toString(object Wert, bool bTrim)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return "";

            string res = "";
            try
            {
                res = Wert.ToString();
            }
            catch
            {
                return res;
            }
            if (bTrim==true)
                res = res.Trim();
            return res;
        }

        public static string toString(object Wert)
        {
            return toString(Wert, true);
        }


        /// <summary>
        /// Parses the value's text with the current culture's date formats, so a DateTime is
        /// checked through its own formatted text. toDate instead hands the object to
        /// Convert.ToDateTime, which returns a DateTime unchanged and parses strings.
        /// </summary>
        public static bool CanConvertToDate(object Wert)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return false;
            DateTime d = new DateTime();
            return DateTime.TryParse(Wert.ToString(), out d);
        }

        public static DateTime toDate(object Wert, DateTime dateDefault)
        {
            if ((Wert == null) ||
               (Wert == System.DBNull.Value))
                return dateDefault;

            DateTime date = dateDefault;
            try
            {
                date = Convert.ToDateTime(Wert);
            }
            catch
            {
                return dateDefault;
            }
            return date;
        }

        /// <summary>
        /// The default is DateTime.Now at the time of the call, so from the result alone a failed
        /// conversion cannot be told apart from the current time.
        /// </summary>
        public static DateTime toDate(object Wert)
        {
            return toDate(Wert, System.DateTime.Now);
        }

        /// <summary>
        /// Reads three text forms, compared in upper case so "rgb(" and "#ff" also work. These are
        /// "RGB(r,g,b)" with decimal parts, a hex marker (#, H or X) followed by at least six
        /// digits, and otherwise a decimal Win32 COLORREF. sValue must not be null. For example,
        /// "RGB(255, 0, 10)" gives components 255, 0 and 10, since toInt accepts the spaces. A
        /// component outside 0 to 255 makes Color.FromArgb throw, and that exception is not caught
        /// here.
        /// </summary>
        public static Color toColor(this string sValue)
        {
            int nPos = -1;
            string rgb = sValue.ToUpper();

            if (rgb.IndexOf("RGB") == 0)
            {
                nPos = rgb.IndexOf('(');
                // A missing parenthesis or fewer than three parts gives Color.Empty. A part that
                // toInt cannot read becomes 0, and any fourth part is ignored.
                if (nPos < 0)
                    return Color.Empty;

                rgb = rgb.Substring(nPos + 1).TrimEnd(')');

                string[] col = rgb.Split(',');
                if (col.Length < 3)
                    return Color.Empty;
                return Color.FromArgb(JVConvert.toInt(col[0]), JVConvert.toInt(col[1]), JVConvert.toInt(col[2]));
            }
            else if ((nPos = rgb.IndexOfAny("#hHxX".ToCharArray())) > -1)
            {
                // Requires six characters after the marker and uses only the next six, as red,
                // green and blue pairs. So "#FF8000" gives 255, 128, 0, and "0X00FF00" gives 0,
                // 255, 0. With fewer digits, as in "#FFF", control falls to the COLORREF path,
                // where toInt cannot read the text and returns 0, which is black.
                if (rgb.Length > nPos + 6)
                {
                    rgb = rgb.Substring(nPos + 1);
                    string s1 = rgb.Substring(0, 2);
                    string s2 = rgb.Substring(2, 2);
                    string s3 = rgb.Substring(4, 2);
                    return Color.FromArgb(JVConvert.HexStr2DWord(s1), JVConvert.HexStr2DWord(s2), JVConvert.HexStr2DWord(s3));
                }
            }

            // A COLORREF keeps red in the low byte, so "255" gives red and "16711680" (0xFF0000)
            // gives blue.
            return ColorTranslator.FromWin32(JVConvert.toInt(rgb));
        }

        public static int toColorRef(Color color)
        {
            return ColorTranslator.ToWin32(color);
        }

        /// <summary>
        /// Parses base-16 text. Invalid digits throw FormatException, and eight-digit values with
        /// the top bit set come out negative: "FFFFFFFF" gives -1.
        /// </summary>
        public static Int32 HexStr2DWord(string sHex)
        {
            return Convert.ToInt32(sHex, 16);
        }

        /// <summary>
        /// The low part is widened through UInt16 so that a negative value fills only the low 16
        /// bits. MakeLong(-1, 1) is 0x0001FFFF, or 131071; widening -1 as a signed value would set
        /// all 32 bits and wipe out the high part.
        /// </summary>
        public static int MakeLong(Int16 lowPart, Int16 highPart)
        {
            return (UInt16)lowPart | ((int)highPart << 16);
        }

        /// <summary>
        /// Each int is narrowed to Int16 first, so only its low 16 bits survive; with overflow
        /// checking off, 70000 becomes 4464.
        /// </summary>
        public static int MakeLong(int lowPart, int highPart)
        {
            return MakeLong((Int16)lowPart, (Int16)highPart);
        }

        /// <summary>
        /// The arithmetic shift keeps the sign of the high word, so HiWord(0x0001FFFF) is 1 and
        /// HiWord(-1) is -1.
        /// </summary>
        public static Int16 HiWord(int dword)
        {
            return (Int16)(dword >> 16);
        }

        /// <summary>
        /// Keeps the low 16 bits as a signed value, so LoWord(0x0001FFFF) is -1, which makes the
        /// pair the inverse of MakeLong.
        /// </summary>
        public static Int16 LoWord(int dword)
        {
            return (Int16)(dword);
        }

        /// <summary>
        /// float.MinValue is the most negative finite float, about -3.4e38, not the smallest
        /// positive one.
        /// </summary>
        public static float MIN_FLOAT
        {
            get
            {
                return float.MinValue;
            }
        }

        public static float MAX_FLOAT
        {
            get
            {
                return float.MaxValue;
            }
        }

        public static bool IsValidIPAdtress(string sAddress)
        {
            var regex = new Regex(@"^((0|1[0-9]{0,2}|2[0-9]{0,1}|2[0-4][0-9]|25[0-5]|[3-9][0-9]{0,1})\.){3}"
                            + @"(0|1[0-9]{0,2}|2[0-9]{0,1}|2[0-4][0-9]|25[0-5]|[3-9][0-9]{0,1})"
                            + @"(?(\/)\/([0-9]|[1-2][0-9]|3[0-2])|)$");
            Match match = regex.Match(sAddress);
            return match.Success;
        }


        public static bool IsOPVarIdentifier(string sIdentifier, out int nVarID)
        {
            nVarID = -1;
            sIdentifier = sIdentifier.ToLower().Trim();

            if (sIdentifier.IndexOf("@") == 0)
            {
                string ident = sIdentifier.Substring(1);
                nVarID = JVConvert.toInt(ident, -1);
                if (nVarID == -1)
                    return false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires an ASCII letter or underscore followed by ASCII letters, digits or underscores,
        /// so "_a1" passes while "1a", "a-b" and the empty string fail.
        /// </summary>
        public static bool IsValidIdentifier(string sIdentifier)
        {
            var regex = new Regex("^[a-zA-Z_]([a-zA-Z0-9_])*$");
            Match match = regex.Match(sIdentifier);
            return match.Success;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Several class names share one type, such as the
        /// three text classes, and any other name, null included, gives ObjectType.Unknown.
        /// </summary>
        public static ObjectType GetTypeFromClass(string sClass)
        {
            switch (sClass)
            {
            case "CWorkingSet":
                return ObjectType.WorkingSet;

            case "CDataMask":
                return ObjectType.DataMask;

            case "CSoftKeyMask":
                return ObjectType.SoftKeyMask;

            case "CLine":
                return ObjectType.Line;

            case "CRectangle":
                return ObjectType.Rectangle;

            case "CEllipse":
                return ObjectType.Ellipse;

            case "CPolygon":
                return ObjectType.Polygon;

            case "CClosedCurve":
                return ObjectType.ClosedCurve;

            case "CPolyCurve":
                return ObjectType.PolyCurve;

            case "CText":
            case "COutputText":
            case "COutputNumber":
                return ObjectType.Text;

            case "CImage":
                return ObjectType.Image;

            case "CButton":
                return ObjectType.ContainerButton;

            case "CSimpleButton":
                return ObjectType.Button;

            case "CEdit":
            case "CInputText":
            case "CInputNumber":
                return ObjectType.Edit;

            case "CCheckBox":
                return ObjectType.CheckBox;

            case "CListBox":
                return ObjectType.ListBox;

            case "CComboBox":
                return ObjectType.ComboBox;

            case "COptionButton":
                return ObjectType.RadioButton;

            case "CGroup":
                return ObjectType.Container;

            case "CFrame":
                return ObjectType.Frame;

            case "CXYGraph":
                return ObjectType.XYGraph;

            case "CGrid":
            case "CGridControl":
                return ObjectType.Grid;

            case "CMeter":
                return ObjectType.Meter;

            case "CMeterEx":
                return ObjectType.MeterEx;

            case "CArc":
                return ObjectType.Arc;

            case "CLineStyle":
                return ObjectType.LineStyle;

            case "CFillStyle":
                return ObjectType.FillStyle;

            case "CFontStyle":
                return ObjectType.FontStyle;

            case "CMacro":
                return ObjectType.Macro;

            case "CPointer":
                return ObjectType.Pointer;

            case "CProxy":
                return ObjectType.Proxy;

            case "CNumberVariable":
                return ObjectType.NumberVariable;

            case "CStringVariable":
                return ObjectType.StringVariable;

            case "CAlarmControl":
                return ObjectType.AlarmControl;

            case "CVideoControl":
                return ObjectType.VideoControl;

            case "CSoftKey":
                return ObjectType.SoftKey;

            default:
                return ObjectType.Unknown;
            }
        }


        /// <summary>
        /// Returns null both on failure and for null input, so a null result cannot tell these
        /// apart.
        /// </summary>
        public static object ChangeType(object value, Type typeObj)
        {
            object result;
            if (!TryChangeType(value, typeObj, out result)) 
                return null;
            return result;
        }

        /// <summary>
        /// Unlike the ChangeType above, failure yields the caller's default rather than null, and
        /// the format provider is passed down to Convert.ChangeType.
        /// </summary>
        static TType ChangeType<TType>(object value, TType defaultValue, IFormatProvider formatProvider)
        {
            if (value == null) 
                return defaultValue;
            TType result;
            if (!TryChangeType(value, out result, formatProvider)) 
                return defaultValue;
            return result;
        }

        /// <summary>
        /// When obj compares equal to defaultValue through IsEqual, the default is returned without
        /// conversion. Otherwise a failed conversion also falls back to defaultValue, and the
        /// current culture applies because no format provider is passed.
        /// </summary>
        public static TType ConvertTo<TType>(this object obj, TType defaultValue = default(TType))
        {
            return !obj.IsEqual<object>(defaultValue) ? ChangeType(obj, defaultValue, null) : defaultValue;
        }
    
        /// <summary>
        /// On failure the result is false and value holds default(TType).
        /// </summary>
        public static bool TryConvertTo<TType>(this object obj, out TType value)
        {
            return TryChangeType(obj, out value);
        }

        static bool TryChangeType<TType>(object value, out TType typedValue, IFormatProvider formatProvider = null)
        {
            typedValue = default(TType);
            object result;
            if (TryChangeType(value, typeof(TType), out result, formatProvider))
            {
                typedValue = (TType)result;
                return true;
            }
        return false;
        }

        /// <summary>
        /// Tries in order: reject a null value, a null type and blank strings; pass the text to the
        /// type's FromDisplayValue extension; parse enum names; read booleans through ToBool; and
        /// finally call Convert.ChangeType with formatProvider. Only InvalidCastException,
        /// FormatException, OverflowException and ArgumentException are caught, traced and turned
        /// into false; any other exception reaches the caller.
        /// </summary>
        static bool TryChangeType(object value, Type convertToType, out object typedValue, IFormatProvider formatProvider = null)
        {
            typedValue = null;
            if (value == null)
            {
                return false;
            }
            if (convertToType == null)
            {
                return false;
            }

            try
            {
                if (value.GetType().Equals(typeof(string)))
                {
                    string str;
                    str = (string)value;
                    if (String.IsNullOrWhiteSpace(str))
                        return false;
                }

                typedValue = convertToType.FromDisplayValue(value.ToString());
                if (typedValue == null &&
                    convertToType.IsEnum)
                {
                    // Enum.Parse also accepts numeric text such as "3" and comma-separated names.
                    // An unknown name throws ArgumentException, which is caught below.
                    typedValue = Enum.Parse(convertToType, value.ToString(), true); // CASE INSENSITIVE
                }

                bool boolValue;
                if (typedValue == null)
                {
                    // Reached only when the earlier steps gave nothing. Routing bool through
                    // ToBool lets "1" or "0.0" convert, which Convert.ChangeType would reject with
                    // a FormatException.
                    if (convertToType.Equals(typeof(Boolean)) &&
                        ToBool(value, out boolValue))
                    {
                        typedValue = boolValue;
                        return true;
                    }
                }

                if (typedValue == null)
                {
                    typedValue = System.Convert.ChangeType(value, convertToType, formatProvider);
                }
            
                return typedValue != null;
            }
            catch (InvalidCastException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            catch (FormatException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            catch (OverflowException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            catch (ArgumentException ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }

            typedValue = null;
            return false;
        }


        /// <summary>
        /// Only Guid and string inputs are read. Any other type, null and unparsable text all give
        /// Guid.Empty, so Empty marks both a missing value and a bad one.
        /// </summary>
        public static Guid toGuid(object oGuid)  
        {
            if (oGuid == null)
            {
                return Guid.Empty;
            }
            else if (oGuid.GetType() == typeof(System.Guid))
            {
                return (Guid)oGuid;
            }
            else if (oGuid.GetType() == typeof(string))
            {
                Guid result = Guid.Empty;;
                if (Guid.TryParse(oGuid.ToString(), out result ) == false)
                {
                    return Guid.Empty;
                }
                return result;
            }

            return Guid.Empty;
        }

        public static SByte ToIntegerValue(this Boolean value)
        {
            return ((sbyte)(value ? 1 : 0));
        }

        /// <summary>
        /// Writes 1 or 0 as text, which toBool and ToBool both read back to the same bool.
        /// </summary>
        public static string ToIntegerString(this Boolean value)
        {
            return (value ? "1" : "0");
        }

        /// <summary>
        /// Strings are tried first as "true"/"false" text, which Boolean.TryParse reads regardless
        /// of case. Then they are tried as numbers, where any nonzero value is true, so "0.5" gives
        /// true and "0" false. A string that is neither reaches Convert.ToBoolean and fails with
        /// FormatException. Other values go to Convert.ToBoolean directly, where numbers follow the
        /// same nonzero rule and types without a conversion raise InvalidCastException. Each such
        /// failure returns false with boolValue false.
        /// </summary>
        public static bool ToBool(object value, out bool boolValue)
        {
            boolValue = false;
            if (value == null)
                return false;
            try
            {
                if (value is string)
                {
                    if (Boolean.TryParse(value as string, out boolValue))
                        return true;

                    double doubleValue;
                    if (Double.TryParse(value as string, out doubleValue))
                    {
                        boolValue = System.Convert.ToBoolean(doubleValue);
                        return true;
                    }
                }
                
                boolValue = System.Convert.ToBoolean(value);
                return true;

            }
            catch (InvalidCastException)
            {}
            catch (FormatException)
            {}
            catch (OverflowException)
            {}
            return false;
        }


        /// <summary>
        /// Returns the text of the member's first Description attribute, or the member's name when
        /// it has none. value must be a single named member: for a combined flags value or an
        /// undefined number, its text names no field, GetField returns null and the next call
        /// throws.
        /// </summary>
        public static string ToEnumDescription(this Enum value)
        {
            var type = value.GetType().GetField(value.ToString());
            var attributes =
                (System.ComponentModel.DescriptionAttribute[])
                type.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            if (attributes.Length>0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        /// <summary>
        /// Tries member names first, ignoring case. Only then does it compare the exact,
        /// case-sensitive text with each member's ToDescription result, taking the first match in
        /// GetNames order. T must be an enum type, and text that matches neither way throws
        /// ArgumentException.
        /// </summary>
        public static T GetEnumFromString<T>(string value)
        {
            if (Array.Exists(Enum.GetNames(typeof(T)), n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase)))
            {
                return (T)Enum.Parse(typeof(T), value, true);   // CASE INSENSITIVE
            }
            else
            {
                var enumNames = Enum.GetNames(typeof(T));
                foreach (var name in enumNames)
                {
                    var item = Enum.Parse(typeof(T), name);
                    if (value == item.ToDescription())
                    {
                        return (T)item;
                    }
                }
                throw new ArgumentException("The value '" + value + "' does not match a valid enum name or description.");
            }
        }

        /// <summary>
        /// Swaps forward slashes for backslashes and lowercases with the current culture, so two
        /// spellings compare equal as strings: "C:/Data/File.TXT" becomes "c:\data\file.txt". It
        /// does not resolve "..", so paths that differ that way still differ.
        /// </summary>
        public static string ToCompareablePath(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";
            string result = value;
            return (result.Replace('/', '\\')).ToLower();
        }

    }
}
