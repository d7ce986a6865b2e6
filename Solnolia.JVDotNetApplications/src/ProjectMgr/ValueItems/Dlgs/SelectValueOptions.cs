/*
 * Flags that choose which kinds of value a selection dialog offers.
 */
using System;
using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs
{
    [ComVisible(false)]
    [Flags()]
    internal enum SelectValueOptions
    {
        None = 0,

        [EnumDescription("Communicationservice Tags")]
        Tag = 0x1,

        /// <summary>
        /// Resource is 0x3, so it also carries the Tag bit.
        /// </summary>
        [EnumDescription("Resource ID's")]
        Resource = 0x2 | 0x1,

        [EnumDescription("Numeric Values")]
        Numeric = 0x4,

        [EnumDescription("String Values")]
        String = 0x8,

        [EnumDescription("Dynamic Values (e.g. \"Active Event\")")]
        AlarmValues = 0x10,

        /// <summary>
        /// All is 0xF and leaves out AlarmValues (0x10).
        /// </summary>
        All = 0x2 | 0x1 | 0x4 | 0x8,

        /// <summary>
        /// AllWithoutResource is 0xD, the same as All without the 0x2 bit.
        /// </summary>
        AllWithoutResource = 0x1 | 0x4 | 0x8,
        
    }
}
