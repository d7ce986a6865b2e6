/*
 * Holds the saved layout of the tag DB view: the client area size, a text selection, and the
 * index, width and visibility of the name, type and address grid columns. XmlSerializer reads and
 * writes it under a TagDBViewState root. The Size is written as an element and every other
 * property as an attribute. Each public property just reads or replaces its backing field, so the
 * field initializers are the defaults for a new instance. XmlSerializer also starts from these
 * defaults and keeps them for any attribute missing from the XML.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Solnolia.JVDotNetApplications.JetTagDB.ViewClasses
{
  /// <summary>
  /// The tag DB view state.
  /// </summary>
  [Serializable()]
  [XmlRoot("TagDBViewState", Namespace = "", IsNullable = true)]
  [ComVisible(false)]
  public sealed class JVTagDBViewState
  {
    #region Public Enumerations
    /// <summary>
    ///   Enumeration of tagdb grid columns.
    /// </summary>
    [ComVisible(false)]
    public enum JVTagDBGridSortingColumn
    {
      /// <summary>
      ///   Not sorted state.
      /// </summary>
      None,
      /// <summary>
      ///  Name column.
      /// </summary>
      Name,
      /// <summary>
      ///   Type column
      /// </summary>
      Type,
      /// <summary>
      ///   Adress column
      /// </summary>
      Adrress,
    }
    #endregion
    #region Private Members

    private object m_LockingObject = new object();
    /// <summary>
    /// Default client size of 300 by 230, kept until a stored size replaces it.
    /// </summary>
    private Size m_ClientViewSize = new Size(300, 230);
    private string m_TextSelection = string.Empty;
    /// <summary>
    /// Left at 0 so that, with the type index of 1 and address index of 2, the default column order
    /// is name, type, address.
    /// </summary>
    private int m_TagDBGridNameColumnIndex;
    private int m_TagDBGridTypeColumnIndex = 1;
    private int m_TagDBGridAdressColumnIndex = 2;
    /// <summary>
    /// The widths have no initializer, so all three start at 0 until a stored layout sets them.
    /// </summary>
    private int m_TagDBGridTypeColumnWidth;
    private int m_TagDBGridAdressColumnWidth;
    private int m_TagDBGridNameColumnWidth;
    /// <summary>
    /// All three columns start visible.
    /// </summary>
    private bool m_TagDBGridNameColumnVisible = true;
    private bool m_TagDBGridTypeColumnVisible = true;
    private bool m_TagDBGridAdressColumnvisible = true;

    #endregion

    #region ( De-) Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="JVTagDBViewState"/> class.
    /// </summary>
    public JVTagDBViewState()
    {
    }
    #endregion

    #region Public Methods
    /// <summary>
    /// XmlSerializer uses the property name as the attribute name, so renaming any of these
    /// properties changes the XML name and stops older saved files from filling it.
    /// </summary>
    [XmlAttribute]
    public bool TagDBGridAdressColumnvisible { get => m_TagDBGridAdressColumnvisible; set => m_TagDBGridAdressColumnvisible = value; }
    [XmlAttribute]
    public bool TagDBGridTypeColumnVisible { get => m_TagDBGridTypeColumnVisible; set => m_TagDBGridTypeColumnVisible = value; }
    [XmlAttribute]
    public bool TagDBGridNameColumnVisible { get => m_TagDBGridNameColumnVisible; set => m_TagDBGridNameColumnVisible = value; }
    /// <summary>
    /// A Size has Width and Height members and cannot be written as a single XML attribute, so it
    /// is stored as a child element.
    /// </summary>
    [XmlElement]
    public Size ClientViewSize { get => m_ClientViewSize; set => m_ClientViewSize = value; }
    [XmlAttribute]
    public string TextSelection { get => m_TextSelection; set => m_TextSelection = value; }
    [XmlAttribute]
    public int TagDBGridNameColumnIndex { get => m_TagDBGridNameColumnIndex; set => m_TagDBGridNameColumnIndex = value; }
    [XmlAttribute]
    public int TagDBGridAdressColumnIndex { get => m_TagDBGridAdressColumnIndex; set => m_TagDBGridAdressColumnIndex = value; }
    [XmlAttribute]
    public int TagDBGridTypeColumnIndex { get => m_TagDBGridTypeColumnIndex; set => m_TagDBGridTypeColumnIndex = value; }
    [XmlAttribute]
    public int TagDBGridNameColumnWidth { get => m_TagDBGridNameColumnWidth; set => m_TagDBGridNameColumnWidth = value; }
    [XmlAttribute]
    public int TagDBGridTypeColumnWidth { get => m_TagDBGridTypeColumnWidth; set => m_TagDBGridTypeColumnWidth = value; }
    [XmlAttribute]
    public int TagDBGridAdressColumnWidth { get => m_TagDBGridAdressColumnWidth; set => m_TagDBGridAdressColumnWidth = value; }

    #endregion
  }
}
