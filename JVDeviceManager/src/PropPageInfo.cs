/*
 * Shows a fixed list of name and version pairs in a DataGrid. The constructor first fills the
 * list, with the product version read from each listed file followed by fixed entries, and then
 * binds it. The grid gets a table style with two text columns bound to the Name and Value
 * properties of the nested SysInfo rows. The Name column is twice as wide as the Value column.
 */
using System;
using System.Collections;
using System.Windows.Forms;


namespace JVDeviceManager
{
	/// <summary>
	/// Summary description for PropPageInfo.
	/// </summary>
	internal class PropPageInfo
	{
		#region members
		// Grid
		private DataGrid dataGrid1;

		// this is our custom collection with the information used to fill the grid
		private ArrayList SysInfoList;

		#endregion 

		#region methods

		// Constructor
		public PropPageInfo(DataGrid dataGrid)
		{
			dataGrid1 = dataGrid;
			// The list must exist before binding, because BindSysInfoListToGrid uses it as the
			// DataSource.
			Initialize ();
		}

		// Initialize "datagrid" control
		private void Initialize() 
		{
			// Create SysInfoList object
			CreateSysInfoList();

			// Bind SysInfoList object to Grid
			BindSysInfoListToGrid();
		}       

		private void CreateColumnName(DataGridTableStyle ts, int colwidth, DataGridTextBoxColumn cs)
		{
			cs.MappingName="Name";
			cs.HeaderText="Files";
			cs.Width = colwidth;
			ts.GridColumnStyles.Add(cs);
		}

		private void CreateColumnValue(DataGridTableStyle ts, int colwidth, DataGridTextBoxColumn cs)
		{
			// Makes a new column instead of filling the passed-in one, so the Name and Value
			// columns are separate objects.
			cs = new DataGridTextBoxColumn();
			cs.MappingName="Value";
			cs.HeaderText="Version";
			cs.Width = colwidth;
			ts.GridColumnStyles.Add(cs);
		}

		private void BindSysInfoListToGrid()
		{
			// Bind the SysInfoList object to the Grid
			this.dataGrid1.DataSource = SysInfoList;

			// Table Styles
			DataGridTableStyle ts = new DataGridTableStyle();
			// A DataGrid matches a table style to a list source by the list's type name, so the
			// style applies to the ArrayList bound above.
			ts.MappingName = "ArrayList";

			// Text Box Columns
			const int RESERVED = 16;
			// 16 pixels are held back and the rest is split into thirds. For example, a client
			// width of 240 gives (240 - 16) / 3 = 74, so Name gets 148 and Value gets 74.
			int colwidth = (dataGrid1.ClientSize.Width - RESERVED) / 3;
			DataGridTextBoxColumn cs = new DataGridTextBoxColumn();

			CreateColumnName(ts, colwidth * 2, cs);
			CreateColumnValue(ts, colwidth, cs);

			dataGrid1.TableStyles.Clear();
			dataGrid1.TableStyles.Add(ts);
		}

		private void CreateSysInfoList()
		{
			SysInfoList = new ArrayList();
			string file = "";

			file = @"\Windows\atlce300.dll";
			// GetVersionInfo is called on each path as listed, so the grid order follows this
			// sequence.
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			file = @"\Windows\cemapi.dll";
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			file = @"\Program Files\JVDeviceManager\JVDeviceManager.exe";
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			file = @"\Program Files\Test\JVERCED.exe";
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			file = @"\Program Files\Test\Jet32Ex2CEd.dll";
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			file = @"\Program Files\Test\JetIP32CEd.dll";
			SysInfoList.Add(new SysInfo(file, Common.FileVersionInfo.GetVersionInfo(file).ProductVersion));

			SysInfoList.Add(new SysInfo("JVER", "1.0.3.461"));
			SysInfoList.Add(new SysInfo("JetView Runtime", "1.0.3.461"));

			SysInfoList.Add(new SysInfo("Jet32Ex2", "3.2.1.123"));
			SysInfoList.Add(new SysInfo("JetIP", "3.2.1.123"));
			SysInfoList.Add(new SysInfo("Jet32X", "3.2.1.123"));

			SysInfoList.Add(new SysInfo("JetFTPX", "2.0.1.135"));

			SysInfoList.Add(new SysInfo("JVERTelnetServer", "3.2.1.123"));
			SysInfoList.Add(new SysInfo("LED-Driver", "3.2.1.123"));
			SysInfoList.Add(new SysInfo("USB-Keydriver", "2.0.1.135"));

		}

		// A single name/version entry shown in the grid.
		public class SysInfo
		{
			#region methods

			// Constructor
			public SysInfo(string Name, string Value)
			{
				this.Name = Name;
				// Spaces become underscores, so "JetView Runtime" is shown as "JetView_Runtime"; a
				// null Name would throw here.
				this.Name = this.Name.Replace(" ", "_");
				this.Value = Value;
			}

			#endregion

			#region members
			private string name;
			private string val;
			#endregion

			#region properties
			public string Name 
			{
				get {return this.name;}
				set {this.name = value;}
			}

			public string Value 
			{
				get {return this.val;}
				set {this.val = value;}
			}
			#endregion
		}
		#endregion
	}
}
