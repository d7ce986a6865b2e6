/*
 * Converts a comm-service document by following its include paths. Each PATH under an INCLUDES
 * element is rewritten relative to the new mask folder, and the file it names is converted by a
 * new instance of this class, so nested includes are handled recursively. The document is saved
 * whether or not resolving succeeds, and exceptions are logged instead of rethrown.
 */
using System;
using System.IO;
using System.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
// ReSharper disable InconsistentNaming

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    internal class JVCommServiceConverter : CJVBaseConverter
    {
        public JVCommServiceConverter(SJVConverterInitialData initialData)
            : base(initialData, JVConversionItem.CommService)
        {
        }

        /// <summary>
        /// Returns true only if every include was resolved without an exception. Start and Stop are
        /// logged in both cases.
        /// </summary>
        public override bool Convert()
        {
            var convertingSucceeded = false;

            Log(JVMessagetype.Start);

            try
            {
                ResolveIncludes();

                convertingSucceeded = true;
            }
            catch (Exception exception)
            {
                Log(JVMessagetype.Exception, exception.ToString());
                System.Diagnostics.Trace.WriteLine(exception.ToString());
            }
            finally
            {
                // Because the save is in finally, include paths already rewritten are still
                // written out when a later include throws.
                SaveDocument();
            }

            Log(JVMessagetype.Stop);
            return convertingSucceeded;
        }

        protected override void ResolveLinkedItems()
        {
        }

        private void ResolveIncludes()
        {
            var includesNodePath = string.Format("descendant::{0}/{1}",
                                                        ResXML.INCLUDES, ResXML.PATH);

            var includes = Document.DocumentElement
                                   .SelectNodes(includesNodePath);

            foreach (System.Xml.XmlNode include in includes)
            {
                ResolveInclude(include);
            }
        }

        /// <summary>
        /// Rewrites one include path and converts the file it points to, with the mask folders
        /// moved to that file's own folder.
        /// </summary>
        private void ResolveInclude(XmlNode includeNode)
        {
            // Both full paths are built from the original inner text before it is overwritten
            // below; swapping the order would resolve them from the rewritten value.
            var oldFileFullPath = Path.Combine(InitialData.OldMaskDir, includeNode.InnerText);
            var newFileFullPath = Path.Combine(InitialData.NewMaskDir, includeNode.InnerText);
            includeNode.InnerText = JetFileUtils.RelativePathTo(InitialData.NewMaskDir,
                                                                    newFileFullPath);
            var innerInitialData = InitialData;
            innerInitialData.Name = Path.GetFileName(includeNode.InnerText);
            // For inner text "sub/a.xml", the child's old and new mask folders become
            // OldMaskDir/sub and NewMaskDir/sub, so the child's own includes resolve relative to
            // that file.
            innerInitialData.OldMaskDir = Path.GetDirectoryName(oldFileFullPath);
            innerInitialData.NewMaskDir = Path.GetDirectoryName(newFileFullPath);
            var innerConverter = new JVCommServiceConverter(innerInitialData);
            // The child's result is ignored; its failures show up only in its own log entries.
            innerConverter.Convert();
        }
    }
}
