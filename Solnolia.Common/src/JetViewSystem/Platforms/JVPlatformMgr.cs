/*
 * Loads the platform descriptions from the XML files in the platforms folder and answers static
 * queries about them. Most queries first call VerifyPlatforms, which runs LoadPlatforms when
 * either cache is still null. LoadPlatforms reads the default platform name from Default.ini,
 * which is parsed as XML. It then builds a dictionary keyed by PlatformType and a sorted list that
 * share the same JVPlatformTemplate instances, and picks the default template. Per-platform
 * questions such as feature flags and event parameters are passed on to the matching template.
 */
namespace Solnolia.Common.JetViewSystem.Platforms
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.Resources;

	[ComVisible(false)]
public	class JVPlatformMgr
	{
		private static Dictionary<PlatformType, JVPlatformTemplate> _dicPlatformTemplates;

		private static List<JVPlatformTemplate> _listPlatformTemplates;

		private static JVPlatformTemplate _DefaultTemplate = null;

		/// <summary>
		/// Both caches are assigned only at the end of LoadPlatforms, so a load that throws leaves
		/// them null and the next query retries the whole load.
		/// </summary>
		protected static void VerifyPlatforms() {
			if (_dicPlatformTemplates == null || _listPlatformTemplates == null)		{
				LoadPlatforms();
			}
		}

		public static JVPlatformTemplate GetPlatformTemplate(PlatformType platformType) {
			VerifyPlatforms();

			JVPlatformTemplate result = null;
			if (_dicPlatformTemplates.TryGetValue(platformType, out result)) {
				return result;
			}
			else {
				return null;
			}
		}

		public static JVPlatformTemplate FindPlatformTemplateByName(String sName) {
			VerifyPlatforms();

			// Linear scan in sorted order with an exact, case-sensitive match, unlike the
			// case-insensitive match used for the default name.
			foreach (JVPlatformTemplate template in _listPlatformTemplates) {
				if (template.Name == sName) {
					return template;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the sorted list of platform templates.
		/// </summary>
		public static List<JVPlatformTemplate> Templates {
			get {
				VerifyPlatforms();
				return _listPlatformTemplates;
			}
		}
		protected static void LoadPlatforms() {
		  String sDefaultPlatformName = String.Empty;
			String szFileName;
			XmlDocument doc;
			XmlNode     nodeDefaultPlatform;

			// A missing or malformed Default.ini is swallowed; the default name then matches
			// nothing and the fallback after sorting applies.
			try {
				szFileName =  Path.Combine(JVSpecialFolder.PlatformsPath, "Default.ini");
				doc = new XmlDocument();
				doc.Load(szFileName);
				if( doc.DocumentElement != null ) {
					nodeDefaultPlatform = doc.DocumentElement.SelectSingleNode("Default-Platform");
					if ( nodeDefaultPlatform != null) {
						sDefaultPlatformName = nodeDefaultPlatform.InnerText;
					}
				}
			}
			catch(System.Exception) {
      }

			// Built in locals and published only after sorting, so the static fields never expose
			// a half-filled set.
			var dicPlatformTemplates = new Dictionary<PlatformType, JVPlatformTemplate>();
			var listPlatformTemplates = new List<JVPlatformTemplate>();
	
   				// Retrieve all files in directory Platforms
			String szDir = JVSpecialFolder.PlatformsPath;
			DirectoryInfo di = new DirectoryInfo(szDir);
			FileInfo[] pfiles = di.GetFiles("*.xml");
			foreach (FileInfo fi in pfiles) {
				XmlDocument   xmlDoc = new XmlDocument();
				// Only XML parse errors skip a file; I/O errors propagate out of LoadPlatforms.
				try {
					xmlDoc.Load(fi.FullName);
				}
				catch (XmlException) {
					continue;
				}
				// Files whose root element is not JetView-Configuration are ignored.
				XmlNode       nodeRoot = xmlDoc.SelectSingleNode("JetView-Configuration");
				if (nodeRoot != null) {
					string        sPlatformID_Value = ((XmlElement)nodeRoot).GetAttribute("PlatformID");
					// PlatformID is converted with -1 passed as the fallback value before the cast
					// to PlatformType.
					PlatformType  platformType = (PlatformType)JVConvert.toInt(sPlatformID_Value, -1);
					JVPlatformTemplate template = new JVPlatformTemplate(platformType, xmlDoc);

					// Dictionary.Add throws if two files carry the same PlatformID, which aborts
					// the load before the caches are assigned.
					dicPlatformTemplates.Add(platformType, template);
					listPlatformTemplates.Add(template);
					// Writes the static field directly; if several names match, the last file
					// scanned wins.
					if (template.Name.Equals( sDefaultPlatformName, StringComparison.OrdinalIgnoreCase )) {
						_DefaultTemplate = template;
					}
				}
			}
			listPlatformTemplates.Sort(new JVPlatformComparer());
			_listPlatformTemplates = listPlatformTemplates;
			_dicPlatformTemplates = dicPlatformTemplates;
			// With no named match, the first template in sorted order becomes the default.
			if (_DefaultTemplate == null && _listPlatformTemplates.Count > 0) {
				_DefaultTemplate = _listPlatformTemplates[0];
			}
		}

		public static bool SupportPlatform(PlatformType platform) {
			VerifyPlatforms();

			return _dicPlatformTemplates.ContainsKey(platform);
		}

		public static bool IsJVER(PlatformType platform)
		{
			switch (platform) {
				case PlatformType.pfJVER_CE:
				case PlatformType.pfJVER_PC:
				case PlatformType.pfJVER_STX_CE:
				case PlatformType.pfJVER_STX_PC:
					return true;
			}
			return false;
		}

		public static bool IsJVER_CE(PlatformType platform)
		{
			return platform == PlatformType.pfJVER_CE || platform == PlatformType.pfJVER_STX_CE;
		}

		public static bool IsJVER_PC(PlatformType platform)
		{
			return platform == PlatformType.pfJVER_PC || platform == PlatformType.pfJVER_STX_PC;
		}

		/// <summary>
		/// Each JVER type maps to its single counterpart, whether or not that counterpart was
		/// loaded. Any other ISO platform is compatible with every other loaded ISO platform, and a
		/// non-ISO platform gets an empty list.
		/// </summary>
		public static List<PlatformType> CompatiblePlatforms(PlatformType platform) {
			VerifyPlatforms();
			List<PlatformType> items = new List<PlatformType>();
			
			switch (platform) {
				case PlatformType.pfJVER_STX_PC:
					items.Add(PlatformType.pfJVER_STX_CE);
					return items;
				case PlatformType.pfJVER_STX_CE:
					items.Add(PlatformType.pfJVER_STX_PC);
					return items;
				case PlatformType.pfJVER_CE:
					items.Add(PlatformType.pfJVER_PC);
					return items;
				case PlatformType.pfJVER_PC:
					items.Add(PlatformType.pfJVER_CE);
					return items;
				default:
					bool colorAttr = false;
					if (Solnolia.Common.Components.JetViewSystem.PlatformIdentification.IsISOPlatform(platform, colorAttr)) {
						foreach (PlatformType p in _dicPlatformTemplates.Keys) {
							if (p != platform && Solnolia.Common.Components.JetViewSystem.PlatformIdentification.IsISOPlatform(p, colorAttr)) {
								items.Add(p);
							}
						}
					}
					return items;
			}
		}

		/// <summary>
		/// Equal types count as compatible even when no template is loaded for them.
		/// </summary>
		public static bool ArePlatformsCompatible(PlatformType platform1, PlatformType platform2) {
			if (platform1 == platform2) {
				return true;
			}
			List<PlatformType> items = CompatiblePlatforms(platform1);
			return items.Contains(platform2);
		}

		/// <summary>
		/// An unknown platform reports every feature as disabled.
		/// </summary>
		public static bool IsEnabled(PlatformType platform, String sFeature) {
			JVPlatformTemplate template = GetPlatformTemplate(platform);
			if (template == null) {
				return false;
			}
			return template.IsEnabled(sFeature);
		}

		public static JVPlatformTemplate  DefaultTemplate {
			get { VerifyPlatforms(); return _DefaultTemplate; }
		}

    /// <summary>
    /// An unknown platform yields an empty string, the same as a missing event template.
    /// </summary>
    public static String GetEventParamter(PlatformType platform, int nID)
		{
			JVPlatformTemplate template = GetPlatformTemplate(platform);
			if (template == null) {
				return String.Empty;
			}
			return template.GetEventParamter(nID);
		}
	}
}
