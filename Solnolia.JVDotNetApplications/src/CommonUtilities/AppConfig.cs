using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.CommonUtilities
{
	/// <summary>
	/// Config for which target project should be used
	/// </summary>
	[ComVisible(true)]
	public enum AppConfig
	{
		unknown,
		JVSDebug,
		JVSRelease,
		ISODebug,
		ISORelease
	}
}
