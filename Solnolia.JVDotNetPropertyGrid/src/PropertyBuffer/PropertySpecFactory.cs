/*
 * Turns property rows into grid property specs, one static builder per kind of property. Each
 * builder copies the row's name, description and current value into a PropertySpec, and may first
 * rewrite the row's value into the form the grid edits. It then names the editor and converter
 * types by assembly-qualified name and attaches attributes. The enum, font and softkey builders
 * also store their choice list in the given PropertyTable under the spec's UniqueID; the matching
 * PropertyJetStringListAttribute carries that same id, so spec and list stay linked. Several
 * builders return null instead of a spec, so callers must check the result.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.ComponentModel;
using System.Xml;

using Solnolia.Controls.JetUITypeEditor;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor;
using Solnolia.JVDotNetPropertyGrid.PropertyGrid.Attributes;
using System.Windows.Forms;
using Solnolia.Common.DataTypes;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer
{
    /// <summary>
    /// Stateless holder of static builders; it keeps no fields, and every result depends only on
    /// the arguments passed in.
    /// </summary>
    public class PropertySpecFactory
    {

        public static PropertySpec CreateSimpleSpec(Type simplePropType, Row row, string categoryName)
        {
            // Only bool is normalized here, so the value's runtime type matches the declared type.
            // Every other type passes through as stored.
            if (simplePropType == typeof(bool))
                row.ObjCurrentValue = JVConvert.toBool(row.ObjCurrentValue);

            return new PropertySpec(row, row.Name, simplePropType, categoryName, row.Description, row.ObjCurrentValue);
        }

        public static PropertySpec CreateEnumProperty(PropertyTable propTable, Row row, string categoryName)
        {
            var enumItems = ExtractEnumList(row);

            int nEnumItem;
            // Without FLAG_ENUM_AS_TEXT the stored value is a zero-based index into the list and
            // is replaced by the item's text. For example, 1 with the list "Low\nHigh" becomes
            // "High". With the flag set, the value is already text and is kept.
            if ((row.Flags & ePropertyFlags.FLAG_ENUM_AS_TEXT) != ePropertyFlags.FLAG_ENUM_AS_TEXT) 
            {
                nEnumItem = Convert.ToInt32(row.ObjCurrentValue);
                row.ObjCurrentValue = enumItems[nEnumItem];
            }
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, 
                row.Description, row.ObjCurrentValue, null, typeof(JetStringListConverter).AssemblyQualifiedName);
            
            // The attribute and the values collection below share prop.UniqueID, which ties this
            // spec to its list in propTable.
            prop.Attributes = new System.Attribute[] { new PropertyJetStringListAttribute(prop.UniqueID) };
            
            propTable.SetValuesCollection(prop.UniqueID, new TypeConverter.StandardValuesCollection(enumItems));


            return prop;
        }

        public static PropertySpec CreatColorProperty(PropertyTable propTable, Row row, string categoryName)
        {
            JetColor jc;
            // A string value is parsed as a color name or text, and any other value is converted
            // to an int. A null value throws at GetType inside the try, so it also ends in the
            // catch.
            try
            {
                if (row.ObjCurrentValue.GetType() == typeof(string))
                    jc = new JetColor(Convert.ToString(row.ObjCurrentValue));
                else
                    jc = new JetColor(Convert.ToInt32(row.ObjCurrentValue));
            }
            catch (Exception)
            {
                // Any failure during conversion falls back to a default-constructed JetColor
                // instead of passing the error on.
                jc = new JetColor();
            }
            if (jc != null)
                row.ObjCurrentValue = jc;

            PropertySpec prop = new PropertySpec(row, row.Name, typeof(JetColor), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetCustomColorUITypeEditor).AssemblyQualifiedName, typeof(JetColorConverter).AssemblyQualifiedName);

            // The flags are tested in this order, and the first match wins. If none is set, all
            // colors are offered.
            JetColorListAttribute.eColorType colorType = JetColorListAttribute.eColorType.eAllColors;
            if ((row.Flags & ePropertyFlags.FLAG_COLOR_ISO_MONO) == ePropertyFlags.FLAG_COLOR_ISO_MONO)
                colorType = JetColorListAttribute.eColorType.eISOColorsMono;
            else if ((row.Flags & ePropertyFlags.FLAG_COLOR_ISO_16) == ePropertyFlags.FLAG_COLOR_ISO_16)
                colorType = JetColorListAttribute.eColorType.eISOColors16;
            else if ((row.Flags & ePropertyFlags.FLAG_COLOR_ISO_256) == ePropertyFlags.FLAG_COLOR_ISO_256)
                colorType = JetColorListAttribute.eColorType.eISOColors256;
            else if ((row.Flags & ePropertyFlags.FLAG_COLOR_CUSTOM) == ePropertyFlags.FLAG_COLOR_CUSTOM)
                colorType = JetColorListAttribute.eColorType.eCustomColors;

            System.Attribute[] property;

            if (colorType != JetColorListAttribute.eColorType.eCustomColors)
            {
                property = new System.Attribute[]{
                    new JetColorListAttribute(prop.UniqueID,colorType)
                };

                prop.Attributes = property;
            }
            else
            {
                // For custom colors the palette comes from the row's EnumList. Each line is turned
                // into a JetColor through its string constructor.
                var enumItems = ExtractEnumList(row);
                List<JetColor> colors = new List<JetColor>();
                foreach (string _c in enumItems)
                {
                    colors.Add(new JetColor(_c));
                 }

                property = new System.Attribute[]{
                    new JetColorListAttribute(prop.UniqueID, colors)
                };                
                prop.Attributes = property;
 
            }

            return prop;
        }


        public static PropertySpec CreateCustomProperty(Row row, string categoryName,IPropertyGridSink iPropertyGridSink, int nCompID)
        {
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetCustomPropertyUIEditor).AssemblyQualifiedName, typeof(Solnolia.Common.Components.ComponentModel.JetStaticMultilineStringConverter).AssemblyQualifiedName);

            // The attribute carries the sink, component id, dispid and name, which gives the
            // custom editor what it needs to identify this property.
            System.Attribute[] property = new System.Attribute[]{
                    new JetCustomPropertyEditableAttribute(iPropertyGridSink,prop.UniqueID,row.Category,nCompID, row.Dispid, row.Name)
                };

            prop.Attributes = property;
            return prop;
        }

        public static PropertySpec CreateFontProperty(PropertyTable propTable, Row row, string categoryName, IPropertyGridSink iPropertyGridSink, int nCompID)
        {
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetFontUITypeEditor).AssemblyQualifiedName, typeof(Solnolia.Common.Components.ComponentModel.JetStaticMultilineStringConverter).AssemblyQualifiedName);

            System.Attribute[] property = new System.Attribute[]{
                    new PropertyJetStringListAttribute(prop.UniqueID)
                };

            prop.Attributes = property;

            // The font choices come from EnumList and are stored in propTable under this spec's
            // UniqueID, the same id the string-list attribute carries.
            var enumItems = ExtractEnumList(row);
            propTable.SetValuesCollection(prop.UniqueID, new TypeConverter.StandardValuesCollection(enumItems));

            return prop;
        }



        public static PropertySpec CreateTagSelectProperty(Row row, string categoryName)
        {
            // ObjExtraInfo supplies the argument for the tag selector. Without it, the error is
            // logged and no spec is built, so the caller gets null.
            if (row.ObjExtraInfo == null)
            {
                System.Diagnostics.Trace.TraceError("CANNOT ADD PROPERTY {0}, ObjExtraInfo not set!",row.Name);
                return null;
            }

            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetSelectTagOrVariableUITypeEditor).AssemblyQualifiedName, null);

            // The indirect-character option is enabled only when FLAG_USE_INDIRECT_CHAR is set in
            // the row's flags.
            Boolean useIndirect = (row.Flags & ePropertyFlags.FLAG_USE_INDIRECT_CHAR) == ePropertyFlags.FLAG_USE_INDIRECT_CHAR;

            prop.AddAttribute(new JetSelectTagOrVariableAttribute(Convert.ToString(row.ObjExtraInfo), useIndirect));

            return prop;
        }

        public static PropertySpec CreateDynIOOverviewProperty(Row row, string categoryName)
        {
            // Same guard as the tag selector. A row without ObjExtraInfo is logged and yields
            // null.
            if (row.ObjExtraInfo == null)
            {
                System.Diagnostics.Trace.TraceError("CANNOT ADD PROPERTY {0}, ObjExtraInfo not set!", row.Name);
                return null;
            }

            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetDynIOOverviewUITypeEditor).AssemblyQualifiedName, null);
            prop.AddAttribute(new JetDynIOOverviewAttribute(Convert.ToString(row.ObjExtraInfo)));

            return prop;
        }

        public static PropertySpec CreateDynColorChangeLimitsProperty(Row row, string categoryName)
        {

            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetDynColorChangeUITypeEditor).AssemblyQualifiedName, null);

            // Unlike CreateTagSelectProperty, this builder always enables indirect mode and does
            // not check ObjExtraInfo first.
            bool useIndirect = true;

            prop.AddAttribute(new JetSelectTagOrVariableAttribute(Convert.ToString(row.ObjExtraInfo), useIndirect));

            return prop;
        }

        public static PropertySpec CreateLineArtProperty(Row row, string categoryName)
        {
            return new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetLineArtEditorUITypeEditor).AssemblyQualifiedName, null);
        }


        /// <summary>
        /// Unpacks an integer bit mask into a table of named bool sub-properties, one per EnumList
        /// line. Bit i of the mask sets the i-th name.
        /// </summary>
        public static PropertySpec CreateExpandableBoolProperty(Row rowExpandable, string categoryName)
        {
            ExpandablePropertyTable specs = new ExpandablePropertyTable();

            // GetBytes on an int yields 4 bytes, so the BitArray holds 32 bits. On a little-endian
            // machine, index i is bit i of the integer. For example, 5 checks the first and third
            // names.
            int nCurrentValue = JVConvert.toInt(rowExpandable.ObjCurrentValue);
    
            byte[] abyte = BitConverter.GetBytes(nCurrentValue);
            System.Collections.BitArray ba = new System.Collections.BitArray(abyte);


            var boolNames = ExtractEnumList(rowExpandable);
            int iBool = 0;

            foreach (var boolName in boolNames)
            {
                Row row = new Row();

                // A name such as "1 - Bold" becomes "Bold", taken from the text after the first
                // dash and trimmed. A name with no dash is used whole. For "a-b-c" only "b" is
                // kept.
                var items = boolName.Split(new char[] {'-'});
                if (items.Length>1)
                    row.Name = items[1].Trim();
                else
                    row.Name = boolName;


                // Each child copies the parent's category, type and flags, so it is treated like
                // the parent apart from its own name and value.
                row.Category = rowExpandable.Category;
                row.Type = rowExpandable.Type;
                row.Flags = rowExpandable.Flags;

                // Names past the 32 available bits have no bit to read and default to false.
                if (ba.Count > iBool)
                    row.ObjCurrentValue = ba.Get(iBool);
                else
                    row.ObjCurrentValue = false;
            
                
                // The description is "Parent.Child", for example "Style.Bold", which places the
                // child under its parent row.
                PropertySpec propBool = new PropertySpec(row, row.Name, typeof(bool), categoryName, 
                        String.Format("{0}.{1}",rowExpandable.Name,row.Name), row.ObjCurrentValue);

            
                //add attribute for extended property table
                propBool.AddAttribute(new JetExpandablePropertyTableDisplayAttribute(JetExpandablePropertyTableDisplayAttribute.DisplayOptionType.ShowFalseSmallGrayNull,true));

                specs.Properties.Add(propBool);
                // The value is stored both on the child row and in the table, keyed by the child
                // spec's UniqueID.
                specs[propBool.UniqueID] = row.ObjCurrentValue;

                iBool++;
            }

            PropertySpec propExpandableTable = new PropertySpec(rowExpandable, rowExpandable.Name, typeof(ExpandablePropertyTable), 
                categoryName, rowExpandable.Description, specs, null, typeof(ExpandableObjectConverter).AssemblyQualifiedName);

            // The parent row's value is replaced by the table itself, so from here on the row no
            // longer holds the integer mask.
            rowExpandable.ObjCurrentValue = specs;

            return propExpandableTable;
        }

        public static PropertySpec CreateColorMappingProperty(Row row, string categoryName, JetColorMappingAttribute.ColorMappingType colorMappingType)
        {
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, row.ObjCurrentValue,
                typeof(JetColorMappingUITypeEditor).AssemblyQualifiedName, typeof(JetValueStaticStringConverter).AssemblyQualifiedName);

            prop.AddAttribute(new JetColorMappingAttribute(colorMappingType));
            // The grid cell shows the fixed text "Edit..." instead of the stored value; the
            // editing itself is done through JetColorMappingUITypeEditor.
            prop.AddAttribute(new JetValueStaticStringAttribute("Edit..."));

            return prop;
        }

        public static PropertySpec CreatePointListProperty(Row row, string categoryName)
        {
            XmlDocument doc = new XmlDocument();
            // With the resolver set to null, the XML document resolves no external resources while
            // loading.
            doc.XmlResolver = null;
            // Malformed XML makes LoadXml throw, and the exception is not caught here, so it
            // reaches the caller.
            doc.LoadXml(row.ObjCurrentValue.ToString());
            // The document must have an InParam root with a PolyPointObject child. If either is
            // missing, the method returns null.
            var node = doc.SelectSingleNode("InParam");
            if (node == null)
                return null;

            var parsedNodes = node.SelectSingleNode("PolyPointObject");
            if (parsedNodes == null)
                return null;

            // The spec's value is doc.InnerXml, the document as re-serialized after parsing, not
            // the original string.
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName, row.Description, doc.InnerXml,
                typeof(JetPointListUITypeEditor).AssemblyQualifiedName, typeof(JetValueStaticStringConverter).AssemblyQualifiedName);

            prop.AddAttribute(new JetValueStaticStringAttribute("Edit..."));

            return prop;
        }

        /// <summary>
        /// Splits EnumList on "\n" only and drops empty entries, so "Red\n\nBlue" gives two items.
        /// Items are not trimmed, so a "\r" from CRLF text stays in place. A null or
        /// whitespace-only list returns null.
        /// </summary>
        private static List<string> ExtractEnumList(Row row)
        {
            string enumListString = row.EnumList;
            if (string.IsNullOrWhiteSpace(enumListString))
                return null;                

            return new List<string>(enumListString.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        public static PropertySpec CreateCallbackButtonProperty(Row row, string categoryName)
        {
            // This spec sets no current value. The button's work is left to ModalCallbackEditor,
            // together with the change-event flags and the Tag copied from the row.
            return new ManagedPropertySpec
            {
                Row = row,
                Name = row.Name,
                Type = typeof(String),
                Category = categoryName,
                Description = row.Description,
                EditorTypeName = typeof(ModalCallbackEditor).AssemblyQualifiedName,
                SendNativeChangeEvent = row.SendNativeChangeEvent,
                SendManagedChangeEvent = row.SendManagedChangeEvent,
                Tag = row.Tag
            };
        }


        /// <summary>
        /// Builds a spec over a reflected property of DataObject, so Type comes from row.Property.
        /// A null row returns null, and row.Property must be set.
        /// </summary>
        public static PropertySpec CreateManagedPropertyType(ManagedPropertyRow row, string categoryName)
        {
            if (row == null)
                return null;

            PropertySpec prop = new ManagedPropertySpec
            {
                Row = row, 
                Name = row.Name,
                Category = categoryName,
                Description = row.Description,
                DataObject = row.DataObject,
                Property = row.Property,
                Type = row.Property.PropertyType,
                SendNativeChangeEvent = row.SendNativeChangeEvent,
                SendManagedChangeEvent = row.SendManagedChangeEvent
            };

            // The converter is optional. When ConverterType is null, ConverterTypeName is left as
            // the spec sets it by default.
            if (row.ConverterType != null)
                prop.ConverterTypeName = row.ConverterType.AssemblyQualifiedName;

            return prop;
        }

        internal static PropertySpec CreateISOLanguageProperty(Row row, string categoryName)
        {
            return new PropertySpec(row, row.Name, typeof(string), categoryName,
                    row.Description, row.ObjCurrentValue, typeof(JetISOLanguagesUITypeEditor).AssemblyQualifiedName, null);
        }


        /// <summary>
        /// Follows the same index-to-text and values-collection steps as CreateEnumProperty, but
        /// uses the orientation editor.
        /// </summary>
        public static PropertySpec CreateSoftkeyMaskOrientationProperty(PropertyTable propTable, Row row, string categoryName)
        {
            var enumItems = ExtractEnumList(row);

            int nEnumItem;
            if ((row.Flags & ePropertyFlags.FLAG_ENUM_AS_TEXT) != ePropertyFlags.FLAG_ENUM_AS_TEXT)
            {
                nEnumItem = Convert.ToInt32(row.ObjCurrentValue);
                row.ObjCurrentValue = enumItems[nEnumItem];
            }
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName,
                row.Description, row.ObjCurrentValue, typeof(JetSoftkeyMaskOrientationUITypeEditor).AssemblyQualifiedName, typeof(JetStringListConverter).AssemblyQualifiedName);

            prop.Attributes = new System.Attribute[] { new PropertyJetStringListAttribute(prop.UniqueID) };

            propTable.SetValuesCollection(prop.UniqueID, new TypeConverter.StandardValuesCollection(enumItems));


            return prop;
        }

        /// <summary>
        /// Follows the same steps as CreateSoftkeyMaskOrientationProperty, differing only in the
        /// editor type, which here is JetSoftkeyMaskOrderUITypeEditor.
        /// </summary>
        public static PropertySpec CreateSoftkeyMaskOrderProperty(PropertyTable propTable, Row row, string categoryName)
        {
            var enumItems = ExtractEnumList(row);

            int nEnumItem;
            if ((row.Flags & ePropertyFlags.FLAG_ENUM_AS_TEXT) != ePropertyFlags.FLAG_ENUM_AS_TEXT)
            {
                nEnumItem = Convert.ToInt32(row.ObjCurrentValue);
                row.ObjCurrentValue = enumItems[nEnumItem];
            }
            PropertySpec prop = new PropertySpec(row, row.Name, typeof(string), categoryName,
                row.Description, row.ObjCurrentValue, typeof(JetSoftkeyMaskOrderUITypeEditor).AssemblyQualifiedName, typeof(JetStringListConverter).AssemblyQualifiedName);

            prop.Attributes = new System.Attribute[] { new PropertyJetStringListAttribute(prop.UniqueID) };

            propTable.SetValuesCollection(prop.UniqueID, new TypeConverter.StandardValuesCollection(enumItems));


            return prop;
        }


    }
}
