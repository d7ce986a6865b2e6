/*
 * Stand-in for the IDE's native object pool (the host IDE is native code and is not rebuilt here):
 * the resource manager of a pool. It reads the project's resource file (the project's ResourcePath:
 * Languages/Language with Name, Languages@Default as the active column, Resources/Resource with ID,
 * Type and one value per language). The IDE's active-language switch and include files are not
 * played.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Solnolia.JetComponentFactory
{
    public class NativeResourceManager : NativeRecord
    {
        public readonly List<string> Languages = new List<string>();
        public int ActiveColumn;
        internal readonly Dictionary<string, XmlElement> Items = new Dictionary<string, XmlElement>();
        private readonly string _resourceFile;

        public NativeResourceManager(string resourceFile)
        {
            _resourceFile = resourceFile;
            if (resourceFile == null || !File.Exists(resourceFile))
            {
                return;
            }

            var document = new XmlDocument { XmlResolver = null };
            document.Load(resourceFile);
            int.TryParse(((XmlElement)document.DocumentElement.SelectSingleNode("Languages") ?? document.DocumentElement).GetAttribute("Default"), out ActiveColumn);
            foreach (XmlElement language in document.DocumentElement.SelectNodes("Languages/Language"))
            {
                Languages.Add(language.GetAttribute("Name"));
            }

            foreach (XmlElement resource in document.DocumentElement.SelectNodes("Resources/Resource"))
            {
                Items[resource.GetAttribute("ID")] = resource;
            }
        }

        public string ActiveLanguage
        {
            get { return ActiveColumn >= 0 && ActiveColumn < Languages.Count ? Languages[ActiveColumn] : null; }
        }

        /// <summary>Type is given as the managed ResourceItemType flags: Text 1, Image 2, Other 4.</summary>
        internal bool TryGetActive(string resourceId, out string value, out int type, out string sourceFile)
        {
            XmlElement resource;
            value = sourceFile = null;
            type = 0;
            if (resourceId == null || !Items.TryGetValue(resourceId, out resource))
            {
                return false;
            }

            var values = resource.SelectNodes("*");
            value = ActiveColumn >= 0 && ActiveColumn < values.Count ? values[ActiveColumn].InnerText : string.Empty;
            switch (resource.GetAttribute("Type").ToLowerInvariant())
            {
                case "text":
                    type = 1;
                    break;
                case "image":
                    type = 2;
                    break;
                default:
                    type = 4;
                    break;
            }

            sourceFile = _resourceFile;
            return true;
        }
    }
}
