/*
 * Reads and writes the 2.0 library format, in which items are nested directly. The root Library
 * element carries the library's own attributes and Version, and each child is a Directory or
 * Control element inside its parent, with no wrapper elements. Parser picks this class for files
 * whose Version is above 1.0 and at most 2.0. Reading recurses through ReadComposite and
 * ReadComponent and sorts components into their parents' Children; writing mirrors it, with each
 * Write method returning its filled element. ReplaceLibraryAttributes renames the library after
 * its file and gives every item a new ID.
 */
namespace Solnolia.JetUtilityServer.LibraryManager.Xml
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;
    using System.Xml.XPath;
    using System.Xml.Linq;
    using System.Text.RegularExpressions;

    using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

    internal class Parser2 : IParser
    {
        #region Constants

        /// <summary>
        /// Files above 1.0 and up to this version come here, and Write stamps this value on the
        /// library before serialising.
        /// </summary>
        internal static readonly Version MaxVersion = new Version(2, 0);

        /// <summary>
        /// In this format the element names alone decide which child elements become components.
        /// </summary>
        private const string XmlLibraryElementName = "Library";

        private const string XmlDirectoryElementName = "Directory";

        private const string XmlControlElementName = "Control";

        private const string XmlUserTypeAttribute = "UserType";

        private const string XmlControlDataElement = "ControlData";

        private const string XmlImageElement = "ImageData";

        private const string XmlIdAttribute = "ID";

        private const string XmlNameAttribute = "Name";

        private const string XmlAuthorAttribute = "Author";

        private const string XmlCompanyAttribute = "Company";

        private const string XmlCreationTimeAttribute = "ControlCreated";

        private const string XmlDescriptionElement = "Description";

        private const string XmlKeywordListElement = "Keywords";

        private const string XmlKeywordElement = "Keyword";

        private const string XmlProductNameAttribute = "ProductName";

        private const string XmlProductVersionAttribute = "ProductVersion";

        private const string XmlKeywordStartNode = "<Keyword>";

        private const string XmlKeywordEndNode = "</Keyword>";

        private const string RegexIdPattern = " ID=\"";

        private const string RegexMatchIdPattern = "(<Control ID=\"|<Directory ID=\"|<Library ID=\")\\S{24}\"";
        #endregion

        public Library Library { get; set; }

        public void Read(XPathNavigator nav)
        {
            ReadLibrary(nav);
        }

        public void Write(XmlWriter writer)
        {
            Library.Version = MaxVersion;
            var xe = WriteLibrary();
            if (xe != null)
            {
                xe.WriteTo(writer);
            }
        }

        /// <summary>
        /// This is set only while Regex.Replace runs in ReplaceLibraryAttributes, so MatchFounded
        /// can return it.
        /// </summary>
        private string NewKwPattern { get; set; }

        /// <summary>
        /// Does the same rewrite as Parser1's version, except that the root element is the library
        /// element itself, so its Name attribute is the one replaced.
        /// </summary>
        public StringBuilder ReplaceLibraryAttributes(string libraryContent)
        {
            var oldLibraryname = string.Empty;

            using (var sr = new StringReader(libraryContent))
            {
                var doc = XDocument.Load(sr);
                if (doc.Root == null)
                {
                    return null;
                }

                var libType = doc.Root;
                if (libType == null) return null;

                var libName = libType.Attribute(XmlNameAttribute);
                if (libName != null)
                {
                    oldLibraryname = libName.Value;
                }

                libType.SetAttributeValue(XmlNameAttribute, Library.File.FileNameWithoutExtension);
                // Escaping makes the old name match literally, including characters such as dots.
                var oldKwPattern = Regex.Escape(XmlKeywordStartNode + oldLibraryname + XmlKeywordEndNode);
                NewKwPattern = XmlKeywordStartNode + Library.File.FileNameWithoutExtension + XmlKeywordEndNode;

                // WriteLibrary writes Version before ID and WriteControl writes UserType before
                // ID, so the Library and Control alternatives allow earlier attributes;
                // directories must have ID first. The 24 characters are the base64 of a 16-byte
                // Guid.
                var pattern = "(" + oldKwPattern + "|(<Control[^>]*? ID=\"|<Directory ID=\"|<Library[^>]*? ID=\")\\S{24}\")";

                var result = new StringBuilder(Regex.Replace(doc.ToString(), pattern, MatchFounded));
                NewKwPattern = null;

                return result;
            }
        }

        private string MatchFounded(Match m)
        {
            if (m.Value.Contains(RegexIdPattern))
            {
                // Keeps the text before the 24-character ID and its closing quote, for example
                // <Control UserType="x" ID=".
                var head = m.Value.Substring(0, m.Value.Length - 25);
                var guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray(), Base64FormattingOptions.None);

                return head + guid + "\"";
            }

            if (m.Value.Contains(XmlKeywordStartNode))
            {
                return NewKwPattern;
            }

            return string.Empty;
        }

        #region Parser

        #region Reading

        /// <summary>
        /// nav is already on the root element, which must be named Library; unlike the 1.0 layout,
        /// the library's data sits directly on it.
        /// </summary>
        private void ReadLibrary(XPathNavigator nav)
        {
            if (!nav.Name.Equals(XmlLibraryElementName, StringComparison.Ordinal)) throw new XmlException("RootNode must be a Library");

            ReadComposite(Library, nav);
        }

        private static void ReadDirectory(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory directory, XPathNavigator nav)
        {
            ReadComposite(directory, nav);
        }

        /// <summary>
        /// ImageData and ControlData are optional, and the current values stay when either is
        /// absent. The image text may contain line breaks, which FromBase64String skips.
        /// </summary>
        private static void ReadControl(Control control, XPathNavigator nav)
        {
            ReadComponent(control, nav);
            control.UserType = nav.GetAttribute(XmlUserTypeAttribute, nav.NamespaceURI);

            var imgData = nav.SelectSingleNode("child::" + XmlImageElement);
            if (imgData != null)
            {
                control.PictureData = Convert.FromBase64String(imgData.Value);
            }

            imgData = nav.SelectSingleNode("child::" + XmlControlDataElement);
            if (imgData != null)
            {
                control.ControlData = imgData.Value;
            }
        }

        /// <summary>
        /// Each element child named Directory or Control becomes a component. Other children, such
        /// as Description, Keywords or ImageData, are skipped rather than rejected.
        /// </summary>
        private static void ReadComposite(Composite composite, XPathNavigator nav)
        {
            ReadComponent(composite, nav);

            foreach (XPathNavigator iterator in nav.SelectChildren(XPathNodeType.Element))
            {
                Component component = null;

                if (string.Equals(XmlDirectoryElementName, iterator.Name, StringComparison.Ordinal))
                {
                    component = new Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory();
                }
                else if (string.Equals(XmlControlElementName, iterator.Name, StringComparison.Ordinal))
                {
                    component = new Control();
                }

                if (component != null)
                {
                    component.Parent = composite;

                    if (component is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory)
                    {
                        ReadDirectory(component as Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory, iterator);
                    }
                    else if (component is Control)
                    {
                        ReadControl(component as Control, iterator);
                    }

                    // This uses the same sorted insertion as the 1.0 reader: ~index is the
                    // insertion point, and an item that compares equal to an existing child is
                    // dropped.
                    var index = composite.Children.BinarySearch(component);

                    if (index < 0)
                    {
                        composite.Children.Insert(~index, component);
                    }
                }
            }
        }
        #pragma warning disable 612,618
        /// <summary>
        /// A missing or malformed ID, or a date that DateTime.Parse rejects, throws here and fails
        /// the whole load.
        /// </summary>
        private static void ReadComponent(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component component, XPathNavigator nav)
        {
            component.Id = new Guid(Convert.FromBase64String(nav.GetAttribute(XmlIdAttribute, nav.NamespaceURI)));
            component.Name = nav.GetAttribute(XmlNameAttribute, nav.NamespaceURI);
            component.ControlCreated = DateTime.Parse(nav.GetAttribute(XmlCreationTimeAttribute, nav.NamespaceURI));
            component.Author = nav.GetAttribute(XmlAuthorAttribute, nav.NamespaceURI);
            component.Company = nav.GetAttribute(XmlCompanyAttribute, nav.NamespaceURI);
            component.ProductInfo = new Common.ProductVersionInfo.ProductInfo(
                nav.GetAttribute(XmlProductVersionAttribute, nav.NamespaceURI),
                nav.GetAttribute(XmlProductNameAttribute, nav.NamespaceURI)
                );

            var desc = nav.SelectSingleNode("child::" + XmlDescriptionElement);
            if (desc != null)
            {
                component.Description = desc.Value;
            }

            var contains = nav.SelectSingleNode("child::" + XmlKeywordListElement);

            if (contains == null)
            {
                return;
            }

            // Only non-empty Keyword elements are added, after trimming.
            foreach (XPathNavigator keyword in contains.SelectChildren(XPathNodeType.Element))
            {
                if (keyword != null && !keyword.IsEmptyElement && XmlKeywordElement.Equals(keyword.Name))
                {
                    component.AddUserKeyword(keyword.Value.Trim());
                }
            }
        }
        #pragma warning restore 612,618
        #endregion

        #region Writing

        private XElement WriteLibrary()
        {
            // Version is added before WriteComponent appends ID, which the Library alternative of
            // the rename pattern allows for.
            return WriteComposite(Library, new XElement(XmlLibraryElementName, new XAttribute("Version", Library.Version)));
        }

        private static XElement WriteDirectory(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory directory)
        {
            // A null directory yields null, which WriteComposite leaves out.
            return directory == null ? null : WriteComposite(directory, new XElement(XmlDirectoryElementName));
        }

        private static XElement WriteControl(Control control)
        {
            // ImageData and ControlData become the first child elements, and WriteComponent
            // appends Description and Keywords after them.
            return control == null ? null : WriteComponent(control, new XElement(XmlControlElementName,
                new XAttribute(XmlUserTypeAttribute, control.UserType),
                new XElement(XmlImageElement, new XCData(Convert.ToBase64String(control.PictureData, Base64FormattingOptions.InsertLineBreaks))),
                new XElement(XmlControlDataElement, new XCData(control.ControlData.ToString()))
                ));
        }

        /// <summary>
        /// Writes the shared data first, then one element per child in Children order. Anything
        /// that isn't a Control is cast to Directory, and a failed cast gives null and is skipped.
        /// </summary>
        private static XElement WriteComposite(Composite composite, XElement element)
        {
            WriteComponent(composite, element);

            foreach (var item in composite.Children)
            {
                XElement xe;
                if (item is Control)
                {
                    xe = WriteControl(item as Control);
                }

                else
                {
                    xe = WriteDirectory(item as Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory);
                }

                if (xe != null)
                {
                    element.Add(xe);
                }
            }

            return element;
        }

        /// <summary>
        /// ID is the first attribute added, so directories match the ID-first alternative of the
        /// rename pattern. The same element is returned so callers can nest it directly.
        /// </summary>
        private static XElement WriteComponent(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component component, XElement element)
        {
            #pragma warning disable 612,618
            element.Add(
                new XAttribute(XmlIdAttribute, Convert.ToBase64String(component.Id.ToByteArray())),
                new XAttribute(XmlNameAttribute, component.Name),
                new XAttribute(XmlAuthorAttribute, component.Author),
                new XAttribute(XmlCompanyAttribute, component.Company),
                new XAttribute(XmlProductVersionAttribute, component.ProductInfo.VersionString(3)),
                new XAttribute(XmlProductNameAttribute, component.ProductInfo.Name),
                new XAttribute(XmlCreationTimeAttribute, component.ControlCreated),
                    new XElement(XmlDescriptionElement, component.Description),
                    new XElement(XmlKeywordListElement,
                        component.UserKeywords.Select(new Func<String, XElement>(kw => new XElement(XmlKeywordElement, kw))))
                    );
            #pragma warning restore 612,618
            return element;
        }
        #endregion
        #endregion
    }
}
