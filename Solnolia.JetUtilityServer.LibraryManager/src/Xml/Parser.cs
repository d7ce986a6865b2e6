/*
 * Loads, saves and re-identifies control libraries stored as XML. The static Parser locks the
 * library's Gate and asks the library's file object to supply a reader, a writer or the old
 * content. It hands the XML to a format-specific IParser that GetParser picks from the root
 * element's Version attribute: at most 1.0 goes to Parser1, at most 2.0 to Parser2, and anything
 * newer is refused. Parser1 handles the nested 1.0 layout, where every child item sits in a
 * SubElements/SubElement wrapper. Failures in the public entry points are traced and reported as
 * false or dropped, not thrown.
 */
namespace Solnolia.JetUtilityServer.LibraryManager.Xml
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;
    using System.Xml.XPath;
    using System.Xml.Linq;

    using Solnolia.JetUtilityServer.LibraryManager.DataClasses;

    /// <summary>
    /// Load, Write and ImportLibrary all lock the same library.Gate, so these three operations on
    /// one library run one at a time.
    /// </summary>
    internal static class Parser
    {
        #region Constants 

        /// <summary>
        /// GetParser reads this root attribute to choose a parser, and both formats write an
        /// attribute of this name on their root element.
        /// </summary>
        internal const string LibraryVersionAttribute = "Version";
        #endregion

        #region Fields

        /// <summary>
        /// Load, Write and ImportLibrary report their errors through this source instead of
        /// rethrowing them.
        /// </summary>
        private static readonly TraceSource Tracer = new TraceSource("LibraryParser");

        /// <summary>
        /// GetParser accepts versions up to this one and throws NotSupportedException for any
        /// higher version.
        /// </summary>
        internal static readonly Version MaxSupportedVersion = Parser2.MaxVersion;

        /// <summary>
        /// This is the fallback when the Version attribute is missing or can't be parsed, so such
        /// files are treated as 1.0 and read by Parser1.
        /// </summary>
        private static readonly Version MinVersion = new Version(1, 0);
        #endregion

        #region Methods

        static Version CreateVersionFromString(string strVersion)
        {
            // GetAttribute returns an empty string when the attribute is absent, so a file without
            // Version ends here.
            if (string.IsNullOrWhiteSpace(strVersion))
            {
                return MinVersion;
            }

            // A decimal comma is accepted, so "1,5" is read as 1.5.
            var version = strVersion.Replace(",", ".");

            // Version.TryParse rejects a single component, so "2" is extended to "2.0".
            if (!version.Contains("."))
            {
                version += ".0";
            }
            else
            {
                // Dots at either end are stripped, so "2.1." becomes "2.1"; an inner empty part
                // such as "2..1" still fails below.
                version = version.Trim('.');
            }

            Version convertedVersion;
            // Text that still can't be parsed, such as a letter in one part, gives MinVersion
            // rather than an error.
            return !Version.TryParse(version, out convertedVersion) ? MinVersion : convertedVersion;
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Loads a library.
        /// </summary>
        /// <param name="library">The library.</param>
        /// <param name="reload">Set true, if the will reload.</param>
        public static bool Load(Library library, bool reload)
        {
            // The Gate is held for the whole parse and copy, so a concurrent Write or
            // ImportLibrary on the same library waits until the members have been replaced.
            lock (library.Gate)
            {
                try
                {
                    // The value ReadLibrary returns is passed straight through. Any exception from
                    // the file layer or from parsing reaches the catch below and becomes false.
                    return library.File.ReadLibrary(
                        xmlReader =>
                        {
                            var document = new XPathDocument(xmlReader);
                            var nav = document.CreateNavigator();
                            // GetParser moves nav onto the root element and stores the file's
                            // version in library.Version; Read then starts from that element.
                            var parser = GetParser(nav, library);
                            if (reload)
                            {
                                // When reloading, the parse fills an empty Library that carries
                                // only the old name, instead of adding to the existing tree in
                                // library.
                                parser.Library = new Library {Name = library.Name};
                            }
                            parser.Read(nav);
                            if (reload)
                            {
                                // RecreatePath runs only after Read has built the whole tree,
                                // including each item's Parent link.
                                parser.Library.RecreatePath();
                            }
                            // Copying into the caller's instance means that every reference to
                            // library held elsewhere sees the loaded content.
                            library.DeepCopyMembersFrom(parser.Library);
                        });
                }
                catch (Exception ex)
                {
                    // The failure is only traced, so callers learn of it solely through the false
                    // result.
                    Tracer.TraceEvent(
                        TraceEventType.Error,
                        0,
                        "Failed to load Library: " + library.File.FilePathName + Environment.NewLine + "InnerException:" +
                        Environment.NewLine + ex);
                    return false;
                }
            }
        }


        /// <summary>
        ///     Writes the library.
        /// </summary>
        /// <param name="library">The library.</param>
        public static bool Write(Library library)
        {
            // Writing always goes through Parser1, so the file is saved in the 1.0 layout and
            // Parser1.Write sets library.Version to 1.0, whatever version was loaded.
            lock (library.Gate)
            {
                try
                {
                    return library.File.WriteLibrary(new Parser1 {Library = library}.Write);
                }
                catch (Exception ex)
                {
                    Tracer.TraceEvent(
                        TraceEventType.Error,
                        0,
                        "Failed to write Library: " + library.File.FilePathName + Environment.NewLine + "InnerException:" +
                        Environment.NewLine + ex);
                    return false;
                }
            }
        }

        /// <summary>
        ///     Imports the library.
        /// </summary>
        /// <param name="library">The library.</param>
        public static void ImportLibrary(Library library)
        {
            lock (library.Gate)
            {
                try
                {
                    // The callback receives the file's previous content and must return the
                    // rewritten XML. Null input, or a null result from the parser, becomes a
                    // FileLoadException, which the catch below traces.
                    library.File.ImportLibrary(oldContent =>
                    {
                        if (oldContent == null)
                        {
                            throw new FileLoadException(library.File.FilePathName);
                        }

                        // Parsing fails with an exception if the content carries a DTD, and no
                        // external resources are resolved.
                        var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                        // The navigator is needed only so GetParser can read the root Version; the
                        // rewrite itself works on the raw string.
                        var document = new XPathDocument(XmlReader.Create(new StringReader(oldContent.ToString()), readerSettings));
                        var tmpNav = document.CreateNavigator();

                        // As in Load, this also overwrites library.Version with the version found
                        // in the old content.
                        IParser parser = GetParser(tmpNav, library);

                        StringBuilder sb = parser.ReplaceLibraryAttributes(oldContent.ToString());
                        
                        if (sb == null)
                        {
                            throw new FileLoadException(library.File.FilePathName);
                        }

                        return sb;
                    });
                }
                catch (Exception ex)
                {
                    // Failures are traced with the same text as a failed load and are not reported
                    // to the caller in any other way.
                    Tracer.TraceEvent(
                        TraceEventType.Error,
                        0,
                        "Failed to load Library: " + library.File.FilePathName + Environment.NewLine + "InnerException:" +
                        Environment.NewLine + ex);
                }
            }
        }
        #endregion

        #region Parser

        private static IParser GetParser(XPathNavigator rootNav, Library library)
        {
            // This moves from the document node to the root element, and the caller's navigator
            // stays there for Read; a document without a root element is rejected.
            if (!rootNav.MoveToFirstChild()) throw new XmlException("Cannot find Rootnode");
            // The version is stored on the library as a side effect, before the format is chosen.
            library.Version = CreateVersionFromString(rootNav.GetAttribute(LibraryVersionAttribute, rootNav.NamespaceURI));

            // The thresholds are checked in ascending order. For example, 1.0 picks Parser1, 1.5
            // and 2.0 pick Parser2, and 2.1 throws. Because a Version with a build part compares
            // above one without, "1.0.0" goes to Parser2 and "2.0.0" throws.
            if (Parser1.MaxVersion.CompareTo(library.Version) >= 0)
            {
                return new Parser1 {Library = library};
            }

            if (Parser2.MaxVersion.CompareTo(library.Version) >= 0)
            {
                return new Parser2 {Library = library};
            }

            throw new NotSupportedException("Libraryversion");
        }

        #endregion
    }

    /// <summary>
    /// This reads the 1.0 layout. The root Library element holds only Type and Version, and the
    /// library's own data sits on its JVLibrary child. Each child item is a SubElement whose Type
    /// names JVLibDirectory or JVLibControl, and the item's data is on that SubElement's first
    /// child.
    /// </summary>
    internal class Parser1 : IParser
    {
        #region Constants

        /// <summary>
        /// GetParser sends every file whose version is at most this value here, and Write stamps
        /// this value on the library before serialising.
        /// </summary>
        internal static readonly Version MaxVersion = new Version(1, 0);

        private const string XmlLibraryElementName = "Library";

        private const string XmlDirectoryElementName = "Directory";

        private const string XmlControlElementName = "Control";

        /// <summary>
        /// This name serves both as the element holding the library's data and as the root's Type
        /// value.
        /// </summary>
        private const string XmlLibraryTypeName = "JVLibrary";

        private const string XmlDirectoryTypeName = "JVLibDirectory";

        private const string XmlControlTypeName = "JVLibControl";

        private const string XmlUserTypeAttribute = "UserType";

        private const string XmlControlDataElement = "ControlData";

        private const string XmlImageElement = "ImageData";

        private const string XmlSubListElement = "SubElements";

        private const string XmlSubElement = "SubElement";

        private const string XmlSubElementTypeAttribute = "Type";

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

        /// <summary>
        /// Together with the end node, this builds the literal keyword markup that
        /// ReplaceLibraryAttributes searches for and substitutes.
        /// </summary>
        private const string XmlKeywordStartNode = "<Keyword>";

        private const string XmlKeywordEndNode = "</Keyword>";

        /// <summary>
        /// A regex match that contains this text is an ID match; MatchFounded uses it to tell ID
        /// matches from keyword matches.
        /// </summary>
        private const string RegexIdPattern = " ID=\"";

        private const string RegexMatchIdPattern = "(<JVLibControl ID=\"|<JVLibDirectory ID=\"|<JVLibrary ID=\")\\S{24}\"";
        #endregion

        /// <summary>
        /// This is the target of Read and the source of Write, and Parser sets it before calling
        /// either.
        /// </summary>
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
        /// ReplaceLibraryAttributes sets this only for the duration of its Regex.Replace call, so
        /// MatchFounded can return it; it is null otherwise.
        /// </summary>
        private string NewKwPattern { get; set; }

        /// <summary>
        /// Returns the library XML renamed after the current file and given fresh IDs. The
        /// JVLibrary Name attribute is replaced, a keyword equal to the old name is renamed, and
        /// every library, directory and control ID is regenerated. Returns null if there is no root
        /// or no JVLibrary element under it.
        /// </summary>
        public StringBuilder ReplaceLibraryAttributes(string libraryContent)
        {
            string oldLibraryname = string.Empty;

            using (var sr = new StringReader(libraryContent))
            {
                var doc = XDocument.Load(sr);
                if (doc.Root == null)
                {
                    return null;
                }

                var libType = doc.Root.Element(XmlLibraryTypeName);
                if (libType == null)
                {
                    return null;
                }

                var libName = libType.Attribute(XmlNameAttribute);
                if (libName != null)
                {
                    oldLibraryname = libName.Value;
                }

                // The new name is set on the element before serialising, so doc.ToString() below
                // already carries it.
                libType.SetAttributeValue(XmlNameAttribute, Library.File.FileNameWithoutExtension);
                // The old name is escaped because it goes into a regular expression; an old name
                // "A.B" matches only the literal <Keyword>A.B</Keyword>.
                var oldKwPattern = Regex.Escape(XmlKeywordStartNode + oldLibraryname + XmlKeywordEndNode);
                NewKwPattern = XmlKeywordStartNode + Library.File.FileNameWithoutExtension + XmlKeywordEndNode;

                // IDs are the base64 of a 16-byte Guid, which is always exactly 24 characters.
                // WriteControl puts UserType before ID, so the control alternative allows
                // attributes before ID; directories and the library must have ID as their first
                // attribute to match.
                var pattern = "(" + oldKwPattern + "|(<JVLibControl[^>]*? ID=\"|<JVLibDirectory ID=\"|<JVLibrary ID=\")\\S{24}\")";

                // Matching runs on the text serialised from doc, not on libraryContent, so
                // attribute order and quoting follow XDocument's output.
                var result = new StringBuilder(Regex.Replace(doc.ToString(), pattern, MatchFounded));
                NewKwPattern = null;

                return result;
            }
        }

        private string MatchFounded(Match m)
        {
            if (m.Value.Contains(RegexIdPattern))
            {
                // This drops the 24 ID characters plus the closing quote, 25 characters in all,
                // keeping for example <JVLibDirectory ID=".
                var head = m.Value.Substring(0, m.Value.Length - 25);
                // Encoded without line breaks, a 16-byte Guid gives 24 characters, the same length
                // the pattern accepted.
                var guid = Convert.ToBase64String(Guid.NewGuid().ToByteArray(), Base64FormattingOptions.None);

                return head + guid + "\"";
            }

            if (m.Value.Contains(XmlKeywordStartNode))
            {
                return NewKwPattern;
            }

            // Every alternative of the pattern contains one of the two markers checked above, so
            // this is only a fallback.
            return string.Empty;
        }

        #region Parser

        #region Reading

        /// <summary>
        /// Expects nav on the root Library element and moves it to the JVLibrary child, where the
        /// library's data and SubElements are; any other shape throws XmlException.
        /// </summary>
        private void ReadLibrary(XPathNavigator nav)
        {
            if (!nav.Name.Equals(XmlLibraryElementName, StringComparison.Ordinal) || !nav.MoveToFirstChild() || !nav.Name.Equals(XmlLibraryTypeName, StringComparison.Ordinal)) throw new XmlException("RootNode must be a Library");
            
            ReadComposite(Library, nav);
        }

        private static void ReadDirectory(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory directory, XPathNavigator nav)
        {
            ReadComposite(directory, nav);
        }

        /// <summary>
        /// The shared attributes are read first. ImageData and ControlData are optional, and the
        /// current values stay when either is absent.
        /// </summary>
        private static void ReadControl(Control control, XPathNavigator nav)
        {
            ReadComponent(control, nav);
            control.UserType = nav.GetAttribute(XmlUserTypeAttribute, nav.NamespaceURI);

            var imgData = nav.SelectSingleNode("child::" + XmlImageElement);
            if (imgData != null)
            {
                // Convert.FromBase64String skips the line breaks that WriteControl inserts into
                // this text.
                control.PictureData = Convert.FromBase64String(imgData.Value);
            }

            imgData = nav.SelectSingleNode("child::" + XmlControlDataElement);
            if (imgData != null)
            {
                control.ControlData = imgData.Value;
            }
        }

        /// <summary>
        /// Builds the children from the SubElements list. Each SubElement's Type chooses the class,
        /// and directories recurse back into this method through ReadDirectory.
        /// </summary>
        private static void ReadComposite(Composite composite, XPathNavigator nav)
        {
            ReadComponent(composite, nav);
            var contains = nav.SelectSingleNode("child::" + XmlSubListElement);

            if (contains == null)
            {
                return;
            }

            foreach (XPathNavigator iterator in contains.SelectChildren(XmlSubElement, contains.NamespaceURI))
            {
                var type = iterator.GetAttribute(XmlSubElementTypeAttribute, iterator.NamespaceURI);

                Component component;
                // The comparison is ordinal and case-sensitive. Any other Type, including a
                // missing attribute, aborts the whole load.
                if (string.Equals(XmlDirectoryTypeName, type, StringComparison.Ordinal))
                {
                    component = new Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory();
                }
                else if (string.Equals(XmlControlTypeName, type, StringComparison.Ordinal))
                {
                    component = new Control();
                }
                else
                {
                    throw new NotSupportedException(iterator.Name + " is not a valid Childelement name");
                }

                // Parent is set before the child's own data and children are read.
                component.Parent = composite;

                // This moves into the wrapped JVLibDirectory or JVLibControl element, and a
                // SubElement without children is rejected.
                if (!iterator.MoveToFirstChild()) throw new NotSupportedException(iterator.Name + " is not a valid Childelement name");

                if (component is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory)
                {
                    ReadDirectory(component as Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory, iterator);
                }
                else if (component is Control)
                {
                    ReadControl(component as Control, iterator);
                }
                else
                {
                    throw new NotSupportedException(iterator.Name + " is not a valid Childelement name");
                }

                // Inserting at ~index, the complement of a negative result, keeps Children in
                // BinarySearch order; a result of -3 inserts at position 2. If an equal item is
                // already present, the result is non-negative and the new item is not added.
                var index = composite.Children.BinarySearch(component);

                if (index < 0)
                {
                    composite.Children.Insert(~index, component);
                }
            }
        }


        private static void ReadComponent(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component component, XPathNavigator nav)
        {
            // The ID must be base64 that decodes to exactly 16 bytes; otherwise the Guid
            // constructor throws and the load fails.
            component.Id = new Guid(Convert.FromBase64String(nav.GetAttribute(XmlIdAttribute, nav.NamespaceURI)));
            component.Name = nav.GetAttribute(XmlNameAttribute, nav.NamespaceURI);
            // DateTime.Parse uses the current culture. The writers pass a DateTime to XAttribute,
            // which formats it as an ISO 8601 date-time string.
            component.ControlCreated = DateTime.Parse(nav.GetAttribute(XmlCreationTimeAttribute, nav.NamespaceURI));
            component.Author = nav.GetAttribute(XmlAuthorAttribute, nav.NamespaceURI);
            component.Company = nav.GetAttribute(XmlCompanyAttribute, nav.NamespaceURI);
            component.ProductInfo = new Common.ProductVersionInfo.ProductInfo(
                nav.GetAttribute(XmlProductVersionAttribute, nav.NamespaceURI), 
                nav.GetAttribute(XmlProductNameAttribute, nav.NamespaceURI));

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

            // Only non-empty Keyword elements count, and each is trimmed and passed to
            // AddUserKeyword; other child elements are ignored.
            foreach (XPathNavigator keyword in contains.SelectChildren(XPathNodeType.Element))
            {
                if (keyword != null && !keyword.IsEmptyElement && XmlKeywordElement.Equals(keyword.Name))
                {
                    component.AddUserKeyword(keyword.Value.Trim());
                }
            }
        }

        #endregion

        #region Writing

        /// <summary>
        /// Fills the JVLibrary element first, then wraps it in the Library root, which carries Type
        /// and the Version that Write has just set.
        /// </summary>
        private XElement WriteLibrary()
        {
            var root = new XElement(XmlLibraryTypeName); // Type

            WriteComposite(Library, root);

            return new XElement(XmlLibraryElementName,
                new XAttribute(XmlSubElementTypeAttribute, XmlLibraryTypeName), // +Type
                new XAttribute("Version", Library.Version), // + Version
                root
                );
        }

        private static void WriteDirectory(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory directory, XElement element)
        {
            WriteComposite(directory, element);
        }

        /// <summary>
        /// UserType is added before the shared attributes, so it comes before ID, which the control
        /// alternative of the rename pattern allows for.
        /// </summary>
        private static void WriteControl(Control control, XElement element)
        {
            if (control == null)
            {
                return;
            }

            element.Add(new XAttribute(XmlUserTypeAttribute, control.UserType)); // + UserType      

            WriteComponent(control, element);

            // A null PictureData is written as an empty ImageData. The image is base64 with line
            // breaks, and both payloads go into CDATA sections.
            element.Add(new XElement(XmlImageElement, new XCData(Convert.ToBase64String(control.PictureData ?? new byte[0], Base64FormattingOptions.InsertLineBreaks))),
                        new XElement(XmlControlDataElement, new XCData(control.ControlData.ToString())));                 
        }

        /// <summary>
        /// Adds the shared data, then one SubElements list with a SubElement wrapper for each
        /// child. No list is written when there are no children, and the reader then finds none.
        /// </summary>
        private static void WriteComposite(Composite composite, XElement element)
        {
            WriteComponent(composite, element);

            if (composite.Children.Count <= 0)
            {
                return;
            }

            var subListElement = new XElement(XmlSubListElement); // SubElements
            XElement subElement;

            foreach (var item in composite.Children)
            {
                // Items that are neither Directory nor Control are left out of the file.
                if (item is Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory)
                {
                    subElement = new XElement(XmlDirectoryTypeName); // Type          
                    subListElement.Add(new XElement(XmlSubElement, new XAttribute(XmlSubElementTypeAttribute, XmlDirectoryTypeName), subElement));
                    WriteDirectory(item as Solnolia.JetUtilityServer.LibraryManager.DataClasses.Directory, subElement);
                }
                else if (item is Control)
                {
                    subElement = new XElement(XmlControlTypeName); // Type                
                    subListElement.Add(new XElement(XmlSubElement, new XAttribute(XmlSubElementTypeAttribute, XmlControlTypeName), subElement));
                    WriteControl(item as Control, subElement);
                }
            }

            element.Add(subListElement);
        }

        /// <summary>
        /// ID is the first attribute added, which the directory and library alternatives of the
        /// rename pattern rely on. The Keywords element is written even when it is empty.
        /// </summary>
        private static void WriteComponent(Solnolia.JetUtilityServer.LibraryManager.DataClasses.Component component, XElement element)
        {
            element.Add(new XAttribute(XmlIdAttribute, Convert.ToBase64String(component.Id.ToByteArray())), // + ID
                        new XAttribute(XmlNameAttribute, component.Name), //+ Name
                        new XAttribute(XmlAuthorAttribute, component.Author), //+ Author 
                        new XAttribute(XmlCompanyAttribute, component.Company), //+ Company
                        new XAttribute(XmlProductVersionAttribute, component.ProductInfo.VersionString(3)), // + Productversion
                        new XAttribute(XmlProductNameAttribute, component.ProductInfo.Name), // + ProdcutName
                        new XAttribute(XmlCreationTimeAttribute, component.ControlCreated), // + Controlcreated 
                        new XElement(XmlDescriptionElement, component.Description), // Description
                        new XElement(XmlKeywordListElement, // Keywords
                            component.UserKeywords.Select(new Func<String, XElement>(kw => new XElement(XmlKeywordElement, kw)))));
        }

        #endregion
        #endregion
    }
}
