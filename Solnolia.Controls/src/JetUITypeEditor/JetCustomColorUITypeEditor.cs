/*
 * Property-grid editor for color values that paints a swatch of the current value and opens a
 * color picker chosen by the JetColorListAttribute on the edited property. PaintValue turns a
 * JetColor, Color or string into a Color and fills the preview box; any other value is left to the
 * base class. EditValue picks one of two dialogs. When the attribute asks for all colors it shows
 * the standard Windows color dialog with custom colors allowed; otherwise it shows a
 * JetColorDialog limited to the attribute's color list. It returns a new JetColor on OK.
 * Properties without the attribute fall back to the base editor.
 */
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.DataTypes.JetViewSystem;
using Solnolia.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetCustomColorUITypeEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // Exact type checks are used, so a value whose runtime type derives from one of these
            // types is painted by the base class.
            if (
                e.Value == null ||
                e.Value.GetType() != typeof(JetColor) &&
                e.Value.GetType() != typeof(System.Drawing.Color) && 
                e.Value.GetType() != typeof(String)
                )
            {
                base.PaintValue(e);
                return;
            }

            Color backgroundColor;

            if (e.Value.GetType() == typeof(JetColor))
            {
                JetColor theColor = e.Value as JetColor;
                backgroundColor = theColor.GetColor();
            }
            else if (e.Value.GetType() == typeof(Color))
            {
                backgroundColor = (Color) e.Value;
            }
            else if(e.Value.GetType() == typeof(String))
            {
                // A string is parsed through the JetColor string constructor before it is
                // converted to a Color.
                String strValue = e.Value.ToString();
                backgroundColor = (new JetColor(strValue)).GetColor();
            }
            else
            {
                return;
            }
            
            using (SolidBrush brush = new SolidBrush(backgroundColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropertyDescriptor propDesc = context.PropertyDescriptor;
            // The attribute is read from the property descriptor, and whether it is present
            // decides which dialog is used.
            JetColorListAttribute attr = (JetColorListAttribute)
                propDesc.Attributes[typeof(JetColorListAttribute)];
            if (attr != null)
            {
                // currentColor is null when the value is not a JetColor, and then no color is
                // preselected in either dialog.
                JetColor currentColor = value as JetColor;

                if (attr.ColorType == JetColorListAttribute.eColorType.eAllColors)
                {
                    // The thread culture is switched to en-US while the standard dialog is open
                    // and is put back before the method returns.
                    CultureInfo cur = Thread.CurrentThread.CurrentCulture;
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                    ColorDialog clrDlg = new ColorDialog();
                    if (currentColor != null)
                    {
                        clrDlg.Color = currentColor.GetColor();
                    }
                    clrDlg.AllowFullOpen = true;

                    JetColor retColorResult = null;
                    if (clrDlg.ShowDialog() == DialogResult.OK)
                    {
                        retColorResult = new JetColor(clrDlg.Color);
                    }
                    else
                    {
                        retColorResult = currentColor;
                    }
                    clrDlg.Dispose();

                    Thread.CurrentThread.CurrentCulture = cur;
                    return retColorResult;
                }

                // Converts the attribute's allowed JetColor list to System.Drawing colors in the
                // same order, one per grid button.
                List<JetColor> allowedColorList = attr.GetColorList();
                List<Color> allowedSysColorList = new List<Color>();

                foreach (JetColor  actColor in allowedColorList)
                {
                    allowedSysColorList.Add(actColor.GetColor());
                }

                JetColorDialog jdlg = new JetColorDialog();
                jdlg.Colors = allowedSysColorList;
                // Swatches are 15 by 15 pixels with a one-pixel margin, which replaces the
                // dialog's 30 by 15 default.
                jdlg.ColorSize = new Size(15,15);
                jdlg.ButtonPadding = new Padding(1);

                if (currentColor != null)
                {
                    jdlg.SelectedColor = currentColor.GetColor();
                }

                bool accepted = jdlg.ShowDialog() == DialogResult.OK;
                // The choice is read before Dispose. Only an accepted choice produces a new
                // JetColor; a cancel returns the original value unchanged.
                Color selectedColor = jdlg.SelectedColor;
                jdlg.Dispose();

                if (accepted)
                {
                    return new JetColor(selectedColor);
                }

                return value;
            }
            return base.EditValue(context, provider, value);
        }
    }
}
