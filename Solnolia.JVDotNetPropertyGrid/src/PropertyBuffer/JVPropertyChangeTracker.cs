/*
 * Holds a property descriptor together with the value it was changed to, so that a new change
 * event can be compared with the last one and a repeat can be detected. For font rows, the
 * constructor pulls a font and a color out of the value through the descriptor's font editor, and
 * Equals compares only those two. For all other rows, Equals compares the value and then the row's
 * category, description, dispid and name. UpdateValue replaces the stored value after
 * construction.
 */
namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer
{
    using System.Drawing;
    using Solnolia.Common.DataTypes.JetViewSystem;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor;
    using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

    /// <summary>
    /// Helper class to track changes of properties, which have dont have it's info stored in the property value.
    /// Otherwise we end up in an assertion, because the old return value is the same as the new one
    /// </summary>
    public class JVPropertyChangeTracker
    {
        // Values which define the values
        private PropertySpecDescriptor _propDesc;
        private object _value;

        // Values for the font properties
        private Font _font;
        private JetColor _color;

        public JVPropertyChangeTracker(PropertySpecDescriptor propDesc, object value)
        {
            this._propDesc = propDesc;
            this._font = null;
            this._color = null;
            this._value = value;
            if (propDesc.PropertySpec.Row.Type == ePropertyType.TYPE_FONT)
            {

                // The editor fills _font and _color from the value. For every other row type both
                // stay null.
                JetFontUITypeEditor editor = propDesc.GetEditor(typeof(global::System.Drawing.Design.UITypeEditor)) as JetFontUITypeEditor;
                editor.GetFontAndColorFromObjectProperties(propDesc.PropertySpec.Category, propDesc.PropertyBag, value, out this._font, out this._color);
            }
        }
        /// <summary>
        /// Only the compared value changes here. The descriptor, and any font and color captured in
        /// the constructor, stay as they were, so for font rows this has no effect on Equals.
        /// </summary>
        public void UpdateValue(object newValue)
        {
            this._value = newValue;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (object.ReferenceEquals(obj, this))
            {
                return true;
            }

            if (obj as JVPropertyChangeTracker == null)
            {
                return false;
            }
            JVPropertyChangeTracker other = (JVPropertyChangeTracker)obj;
            // The font path runs only when both rows are font rows, and it ignores _value
            // entirely. If either side's font or color is null, the result is false, so such a
            // tracker never equals another instance. When only one side is a font row, the
            // comparison falls through to the general checks below.
            if (other._propDesc.PropertySpec.Row.Type == ePropertyType.TYPE_FONT &&
                this._propDesc.PropertySpec.Row.Type == ePropertyType.TYPE_FONT)
            {
                if (this._font == null || other._font == null ||
                    this._color == null || other._color == null)
                {
                    return false;
                }
                if (this._font.Equals(other._font) == false)
                {
                    return false;
                }
                if (this._color.Equals(other._color) == false)
                {
                    return false;
                }
                return true;
            }

            // Checks run in order: value, category, description, dispid, name. The first mismatch
            // returns false. Description and name count as equal when both are null. If this side
            // is non-null and the other is null, Equals returns false.
            if (object.Equals(this._value, other._value) == false)
            {
                return false;
            }

            if (this._propDesc.PropertySpec.Row.Category.Equals(other._propDesc.PropertySpec.Row.Category) == false)
            {
                return false;
            }
            if (this._propDesc.PropertySpec.Row.Description == null && other._propDesc.PropertySpec.Row.Description != null)
            {
                return false;
            }
            if (this._propDesc.PropertySpec.Row.Description != null)
            {
                if (this._propDesc.PropertySpec.Row.Description.Equals(other._propDesc.PropertySpec.Row.Description) == false)
                {
                    return false;
                }
            }
            if (this._propDesc.PropertySpec.Row.Dispid.Equals(other._propDesc.PropertySpec.Row.Dispid) == false)
            {
                return false;
            }
            if (this._propDesc.PropertySpec.Row.Name == null && other._propDesc.PropertySpec.Row.Name != null)
            {
                return false;
            }
            if (this._propDesc.PropertySpec.Row.Name != null)
            {
                if (this._propDesc.PropertySpec.Row.Name.Equals(other._propDesc.PropertySpec.Row.Name) == false)
                {
                    return false;
                }
            }
            return true;

        }

    }
}
