using System;
using System.Windows.Forms;
using System.Reflection;

namespace JVDeviceManager
{
	/// <summary>
	/// Class for all available forms
	/// </summary>
	internal class FormCollection
	{
		#region -=[ definitions ]=-
		private const int INDEX_LAST = 14;
		public class FormDescription
		{
			#region -=[ description of the class ]=-
			public string	Name;
			public string	IconName;
			public int		Index;
			public string	TypeName;
			public Type		FormType;
			#endregion

			private System.Reflection.Assembly m_executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

			/// <summary>
			/// Class - constructor
			/// </summary>
			/// <param name="name">the forms-name</param>
			/// <param name="iconName">the iconame to be loaded from the resources [IDI_"name"]</param>
			/// <param name="index">the index in the list-box and of all available forms</param>
			/// <param name="type">the type-name</param>
			public FormDescription(string name, string iconName, int index, string type)
			{
				Name		= name;
				IconName	= iconName;
				Index		= index;
				TypeName	= type;
				// get FormType (only if current-assembly is available)
				if (m_executingAssembly != null)
					FormType = m_executingAssembly.GetType(type);
			}
		}
		#endregion
		#region -=[ private Attributes ]=-
		#endregion
		#region -=[ public Attributes ]=-
		public FormDescription[] Forms;
		#endregion

		/// <summary>
		/// Class-constructor
		/// initializes and sets up the array with form-descriptions
		/// </summary>
		public FormCollection()
		{
			//
			// array with all available forms
			//
			Forms =
				new FormDescription[] {new FormDescription("Info",				"Info",			1,  "JVDeviceManager.FormInfo"),
										new FormDescription("Save/ Restore",	"SaveRestore",	2,  "JVDeviceManager.FormSaveRestore"),
										new FormDescription("Display",			"Display",		3,  "JVDeviceManager.FormDisplay"),
										new FormDescription("TCP/IP",			"TCPIP",		4,  "JVDeviceManager.FormTCPIPNoTouch"),
										new FormDescription("CAN",				"CAN",			5,  "JVDeviceManager.FormCAN"),
										new FormDescription("Date/Time",		"DateTime",		6,  "JVDeviceManager.FormDateTime"),
										new FormDescription("Password",			"Password",		7,  "JVDeviceManager.FormPassword"),
										new FormDescription("Startup",			"Startup",		8,  "JVDeviceManager.FormStartup"),
										new FormDescription("USB-Keyboard",		"USBKeyboard",	9,  "JVDeviceManager.FormUSB"),
										new FormDescription("LEDs",				"LEDs",			10, "JVDeviceManager.FormLEDs"),
										new FormDescription("Keys",				"Keys",			11, "JVDeviceManager.FormKeys"),
										new FormDescription("Options",			"Options",		12, "JVDeviceManager.FormOptions"),
										new FormDescription("Rotary Encoder",	"RotaryEncoder",13, "JVDeviceManager.FormRotaryEncoder"),
										new FormDescription("Solnolia",			"Solnolia",		INDEX_LAST, "JVDeviceManager.FormSolnolia")
									};	// INDEX_LAST Must always be set on last row !!!
										// and in further application, numbers may be increased without changing
										// the position within the data-file !
		}
	} // end of class FormCollection
}
