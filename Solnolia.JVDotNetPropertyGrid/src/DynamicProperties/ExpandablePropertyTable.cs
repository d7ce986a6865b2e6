/*
 * Extends the value table with a one-line summary of which properties to show and a packing of all
 * values as boolean flags. Both walk Properties in order and read each value by UniqueID from the
 * inherited table.
 */
using System.Collections.Specialized;
using Solnolia.Common.Components.ComponentModel;
using Solnolia.Common.Components.Conversion;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.DynamicProperties
{
    public class ExpandablePropertyTable : PropertyTable
	{
        public ExpandablePropertyTable() { }

	    public override string ToString()
	    {
	        bool bNoneShown = true;
	        string sValues = string.Empty;

	        foreach (PropertySpec ps in this.Properties)
	        {
	            JetExpandablePropertyTableDisplayAttribute expAttr = null;

	            // Only the first display attribute on a spec is used, and a spec without one
	            // always appears in the summary.
	            if (ps.Attributes != null)
	            foreach (System.Attribute attr in ps.Attributes)
	            {
	                expAttr = attr as JetExpandablePropertyTableDisplayAttribute;
	                if (expAttr != null)
	                    break;
	            }

	            object prop = propValues[ps.UniqueID];
	            if (expAttr != null)
	            {
	                switch (expAttr.DisplayOption)
	                {
	                    case JetExpandablePropertyTableDisplayAttribute.DisplayOptionType.IsNotEqual:
	                        if (prop.Equals(expAttr.Value))
	                            continue;
	                        break;
	                    case JetExpandablePropertyTableDisplayAttribute.DisplayOptionType.IsEqual:
	                        if (!prop.Equals(expAttr.Value))
	                            continue;
	                        break;
	                }
	            }

	            bNoneShown = false;
                sValues += string.Format("{0}; ", ps.Name);
	        }

            // For shown names A and B, the text "A; B; " trims to "A; B;" and then to "A; B".
            sValues = sValues.Trim().Trim(';');
            // An empty property list also ends up here.
            if (bNoneShown)
                sValues = "<nothing set>";
	        return sValues;
	    }

	    public int fromBool
        {
            get
            {
                BitVector32 bv = new BitVector32(0);
                int v = BitVector32.CreateMask();

                foreach (PropertySpec ps in this.Properties)
                {
                    // Each property takes the next bit in order, so the values true, false, true
                    // give 1 + 4 = 5.
                    bv[v] = JVConvert.toBool(this.propValues[ps.UniqueID]);
                    v = BitVector32.CreateMask(v);
                }
                return bv.Data;
            }
        }
	}
}
