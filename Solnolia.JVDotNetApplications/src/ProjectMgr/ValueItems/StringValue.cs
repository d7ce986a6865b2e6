/*
 * A text value that may contain numbered placeholders in braces, each bound to a nested ValueItem
 * held in a dictionary keyed by that number. ReadXml rebuilds the text and the nested items from
 * NestedValue children. WriteXml writes them back out, splitting the text around each placeholder.
 * Clone copies the nested items through their own Clone. A value with any nested item counts as
 * non-static, which makes ValueComparer.CanCompare refuse it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
    /// <summary>
    /// Text and nested dynamic values
    /// </summary>
    [ComVisible(false)]
    public sealed class StringValue : ValueItem
    {
        /// <summary>
        /// Lazily matches each brace pair, and the group holds the text between the braces. So {12}
        /// yields 12, and a single match never spans two placeholders.
        /// </summary>
        private static readonly Regex ContainsDynamics = new Regex(@"\{(?<dynamicIndex>.*?)\}");
        internal const string XmlTypeName = "String";
        public const string DisplayTypeName = "String";

        #region DisplayName, DisplayType

        public override string DisplayName { get { return DisplayTypeName; } }
        public override string TypeName { get { return DisplayTypeName; } }

        #endregion

        #region Factory method

        internal static StringValue Create(string text)
        {
            if (text == null)
            {
                return null;
            }

            string value;
            // Text carrying the String type information is stripped to its value, and any other
            // text is kept whole, so non-null input always gives a value.
            return !CheckTypeInfo(text, DisplayTypeName, out value) ? new StringValue { Text = text } : new StringValue { Text = value };
        }

        #endregion

        public override string ToString()
        {
            return Value.ToString();
        }

        #region Properties

        public string Text { get; set; }

        #endregion

        #region ValueItem

        public override object Value { get { return Text; } }

        public override bool IsStaticValue { get { return !HasNestedDynamcis; } }

        public override void ReadXml(XmlNode myNode)
        {
            base.ReadXml(myNode);

            if (myNode.Attributes != null)
            {
                // The Value attribute must exist whenever the node has attributes.
                Text = myNode.Attributes["Value"].Value;
            }

            if (NestedValues == null)
            {
                NestedValues = new Dictionary<uint, ValueItem>();
            }

            foreach (XmlNode childNode in myNode.ChildNodes)
            {
                // Only NestedValue elements with content and a numeric Id count, and the item is
                // built from their first child.
                if (!childNode.Name.Equals("NestedValue", StringComparison.OrdinalIgnoreCase) ||
                    !childNode.HasChildNodes || childNode.Attributes == null)
                {
                    continue;
                }

                var myId = childNode.Attributes["Id"];

                uint nestedId;
                if (myId == null || !UInt32.TryParse(myId.Value, out nestedId))
                {
                    continue;
                }

                // Dictionary.Add throws when two NestedValue elements share an Id.
                NestedValues.Add(nestedId, ValueItem.Create(childNode.FirstChild));
            }
        }

        public override ValueItem Clone()
        {
            // Nested entries are cloned one by one, so the copy shares no nested item with the
            // original.
            var clonedString = Create(Text);

            if (NestedValues != null)
            {
                foreach (var nestedValue in NestedValues)
                {
                    clonedString.SetNestedValue(nestedValue.Key, nestedValue.Value.Clone());
                }
            }

            return clonedString;
        }

        #region Write Xml with nested items

        /// <summary>
        /// Turns one placeholder group into a NestedValue element carrying its Id and appends it to
        /// parentElement. It returns null when the group is not a number, no item is stored under
        /// it, the document is missing, or the item writes nothing.
        /// </summary>
        private XmlElement CreateNestedElement(XmlElement parentElement, Group nestedValueGroup)
        {
            ValueItem myNestedValue = null;
            var extractedId = ExtractSingleIndexFromString(nestedValueGroup.Value);

            if (extractedId != null)
            {
                myNestedValue = GetNestedValue(extractedId.Value);
            }

            if (myNestedValue == null)
            {
                return null;
            }

            if (parentElement.OwnerDocument == null)
            {
                return null;
            }

            var newValueElement = parentElement.OwnerDocument.CreateElement("NestedValue");
            newValueElement.SetAttribute("Id", extractedId.Value.ToString());

            // The nested item writes itself under the new element first, and the element is
            // appended only if that succeeded.
            return myNestedValue.WriteXml(newValueElement) != null ? parentElement.AppendChild(newValueElement) as XmlElement : null;
        }

        public override XmlElement WriteXml(XmlNode parentNode)
        {
            var valueElement = base.WriteXml(parentNode);
            if (valueElement == null)
            {
                return null;
            }

            if (valueElement.OwnerDocument == null)
            {
                return null;
            }

            // Without nested items, no Text attributes are written at all.
            if (NestedValues == null || NestedValues.Count < 1)
            {
                return valueElement;
            }

            // Each constant segment goes onto the element written just before it: for A{1}B{2}C,
            // the value element gets A, NestedValue 1 gets B and NestedValue 2 gets C. The minus
            // one and plus one step over the braces, because group indexes point inside them. For
            // example, group 1 at index 2 with length 1 gives segment length 2-0-1=1 and next
            // start 2+1+1=4.
            var lastConstPos = 0;
            var currentParentElement = valueElement;

            foreach (var nestedValueGroup in EnumerableNestedValueGroup(Text))
            {
                currentParentElement.SetAttribute("Text", Text.Substring(lastConstPos, nestedValueGroup.Index - lastConstPos - 1));

                // Nested elements are always appended to the value element, not chained under each
                // other.
                var nestedElement = CreateNestedElement(valueElement, nestedValueGroup);
                if (nestedElement == null)
                {
                    System.Diagnostics.Trace.WriteLine("Cannot create nested xmlelement");
                    // On failure the start position and target element stay unchanged, so the next
                    // segment runs from the same start and replaces this same Text attribute.
                    continue;
                }

                currentParentElement = nestedElement;

                lastConstPos = nestedValueGroup.Index + nestedValueGroup.Length + 1;
            }

            // The tail after the last placeholder is written only if at least one nested element
            // was created.
            if ((currentParentElement != valueElement) && (lastConstPos < Text.Length))
            {
                currentParentElement.SetAttribute("Text", Text.Substring(lastConstPos));
            }

            return valueElement;
        }

        #endregion

        #region Dynamic extraction from text

        /// <summary>
        /// Lazy, so matches are found as the caller iterates; empty or whitespace text yields
        /// nothing.
        /// </summary>
        internal static IEnumerable<Group> EnumerableNestedValueGroup(string text)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                yield break;
            }

            var containsDynamics = ContainsDynamics.Match(text);
            while (containsDynamics.Success)
            {
                var dynGroup = containsDynamics.Groups["dynamicIndex"];
                if (dynGroup.Success)
                {
                    yield return dynGroup;
                }

                containsDynamics = containsDynamics.NextMatch();
            }
        }

        internal static uint? ExtractSingleIndexFromString(string text)
        {
            uint tryRes;
            // Braces at either end are trimmed first, so 12 and {12} both give 12. Anything that
            // is not a uint, such as -1 or abc, gives null. The text must not be null.
            return !UInt32.TryParse(text.Trim(new[] { '{', '}' }), out tryRes) ? (uint?)null : tryRes;
        }

        #endregion

        #endregion

        #region Nested handling support

        private Dictionary<uint, ValueItem> NestedValues { get; set; }

        /// <summary>
        /// Replaces an existing entry or adds a new one, creating the dictionary on first use.
        /// </summary>
        internal void SetNestedValue(uint index, ValueItem valueItem)
        {
            if (NestedValues == null)
            {
                NestedValues = new Dictionary<uint, ValueItem>();
            }

            if (NestedValues.ContainsKey(index))
            {
                NestedValues[index] = valueItem;
            }
            else
            {
                NestedValues.Add(index, valueItem);
            }
        }

        internal bool HasNestedDynamcis
        {
            get
            {
                return NestedValues != null && NestedValues.Count > 0;
            }
        }

        /// <summary>
        /// A lazy view over the dictionary; changing nested values while iterating throws.
        /// </summary>
        public IEnumerable<KeyValuePair<uint, ValueItem>> EnumerableNestedDynamcis()
        {
            if (NestedValues == null)
            {
                yield break;
            }

            foreach (var kv in NestedValues)
            {
                yield return kv;
            }
        }

        public ValueItem GetNestedValue(uint index)
        {
            if (NestedValues == null)
            {
                return null;
            }

            ValueItem result;

            // Returns null both for a missing index and when no dictionary exists yet.
            return NestedValues.TryGetValue(index, out result) ? result : null;
        }

        internal void ClearNestedValues()
        {
            if (NestedValues == null)
            {
                return;
            }

            NestedValues.Clear();
        }

        #endregion
    }
}
