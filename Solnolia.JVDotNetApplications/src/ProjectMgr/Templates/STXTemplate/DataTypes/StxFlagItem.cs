using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
	/// <summary>
	/// This class should represent a FLAG.
	/// </summary>
	[ComVisible(false)]
	public class StxFlagItem : StxBaseItem
	{
		#region [Public overrides]
		public override object Clone()
		{
			return (new StxFlagItem());
		}
		#endregion
	}
}
