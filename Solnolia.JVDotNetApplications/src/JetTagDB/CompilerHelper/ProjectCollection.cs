/*
 * Converts TagDB-style tag references into register-style tag text, using the tag items of
 * Project. StartCollection loads those items on a thread-pool task. ProjectCollectionDone is set
 * when that load ends, whether it succeeded, returned nothing or threw, and every lookup waits on
 * this event before it reads Tags. GetTagSource parses a reference with TagDbTagValidator and
 * looks up the namespace and then the name in the two-level dictionary. It then rebuilds the
 * element from the item's kind and register address, keeping the indirect marker and the type and
 * dim attributes of the original. StartCollection must run before any lookup, because the wait has
 * no timeout.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;

namespace Solnolia.JVDotNetApplications.JetTagDB.CompilerHelper {

    [ComVisible(false)]
    public class ProjectCollection {

        /// <summary>
        /// Runs the shared TagDB pattern, which yields groups for namespace, name, indirect, type
        /// and dim.
        /// </summary>
        private static Match TagMatch(string tagDef) {
            return TagDbTagValidator.TagDbSourceValidator.Match(tagDef);
        }

        public ProjectCollection() {
            // Starts unsignalled, so lookups block until the first collection finishes.
            ProjectCollectionDone = new ManualResetEvent(false);               
        }

        public Project Project { get; set; }
        public LogDelegate Error { get; set; }
        public LogDelegate Warning { get; set; }
        /// <summary>
        /// The outer key is the tag namespace and the inner key is the tag name.
        /// </summary>
        public Dictionary<string, Dictionary<string, StxBaseItem>> Tags { get; set; }
        public ManualResetEvent ProjectCollectionDone { get; private set; }
       
        internal void StartCollection() {           
           // The task is not awaited. Its exceptions are not observed here, but the finally block
           // in Collect still releases the waiters.
           Task.Factory.StartNew(Collect);            
        }

        private void Collect() {
            try {
                if (Project == null) {
                    return;
                }
                // Cleared first, so that if GetProjectTagDbItems throws, lookups see null rather
                // than the items of an earlier collection.
                Tags = null;            
                Tags = Project.GetProjectTagDbItems();           
                if (Tags == null) {
                    Trace.WriteLine("TagDBCompilerHelper.Cannot get Tagitems of Project: " + Project.FilePath);
                }
            } finally {
                // Signalling in finally releases the waiting lookups even when loading fails.
                // Without it, GetTagSource would block forever.
                ProjectCollectionDone.Set();
            }
        }

        internal string GetTagSource(string tagDef) {
            if (string.IsNullOrWhiteSpace(tagDef)) {
                return null;
            }
            return GetTagSource(TagMatch(tagDef));
        }

        /// <summary>
        /// Both the namespace and the name group must have captured text. Any missing part gives
        /// null, not an empty string.
        /// </summary>
        private string GetTagSource(Match tagMatch) {
            if (tagMatch == null) {
                return null;
            }
            if (tagMatch.Success == false) {
                return null;
            }

            var nameSpaceMatch = TagDbTagValidator.GetNamespaceGroup(tagMatch);
            if (nameSpaceMatch == null || nameSpaceMatch.Success == false) {
                return null;
            }
            var nameMatch = TagDbTagValidator.GetNameGroup(tagMatch);
            if (nameMatch == null || nameMatch.Success == false) {
                return null;
            }

            // The captured group texts are used directly as dictionary keys.
            var tagItem = GetTagSource(nameSpaceMatch.Value, nameMatch.Value);
            if (tagItem != null) {
                return CreateTagSourceString(tagMatch, nameSpaceMatch, nameMatch, tagItem);
            }
            return null;
        }

        private StxBaseItem GetTagSource(string tagNameSpace, string tagName) {
            if (tagNameSpace == null) {
                return null;
            }
            if (tagName == null) {
                return null;
            }
            // Blocks the caller until Collect has finished. Lookups therefore never read a
            // half-loaded Tags.
            ProjectCollectionDone.WaitOne();
            if (Tags == null) {
                return null;
            }
            Dictionary<string, StxBaseItem> nameSpaceDic;
            // An unknown namespace returns null without any error report.
            if (Tags.TryGetValue(tagNameSpace, out nameSpaceDic)) {

                StxBaseItem tagItem;
                if (nameSpaceDic.TryGetValue(tagName, out tagItem) == false) {
                    // On a miss, HandleStructInStructError reports names that contain "[]" through
                    // Error. A second lookup then runs with the values left in the ref arguments.
                    HandleStructInStructError(ref tagNameSpace, ref tagName);
                    if (nameSpaceDic.TryGetValue(tagName, out tagItem) == false) {
                        return null;
                    }
                }
                return tagItem;
            }
            return null;
        }

        /// <summary>
        /// Trace for a Float item whose RegisterAddressString is "1000", with the input
        /// "&lt;JW:DTAG name='P%[Motor].Speed' dim='[4]'&gt;": Start, then "P", then "R1000", then
        /// "' dim='[4]", then "' type='REAL", then End, giving "&lt;JW:DTAG name='PR1000' dim='[4]'
        /// type='REAL'&gt;". Any failed argument gives null.
        /// </summary>
        private static string CreateTagSourceString(Match m, Group nameSpace, Group name, StxBaseItem item) {
            if(m == null || m.Success == false 
                || nameSpace == null || nameSpace.Success == false
                || name == null || name.Success == false
                || item == null)  {
                return null;
            }
           
            // The capacity of 30 is only an initial size, and the builder grows as needed.
            var str = new StringBuilder(30);
           
            str.Append(TagValidator.Start);
            if (TagValidator.IsIndirect(m)) {
                str.Append(TagValidator.IndirectIdentifer);
            }
            str.Append(CreateTypeChar(item));
            str.Append(item.RegisterAddressString);

            // A type attribute from the source element is copied through as written.
            var typeMatch = TagValidator.GetTypeGroup(m);
            if (typeMatch != null && typeMatch.Success) {
                str.Append(TagValidator.Type);
                str.Append(typeMatch.Value);
            }
            var dimensionMatch = TagValidator.GetDimensionGroup(m);
            if (dimensionMatch != null && dimensionMatch.Success) {
                str.Append(TagValidator.Dimension);
                str.Append(dimensionMatch.Value);
            }            
            // The attribute derived from the item's kind is appended after the copied type and dim
            // attributes.
            AppendTypeStr(item, str);
            str.Append(TagValidator.End);
            return str.ToString();
        }       
        
        /// <summary>
        /// Maps the item's kind to its area letter. Bool and Bit give 'B' only when the item is the
        /// matching concrete class, and 'F' otherwise. Float, Int and String all give 'R'. Any
        /// other kind, or an item without StxType, throws.
        /// </summary>
        private static char CreateTypeChar(StxBaseItem item) {
            if (item == null || item.StxType == null) {
                throw new ApplicationException("Cannot evaluate empty Item!");
            }
            switch (item.StxType.STXItemType) { 
                case STXItemType.Bool:
                    return item is StxBoolItem ? 'B' : 'F';
                case STXItemType.Bit:
                    return item is StxBitItem ? 'B' : 'F';
                case STXItemType.Flag:
                    return 'F';
                case STXItemType.Float:
                    return 'R';
                case STXItemType.Input:                 
                    return 'I';                
                case STXItemType.Int: 
                    return 'R';
                case STXItemType.Output:
                    return 'O';
                case STXItemType.String:
                    return 'R';
            }
            throw new ApplicationException("Cannot evaluate Itemtype: " + item.StxType.Name);            
        }

        /// <summary>
        /// Flag, Bool, Bit, Input and Output add type BOOL, Float adds REAL and String adds STRING.
        /// Int and any other kind add no type attribute.
        /// </summary>
        private static void AppendTypeStr(StxBaseItem item, StringBuilder str) {
            if (item == null || item.StxType == null) {
                throw new ApplicationException("Cannot evaluate empty Item!");
            }
            switch (item.StxType.STXItemType) {
                case STXItemType.Flag:          
                case STXItemType.Bool:              
                case STXItemType.Bit:                        
                case STXItemType.Input:
                case STXItemType.Output:
                    str.Append(TagValidator.Type);
                    str.Append(CommServiceTagValidator.BoolDataType);
                    break;
                case STXItemType.Float:                    
                    str.Append(TagValidator.Type);
                    str.Append(CommServiceTagValidator.RealDataType);
                    break;
                case STXItemType.String:
                    str.Append(TagValidator.Type);
                    str.Append(CommServiceTagValidator.StringDataType);
                    break;               
            }
        }

        /// <summary>
        /// Only names that contain "[]" are reported. Error receives code 3402 and the text
        /// "namespace.name", for example "Motor.Axis[].Pos". Nothing is reported when Error is
        /// null.
        /// </summary>
        private void HandleStructInStructError(ref string tagNameSpace, ref string tagName) {
            int first = tagName.IndexOf(@"[]", 0);
            if (first < 0) {
                return;
            }
            if (Error != null) {
                Error(3402, new object[] { tagNameSpace + "." + tagName });
            }            
        }
    }
   
}
