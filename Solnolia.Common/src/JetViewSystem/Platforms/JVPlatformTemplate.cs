/*
 * Wraps one parsed platform XML document and answers feature, command, dynamic IO, mask and event
 * queries with XPath lookups, most of them relative to the root element. The constructor only
 * stores the document, and everything else is read lazily on first use. Feature flags and dynamic
 * IO target properties are cached per query key. Command templates are loaded in one pass into a
 * dictionary keyed "ID.SubID", and the mask list is built once. Because each instance owns its
 * caches, results stay tied to the document it was created with.
 */
using System;
using System.Collections.Generic;

using System.Xml;
using Solnolia.Common.Components.Conversion;

using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.DataTypes.Resources;

using Solnolia.Common.Components.Xml;
using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;

namespace Solnolia.Common.JetViewSystem.Platforms {
	public class JVPlatformTemplate {
		private PlatformType		_platformType;
		private XmlDocument			_xmlDoc;
		private XmlElement			_xmlRoot;
		/// <summary>
		/// Caches IsEnabled results per XPath string; a missing node is not cached, so it is looked
		/// up again on each call.
		/// </summary>
		private Dictionary<string, bool>	_platformCache = new Dictionary<string, bool>();
		/// <summary>
		/// Keyed "typeName|property"; a miss is cached as null.
		/// </summary>
		private Dictionary<string, string> m_dictDynIOTargetProperty2Name = new Dictionary<string, string>();
		/// <summary>
		/// Keyed "typeName|IO"; only found nodes are cached.
		/// </summary>
		private Dictionary<string, DynamicTargetProperty> m_dictDefaultTargetProperties = new Dictionary<string, DynamicTargetProperty>();
		/// <summary>
		/// Null until MaskInfoList is first read.
		/// </summary>
		private List<MaskInfo>      maskInfoList;
    /// <summary>
    /// Null until the first command lookup.
    /// </summary>
    private Dictionary<string, ISOCommandTemplate> _dicCommandID2CmdTemplate;

		public JVPlatformTemplate(PlatformType platformType, XmlDocument xmlDoc) {
			_platformType = platformType;
			_xmlDoc = xmlDoc;
			_xmlRoot = _xmlDoc.DocumentElement;
		}

		public PlatformType PlatformType {
			get { return _platformType; }
		}

		public string Name {
			get {
				// Only when the document has no root element.
				if (_xmlRoot == null) {
					return "<unknown>";
				}

				return _xmlRoot.GetAttribute("Name");
			}
		}

		public bool IsEnabled(string xpath) {
			bool result;

			if (_platformCache.TryGetValue(xpath, out result)) {
				return result;
			}

			// Check if the node is present. Currently non-existance is treated with "false".
			XmlElement        node = _xmlRoot.SelectSingleNode(xpath) as XmlElement;

			if (node == null ) {
				return false;
			}

			// Node may exist but may not have the "Enabled" attribute. Then false.
			String   enabled = node.GetAttribute("Enabled");

			if ( String.IsNullOrEmpty(enabled) ) {
				result = false;
			}
			else {
				// How the text is read as a boolean is left to JVConvert.toBool.
				result = JVConvert.toBool(enabled);
			}
			
			// Add cannot collide here because the lookup above missed.
			_platformCache.Add(xpath, result);
			return result;
		}
    /// <summary>
    /// Return true if userManagement is
    /// available in the current platform
    /// </summary>
    /// <returns></returns>
    public bool IsUserManagementEnabled() {
      return IsEnabled("General/Feature[@Name='UserManagement']");
    }
    
		/// <summary>
    /// Return true if a supported protocol is available
    /// in the compability section of the platform file
    /// </summary>
    /// <param name="commServiceType"></param>
    /// <returns></returns>
    public bool IsCommServiceEnabled(String commServiceType) {
    // For a name X the query is "CommServices/CommService[@Name='X']", evaluated and cached
    // through IsEnabled.
    String xpath = String.Format("CommServices/CommService[@Name='{0}']", commServiceType);
    return IsEnabled(xpath);
  }

    /// <summary>
    /// Builds the key the same way as the loader, e.g. ID 5 and SubID 2 give "5.2".
    /// </summary>
    public bool GetCommandTemplate(int commandID, int commandSubID, out ISOCommandTemplate cmdTemplate) {
			EnsureCommandTemplatesCreateAndLoaded();
			cmdTemplate = null;
			String        key = GetCommandKey(commandID, commandSubID);
      _dicCommandID2CmdTemplate.TryGetValue(key, out cmdTemplate);

			return (cmdTemplate != null);
		}

    /// <summary>
    /// Compares each template's ToString text; there is no early exit, so when several match, the
    /// last one enumerated is returned.
    /// </summary>
    public bool GetCommandTemplate(string templateNameDotSubName, out ISOCommandTemplate cmdTemplate) {
      EnsureCommandTemplatesCreateAndLoaded();
      cmdTemplate = null;
      
      foreach(ISOCommandTemplate template in _dicCommandID2CmdTemplate.Values ) {
        if(template.ToString() == templateNameDotSubName) {
          cmdTemplate = template;
        }
      }

      return (cmdTemplate != null);
    }

    /// <summary>
    /// "Loaded" is judged by Count, so a document without any commands is searched again on every
    /// call.
    /// </summary>
    private void EnsureCommandTemplatesCreateAndLoaded() { 
      if (_dicCommandID2CmdTemplate == null) {
			  _dicCommandID2CmdTemplate = new Dictionary<string, ISOCommandTemplate>();
      }

      // Already loaded? Then exit
			if (_dicCommandID2CmdTemplate.Count > 0) {
				return;
			}

			// Load command templates
			XmlNodeList nodes = _xmlDoc.SelectNodes("//Commands/Command");

			foreach (XmlNode node in nodes) {
				ISOCommandTemplate cmdTemplate = new ISOCommandTemplate(_platformType);
				cmdTemplate.Load(node);
				string key = GetCommandKey(cmdTemplate.ID, cmdTemplate.SubID);
				// When two commands share a key, the first one read is kept.
				if (_dicCommandID2CmdTemplate.ContainsKey(key)==false) {
          _dicCommandID2CmdTemplate.Add(key, cmdTemplate);
				}
      }
		}


		/// <summary>
		/// Inverse of GetCommandKey: "5.2" gives ID 5 and SubID 2. The fallbacks passed are -1 and
		/// 1, and a key without a '.' throws IndexOutOfRangeException on key_members[1].
		/// </summary>
		public static void ParseKey(string key, out int ID, out int SubID)
		{
			string[] key_members = key.Split('.');
			ID  = JVConvert.toInt(key_members[0], -1);
			SubID = JVConvert.toInt(key_members[1], 1);
		}

		private String GetCommandKey(int ID, int SubID) {
			return String.Format("{0}.{1}", ID, SubID);
		}
		
    /// <summary>
    /// Returns the cache dictionary itself, so changes made by callers alter later lookups.
    /// </summary>
    public Dictionary<string, ISOCommandTemplate> CommandTemplates {
			get {
				EnsureCommandTemplatesCreateAndLoaded();
				return _dicCommandID2CmdTemplate; 
			}
		}

 		public DynamicTargetProperty GetDefaultDynIOTargetProp(string typeName)
		{
			// The "|IO" suffix keeps these keys in a separate cache from the name lookups.
			String key = string.Concat(typeName, "|IO");

			if ( m_dictDefaultTargetProperties.ContainsKey(key) ) {
				return m_dictDefaultTargetProperties[key];
			}

			// Search for the default target property
			XmlNode TargetPropList = _xmlRoot.SelectSingleNode("Components/Component[@Name='" + typeName
													+ "']/Dynamics/Dynamic[@Name='IO']/TargetProperty");
		
			if (TargetPropList != null) {
				// The "Default" attribute is converted to int and cast to the enum.
				DynamicTargetProperty DTP = (DynamicTargetProperty)
										JVConvert.toInt(XmlUtils.GetXmlNodeAttribute(TargetPropList, "Default"));
				m_dictDefaultTargetProperties[key] = DTP;

				return DTP;
			}
			
			// Not cached, so an unknown component repeats the XPath search on each call.
			return DynamicTargetProperty.Default;
		}

		public string GetDynIOTargetProp(string typeName, DynamicTargetProperty TargetPropertyJVER)
		{
			String resultJVWin;

			// Concat and String.Format both render the enum through ToString, usually its name.
			// The Property Value attribute is therefore compared with that text, not with the
			// numeric value.
			String cacheKey = string.Concat(typeName, "|", TargetPropertyJVER);

			if (m_dictDynIOTargetProperty2Name.TryGetValue(cacheKey, out resultJVWin)) {
				return resultJVWin;
			}

			// Search for the target property id in the list of target properties
			XmlNode PropList = _xmlRoot.SelectSingleNode(
				String.Format("Components/Component[@Name='{0}']/Dynamics/Dynamic[@Name='IO']/TargetProperty/Property[@Value='{1}']",
				typeName, TargetPropertyJVER));
			if (PropList != null) {
				resultJVWin = XmlUtils.GetXmlNodeAttribute(PropList, "Name");
			}
			m_dictDynIOTargetProperty2Name.Add(cacheKey, resultJVWin);
			return resultJVWin;
		}


    #region Mask info templates

    /// <summary>Mask template information read from the platform file</summary>
    public List<MaskInfo> MaskInfoList {
			get {
        if (maskInfoList == null) {
          maskInfoList = new List<MaskInfo>();
          // Only MayContains elements directly under the Document component are read.
          XmlNodeList maskNodes = _xmlRoot.SelectNodes("Components/Component[@Name='Document']/MayContains");

          foreach (XmlNode maskNode in maskNodes) {
            string maskTypeName = XmlUtils.ReadAttribute(maskNode, "Type");
            // The Value attribute is read as an int and cast to MaskType.
            MaskType result = (MaskType)XmlUtils.ReadAttributeAsInt(maskNode, "Value");
            bool mustExist = XmlUtils.ReadAttributeAsBool(maskNode, "MustExist", false);
            bool isUnique = XmlUtils.ReadAttributeAsBool(maskNode, "IsUnique", false);
            bool isDefault = XmlUtils.ReadAttributeAsBool(maskNode, "Default", false);
            bool allowedAsStartMask = XmlUtils.ReadAttributeAsBool(maskNode, "AllowedAsStartPage", false);

            MaskInfo maskInfo = new MaskInfo(maskTypeName, result, mustExist, isUnique, isDefault, allowedAsStartMask);

            maskInfoList.Add(maskInfo);
          }
        }

        return maskInfoList;
			}
		}

    public bool TryGetMaskInfo(MaskType maskType, out MaskInfo maskInfo) {
      // First match wins; the first call here also builds the list.
      foreach (MaskInfo candidate in this.MaskInfoList) {
        if (candidate.MaskType == maskType) {
          maskInfo = candidate;
          return true;
        }
      }

      maskInfo = null;
      return false;
    }
    #endregion

    #region Event templates

    /// <summary>
    /// Uncached lookup of the EventTemplate whose ID attribute equals nID. It returns the attribute
    /// named by ResXML.PARAMETER, or empty when the template or the attribute is missing.
    /// </summary>
    public String GetEventParamter(int nID)
    {
      String			eventParamter = String.Empty; // empty string means there is nothing!!!
      String		   eventfilter=String.Format("EventTemplates/EventTemplate[@ID='{0}']",nID) ;     
      XmlNode       paraNode	=  _xmlRoot.SelectSingleNode(eventfilter);
		if (paraNode==null)  return String.Empty;
      XmlNode attriNode = paraNode.Attributes.GetNamedItem(ResXML.PARAMETER);
      if( attriNode == null )			return String.Empty;
      eventParamter = attriNode.Value;
      return  eventParamter;
    }
    #endregion Event templates

    /// <summary>
    /// An empty szXPath reads the attribute from the root. Otherwise the XPath is evaluated from
    /// the document node rather than from the root like the other lookups. It returns false only
    /// when the document or root is missing, szName is empty, or no node matches.
    /// </summary>
    public bool GetAttribute(string szXPath, string szName, out string value) {
		  XmlNode   node;

			value = String.Empty;

			if (_xmlDoc == null || _xmlRoot == null) {
				return false;
			}
			if (String.IsNullOrEmpty(szName)) {
				return false;
			}
			if (String.IsNullOrEmpty(szXPath)) {
				value = XmlUtils.GetXmlNodeAttribute(_xmlRoot, szName);
				return true;
			}
			
			node = _xmlDoc.SelectSingleNode(szXPath);
			if (node == null) {
				return false;
			}
			value = XmlUtils.GetXmlNodeAttribute(node, szName);
			return true;
		}
  }
}
