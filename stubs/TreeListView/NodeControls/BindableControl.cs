/*
 * Stand-in for the tree-list library's bound node control (the library itself is not served
 * here): reads and writes a node's value either from the property named DataPropertyName on the
 * node's Tag or, in VirtualMode, through the ValueNeeded and ValuePushed events. It also holds
 * the font and alignment text cells are drawn with.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Solnolia.Controls.TreeListView.Tree.NodeControls
{
    [ComVisible(false)]
    public abstract class BindableControl : NodeControl
    {
        private const TextFormatFlags LabelFlags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis |
            TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;

        public string DataPropertyName { get; set; }

        public bool VirtualMode { get; set; }

        /// <summary>
        /// False lets the last control of a column stretch to the column's right edge.
        /// </summary>
        public bool FixedSize { get; set; }

        /// <summary>
        /// Typing in the tree selects the next row whose text in this control starts with what
        /// was typed.
        /// </summary>
        public bool IncrementalSearchEnabled { get; set; }

        /// <summary>
        /// Null draws with the tree's font.
        /// </summary>
        public Font Font { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public event EventHandler<NodeControlValueEventArgs> ValueNeeded;

        public event EventHandler<NodeControlValueEventArgs> ValuePushed;

        public virtual object GetValue(TreeNodeAdv node)
        {
            if (VirtualMode)
            {
                NodeControlValueEventArgs args = new NodeControlValueEventArgs(node);
                if (ValueNeeded != null)
                    ValueNeeded(this, args);
                return args.Value;
            }
            PropertyDescriptor property = GetProperty(node);
            return property == null ? null : property.GetValue(node.Tag);
        }

        /// <summary>
        /// A bound property gets the value converted to its own type.
        /// </summary>
        public virtual void SetValue(TreeNodeAdv node, object value)
        {
            if (VirtualMode)
            {
                NodeControlValueEventArgs args = new NodeControlValueEventArgs(node);
                args.Value = value;
                if (ValuePushed != null)
                    ValuePushed(this, args);
            }
            else
            {
                PropertyDescriptor property = GetProperty(node);
                if (property == null || property.IsReadOnly)
                    return;
                property.SetValue(node.Tag, ConvertTo(value, property.PropertyType));
            }
            if (Parent != null)
                Parent.Invalidate();
        }

        private PropertyDescriptor GetProperty(TreeNodeAdv node)
        {
            if (node == null || node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return TypeDescriptor.GetProperties(node.Tag)[DataPropertyName];
        }

        private static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            if (converter.CanConvertFrom(value.GetType()))
                return converter.ConvertFrom(value);
            return Convert.ChangeType(value, type);
        }

        internal Font GetFont()
        {
            return Font ?? (Parent != null ? Parent.Font : Control.DefaultFont);
        }

        internal static Size MeasureLabel(string text, Font font)
        {
            return TextRenderer.MeasureText(text ?? string.Empty, font, Size.Empty, LabelFlags);
        }

        internal void DrawLabel(DrawContext context, string text, Font font, Color color)
        {
            TextFormatFlags flags = LabelFlags;
            if (TextAlign == HorizontalAlignment.Center)
                flags |= TextFormatFlags.HorizontalCenter;
            else if (TextAlign == HorizontalAlignment.Right)
                flags |= TextFormatFlags.Right;
            TextRenderer.DrawText(context.Graphics, text ?? string.Empty, font, context.Bounds, color, flags);
        }

        internal Color LabelColor(DrawContext context)
        {
            return context.Selected ? SystemColors.HighlightText : (Parent != null ? Parent.ForeColor : SystemColors.ControlText);
        }
    }
}
