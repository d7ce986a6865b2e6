/*
 * Target properties, each one except Default tagged with a lowercase EnumDescription label. Values
 * are implicit, from Default = 0 upward in declaration order, so inserting a member shifts every
 * later value.
 */
namespace Solnolia.Common.DataTypes.JetViewSystem
{
    using Solnolia.Common.Components.Reflection;

    public enum DynamicTargetProperty
    {
        Default,
        [EnumDescription("text")]
        Text,
        [EnumDescription("text color")]
        TextColor,
        [EnumDescription("fill color")]
        FillColor,
        [EnumDescription("line color")]
        LineColor,
        [EnumDescription("visible")]
        Visible,
        [EnumDescription("list index")]
        ListIndex,
        [EnumDescription("enabled")]
        Enabled,
        [EnumDescription("text list index")]
        TextListIndex,
        [EnumDescription("image list index")]
        ImageListIndex,
        [EnumDescription("checked")]
        Checked,
        [EnumDescription("refresh")]
        Refresh,
        /// <summary>
        /// InVisible and Disabled are separate members from Visible and Enabled, each with its own
        /// label, rather than negations of them.
        /// </summary>
        [EnumDescription("invisible")]
        InVisible,
        [EnumDescription("disabled")]
        Disabled,
        [EnumDescription("list items")]
        ListItems,
        [EnumDescription("value")]
        Value,
        [EnumDescription("line color scale")]
        LineColorScale,
        [EnumDescription("line color border")]
        LineColorBorder,
        [EnumDescription("unchecked")]
        Unchecked,
        /// <summary>
        /// Here the member names and the labels differ: ButtonSubMenu is labelled "sub menu" and
        /// ButtonSubMenu2 is labelled "sub menu 2".
        /// </summary>
        [EnumDescription("sub menu")]
        ButtonSubMenu,
        [EnumDescription("sub menu 2")]
        ButtonSubMenu2,
    }
}
