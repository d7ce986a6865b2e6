using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
	/// <summary>
	/// This class should represent a FLOAT.
	/// </summary>
	[ComVisible(false)]
	public class StxFloatItem : StxBaseItem
	{
		#region [Public overrides]

		public override object Clone()
		{
			return (new StxFloatItem());
		}

		#endregion
	}
}
