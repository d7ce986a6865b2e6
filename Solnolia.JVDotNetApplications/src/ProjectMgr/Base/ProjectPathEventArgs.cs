using System;
using System.Runtime.InteropServices;


namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
	/// <summary>
	/// Event handler object for sending <see cref="ProjectPath"/> objects to 
	/// the project path event handlers.
	/// </summary>
	[ComVisible(false)]
	public class ProjectPathEventArgs : System.EventArgs
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="path"><see cref="Path"/></param>
		public ProjectPathEventArgs(ProjectPath path)
		{
			Path = path;
		}

		/// <summary>
		/// The project path sent with the event.
		/// </summary>
		public ProjectPath Path { get; set; }
	}
}
