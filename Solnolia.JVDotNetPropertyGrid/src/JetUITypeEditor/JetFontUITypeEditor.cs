/*
 * Edits a font property in the grid through the standard FontDialog. The edited value holds only
 * the font name; size, color, bold, underline, italic and strikeout live in sibling properties of
 * the same category, each tagged with a JetObjectPropertyAttribute naming which part it is.
 * EditValue reads those siblings to build the dialog's starting font and color. On OK it writes
 * the chosen parts back to them and returns the new font name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Solnolia.JVDotNetPropertyGrid.PropertyGrid.Attributes;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Common.Components.ComponentModel;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor
{
    public class JetFontUITypeEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // No preview swatch is drawn beside the value in the grid.
            return false;
        }

        /// <summary>
        /// Modal makes the grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            //Rückgabeparameter: Modal = Gibt an, dass der Editor wird einen Modaldialog angezeigt (durch Schaltfläche in Propertygrid (...)
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Only properties carrying a PropertyJetStringListAttribute open the dialog; for all
        /// others, and when the dialog is cancelled, the incoming value is returned unchanged.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            PropertyDescriptor currentPropertyelement = context.PropertyDescriptor;
            var attr = (PropertyJetStringListAttribute)currentPropertyelement.Attributes[typeof(PropertyJetStringListAttribute)];
            if (attr != null)
            {
                var allValuesString = (context.Instance as IJetTypeListConverterConformable).GetValuesCollection(attr.Name);

                Attribute[] objPropFilter = new Attribute[]
                    {
                        new JetObjectPropertyAttribute(eObjectProperties.NONE) 
                    };

                ICustomTypeDescriptor typeDesc = context.Instance as ICustomTypeDescriptor;
                typeDesc.GetProperties(objPropFilter);

                JetColor color;
                Font font;

                GetFontAndColorFromObjectProperties(context, value, out font, out color);

                // The starting font is disposed once the dialog closes; the font chosen in the
                // dialog is only read inside this block, before that happens.
                using (font)
                using (FontDialog dialog = new FontDialog
                {
                    AllowScriptChange = false,
                    AllowVerticalFonts = false,
                    ShowColor = true,
                    MinSize = 2,
                    Color = color.GetColor(),    // Set the initial color.
                    Font = font,    // Set the initial font.

                })
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        SetFontAndColorToObjectProperties(context, dialog.Font, dialog.Color, out value);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Writes each tagged sibling in the edited property's category from the dialog's choice,
        /// then returns the font name through value. Point size is rounded by Convert.ToInt32,
        /// which rounds halves to even: 10.5 becomes 10, 11.5 becomes 12.
        /// </summary>
        private void SetFontAndColorToObjectProperties(ITypeDescriptorContext context, Font font, Color color, out object value)
        {
            var category = context.PropertyDescriptor.Category;

            ICustomTypeDescriptor typeDesc = context.Instance as ICustomTypeDescriptor;

            PropertyDescriptorCollection objectProperties = typeDesc.GetProperties(null);

            foreach (PropertyDescriptor element in objectProperties) //alle properties des Objekts durchgehen
            {
                JetObjectPropertyAttribute attr = (JetObjectPropertyAttribute)element.Attributes[typeof(JetObjectPropertyAttribute)];

                if (attr != null && element.Category == category)
                {
                    // FONT_FONTOBJECT and NONE have no case here; the name travels back as the
                    // edited value instead.
                    switch (attr.eObjectProperties)
                    {
                        case eObjectProperties.FONT_POINTSIZE:
                            element.SetValue(context.Instance, Convert.ToInt32(font.SizeInPoints));
                            break;
                        case eObjectProperties.FONT_COLOR:
                            element.SetValue(context.Instance, new JetColor(color));
                            break;

                        case eObjectProperties.FONT_BOLD:
                            element.SetValue(context.Instance, font.Bold);
                            break;

                        case eObjectProperties.FONT_UNDERLINE:
                            element.SetValue(context.Instance, font.Underline);
                            break;
                        case eObjectProperties.FONT_ITALIC:
                            element.SetValue(context.Instance, font.Italic);
                            break;
                        case eObjectProperties.FONT_CROSSEDOUT:
                            element.SetValue(context.Instance, font.Strikeout);
                            break;
                    }
                }
            }
            value = font.Name;
        }

        /// <summary>
        /// Builds a Font from the value's text as the family name plus the tagged siblings in the
        /// given category, and a color from the FONT_COLOR sibling. Missing siblings leave 10
        /// points, regular style and a new JetColor; if a part is tagged twice, the later property
        /// wins.
        /// </summary>
        public void GetFontAndColorFromObjectProperties(string category, ICustomTypeDescriptor typeDesc, object value, out System.Drawing.Font font, out JetColor color)
        {
            PropertyDescriptorCollection objectProperties = typeDesc.GetProperties(null);

            FontStyle fontStyle = FontStyle.Regular;
            fontStyle = FontStyle.Regular;
            double fontPoints = 10;
            color = new JetColor();
            foreach (PropertyDescriptor element in objectProperties) //alle properties des Objekts durchgehen
            {
                JetObjectPropertyAttribute attr = (JetObjectPropertyAttribute)element.Attributes[typeof(JetObjectPropertyAttribute)];

                if (attr != null && element.Category == category)
                {
                    switch (attr.eObjectProperties)
                    {
                        case eObjectProperties.FONT_POINTSIZE:

                            // When called through the context overload, typeDesc is the same
                            // object as context.Instance, which the write path passes to SetValue.
                            fontPoints = Convert.ToDouble(element.GetValue(typeDesc));
                            break;
                        case eObjectProperties.FONT_COLOR:
                            color = element.GetValue(typeDesc) as JetColor;
                            break;
                        case eObjectProperties.FONT_BOLD:
                            // Style flags accumulate; e.g. bold and italic both true give
                            // FontStyle.Bold | FontStyle.Italic.
                            if (Convert.ToBoolean(element.GetValue(typeDesc)))
                            {
                                fontStyle |= FontStyle.Bold;
                            }

                            break;
                        case eObjectProperties.FONT_UNDERLINE:
                            if (Convert.ToBoolean(element.GetValue(typeDesc)))
                            {
                                fontStyle |= FontStyle.Underline;
                            }
                            break;
                        case eObjectProperties.FONT_ITALIC:
                            if (Convert.ToBoolean(element.GetValue(typeDesc)))
                            {
                                fontStyle |= FontStyle.Italic;
                            }
                            break;
                        case eObjectProperties.FONT_CROSSEDOUT:
                            if (Convert.ToBoolean(element.GetValue(typeDesc)))
                            {
                                fontStyle |= FontStyle.Strikeout;
                            }
                            break;
                    }
                }
            }

            String s = Convert.ToString(value);
            font = new Font(s, (float)fontPoints, fontStyle);
        }

        /// <summary>
        /// Takes the category from the edited property and the type descriptor from the instance
        /// being edited, so only siblings in the same category contribute.
        /// </summary>
        public void GetFontAndColorFromObjectProperties(ITypeDescriptorContext context, object value, out System.Drawing.Font font, out JetColor color)
        {
            var category = context.PropertyDescriptor.Category;

            ICustomTypeDescriptor typeDesc = context.Instance as ICustomTypeDescriptor;

            GetFontAndColorFromObjectProperties(category, typeDesc, value, out font, out color);
        }
    }
}
