/*
 * Names the dynamic fields of an active event; each member has a DisplayValue label, and the enum
 * itself carries a display name and a Description.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Solnolia.Common.Components.Reflection;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using System.Windows.Forms;
using Solnolia.Common.Components;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.Dlgs;
using Solnolia.Common.COM;

namespace Solnolia.JVDotNetApplications.ProjectMgr.ValueItems
{
	[DisplayValue("Active Event")]
	[Description("ActiveEvent")]
	public enum ActiveEventDynamic
	{
		/// <summary>
		/// None is 0, the value of an unset field.
		/// </summary>
		[DisplayValue("No description")]
		None = 0,
		[DisplayValue("Category")]
		CategoryName,
		[DisplayValue("EventName")]
		EventName,
		/// <summary>
		/// EventPath and TriggerPath exist only here; EventColumnType has no path members but adds
		/// Number, Description and State.
		/// </summary>
		[DisplayValue("EventPath")]
		EventPath,
		[DisplayValue("TriggerName")]
		TriggerName,
		[DisplayValue("TriggerPath")]
		TriggerPath,
		[DisplayValue("Event priority")]
		EventPriority,
		[DisplayValue("Time")]
		Time,
		[DisplayValue("Date")]
		Date,
		[DisplayValue("Date-Time")]
		DateTime,
		[DisplayValue("Sourcevalue")]
		SourceValue,
		[DisplayValue("Triggervalue")]
		TriggerValue,
		[DisplayValue("Resetvalue")]
		ResetValue,
		[DisplayValue("Comparer")]
		Comparer,
		[DisplayValue("Active user")]
		User,
		/// <summary>
		/// AckInfo is 15, the highest value.
		/// </summary>
		[DisplayValue("Ack.-info")]
		AckInfo
	}
}
