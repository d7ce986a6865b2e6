/*
 * Turns the parameters of an ISO macro command into a property table with a single category, for
 * use in a property grid. Each parameter's type is mapped to a grid property type and flags. Where
 * the type converts to a search type, the parameter's choices are fetched through the callback
 * sink for the project item, narrowed by the object id of the parameter it depends on. The
 * parameters themselves are changed along the way: EnumString, EnumIsObjectID and sometimes Value
 * are rewritten. A parameter whose processing throws is traced and left out of the table.
 */
namespace Solnolia.JVDotNetApplications.Dialogs.ISOMacroEditor
{
    using System;
    using System.Collections;
    using System.Diagnostics;
    using Solnolia.Common.Components.CommunicationService;
    using Solnolia.Common.Components.Conversion;
    using Solnolia.Common.COM;
    using Solnolia.Common.JetViewSystem.ObjectPool.ISOMacro;
    using Solnolia.Controls.Dialogs.EditLineArt;
    using Solnolia.JVWorkspace;
    using PropertyGrid = Solnolia.JVDotNetPropertyGrid.PropertyGrid;

    /// <summary>
    /// Builds a property table
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class ISOCommandPropertyTableBuilder
    {
        /// <summary>
        /// Parameter category name
        /// </summary>
        public static string categoryParameter = "Parameter";

        /// <summary>
        /// Builds the property table.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="callbackSink">The callback sink.</param>
        /// <param name="projectItem">The project item.</param>
        /// <returns>The proiperty table</returns>
        public static PropertyGrid.DynamicProperties.PropertyTable BuildPropTable(
            ISOCommand command, IJVSCallbackSink callbackSink, JVProjectItem projectItem)
        {
            var buffer = new PropertyGrid.PropertyBuffer.RowBuffer.RowBuffer();

            int catInfoId = buffer.CategoryBuffer.AddCategory(categoryParameter);
            // Row order in the grid follows the command's parameter list. The counter advances
            // only when a Row is actually built, so a parameter that throws earlier leaves no gap
            // in the numbering.
            int row = 0;

            foreach (var param in command.ListCommandParams)
            {
                // Byte, BitField and any unlisted type keep these defaults: plain text with no
                // flags.
                PropertyGrid.ePropertyType propType = PropertyGrid.ePropertyType.TYPE_TEXT;
                PropertyGrid.ePropertyFlags propFlags = 0;

                switch (param.Type)
                {
                    case ISOCommandParam.ParamType.ComponentId:
                        propType = PropertyGrid.ePropertyType.TYPE_ENUM;
                        propFlags = PropertyGrid.ePropertyFlags.FLAG_READONLY | PropertyGrid.ePropertyFlags.FLAG_ENUM_AS_TEXT;
                        break;
                    case ISOCommandParam.ParamType.Byte:
                    case ISOCommandParam.ParamType.BitField:
                        break;
                    case ISOCommandParam.ParamType.Integer:
                        propType = PropertyGrid.ePropertyType.TYPE_INT32;
                        break;
                    case ISOCommandParam.ParamType.Bool:
                        propType = PropertyGrid.ePropertyType.TYPE_BOOL;
                        break;
                    case ISOCommandParam.ParamType.Text:
                    case ISOCommandParam.ParamType.String:
                        propType = PropertyGrid.ePropertyType.TYPE_TEXT;
                        propFlags = PropertyGrid.ePropertyFlags.FLAG_NONE;
                        break;
                    case ISOCommandParam.ParamType.NullComboBox:
                        propType = PropertyGrid.ePropertyType.TYPE_ENUM;
                        break;
                    case ISOCommandParam.ParamType.NumberSeparator:
                        propType = PropertyGrid.ePropertyType.TYPE_TEXT;
                        break;
                    case ISOCommandParam.ParamType.LineArt:
                        propType = PropertyGrid.ePropertyType.TYPE_16_BIT_LINESTYLE;
                        break;
                    default:
                        break;
                }

                try
                {
                    int searchType = -1;
                    // Reset on every build, so a parameter that no longer resolves to a search
                    // type does not keep the object-id flag from an earlier build.
                    param.EnumIsObjectID = false;
                    // Stays -1 when the parameter has no dependency or no parameter carries the
                    // named dependency.
                    int objectId = -1;

                    // if we can determine an q enum search handle, we get the possible valus from the projekt
                    if (ISOParamTypeConverter.ConvertToJVSSearchType(param.Type, out searchType))
                    {
                        if (!string.IsNullOrEmpty(param.DependsOnParam))
                        {
                            // The loop has no break, so if several parameters share the dependency
                            // name, the last one's value is used.
                            foreach (ISOCommandParam p in command.ListCommandParams)
                            {
                                if (p.Name == param.DependsOnParam)
                                {
                                    objectId = JVCSUtils.GetObjectIDFromTagString(p.Value);
                                }
                            }
                        }

                        // Prepended so the choice list always offers a "none" entry ahead of the
                        // components returned by the sink.
                        param.EnumString = "NULL - none\n";
                        param.EnumString += callbackSink.GetEnumMacroComponents(projectItem.ItemPath, command.ID, searchType, objectId);

                        // Trims newlines from both ends so the Split below yields no empty leading
                        // or trailing entry.
                        param.EnumString = param.EnumString.Trim(new char[] { '\n' });
                        param.EnumIsObjectID = true;

                        // A value without " - " is treated as a bare id and replaced by the
                        // matching list entry. For example, "12" becomes the entry whose tag
                        // string parses to 12. If no entry matches, the raw value stays.
                        if (!param.Value.Contains(" - "))
                        {
                            int id = JVConvert.toInt(param.Value);
                            string[] strArray = param.EnumString.Split(new char[] { '\n' });

                            foreach (string str in strArray)
                            {
                                int tempid = JVCSUtils.GetObjectIDFromTagString(str);
                                if (tempid == id)
                                {
                                    param.Value = str;
                                    break;
                                }
                            }
                        }

                        // Overrides whatever the switch chose, so any parameter backed by a search
                        // type shows as a read-only enum.
                        propType = PropertyGrid.ePropertyType.TYPE_ENUM;
                        propFlags = PropertyGrid.ePropertyFlags.FLAG_READONLY | PropertyGrid.ePropertyFlags.FLAG_ENUM_AS_TEXT;
                    }

                    var value = param.Value;
                    if (propType == PropertyGrid.ePropertyType.TYPE_16_BIT_LINESTYLE)
                    {
                        // convert from int to bitarray of 0 and 1
                        var array = new int[] { JVConvert.toInt(param.Value) };
                        // BitArray takes bits least significant first. For example, a value of 5
                        // gives "1010" followed by zeros up to MaxBits characters.
                        var bits = new BitArray(array);
                        value = string.Empty;
                        for (int i = 0; i < EditLineArtControl.MaxBits; i++)
                        {
                            value += bits[i] ? "1" : "0";
                        }
                    }

                    // EnumString is passed for every property type, not only enums, so non-enum
                    // rows carry whatever list the parameter already holds.
                    buffer.AddRow(new PropertyGrid.PropertyBuffer.RowBuffer.Row(catInfoId, param.Name, propType, param.EnumString, value, row++, propFlags, null, null));
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.Message);
                }
            }

            // The table is produced only after every parameter has been processed, so rows come
            // out in the order they were added to the buffer.
            return PropertyGrid.PropertyBuffer.PropertyTableBuilder.FromBuffer(buffer, null, 0);
        }
    }
}
