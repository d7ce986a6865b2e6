/*
 * Holds the rows of a colour-change limit setting and converts them to and from text of the form
 * (limit;colour;blink)(limit;colour;blink). Parse and ToString mirror each other, except that
 * ToString writes colours with ToHtmlColorString and drops rows whose limit is empty.
 */
using System;
using System.Collections.Generic;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.Dialogs.DynColorChangeLimits
{
    public class DynColorChangeLimit
    {
        public string Limit { get; set; }
        public JetColor ColorVal { get; set; }
        public string BlinkInterval { get; set; }

        /// <summary>
        /// constructor specifying defines
        /// </summary>
        public DynColorChangeLimit()
        {
            // A new row has no limit, a white colour and no blink interval.
            Limit = "";
            ColorVal = new JetColor(System.Drawing.Color.White);
            BlinkInterval = "";
        }
    }

    public class DynColorChangeLimitList : List<DynColorChangeLimit>
    {
        public static DynColorChangeLimitList Parse(string limitsData)
        {
            DynColorChangeLimitList result = new DynColorChangeLimitList();
            // Splitting on ')' leaves a '(' at the start of each group, which Trim removes. A
            // group becomes a row only if it has a non-empty limit and a colour; a missing blink
            // interval becomes "". limitsData must not be null.
            string[] groups = limitsData.Split(new char[]{')'});
            foreach (string group in groups)
            {
                string strGroup = group.Trim(new char[] { '(', ')' });
                string[] items = strGroup.Split(new char[] { ';' });
                if ((items.Length>=2) && (items[0]!= string.Empty))
                {
                    result.Add(new DynColorChangeLimit() { 
                        Limit = items[0], 
                        ColorVal = new JetColor(Solnolia.Common.Components.Conversion.JVConvert.toColor(items[1])),
                        BlinkInterval = items.Length>2 ? items[2] : ""
                    });
                }
            }
            return result;
        }

        public override string ToString()
        {
  	        string strResult     = "";
            foreach (DynColorChangeLimit data in this)
            {
                if (data.Limit != string.Empty)
                    strResult += string.Format("({0};{1};{2})", data.Limit, data.ColorVal.ToHtmlColorString(), data.BlinkInterval);
            }
            return strResult;
        }
    }
}
