/*
 * COM-visible platform IDs, most of them labelled with an EnumDescription display name. Values
 * jump from 0 to 3 and then to 5.
 */
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.Common.DataTypes.JetViewSystem
{
    [ComVisible(true)]
    public enum PlatformType
    {
        pfNone = 0,
        [EnumDescription("JetView ER (CE)")]
        pfJVER_CE = 3,
        [EnumDescription("JetView ER (PC)")]
        pfJVER_PC = 5,
        /// <summary>
        /// From here on the values are implicit: this member is 6, and each one after it adds 1, up
        /// to pfJVER_ISO_OEM = 14.
        /// </summary>
        [EnumDescription("ISO 11783-6 L3 (2004)")]
        pfISO_11783_6_L3_2004,
        [EnumDescription("JetView ER-STX (S)")]
        pfJVER_STX_S,
        [EnumDescription("ISO 11783-6 L4 (2009)")]
        pfISO_11783_6_L4_2009,
        [EnumDescription("ISO 11783-6 L5 (2010)")]
        pfISO_11783_6_L5_2010,
        [EnumDescription("JetView ER-STX (PC)")]
        pfJVER_STX_PC,
        [EnumDescription("JetView ER-STX (CE)")]
        pfJVER_STX_CE,
        /// <summary>
        /// OPlus (12) and OPlus4 (13) carry no EnumDescription.
        /// </summary>
        OPlus,
        OPlus4,
        [EnumDescription("JetView ER-ISO (OEM)")]
        pfJVER_ISO_OEM,
    }
}
