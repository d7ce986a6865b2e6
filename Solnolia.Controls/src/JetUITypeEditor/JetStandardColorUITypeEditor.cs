/*
 * Edits a JetColor with the standard colour dialog; the value is painted as its colour.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.Controls.JetUITypeEditor
{
    /// <summary>
    /// Only EditValue is replaced; the painting of the value and the edit style come from
    /// JetCustomColorUITypeEditor.
    /// </summary>
    public class JetStandardColorUITypeEditor : JetCustomColorUITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (var colorDialog = new ColorDialog { AllowFullOpen = true })
            {
                // A value that is not a JetColor, null included, leaves the dialog at its default
                // colour.
                var currentColor = value as JetColor;
                if (currentColor != null)
                {
                    colorDialog.Color = currentColor.GetColor();
                }
                // A new JetColor is created from the chosen colour; on Cancel the original value
                // object is returned.
                return colorDialog.ShowDialog() == DialogResult.OK ? new JetColor(colorDialog.Color) : value;
            }
        }
    }
}
