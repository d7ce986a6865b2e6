/*
 * Runs an Action stored in the edited row's ObjExtraInfo when the user clicks the property's
 * button, so the grid entry works as a command button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Design;
using PropertySpecDescriptor = Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties.PropertyBag.PropertySpecDescriptor;
using UE = System.Drawing.Design.UITypeEditorEditStyle;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.JetUITypeEditor
{
    class ModalCallbackEditor : UITypeEditor
	{
        public override UE GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button that calls EditValue.
			return UE.Modal;
		}

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	    {
	        var propDesc = context.PropertyDescriptor as PropertySpecDescriptor;
	        if (propDesc == null)
                return string.Empty;

	        if (propDesc.PropertySpec == null)
                return string.Empty;

	        if (propDesc.PropertySpec.Row == null)
                return string.Empty;

	        if (propDesc.PropertySpec.Row.ObjExtraInfo == null)
                return string.Empty;

            var action = propDesc.PropertySpec.Row.ObjExtraInfo as Action;
            if (action == null)
                return string.Empty;

	        // Exceptions from the action are written to the trace and not rethrown. Every path,
	        // including each missing link in the chain, returns an empty string as the new value.
	        try
	        {
	            action.Invoke();
	        }
	        catch (Exception e)
	        {
	            Trace.WriteLine(e.ToString());
	        }
			return string.Empty;
		}
	}
}
