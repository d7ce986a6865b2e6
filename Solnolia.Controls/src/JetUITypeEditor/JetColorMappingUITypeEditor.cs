/*
 * Property grid editor that opens a UCColorMapping drop-down for properties marked with
 * JetColorMappingAttribute and returns the mapping the user picks.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;
using Solnolia.Controls.UserControls;

namespace Solnolia.Controls.JetUITypeEditor
{
  public class JetColorMappingUITypeEditor : UITypeEditor
  {
    public override bool GetPaintValueSupported(ITypeDescriptorContext context)
    {
      return false;
    }

    /// <summary>
    /// Draws "..." but the grid doesn't call it, since GetPaintValueSupported returns false.
    /// </summary>
    public override void PaintValue(PaintValueEventArgs e)
    {
      e.Graphics.DrawString("...", Control.DefaultFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black),
                            new System.Drawing.PointF(0, 0));
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var propertyDescriptor = context.PropertyDescriptor;
      var attrib = propertyDescriptor.Attributes[typeof (JetColorMappingAttribute)] as JetColorMappingAttribute;

      if (attrib != null)
      {
        var editorService = provider.GetService(
          typeof (IWindowsFormsEditorService)) as IWindowsFormsEditorService;

        // The control starts from the attribute's mapping type and the current value as a string;
        // DropDownControl blocks until the drop-down closes, and then its ColorMapping becomes the
        // new value.
        using (var cmlui = new UCColorMapping(attrib.MappingType, JVConvert.toString(value)))
        {
          if (editorService != null)
          {
            editorService.DropDownControl(cmlui);
            value = cmlui.ColorMapping;
            return value;
          }
        }
      }

      // Without the attribute or an editor service, the base editor returns the value unchanged.
      return base.EditValue(context, provider, value);
    }
  }
}
