/*
 * Modal property-grid editor that passes the edited value, as a string, to the property's
 * IJetCustomPropertyEditableAttribute through Fire_OnShowCustom.
 */
using Solnolia.Common.Components.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Solnolia.Controls.JetUITypeEditor
{
    public class JetCustomPropertyUIEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            PropertyDescriptor propDesc = context.PropertyDescriptor;
            IJetCustomPropertyEditableAttribute attr = (IJetCustomPropertyEditableAttribute)
                propDesc.Attributes[typeof(IJetCustomPropertyEditableAttribute)];
            if (attr != null)
            {
                // A value that is not a string is passed on as null.
                string strValue = value as string;

                attr.Fire_OnShowCustom(strValue);
            }
            // The original value is returned in every case, so this editor itself never changes
            // the property.
            return value;
        }
    }
}
