/*
 * Holds the element and attribute names used when reading declaration XML, so the parsers and the
 * file format agree on spelling.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile
{
  [ComVisible(false)]
  public class STXItemConstants
  {
    #region Composite-/BaseItem
    public const string STXCompositeItemElementName = "STXItems";
    /// <summary>
    /// The name of each element in the flat list that OldJDEXmlParser reads.
    /// </summary>
    public const string STXBaseItemElementName="Item";
    //--------------------------------------------------------------------------------------
    public const string STXCompositeBaseItemElementName="Items";
    //--------------------------------------------------------------------------------------
    public const string STXBaseItemTypeAttribute="Type";
    public const string STXBaseItemNameAttribute="Name";
    /// <summary>
    /// JDEXmlParser reads MemberName first and falls back to Name when MemberName is blank.
    /// </summary>
    public const string STXBaseItemMemberNameAttribute = "MemberName";
    /// <summary>
    /// OldJDEXmlParser parses this as an integer and rejects values below 1, while JDEXmlParser
    /// passes the text on unparsed.
    /// </summary>
    public const string STXBaseItemAddressAttribute="Address";
    //--------------------------------------------------------------------------------------
    public const string STXStringItemLengthAttribute = "Length";
    //--------------------------------------------------------------------------------------
    public const string STXArrayItemStartIndexAttribute = "From";
    /// <summary>
    /// From and To give the array bounds; JDEXmlParser passes a missing one on as -1.
    /// </summary>
    public const string STXArrayItemEndIndexAttribute = "To";
    //--------------------------------------------------------------------------------------
    public const string STXtemAccessAttribute="Access";
    #endregion
    
    #region JDA-File
    //--------------------------------------------------------------------------------------
    public const string JDEFileRootElement="JetSym-DeclarationExport";
    //--------------------------------------------------------------------------------------
    public const string JDEFileVersionAttribute="FileVersion";
    //--------------------------------------------------------------------------------------
    public const string JDEFileProjectElement="Project";
    //--------------------------------------------------------------------------------------
    public const string JDEFileProjectNameAttribute="Name";
    public const string JDEFileProjectConfigAttribute="Configuration";
    public const string JDEFileProjectNamespaceAttribute="Namespace";
    //--------------------------------------------------------------------------------------
    public const string JDEFileItemListElement="Items";
    //--------------------------------------------------------------------------------------
    public const string JDEFileItemElement="Item";
    //--------------------------------------------------------------------------------------
    public const string JDEFileItemDescriptionElement="Description";
    //--------------------------------------------------------------------------------------
    public const string JDEFileItemNameAttribute="Name";
    /// <summary>
    /// These share their values with the Item, Name, Type and Address names above, so both sets
    /// name the same parts of the file.
    /// </summary>
    public const string JDEFileItemTypeAttribute="Type";
    public const string JDEFileItemAddressAttribute="Address";
    
    #endregion
  }
}
