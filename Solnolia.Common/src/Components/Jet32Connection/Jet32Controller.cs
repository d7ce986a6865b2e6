/*
 * Pairs a controller type number with its name, as built by the lookups in Jet32Ex2DotNet;
 * ToString returns only the name, so list and combo controls show the name while the number stays
 * with the item.
 */
namespace Solnolia.Common.Components.Jet32Connection
{
	public class Jet32Controller
	{
		private string m_strControllerName;
		private uint m_nControllerID;

		#region constructor
		public Jet32Controller(uint nControllerID, string strControllerName)
		{
			ControllerID = nControllerID;
			ControllerName = strControllerName;
		}

		public override string ToString()
		{
			return ControllerName;
		}
		#endregion

		#region public properties
		public uint ControllerID
		{
			get { return m_nControllerID; }
			set { m_nControllerID = value; }
		}

		public string ControllerName
		{
			get { return m_strControllerName; }
			set { m_strControllerName = value; }
		}
		#endregion
	}
}
