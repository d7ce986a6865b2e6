using Solnolia.Jet32DotNet;
using System.Collections.Generic;
using System.Text;

namespace Solnolia.Common.Components.Jet32Connection
{
	public static class Jet32Ex2DotNet
	{
		#region private variables
		internal static List<Jet32Interface> _interfaceList;
		internal static Dictionary<string, List<Jet32Controller>> _dictContollerLists = new Dictionary<string, List<Jet32Controller>>();
		#endregion

		#region public static functions
		public static string GetJet32InterfaceName( uint nInterfaceType )
		{
            StringBuilder str = new StringBuilder(200);
			Jet32.Jet32GetInterfaceName((int) nInterfaceType, str);
			return str.ToString().Trim();
		}

		public static string GetJet32ControllerName( uint nControllerType )
		{
            var str = new StringBuilder(200);
            Jet32.Jet32GetControllerName((int)nControllerType, str);
			return str.ToString().Trim();
		}

		public static uint GetJet32InterfaceID( string strInterfaceName)
		{
			return (uint) Jet32.Jet32GetInterfaceType(strInterfaceName);
		}

		public static uint GetJet32ControllerID( string strControllerName )
		{
            return(uint) Jet32.Jet32GetControllerTypeId(strControllerName);
		}
		#endregion
	}
}
