using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

namespace Solnolia.Controls.ViewClasses.ShortCutSelection
{
    /// <summary>
    /// This is the content of the JVShortcut Library. Its purpose is to read / store the 
    /// shortcut save in appstorage with values in WinForms.Keys. 
    /// 
    /// Users should not be bothered with storing only an Int in the appstorage and pray
    /// that this int is understood within all Jetview Apps.
    /// </summary>
    
    [Serializable]
    [ComVisible(false)]
    [XmlRoot("JVShortcut", Namespace = "", IsNullable = true)]
    public sealed class JVShortcut : IEquatable<JVShortcut>
    {
        [XmlAttribute]
        public string CtrlModifier = string.Empty;
        [XmlAttribute]
        public string AltModifier = string.Empty;
        [XmlAttribute]
        public string ShiftModifier = string.Empty;
        [XmlAttribute]
        public string Key = string.Empty;
        [XmlIgnore]
        public bool ValidShortcut = true;

        public enum Modifiers
        {
            None,
            Ctrl,
            Alt,
            Shift
        };

        public JVShortcut()
        {

        }

        public JVShortcut(Keys keys)
        {
            SetKeys(keys);
        }

        public JVShortcut(string keys)
        {
            SetKeysFromString(keys);
            GetKeys();
        }

        private void SetKeysFromString(string strkeys)
        {
            string[] splitKeys = strkeys.Split(new char[] {'+'},StringSplitOptions.RemoveEmptyEntries);
            string key = null;
            foreach (string strKey in splitKeys)
            {
                key = strKey.Trim();

                if (key.Equals(JVShortcut.Modifiers.Ctrl.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    CtrlModifier = JVShortcut.Modifiers.Ctrl.ToString();
                }
                else if (key.Equals(JVShortcut.Modifiers.Alt.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    AltModifier = JVShortcut.Modifiers.Alt.ToString();
                }
                else if (key.Equals(JVShortcut.Modifiers.Shift.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    ShiftModifier = JVShortcut.Modifiers.Shift.ToString();
                }
                else
                {
                    Key = key;
                }
            }
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Key))
            {
                StringBuilder returnString = new StringBuilder();

                if (IsCtrlModifier())
                {
                    returnString.Append(CtrlModifier + "+");
                }

                if (IsAltModifier())
                {
                    returnString.Append(AltModifier + "+");
                }

                if (IsShiftModifier())
                {
                    returnString.Append(ShiftModifier + "+");
                }

                if (!string.IsNullOrEmpty(Key))
                {
                    //Numerically keys are represented with a D + Number at the beginning. Remove the D to view it as user.
                    returnString.Append(RemoveNumericModifier(Key));
                }

                return returnString.ToString();
            }
            else
            {
                return "No valid Key selected";
            }
        }

        public static string RemoveNumericModifier(Keys key)
        {
            return RemoveNumericModifier(key.ToString());
        }

        public static string RemoveNumericModifier(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            switch (key)
            {
                case "D0":
                    {
                        return "0";
                    }
                case "D1":
                    {
                        return "1";
                    }
                case "D2":
                    {
                        return "2";
                    }
                case "D3":
                    {
                        return "3";
                    }
                case "D4":
                    {
                        return "4";
                    }
                case "D5":
                    {
                        return "5";
                    }
                case "D6":
                    {
                        return "6";
                    }
                case "D7":
                    {
                        return "7";
                    }
                case "D8":
                    {
                        return "8";
                    }
                case "D9":
                    {
                        return "9";
                    }
                default:
                    {
                        return key;
                    }
            }
        }

        ///<summary>
        ///Method to clone an existing JVShortcut. The returned Key will not be a reference to the
        ///original variable
        ///</summary>   
        public JVShortcut Clone()
        {
            if (string.IsNullOrEmpty(Key))
            {
                return new JVShortcut();
            }

            return (new JVShortcut(GetKeys()));
        }

        ///<summary>
        ///Method to store a Key value from type Keys. You can get the Keys by using GetKeys().
        ///This will also look for modifier keys like Ctrl, Alt or Shift. Please social notice
        ///it will store a key with a modifying key if there is a key inside. No extra overwrite
        ///needed
        ///</summary>
        ///<param name="keys">Single Keys value</param> 
        public void SetKeys(Keys keys)
        {
            CtrlModifier = string.Empty;
            AltModifier = string.Empty;
            ShiftModifier = string.Empty;

            if ((keys & Keys.Control) == Keys.Control)
            {
                CtrlModifier = Modifiers.Ctrl.ToString();
                keys = keys & ~Keys.Control;
            }

            if ((keys & Keys.Alt) == Keys.Alt)
            {
                AltModifier = Modifiers.Alt.ToString();
                keys = keys & ~Keys.Alt;
            }

            if ((keys & Keys.Shift) == Keys.Shift)
            {
                ShiftModifier = Modifiers.Shift.ToString();
                keys = keys & ~Keys.Shift;
            }

            Key = keys.ToString();
        }

        ///<summary>
        ///Methods to retrieve a save Keys value from this instance. This will store additionally
        ///the saved additional modifiers like Ctrl, Alt, or Shift in the one single keys value.
        ///
        ///Please socially notice that this method will not return a valid Keys value when this
        ///instance has no valid key stored.
        ///</summary>
        ///<returns> 
        /// 
        ///A keys value which can contain multiple values. There
        ///is no need to concatenate a second value via | to this value. If there is not a single
        ///valid key inside Keys.None will be returned
        ///</returns>
        public Keys GetKeys()
        {
            if (!string.IsNullOrEmpty(Key))
            {
                KeysConverter kc = new KeysConverter();
                Keys localKeys;
                try
                {
                    localKeys = (Keys)kc.ConvertFromString(Key);
                }
                catch (ArgumentException)
                {
                    ValidShortcut = false;
                    return Keys.None;
                }
                catch (FormatException)
                {
                    ValidShortcut = false;
                    return Keys.None;
                }

                if (CtrlModifier.Equals(Modifiers.Ctrl.ToString()))
                {
                    localKeys = localKeys | Keys.Control;
                }

                if (AltModifier.Equals(Modifiers.Alt.ToString()))
                {
                    localKeys = localKeys | Keys.Alt;
                }

                if (ShiftModifier.Equals(Modifiers.Shift.ToString()))
                {
                    localKeys = localKeys | Keys.Shift;
                }

                return localKeys;
            }
            else
            {
                return Keys.None;
            }
        }

        ///<summary>
        ///Helping pseudo enum method to determine if Ctrl is saved to this shortcut instance
        ///</summary>
        public bool IsCtrlModifier()
        {
            return !string.IsNullOrEmpty(CtrlModifier);
        }

        ///<summary>
        ///Helping pseudo enum method to determine if Alt is saved to this shortcut instance
        ///</summary>
        public bool IsAltModifier()
        {
            return !string.IsNullOrEmpty(AltModifier);
        }

        ///<summary>
        ///Helping pseudo enum method to determine if Shift is saved to this shortcut instance
        ///</summary>
        public bool IsShiftModifier()
        {
            return !string.IsNullOrEmpty(ShiftModifier);
        }

        public bool Equals(JVShortcut other)
        {
            if (other == null)
            {
                return false;
            }

            //Just compare keys here
            if (m_KeyConverter.Compare(GetKeys(), other.GetKeys()) == 0)
            {
                return true;
            }

            return false;
        }
        private static KeysConverter m_KeyConverter = new KeysConverter();
    }
}
