using System;
using System.IO;
using Solnolia.Common.DataTypes.JetViewSystem;

namespace Solnolia.JVERCompilerDotNet
{
	#region Enumerationenen


	//*** CollectionType Enums ***
	/// <summary>
	/// Enumeration der Datentypen, die als Collection abgespeichert werden sollen
	/// </summary>
	public enum CollectionType
	{
		LineStyles = 0x00010000,
		FillStyles = 0x00020000,
		Fonts = 0x00030000,
		ObjectRefrences = 0x00040000,
		Events = 0x00050000,
		EventParams = 0x00060000,
		Macros = 0x00070000,
		MacroCmds = 0x00080000,
		MacroCmdParams = 0x00090000,
		Controls = 0x000A0000,
		Points = 0x000B0000,
		Images = 0x000C0000,
		XYGraphItems = 0x000D0000,
		UserLevelItems = 0x000E0000,
		HotKeys = 0x000F0000,
		HotKeyParams = 0x00100000,
		ObjectHashTableItems = 0x00200000,
		Files = 0x00300000,
		Strings = 0x00400000,
		Resources = 0x00500000,
		Masks = 0x00600000,
		Proxies = 0x00700000,
		Dynamics = 0x00800000,
		LocaleIDs	=	0x00900000,
		TagServices	=	0x00A00000,
		TagGroups	=	0x00B00000,
		TagItems	=	0x00C00000,
		HardwareItems	= 0x00D00000,
		PropertyItems	= 0x00E00000,
		Dimensions		= 0x00F00000,
		ColorChangeLimits = 0x01000000,
        NumberVariables = 0x02000000,
        StringVariables = 0x03000000,
		EventConditions = 0x03010000,
        SoftKeyMask = 0x04000000,
        ISODevice_DataMask = 0x04010000,
        ISODevice_SoftKeyMask = 0x04020000,
        SoftKeyProxies = 0x04030000,
        WorkingSet = 0x04040000,
        GridCellKeys = 0x04050000,
        GridCellRanges = 0x04060000,
        GridInputDlgItems = 0x04070000,
	};
	/// <summary>
	/// Kennung der einzelnen Typen in der Datei
	/// </summary>
	public enum ItemType
	{
		Event =		0x00000100,
		HotKey =	0x00000200,
		MacroCmd =	0x00000300,
		MacroCmdParam = 0x00000400,
		XYGraphItem = 0x00000500,
		UserLevelItem = 0x00000600,
		ObjectHashTableItem = 0x00000700,
		FileItem	=	0x00000800,
		ResourceMgr =	0x00000900,
		ResourceItem = 0x00000A00,
 		TagMgr		= 0x00000B00,
		TagItem		= 0x00000C00,
		TagGroup	= 0x00000D00,
		TagService	= 0x00000E00,
		DynamicItem = 0x00001000,
		Hardware	= 0x00002000,
		Property	= 0x00003000,
		ColorChangeLimit = 0x00004000,
		ISODevice_Default = 0x00005000,
		GridCellRange = 0x00006000,
		GridInputDlgItem = 0x00007000
	};

	/// <summary>
	/// Liste der Jet32Datentypen
	/// </summary>
	public enum Jet32DataTypes
	{
		Unknown = -1,
		Jet32IntReg = 0,
		Jet32FloatReg,
		Jet32Flag,
		Jet32Output,
		Jet32Input,
		Jet32TextVar,
		Jet32DateTime,
        Jet32RegBit,
	};
	/// <summary>
	/// Liste der Jet32 Properties
	/// </summary>
	public enum Jet32Property
	{
		Unknown = 0,
		Type = 1,
		SerialPort = 2,
		Baudrate = 3,
		ForceOldProtocol = 4,
		IPAdresse = 5,
		PortNumberSend = 6,
		PortNumberReceive = 7,
        PortNumberTCPSend = 8,
		ControllerType = 9,
		Timeout = 10,
		ReconnectInterval = 11,
        TryTCP = 12
	};
    /// <summary>
    /// Liste der Jet32 Interface Types
    /// </summary>
    public enum Jet32InterfaceTypes
    {
        Jet32COM = 0,
        Jet32IP = 3,
        Jet32STX = 4,
        Unknown = 255
    };
    /// <summary>
    /// Konstanten zum Tokenizing der Dateistruktur
    /// </summary>
	public enum SerializerToken
	{
		CollectionStart = 0x7F000000,
		TextStart = 0x7E000000
	};
	/// <summary>
	/// Datentypen für Variablen
	/// </summary>
	public enum ValueType
	{
		Unknown = 0x7fffffff, //<-- halt irgendeine Zahl ;-)
		Any = 0x00000000,
		Bool= 0x00000001,
		Int = 0x00000002,
		Float = 0x00000003,
		String = 0x00000004,
		Void = 0x00000005,
		Short = 0x00000006,
		Long = 0x00000007,
		DWord = 0x00000008,
		Word = 0x00000009,
		Double = 0x0000000A,
		Byte = 0x0000000B,
		character = 0x0000000C,
		IPAdress = 0x0000000D,
		Mask = 0x0000000E,
        STXVarType = 0x0000000F,

		//*** must not exceed 65535
		Property = 0x00010000,
		Tag = 0x00020000,
		Empty = 0x00040000,
		Resource = 0x00080000,
        LocalVar = 0x00100000,  // a Local Var in a Container
        EventParam = 0x00200000,  // a Parameter of an event
		OPVariable = 0x00400000  // Variablentyp für übergabe einer OPVariable als Funktionsparameter mit out oder inout Kennzeichnung (Macro <> Macro-Call)
	};
    public enum STXVarType
    {
        STXTypeUnknown = -1,
        STXTypeLong = 0x00000001,
        STXTypeDouble = 0x00000002,
        STXTypeRefString = 0x00000003
    };

	public enum FileType
	{
		Unknown = 0x0000,
		Mask = 0x0001,
		Tags = 0x0002,
		Resource = 0x0003,
		Folder = 0x0004,
		Image = 0x0005,
		AlarmList = 0x0006,
		TagDB = 0x0007,
		Other = 0x000A

	};

	public enum ResourceType
	{
		Unknown = 0x00,
		Text = 0x01,
		Image = 0x02,
		Other = 0x03

	};

	public enum DynamicType
	{
		None = 0,
		IOItem = 1,
		Bargraph = 2,
		MoveX = 3,
		MoveY = 4,
		ScaleX = 5,
		ScaleY = 6,
		ColorChange = 7,
		Rotation = 8,
		Visible = 9,
        IOContainer = 10
	} ;

	public enum DynType
	{
		dtNone = 0,
		dtIO,
		dtBargraph,
		dtMoveX,
		dtMoveY,
		dtScaleX,
		dtScaleY,
		dtColorChange,
		dtRotation,
		dtVisible,
        dtIO_Collection
	} ;

	public enum UserLevelType
	{
		Unknown = 0,
		Enable = 1,
		Visible = 2
	} ;

	public enum PropertySourceType
	{
			Unknown = 0,
			Local = 1,
			String = 2,
			Value = 3,
			Tag = 4,
			OPVariable = 5
	} ;

	/// <summary>
	/// Event IDs of the compiler's trace output
	/// </summary>
	public enum TraceCategory
	{
		EventCompile = 1
	} ;
    #endregion



  //*** Interfaces ***
  public interface IJverCompilerDotNet
  {
     void DoExecute(string projectFilePath);
     bool IsRunning();
     void AbortCompiling();
     
  };

	/// <summary>
	/// Dieses Interface wird als IUnknown ans CPP-Backend übergeben um Callbackfunktionen von dort aus zu kriegen
	/// </summary>
	public interface IJvsCallback
	{
		/// <summary>
		/// Identifiziert das Jetviewsystem
		/// Muss genau 1x gerufen werden um den CPP-Extrakt zu initialisieren
		/// WICHTIG: Muss gerufen werden bevor ObjectExtracter oder ähnliches intialisiert wird
		/// </summary>
		/// <param name="platformId"></param>
		void SetPlatform(int platformId);

		/// <summary>
		/// Generisches Infoquery für das Backend
		/// Bestimmte texte müssen genau hiermit angefordert werden,
		/// weil einzelne channels für die Ausgabe im Backend fest stehen
		/// </summary>
		/// <param name="query"></param>
		string QueryInfo(string query);
		
		/// <summary>
		/// Error an die ErrorLogger-Klasse schicken
		/// </summary>
		void LogInfo(LogInfoType type, string text, int objectId);

		/// <summary>
		/// Rückgabe von AlarmListen-Strings
		/// übergeben von den CPPs
		/// </summary>
		/// <param name="sText"></param>
		string Base64Decode(string sText);

		/// <summary>
		/// Spricht den JVS-Callback von der CPP-Seite aus
		/// </summary>
		/// <param name="info"></param>
		/// <param name="data"></param>
		string GetCommServiceInfo(CallBackInfo info, string data);
		/// <summary>
		/// Setzt die Gesamtanzahl der Fehler/Warnungen
		/// </summary>
		/// <param name="errorCount">Gesamtfehler</param>
		void SetErrorCount(int errorCount);
		/// <summary>
		/// Sucht in einem Bild die 1. gefundene Pixel-Farbe
		/// </summary>
		/// <param name="imageFilePath"></param>
		int FindTransparentColor(string imageFilePath);
		/// <summary>
		/// Schreibt die CompilerOptions in einer geparsten Form zurück
		/// </summary>
		string GetCompilerSettings();
     
		void WriteBuildInfo(string text);
	};

	/// <summary>
	/// Interface für Objekte, die sich in einen Stream schreiben
	/// </summary>
	public interface ISerialize
	{
		/// <summary>
		/// Schreibt die Member des implementierenden Objektes aufsteigend in den Stream
		/// </summary>
		/// <param name="writer">BasicWriter</param>
		void Save(StreamWriter writer);

	};
}
