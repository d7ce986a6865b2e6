/*
 * Turns a row buffer into a PropertyTable for the grid. FromBuffer walks the rows in order and
 * hands each one with a resolvable category to AddRow. AddRow picks a PropertySpecFactory method
 * by the row's property type, adds read-only and browsable attributes from its flags, and stores
 * the spec with its current value. Font rows also carry an XML list of sub-rows in their extra
 * info; these are built through AddRow as well and tagged with the font part they stand for, which
 * is how the font editor finds them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;

using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.Attributes;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer
{
    public class PropertyTableBuilder
    {
        /// <summary>
        /// Returns a new table on each call; the buffer is only read, not cleared.
        /// </summary>
        public static PropertyTable FromBuffer(RowBuffer.RowBuffer rowBuffer, IPropertyGridSink iPropertyGridSink, int nCompID)
        {
            PropertyTable propTable = new PropertyTable();

            foreach (var row in rowBuffer.Rows)
            {
                string categoryName;
                // Rows whose category number has no name are skipped rather than failing the
                // build.
                if (rowBuffer.CategoryBuffer.GetCategoryName(row.Category, out categoryName))
                {
                    AddRow(categoryName, row, propTable, iPropertyGridSink, nCompID);
                }
            }

            return propTable;
        }

        private static PropertySpec AddRow(string categoryName, Row row, PropertyTable propTable, IPropertyGridSink iPropertyGridSink, int nCompID)
        {
            PropertySpec propSpec = null;

            // Each case maps a native property type to a spec; simple types only choose the .NET
            // value type, the others delegate to a dedicated factory method that may also use the
            // table, the sink or the component id.
            switch (row.Type)
            {
                case ePropertyType.TYPE_TEXT:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(string), row, categoryName);
                    break;

                case ePropertyType.TYPE_INT16:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(Int16), row, categoryName);
                    break;

                // This cast value shares the int spec with TYPE_INT32.
                case (ePropertyType)1:
                case ePropertyType.TYPE_INT32:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(int), row, categoryName);
                    break;

                case ePropertyType.TYPE_UINT16:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(UInt16), row, categoryName);
                    break;

                case ePropertyType.TYPE_UINT32:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(UInt32), row, categoryName);
                    break;

                case ePropertyType.TYPE_BYTE:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(byte), row, categoryName);
                    break;

                case ePropertyType.TYPE_REAL:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(double), row, categoryName);
                    break;

                case ePropertyType.TYPE_BOOL:
                    propSpec = PropertySpecFactory.CreateSimpleSpec(typeof(bool), row, categoryName);
                    break;

                case ePropertyType.TYPE_ENUM:
                    propSpec = PropertySpecFactory.CreateEnumProperty(propTable, row, categoryName);
                    break;

                case ePropertyType.TYPE_COLOR:
                    propSpec = PropertySpecFactory.CreatColorProperty(propTable, row, categoryName);
                    break;

                case ePropertyType.TYPE_CUSTOM:
                    propSpec = PropertySpecFactory.CreateCustomProperty(row, categoryName, iPropertyGridSink, nCompID);
                    break;

                case ePropertyType.TYPE_FONT:
                    propSpec = PropertySpecFactory.CreateFontProperty(propTable, row, categoryName, iPropertyGridSink, nCompID);
                    break;

                case ePropertyType.TYPE_TAG_SELECT:
                    propSpec = PropertySpecFactory.CreateTagSelectProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_DYNIOOVERVIEW:
                    propSpec = PropertySpecFactory.CreateDynIOOverviewProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_COLORLIMITS:
                    propSpec = PropertySpecFactory.CreateDynColorChangeLimitsProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_16_BIT_LINESTYLE:
                    propSpec = PropertySpecFactory.CreateLineArtProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_COLOR_MAPPING_256TO16:
                    propSpec = PropertySpecFactory.CreateColorMappingProperty(row, categoryName, JetColorMappingAttribute.ColorMappingType.colorMappingType256To16);
                    break;
                case ePropertyType.TYPE_COLOR_MAPPING_256TO2:
                    propSpec = PropertySpecFactory.CreateColorMappingProperty(row, categoryName, JetColorMappingAttribute.ColorMappingType.colorMappingType256To2);
                    break;
                case ePropertyType.TYPE_EXPANDABLE_BOOL_OBJECT:
                    propSpec = PropertySpecFactory.CreateExpandableBoolProperty(row, categoryName);
                    break;
                case ePropertyType.TYPE_CALLBACKBUTTON:
                    propSpec = PropertySpecFactory.CreateCallbackButtonProperty(row, categoryName);
                    break;

                case ePropertyType.ManagedPropery:
                    propSpec = PropertySpecFactory.CreateManagedPropertyType(row as ManagedPropertyRow, categoryName);
                    break;

                case ePropertyType.TYPE_POINT_LIST:
                    propSpec = PropertySpecFactory.CreatePointListProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_ISOLANGUAGE:
                    propSpec = PropertySpecFactory.CreateISOLanguageProperty(row, categoryName);
                    break;

                case ePropertyType.TYPE_SOFTKEYMASK_ORIENTATION:
                    propSpec = PropertySpecFactory.CreateSoftkeyMaskOrientationProperty(propTable, row, categoryName);
                    break;
                case ePropertyType.TYPE_SOFTKEYMASK_ORDER:
                    propSpec = PropertySpecFactory.CreateSoftkeyMaskOrderProperty(propTable, row, categoryName);
                    break;
                // Unknown types add nothing and return null, so AddObjectProperties leaves such
                // sub-rows untagged.
                default:
                    return null;
            }
            // A factory may also return null; then the row is neither flagged nor added.
            if (propSpec != null)
            {
                // Flags are tested bit by bit; e.g. Flags 65537 (1 | 65536) yields both a
                // ReadOnlyAttribute and BrowsableAttribute(false).
                if ((row.Flags & ePropertyFlags.FLAG_READONLY) == ePropertyFlags.FLAG_READONLY)
                {
                    propSpec.AddAttribute(new ReadOnlyAttribute(true));
                }

                if ((row.Flags & ePropertyFlags.FLAG_NONE_BROWSABLE) == ePropertyFlags.FLAG_NONE_BROWSABLE)
                {
                    propSpec.AddAttribute(new BrowsableAttribute(false));
                }

                AddPropSpecToPropTable(propSpec, propTable);

                // The font spec is added before its sub-properties, so they follow it in the
                // table.
                if (row.Type == ePropertyType.TYPE_FONT)
                {
                    AddObjectProperties(propTable, row, categoryName, iPropertyGridSink, nCompID);
                }
            }

            return propSpec;
        }

        /// <summary>
        /// Registers the spec and seeds the table's value for the spec's UniqueID with the row's
        /// current value; both arguments must be non-null or ArgumentNullException is thrown.
        /// </summary>
        private static void AddPropSpecToPropTable(PropertySpec spec, DynamicProperties.PropertyTable propTable)
        {
            if (spec == null)
            {
                throw new ArgumentNullException("PropertySpec");
            }

            if (propTable == null)
            {
                throw new ArgumentNullException("PropertyTable");
            }

            propTable.Properties.Add(spec);
            propTable[spec.UniqueID] = spec.Row.ObjCurrentValue;
        }

#region Object Properties

        /// <summary>
        /// Reads font sub-rows only when the font row's extra info is a string; any other type or
        /// null adds nothing. The string must be XML with Row elements under a Rows root; malformed
        /// XML throws from LoadXml and bad numbers throw from Parse, aborting the build.
        /// </summary>
        private static void AddObjectProperties(DynamicProperties.PropertyTable propTable, Row row, string categoryName, IPropertyGridSink iPropertyGridSink, int nCompID)
        {
            if (row.ObjExtraInfo != null && row.ObjExtraInfo.GetType() == typeof(string))
            {
                var doc = new System.Xml.XmlDocument();
                // Keeps LoadXml from resolving external DTDs or entities.
                doc.XmlResolver = null;
                doc.LoadXml(Convert.ToString(row.ObjExtraInfo));

                // Relative to the document node, so only Row children of a root element named Rows
                // are used.
                var nodes = doc.SelectNodes("Rows/Row");

                foreach (System.Xml.XmlElement element in nodes)
                {
                    // Starts from Row's defaults, so any attribute missing from the element keeps
                    // them.
                    Row objectPropertyRow = new Row();

                    eObjectProperties objectProperty = eObjectProperties.NONE;

                    var attributes = element.Attributes;
                    // Attribute names are matched exactly and unknown names are ignored; e.g. <Row
                    // ObjectProperty="4" Name="Bold" PropType="3" CurrentValue="True"/> gives a
                    // TYPE_BOOL row tagged FONT_BOLD whose current value is the string "True".
                    foreach (System.Xml.XmlAttribute xmlAttribute in attributes)
                    {
                        if (xmlAttribute.Name == "ObjectProperty")
                        {
                            objectProperty = (eObjectProperties)long.Parse(xmlAttribute.Value);
                        }
                        else if (xmlAttribute.Name == "Category")
                        {
                            // Parsed into the sub-row, but the spec is still built under the font
                            // row's category name passed below.
                            objectPropertyRow.Category = int.Parse(xmlAttribute.Value);
                        }
                        else if (xmlAttribute.Name == "Name")
                        {
                            objectPropertyRow.Name = xmlAttribute.Value;
                        }
                        else if (xmlAttribute.Name == "PropType")
                        {
                            objectPropertyRow.Type = (ePropertyType)long.Parse(xmlAttribute.Value);
                        }
                        else if (xmlAttribute.Name == "Enum")
                        {
                            objectPropertyRow.EnumList = xmlAttribute.Value;
                        }
                        else if (xmlAttribute.Name == "CurrentValue")
                        {
                            objectPropertyRow.ObjCurrentValue = xmlAttribute.Value;
                        }
                        else if (xmlAttribute.Name == "DispID")
                        {
                            objectPropertyRow.Dispid = int.Parse(xmlAttribute.Value);
                        }
                        else if (xmlAttribute.Name == "Flags")
                        {
                            objectPropertyRow.Flags = (ePropertyFlags)long.Parse(xmlAttribute.Value);
                        }
                        else if (xmlAttribute.Name == "Description")
                        {
                            objectPropertyRow.Description = xmlAttribute.Value;
                        }
                        else if (xmlAttribute.Name == "ExtraInfo")
                        {
                            objectPropertyRow.ObjExtraInfo = xmlAttribute.Value;
                        }
                    }
                    // Recurses through AddRow with the parent's category name, so sub-properties
                    // share the font's category, which the font editor filters on; a sub-row of
                    // font type would parse its own extra info in turn.
                    var propSpec = AddRow(categoryName, objectPropertyRow, propTable, iPropertyGridSink, nCompID);
                    if (propSpec != null)
                    {
                        // Without an ObjectProperty attribute the tag is NONE, which the font
                        // editor's switches ignore.
                        propSpec.AddAttribute(new JetObjectPropertyAttribute(objectProperty));
                    }
                }
            }
        }
#endregion

    }
}
