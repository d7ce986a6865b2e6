/*
 * Pairs an interface type number with its name, as built by GetJet32InfoInterfaceList; ToString
 * returns only the name, so list and combo controls show the name while the number stays with the
 * item.
 */
namespace Solnolia.Common.Components.Jet32Connection
{
	public class Jet32Interface
	{
		private string m_strInterfaceName;
		private uint m_nInterfaceID;

		#region constructor
		public Jet32Interface(uint nInterfaceID, string strInterfaceName)
		{
			InterfaceID = nInterfaceID;
			InterfaceName = strInterfaceName;
		}

		public override string ToString()
		{
			return InterfaceName;
		}
		#endregion

		#region public properties
		public uint InterfaceID
		{
			get { return m_nInterfaceID; }
			set { m_nInterfaceID = value; }
		}

		public string InterfaceName
		{
			get { return m_strInterfaceName; }
			set { m_strInterfaceName = value; }
		}
		#endregion
	}
}
