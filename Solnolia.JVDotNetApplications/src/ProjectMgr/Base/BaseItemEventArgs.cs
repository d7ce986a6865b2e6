using System;
using System.Runtime.InteropServices;


namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
	#region UpdateSupportItemEventArgs

	/// ---------------------------------------------------------------------
	/// <summary>
	/// Event handler object for sending <see cref="BaseItem"/> objects to 
	/// the base item event handlers.
	/// </summary>
	/// ---------------------------------------------------------------------
	[ComVisible(false)]
	public class BaseItemEventArgs : System.EventArgs
	{
		#region Constructors

		/// ------------------------------------------------------------------
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="item">The item to send into the event args.</param>
		/// ------------------------------------------------------------------
		public BaseItemEventArgs(BaseItem item)
		{
			Item = item;
		}

		#endregion

		#region Properties

		/// ------------------------------------------------------------------
		/// <summary>
		/// <see cref="BaseItem"/> object for send support objects as search result.
		/// </summary>
		/// <value>Any object which must be searchable.</value>
		/// ------------------------------------------------------------------
		public BaseItem Item { get; set; }

		#endregion
	}
	#endregion
}
