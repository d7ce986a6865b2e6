/*
 * Maps Jet32 interface and controller type numbers to names and back through the Jet32 library,
 * and caches lists of every named type. Both list builders probe numbers 0 to 255, keep those
 * whose trimmed name is non-empty, and share one lock, the controller dictionary, so each cache
 * fills only once. Callers get a copy of the list, so adding or removing entries leaves the cache
 * unchanged.
 */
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
            // The library writes the name into this 200-character buffer, and the trim drops
            // padding. An empty result marks the number as unnamed, and the list builders skip it.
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

		/// <summary>
		/// All interfaces the library names, as a new list (callers may remove entries).
		/// </summary>
		public static List<Jet32Interface> GetJet32InfoInterfaceList()
		{
			lock (_dictContollerLists)
			{
				if (_interfaceList == null)
				{
					_interfaceList = new List<Jet32Interface>();
					for (uint nInterfaceType = 0; nInterfaceType < 256; nInterfaceType++)
					{
						string strName = GetJet32InterfaceName(nInterfaceType);
						if (strName.Length > 0)
						{
							_interfaceList.Add(new Jet32Interface(nInterfaceType, strName));
						}
					}
				}
				return new List<Jet32Interface>(_interfaceList);
			}
		}

		/// <summary>
		/// All controller types the library names for the interface, as a new list.
		/// </summary>
		public static List<Jet32Controller> GetJet32InfoControllerList(string strInterfaceName)
		{
			lock (_dictContollerLists)
			{
				List<Jet32Controller> controllerList;
				// A null interface name is stored under the empty string, since Dictionary keys
				// cannot be null. The list is built without using the interface name, so every key
				// caches the same controller types.
				if (!_dictContollerLists.TryGetValue(strInterfaceName ?? string.Empty, out controllerList))
				{
					controllerList = new List<Jet32Controller>();
					for (uint nControllerType = 0; nControllerType < 256; nControllerType++)
					{
						string strName = GetJet32ControllerName(nControllerType);
						if (strName.Length > 0)
						{
							controllerList.Add(new Jet32Controller(nControllerType, strName));
						}
					}
					_dictContollerLists.Add(strInterfaceName ?? string.Empty, controllerList);
				}
				return new List<Jet32Controller>(controllerList);
			}
		}
		#endregion
	}
}
