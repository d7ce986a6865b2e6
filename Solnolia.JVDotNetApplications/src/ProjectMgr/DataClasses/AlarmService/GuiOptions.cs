/*
 * Enums for an alarm event display: whether a list shows history or state, and which columns it
 * can show, with each member labelled by a display attribute.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Solnolia.Common.Components.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    [ComVisible(false)]
    public enum EventListType
    {
        /// <summary>
        /// These labels use DisplayValue while EventColumnType uses EnumDescription, so code that
        /// reads one attribute type will not find the other.
        /// </summary>
        [DisplayValue("History list")]
        History = 0,

        [DisplayValue("State list")]
        State
    }

    [ComVisible(false)]
    public enum EventColumnType
    {
        [EnumDescription("No description")]
        None = 0,

        [EnumDescription("No")]
        Number,

        /// <summary>
        /// Names shared with ActiveEventDynamic carry different numbers: CategoryName is 2 here but
        /// 1 there, so values can be matched only by name.
        /// </summary>
        [EnumDescription("Category")]
        CategoryName,

       [EnumDescription("Event")]
        EventName,

        [EnumDescription("Trigger")]
        TriggerName,

        [EnumDescription("Event priority")]
        EventPriority,

        [EnumDescription("Time")]
        Time,

        [EnumDescription("Date")]
        Date,

        [EnumDescription("Date-Time")]
        DateTime,

        [EnumDescription("Sourcevalue")]
        SourceValue,

        [EnumDescription("Triggervalue")]
        TriggerValue,

        [EnumDescription("Resetvalue")]
        ResetValue,

        [EnumDescription("Comparer")]
        Comparer,

        [EnumDescription("Description")]
        Description,

        [EnumDescription("Active user")]
        User,

        [EnumDescription("Ack.-info")]
        AckInfo,
        
        [EnumDescription("State")]
        State
    }
}
