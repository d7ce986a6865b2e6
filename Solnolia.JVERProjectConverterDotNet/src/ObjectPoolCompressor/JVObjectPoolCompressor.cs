/*
 * Merges duplicate font, line and fill style objects in an XML object pool file. The pool is
 * loaded once, then each style class is scanned and every object whose Property list matches an
 * earlier kept object is mapped to that object's ID. The mappings are written to a separate log
 * file, references in the pool are rewritten to the kept IDs, the duplicates are removed, and the
 * pool is saved back over the same path. All steps share the loaded document and the ID
 * dictionaries, so they must run in the order CompressObjectPool calls them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using Solnolia.Common.Components.Xml;
using Solnolia.JVERProjectConverterDotNet.Singletons;

namespace Solnolia.JVERProjectConverterDotNet.ObjectPoolCompressor
{
	internal class JVObjectPoolCompressor
	{
        #region Constructors
        public JVObjectPoolCompressor()
        {
            _props2ReplaceableObjectIDs = new Dictionary<string, Dictionary<uint, uint>>();
            _id2NonRemovableStyles = new Dictionary<uint, XElement>();
            _id2RemovableStyles = new Dictionary<uint, XElement>();
            _propertyComparer = new PropertyComparer();
        }

        #endregion Constructors

        #region Methods
        #region Public
        /// <summary>
        /// Does nothing if Initialize fails, and exceptions from loading are not caught here. Any
        /// failure in the later steps is logged instead of thrown, and the pool file is then not
        /// saved, although the replacement log may already have been written.
        /// </summary>
        public void CompressObjectPool(string objectPoolFullPath)
        {
            if (Initialize(objectPoolFullPath))
            {
                try
                {
                    CompressProperties("CFontStyle");
                    CompressProperties("CLineStyle");
                    CompressProperties("CFillStyle");
                    EditCompressionSelection();
                    ResolveObjectReferences();
                    RemoveCompressedObjects();
                    XmlUtils.SaveFormatted(_objectPoolXDocument, _objectPoolFullPath);
                }
                catch (Exception e)
                {
                    CJVConversionLogger.Instance().Log(JVConversionItem.ObjectPoolCompressor, JVMessagetype.Exception, e.ToString());
                }
            }
        }

        #endregion Public

        #region Private
        /// <summary>
        /// Returns false for a null or empty path or a document without a root. On success it
        /// clears the maps from any earlier run, so one instance can compress several pools in
        /// turn.
        /// </summary>
        private Boolean Initialize(string objectPoolFullPath)
        {
            if (!String.IsNullOrEmpty(objectPoolFullPath))
            {
                _objectPoolFullPath = objectPoolFullPath;
                // DTDs are parsed, but with a null resolver no external resources are fetched.
                // Whitespace is dropped, and SaveFormatted lays the output out again.
                XmlReaderSettings readerSettings = new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Parse,
                    XmlResolver = null,
                    IgnoreWhitespace = true
                };
                using (XmlReader reader = XmlReader.Create(_objectPoolFullPath, readerSettings))
                {
                    _objectPoolXDocument = XDocument.Load(reader);
                }
                if (_objectPoolXDocument.Root != null)
                {
                    // This is a lazy query, so every later use walks the current tree again and
                    // sees any changes made by earlier steps.
                    _objects = _objectPoolXDocument.Root.Elements("Objects").Elements("Object");
                    _props2ReplaceableObjectIDs.Clear();
                    _id2NonRemovableStyles.Clear();
                    _id2RemovableStyles.Clear();
                    return (true);
                }
            }
            return (false);
        }

        /// <summary>
        /// Each class name may be passed only once per Initialize, because the Add into
        /// _props2ReplaceableObjectIDs throws on a repeated key.
        /// </summary>
        private void CompressProperties(string propertyToCompress)
        {
            Dictionary<uint, uint> replaceableObjectIDs = new Dictionary<uint, uint>();
            Dictionary<uint, uint> replaced4ObjectID = new Dictionary<uint, uint>();

            // The inner map is registered before it is filled. Because the dictionary holds a
            // reference to it, the log writer later sees every entry added below.
            _props2ReplaceableObjectIDs.Add(propertyToCompress, replaced4ObjectID);

            IEnumerable<XElement> propertyObjects = from o in _objects
                                                    where (o.Attribute("Class").Value == propertyToCompress)
                                                    select o;

            IEnumerable<uint> objectIDs = from i in propertyObjects select Convert.ToUInt32(i.Attribute("JVS-ID").Value);
            List<uint> list = objectIDs.ToList<uint>();

            // IDs already marked as duplicates are skipped, so the first ID of a group stays the
            // kept one. For example, if objects 5, 7 and 9 exist and 7 matches 5, then 7 maps to 5
            // at ID 5 and is skipped when its turn comes, while 9 is still compared.
            foreach (uint objectID in list)
            {
                if (!replaceableObjectIDs.ContainsKey(objectID))
                {
                    IEnumerable<XElement> otherObjects = from i in propertyObjects where (Convert.ToUInt32(i.Attribute("JVS-ID").Value) == objectID) select i;
                    IEnumerable<XElement> remainingObjects = from i in propertyObjects where (Convert.ToUInt32(i.Attribute("JVS-ID").Value) != objectID) select i;

                    List<XElement> nonRemovableStyles = otherObjects.ToList<XElement>();
                    foreach (XElement nonRemovableStyle in nonRemovableStyles)
                    {
                        if (!_id2NonRemovableStyles.ContainsKey(objectID))
                        {
                            _id2NonRemovableStyles.Add(objectID, nonRemovableStyle);
                        }

                        List<XElement> removableStyles = remainingObjects.ToList<XElement>();

                        foreach (XElement removableStyle in removableStyles)
                        {
                            // Two styles are equal when their Property descendants match pairwise,
                            // in order and in number, under PropertyComparer. Attributes of the
                            // Object element itself are not compared.
                            bool bEqual = nonRemovableStyle.Descendants("Property").SequenceEqual(removableStyle.Descendants("Property"), _propertyComparer);
                            if (bEqual)
                            {
                                uint removableID = Convert.ToUInt32(removableStyle.Attribute("JVS-ID").Value);
                                replaceableObjectIDs.Add(removableID, removableID);

                                // Only the first match recorded for a duplicate ID decides which
                                // object replaces it.
                                if (!replaced4ObjectID.ContainsKey(removableID))
                                {
                                    replaced4ObjectID.Add(removableID, objectID);

                                    if (!_id2RemovableStyles.ContainsKey(objectID))
                                    {
                                        _id2RemovableStyles.Add(removableID, removableStyle);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void EditCompressionSelection()
        {
            return;
        }

        /// <summary>
        /// The map must be filled by WriteReplacementLogfile before either resolver reads it, so
        /// the order of these calls matters.
        /// </summary>
        private void ResolveObjectReferences()
        {
            Dictionary<uint, uint> replaceableOjectID2ObjectIDMap = new Dictionary<uint, uint>(); ;
            WriteReplacementLogfile(replaceableOjectID2ObjectIDMap);
            ResolveObjectReferencesObjectPoolRootElements(replaceableOjectID2ObjectIDMap);
            ResolveObjectReferencesInMacroCommands(replaceableOjectID2ObjectIDMap);
            return;
        }

        /// <summary>
        /// Runs only after the references have been rewritten. It detaches from the tree each
        /// element recorded as removable.
        /// </summary>
        private void RemoveCompressedObjects()
        {
            foreach (XElement removableStyle in _id2RemovableStyles.Values)
            {
                removableStyle.Remove();
            }
        }

        /// <summary>
        /// Builds a log with one element per compressed class, each holding one Replaced entry per
        /// old-to-new ID pair. While doing so it copies every pair into the flat map it was given.
        /// A duplicate ID appearing under two classes would make that Add throw.
        /// </summary>
        private void WriteReplacementLogfile(Dictionary<uint, uint> replaceableOjectID2ObjectIDMap)
        {
            XmlDocument compressiondoc = new XmlDocument();
            compressiondoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><ObjectPool-Compression-Log></ObjectPool-Compression-Log>");
            XmlElement compressionlog = compressiondoc.DocumentElement;

            if (compressionlog != null)
            {
                foreach (string propertytype in _props2ReplaceableObjectIDs.Keys)
                {
                    XmlNode instance = compressiondoc.CreateElement(propertytype);
                    compressionlog.AppendChild(instance);
                    Dictionary<uint, uint> replaced4Id = _props2ReplaceableObjectIDs[propertytype];

                    foreach (uint oldid in replaced4Id.Keys)
                    {
                        XmlNode replacement = compressiondoc.CreateElement("Replaced");

                        XmlAttribute oldidattr = compressiondoc.CreateAttribute("Old_ID");
                        XmlAttribute newidattr = compressiondoc.CreateAttribute("New_ID");

                        oldidattr.Value = oldid.ToString();
                        newidattr.Value = replaced4Id[oldid].ToString();

                        instance.AppendChild(replacement);
                        replacement.Attributes.Append(oldidattr);
                        replacement.Attributes.Append(newidattr);

                        replaceableOjectID2ObjectIDMap.Add(oldid, replaced4Id[oldid]);
                    }
                }
            }

            // Picks a file name of the form ObjectPoolCompression_N.xml in the pool's folder that
            // does not exist yet. Earlier logs are therefore kept. For example, if _1 and _2
            // exist, the loop ends at _3.
            int i = 1;
            string filename = string.Format("ObjectPoolCompression_{0}.xml", i);
            string fullFileName = Path.Combine(Path.GetDirectoryName(_objectPoolFullPath), filename);
            while (File.Exists(fullFileName))
            {
                filename = string.Format("ObjectPoolCompression_{0}.xml", i);
                fullFileName = Path.Combine(Path.GetDirectoryName(_objectPoolFullPath), filename);
                ++i;
            }
            XmlUtils.SaveFormatted(compressiondoc, fullFileName);
        }

        /// <summary>
        /// Rewrites each JVS-ID attribute of the matched elements that names a duplicate so that it
        /// names the kept object instead. The work runs in parallel through PLINQ, with each
        /// attribute changed by only one task.
        /// </summary>
        private void ResolveObjectReferencesObjectPoolRootElements(Dictionary<uint, uint> replaceableOjectID2ObjectIDMap)
        {
            var cmdObjIds = from o in _objects.Elements("Objects").Elements("Object").AsParallel<XElement>() select o.Attribute("JVS-ID");
            cmdObjIds.ForAll((XAttribute objref) =>
                                 {
                                     uint id = Convert.ToUInt32(objref.Value);
                                     if (replaceableOjectID2ObjectIDMap.ContainsKey(id))
                                     {
                                         objref.Value = replaceableOjectID2ObjectIDMap[id].ToString();
                                     }
                                 });
        }

        /// <summary>
        /// Inside CMacro objects, every Param named "Object ID" holds a target ID as its text.
        /// Those that point to a removed duplicate are redirected to the kept object. Non-numeric
        /// text makes Convert.ToUInt32 throw.
        /// </summary>
        private void ResolveObjectReferencesInMacroCommands(Dictionary<uint, uint> replaceableOjectID2ObjectIDMap)
        {
            IEnumerable<XElement> macros = from m in _objects where m.Attribute("Class").Value.Equals("CMacro") select m;
            var objrefs = from p in macros.Descendants("Param").AsParallel<XElement>() where p.Attribute("Name").Value.Equals("Object ID") select p;
            objrefs.ForAll((XElement objref) =>
                               {
                                   uint id = Convert.ToUInt32(objref.Value);
                                   if (replaceableOjectID2ObjectIDMap.ContainsKey(id))
                                   {
                                       objref.Value = replaceableOjectID2ObjectIDMap[id].ToString();
                                   }
                               });
        }

        #endregion Private
        #endregion Methods

        #region Fields
        private XDocument _objectPoolXDocument;
        /// <summary>
        /// Maps a style class name to its own map from duplicate ID to kept ID.
        /// </summary>
        private readonly Dictionary<string, Dictionary<uint, uint>> _props2ReplaceableObjectIDs;
        /// <summary>
        /// First element seen for each kept ID. It is filled but not read by the rest of this
        /// class.
        /// </summary>
        private readonly Dictionary<uint, XElement> _id2NonRemovableStyles;
        /// <summary>
        /// Duplicate ID mapped to the element that RemoveCompressedObjects detaches.
        /// </summary>
        private readonly Dictionary<uint, XElement> _id2RemovableStyles;
        private string _objectPoolFullPath;
        private readonly PropertyComparer _propertyComparer;
        private IEnumerable<XElement> _objects;
        #endregion Fields
	}
}
