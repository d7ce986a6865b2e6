/*
 * Keeps the active platform description as one static XML document and answers the compiler's
 * questions from it: enabled features, key codes, reserved STX keywords and what IO dynamics allow
 * per control type. Load resets every static field, including the key-code and empty-value caches,
 * before parsing, so answers from a previous platform never leak through. If parsing fails, an
 * empty JetView-Platform root is installed. Most queries read m_xmlRoot directly and therefore
 * expect Load to have run first. The IO target-property lookups go through the platform template
 * chosen by the project's platform ID instead.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVERCompilerDotNet.Singletons;
using System.Diagnostics;
using System.Windows.Forms;
using Solnolia.Common.JetViewSystem.Platforms;

namespace Solnolia.JVERCompilerDotNet
{
    public class PlatformMgr
    {
        protected static XmlDocument m_xmlDoc = new XmlDocument();
        protected static XmlElement m_xmlRoot = null;
        /// <summary>
        /// Cache from "table|name" (lowercased) to a KeyCode node, filled lazily by both GetKeyCode
        /// overloads.
        /// </summary>
        protected static Dictionary<string, XmlNode> m_dictKeyCodes = new Dictionary<string, XmlNode>();
        /// <summary>
        /// Cache of CanDynIOValueBeEmpty results keyed "class|IO|target|key"; only answers backed
        /// by a platform node are stored.
        /// </summary>
        protected static Dictionary<string, bool> m_dictMayStayEmptyDynValues = new Dictionary<string, bool>();
        protected static bool m_bCommunicationEnabled = true;
        protected static List<string> m_listReservedSTXKeyWords = new List<string>();

        static public void Load(string sContent)
        {
            // Defaults are restored first, so a platform without the feature nodes leaves
            // communication enabled and has no reserved keywords.
            m_bCommunicationEnabled = true;
            m_listReservedSTXKeyWords.Clear();
            m_dictKeyCodes.Clear(); // force to reload keycodes from platform xml-file
            m_dictMayStayEmptyDynValues.Clear();
            m_xmlDoc = new XmlDocument();
            m_xmlRoot = null;
            try
            {
                m_xmlDoc.LoadXml(sContent);
                m_xmlRoot = m_xmlDoc.DocumentElement;
            }
            catch (Exception e)
            {
                ErrorLogger.Log(3004, 0);
                Trace.TraceError(e.Message);
            }
            // After a parse error the empty root keeps IsValid true and lets the lookups below run
            // without finding nodes.
            if (m_xmlRoot == null)
            {
                m_xmlDoc.LoadXml("<JetView-Platform></JetView-Platform>");
                m_xmlRoot = m_xmlDoc.DocumentElement;
            }

            // check for disabled communication servicves
            if (m_xmlRoot != null)
            {
                XmlNode nodeLibs = m_xmlRoot.SelectSingleNode("General/Feature[@Name='DisableCommunicationServices']");
                if (nodeLibs != null)
                {
                    // The feature is phrased negatively: Enabled="true" on
                    // DisableCommunicationServices turns communication off, and a missing node
                    // keeps it on.
                    m_bCommunicationEnabled = !JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(nodeLibs, "Enabled"));
                }

                nodeLibs = m_xmlRoot.SelectSingleNode("Commands/Command[@Name='CallSTXFunction']/ReservedKeywords");
                if (nodeLibs != null)
                {
                    // The keyword list is comma separated. Each item is lowercased, trimmed and
                    // added once, so " IF, Then,if" yields "if" and "then".
                    string[] listItems = nodeLibs.InnerText.Split(',');
                    foreach (string sItem in listItems)
                    {
                        string sItemLower = sItem.ToLower();
                        sItemLower = sItemLower.Trim();
                        if (!m_listReservedSTXKeyWords.Contains(sItemLower))
                        {
                            m_listReservedSTXKeyWords.Add(sItemLower);
                        }
                    }
                }
            }
        }
        
        static public bool IsReservedSTXKeyWord(string sItem)
        {
            // Normalised the same way as in Load, so the check ignores case and surrounding
            // spaces.
            string sItemLower = sItem.ToLower();
            sItemLower = sItemLower.Trim();
            return m_listReservedSTXKeyWords.Contains(sItemLower);
        }


        static public bool IsValid
        {
            get
            {
                return m_xmlDoc != null && m_xmlRoot != null;
            }
        }

        static public bool IsCommunicationEnabled
        {
            get
            {
                return m_bCommunicationEnabled;
            }
        }

        static public XmlElement Root
        {
            get { return m_xmlRoot; }
        }

        static public string PlatformName
        {
            get
            {
                // IsValid is false only before the first Load, since Load always leaves a root.
                if (!IsValid)
                {
                    return "Unknown platform";
                }
                return XmlUtils.GetXmlNodeAttribute(m_xmlRoot, "Name");
            }
        }

        static public int PlatformID
        {
            get
            {
                if (!IsValid)
                {
                    return 0;
                }
                return JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(m_xmlRoot, "PlatformID"));
            }
        }

        static public bool IsEnabled(string sFeature)
        {
            return IsEnabled(sFeature, false);
        }

        static public bool IsEnabled(string sFeature, bool bDefault)
        {
            try
            {
                // The feature name is spliced into the XPath. Any exception, such as one from a
                // name that breaks the expression or from a call before Load with no root, is
                // logged as 3003 and bDefault is returned. A node that is present returns its
                // Enabled attribute whatever bDefault is.
                XmlNode FeatureNode = m_xmlRoot.SelectSingleNode("General/Feature[@Name='" + sFeature + "']");
                if (FeatureNode != null)
                {
                    return JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(FeatureNode, "Enabled"));
                }
            }
            catch (Exception e)
            {
                ErrorLogger.Log(3003, 0, sFeature);
                Trace.TraceError(e.Message);
            }
            return bDefault;
        }

        static public bool IsDynBargraphTagOptional(bool bDefault)
        {
            // Unlike IsEnabled, this has no exception handling, so it needs a loaded root.
            XmlNode featureNode = m_xmlRoot.SelectSingleNode("Dynamics/Dynamic[@Name='Bargraph' and @ID='AllFeatures']/Feature[@Name='TagIsOptional']");
            if (featureNode != null)
            {
                return JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(featureNode, "Enabled"));
            }
            return bDefault;
        }


        static public int GetKeyCode(string sTable, string sKeyCode)
        {
            if (!IsValid)
            {
                return 0;
            }
            // A null or empty table name falls back to Table1.
            if (string.IsNullOrEmpty(sTable))
            {
                sTable = "Table1";
            }
            string sKeyFlag = "";
            // Input like "F1+Shift" splits into key "F1" and modifier "Shift"; parts after the
            // second are ignored.
            string[] listKeys = sKeyCode.Split(new char[] { '+' });
            if (listKeys.Length > 1)
            {
                sKeyCode = listKeys[0].Trim();
                sKeyFlag = listKeys[1].Trim();
            }
            XmlNode nodeKey = null;
            // On a cache miss the table is scanned, and each visited node is cached until the
            // match. A name not in the table is never cached, so every call with it rescans the
            // table.
            if (!m_dictKeyCodes.ContainsKey((sTable + "|" + sKeyCode).ToLower()))
            {
                XmlNodeList listKeys2 = m_xmlRoot.SelectNodes("KeyCodes/" + sTable + "/KeyCode");
                foreach (XmlNode keyNode in listKeys2)
                {
                    string sAttrib = XmlUtils.GetXmlNodeAttribute(keyNode, "Name");
                    m_dictKeyCodes[(sTable + "|" + sAttrib).ToLower()] = keyNode;
                    if (sAttrib.ToLower() == sKeyCode.ToLower())
                    {
                        nodeKey = keyNode;
                        break;
                    }
                }
            }
            else
            {
                nodeKey = m_dictKeyCodes[(sTable + "|" + sKeyCode).ToLower()];
            }
            int nCode = 0;
            int nFlags = 0;
            if (nodeKey != null)
            {
                nCode = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeKey, "Value"));
                XmlNode nodeFlag = nodeKey.SelectSingleNode("Link[@Name='KeyFlag']");
                if (nodeFlag != null)
                {
                    nFlags = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeFlag, "Value"));
                }
            }
            else
            {
                // With no table entry, the code becomes the uppercased first character, so "a"
                // gives 65, and the flags stay 0.
                nCode = sKeyCode.ToUpper()[0];
            }
            // Shift adds one to the table's flag value, e.g. a flag of 0 becomes 1.
            if (sKeyFlag.ToLower() == "shift")
            {
                nFlags++;
            }
            // Code and flags are both truncated to short and combined into one int by
            // JVConvert.MakeLong.
            return JVConvert.MakeLong((short)nCode, (short)nFlags);
        }

        /// <summary>
        /// Variant that takes the modifier separately and returns code and flags through ref
        /// parameters. The outputs are zeroed first, so a false result leaves them at 0.
        /// </summary>
        static public bool GetKeyCode(string sKeyCode, string sKeyFlags, ref int nKeyCode, ref int nKeyFlags)
        {
            nKeyCode = 0;
            nKeyFlags = 0;
            if (!IsValid)
            {
                return false;
            }
            string sTable = "Table1";
            // "fn" selects Table2; any other modifier uses Table1.
            if (sKeyFlags.ToLower() == "fn")
            {
                sTable = "Table2";
            }

            XmlNode nodeKey = null;
            // Uses the same lazy scan as the other overload and shares m_dictKeyCodes, so either
            // overload can hit entries the other one cached.
            if (!m_dictKeyCodes.ContainsKey((sTable + "|" + sKeyCode).ToLower()))
            {
                XmlNodeList listKeys = m_xmlRoot.SelectNodes("KeyCodes/" + sTable + "/KeyCode");
                foreach (XmlNode keyNode in listKeys)
                {
                    string sAttrib = XmlUtils.GetXmlNodeAttribute(keyNode, "Name");
                    m_dictKeyCodes[(sTable + "|" + sAttrib).ToLower()] = keyNode;
                    if (sAttrib.ToLower() == sKeyCode.ToLower())
                    {
                        nodeKey = keyNode;
                        break;
                    }
                }
            }
            else
            {
                nodeKey = m_dictKeyCodes[(sTable + "|" + sKeyCode).ToLower()];
            }

            if (nodeKey != null)
            {
                nKeyCode = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeKey, "Value"));
                XmlNode nodeFlag = nodeKey.SelectSingleNode("Link[@Name='KeyFlag']");
                if (nodeFlag != null)
                {
                    nKeyFlags = JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(nodeFlag, "Value"));
                }
            }
            else
            {
                nKeyCode = sKeyCode.ToUpper()[0];
            }

            // Only shift increments the flags; "fn" adds no flag here and only chose the table.
            if (sKeyFlags.ToLower() == "shift")
            {
                nKeyFlags++;
            }
            return true;
        }

        static public bool IsDynIOWriteEnabled(Object control, DynamicTargetProperty targetProperty)
        {
            // Default is first mapped to the platform template's default target for the control
            // type.
            if (targetProperty == DynamicTargetProperty.Default)
            {
                targetProperty = GetDefaultDynIOTargetProp(control);
            }
            string sType = GetControlTypeName(control);
            System.Xml.XmlNode n = m_xmlRoot.SelectSingleNode("Components/Component[@Name='" + sType + "']/" +
                "Dynamics/Dynamic[@Name='IO']/TargetProperty/Property[@Value='" + (int)targetProperty + "']");
            // A missing component, dynamic or property entry means writing is allowed.
            if (n == null)
            {
                return true;
            }
            return JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(n, "WriteEnabled"));
        }

        static public DynamicTargetProperty GetDefaultDynIOTargetProp(Object control)
        {
            string sType = GetControlTypeName(control);

            // The platform ID is read through Compiler.m_This.ProjectMgr, not from the PlatformID
            // attribute of this class; without a template the result is Default.
            PlatformType platformType = (PlatformType)Compiler.m_This.ProjectMgr.PlatformID;
            var platformTemplate = JVPlatformMgr.GetPlatformTemplate(platformType);
            if (platformTemplate == null)
            {
                return DynamicTargetProperty.Default;
            }

            return platformTemplate.GetDefaultDynIOTargetProp(sType);
        }

        static public string GetDynIOTargetProp(Object control, DynamicTargetProperty TargetPropertyJVER)
        {
            string sType = GetControlTypeName(control);

            PlatformType platformType = (PlatformType)Compiler.m_This.ProjectMgr.PlatformID;
            var platformTemplate = JVPlatformMgr.GetPlatformTemplate(platformType);
            if (platformTemplate == null)
            {
                // Without a template there is no mapped property name, so an empty string is
                // returned.
                return "";
            }

            return platformTemplate.GetDynIOTargetProp(sType, TargetPropertyJVER);
        }


        static public bool CanDynIOValueBeEmpty(Object control, string targetName, string keyName)
        {
            string controlClass = control.Class;

            // For example, class CInputText, target Text and key Format give
            // "CInputText|IO|Text|Format".
            string uniqueKey = string.Format("{0}|IO|{1}|{2}", controlClass, targetName, keyName);

            bool value;
            if (m_dictMayStayEmptyDynValues.TryGetValue(uniqueKey, out value))
            {
                return value;
            }

            string typeName = GetControlTypeName(control);
            XmlNode targeyNode = m_xmlRoot.SelectSingleNode(string.Format("Components/Component[@Name='{0}']/Dynamics/Dynamic[@Name='IO']/TargetProperty/Property[@Name='{1}']", typeName, targetName));
            if (targeyNode != null)
            {
                // The platform marks a key as optional with an attribute named "Hide" plus the
                // key, e.g. HideFormat; if the attribute is absent the value is false.
                value = JVConvert.toBool(XmlUtils.GetXmlNodeAttribute(targeyNode, "Hide" + keyName), false);

                // Text targets get fixed overrides. CInputText and COutputText may leave Format,
                // Min, Max, Offset and Factor empty, and the number controls only Format, whatever
                // the attribute says.
                if (targetName == "Text")
                {
                    if (controlClass == "CInputText" || controlClass == "COutputText")
                    {
                        if ((keyName == "Format") || (keyName == "Min") || (keyName == "Max") || (keyName == "Offset") || (keyName == "Factor"))
                        {
                            value = true;
                        }
                    }

                    else if (controlClass == "COutputNumber" || controlClass == "CInputNumber")
                    {
                        if ((keyName == "Format"))
                        {
                            value = true;
                        }
                    }
                }

                // This is reached only on a cache miss, so Add never sees a duplicate key.
                m_dictMayStayEmptyDynValues.Add(uniqueKey, value);
                return value;
            }
            // Without a matching property node the value may stay empty, and nothing is cached.
            return true;
        }

        static public string GetControlTypeName(Object control)
        {
            // Maps the object type to the component name used in the platform XML. Names differ
            // from the enum in places, e.g. RadioButton maps to "OptionButton", Container to
            // "Group" and WorkingSet to "Document"; unmapped types give "Unknown".
            switch (control.Type)
            {
                case ObjectType.Line:
                    return "Line";
                case ObjectType.Rectangle:
                    return "Rectangle";
                case ObjectType.Ellipse:
                    return "Ellipse";
                case ObjectType.Polygon:
                    return "Polygon";
                case ObjectType.ClosedCurve:
                    return "ClosedCurve";
                case ObjectType.PolyCurve:
                    return "PolyCurve";
                case ObjectType.Text:
                    return "Text";
                case ObjectType.Image:
                    return "Image";
                case ObjectType.Button:
                    return "Button";
                case ObjectType.Edit:
                    return "Edit";
                case ObjectType.CheckBox:
                    return "Checkbox";
                case ObjectType.ListBox:
                    return "Listbox";
                case ObjectType.ComboBox:
                    return "Combobox";
                case ObjectType.RadioButton:
                    return "OptionButton";
                case ObjectType.Container:
                    return "Group";
                case ObjectType.Frame:
                    return "Frame";
                case ObjectType.XYGraph:
                    return "XYGraph";
                case ObjectType.Grid:
                    return "Grid";
                case ObjectType.Meter:
                    return "Meter";
                case ObjectType.MeterEx:
                    return "MeterEx";
                case ObjectType.Arc:
                    return "Arc";
                case ObjectType.LineStyle:
                    return "LineStyle";
                case ObjectType.FillStyle:
                    return "FillStyle";
                case ObjectType.FontStyle:
                    return "FontStyle";
                case ObjectType.Macro:
                    return "Macro";
                case ObjectType.WorkingSet:
                    return "Document";
                default:
                    return "Unknown";
            }
        }
    }
}
