/*
 * Font size choices whose numeric values equal the size in the label, from 8 to 18 in steps of 2,
 * so (int)Size12 gives 12.
 */
using Solnolia.Common.Components.Reflection;

namespace Solnolia.Common.DataTypes.Properties
{
    public enum UserManagmentDialogSize
    {
        [EnumDescription("Fontsize 8")]
        Size8 = 8,
        [EnumDescription("Fontsize 10")]
        Size10 = 10,
        [EnumDescription("Fontsize 12")]
        Size12 = 12,
        [EnumDescription("Fontsize 14")]
        Size14 = 14,
        [EnumDescription("Fontsize 16")]
        Size16 = 16,
        [EnumDescription("Fontsize 18")]
        Size18 = 18
    }

}
