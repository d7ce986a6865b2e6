/*
 * Turns declaration XML into a tree of typed items in one of two ways. JDEXmlParser walks nested
 * elements with an XmlReader. Each element's Type attribute picks the item class, its other
 * attributes fill in name, address, string length or array bounds, and its child elements are
 * built recursively and inserted under it. OldJDEXmlParser reads a flat list of Item elements
 * whose dotted names, such as a.b[3].c, encode the path. For each one it builds a chain of struct
 * and array items on a stack and merges that chain into one scope root, widening array bounds as
 * it goes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.XPath;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate;
using Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes;

namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.JDEFile
{
  [ComVisible(false)]
  public class JDEXmlParser
  {
    /// <summary>
    /// The STX types of the loaded templates.
    /// </summary>
    internal static RegisterSTXTypeHandler RegisterSTXTypeHandler
    {
      get { return AppTemplateMgr.STXTemplate == null ? null : AppTemplateMgr.STXTemplate.RegisterSTXTypeHandler; }
    }

    //========CLASS-PROPERTIES==============================================================
    #region CLASS-PROPERTIES
    #endregion
    //========CLASS-METHODS=================================================================
    #region CLASS-METHODS
    #region STX Xml PARSING
    private static IStxType GetStxTypeFromXml(XmlReader reader)
    {
      // Without attributes there is no Type to look up, so null is returned instead of a type.
      if (reader == null || !reader.HasAttributes) { return null; }

      return (RegisterSTXTypeHandler.GetSTXType(reader.GetAttribute(STXItemConstants.STXBaseItemTypeAttribute)));
    }

    //--------------------------------------------------------------------------------------
    public static STXItemType CreateItemFromXml<STXItemType>(XmlReader reader, StxCompositeBaseItem parent)
      where STXItemType : StxBaseItem
    {
      // Declared outside the try so the catch can still reach the item that was being read.
      StxBaseItem item = null;
      try
      {
        item = STXTemplate.GetSTXItemWithType(GetStxTypeFromXml(reader));
        if (item != null)
        {
          // Parent is assigned before reading so that, on failure, the catch below can call
          // RemoveChild on it.
          item.Parent = parent;
          if (ReadFromXml(reader, item))
          {
            // The as cast yields null if the item is not of type STXItemType, so to the caller a
            // type mismatch looks the same as a read failure.
            return item as STXItemType;
          }
        }
        // Reached when no item could be made for the Type or when ReadFromXml returned false.
        return default(STXItemType);
      }
      catch (Exception)
      {
        // Exceptions from ReadFromXml end here, for example a missing name. The item is detached
        // from its parent and the failure is reported as default instead of being rethrown.
        if (item.Parent != null)
        {
          item.Parent.RemoveChild(item);
        }
        return default(STXItemType);
      }
    }
    //--------------------------------------------------------------------------------------
    public static StxBaseItem CreateItemFromXml(XmlReader reader, StxCompositeBaseItem parent)
    {
      // The non-generic form, used by ReadCompositeItem for children of any type.
      return (CreateItemFromXml<StxBaseItem>(reader, parent));
    }
    //--------------------------------------------------------------------------------------
    private static bool ReadFromXml(XmlReader reader, StxBaseItem item)
    {

      // The reader must sit on an element with attributes, and the item must already have a type.
      if (reader == null || !reader.HasAttributes || reader.EOF || item == null || item.StxType == null)
      {
        return false;
      }

      bool result = ReadBaseItemAttributes(reader, item);

      if (!result)
      {
        // Thrown instead of returning false; CreateItemFromXml catches it and returns default.
        throw new ApplicationException(String.Concat("Cannot read BaseItemAttributes of item with type: ", item.StxType.Name));
      }
      else
        if (item.IsLeaf())
        {
          // The result is ignored, so a leaf that is not a string item, or that has no Length,
          // still counts as read.
          ReadStringItem(reader, item as StxStringItem);
        }
        else
          if (!ReadArrayItem(reader, item as StxArrayItem))
          {
            return ReadCompositeItem(reader, item as StxCompositeBaseItem);
          }

      // The leaf and array paths report success whatever their helpers returned.
      return true;
    }
    //--------------------------------------------------------------------------------------
    private static bool ReadBaseItemAttributes(XmlReader reader, StxBaseItem item)
    {
      // MemberName wins; Name is the fallback when MemberName is missing or blank.
      item.Name = reader.GetAttribute(STXItemConstants.STXBaseItemMemberNameAttribute);
      if (String.IsNullOrWhiteSpace(item.Name))
      {
        item.Name = reader.GetAttribute(STXItemConstants.STXBaseItemNameAttribute);
      }
      // Only a missing Name fails. A blank Name is kept when MemberName was blank too.
      if (item.Name == null)
      {
        return false;
      }
      // The address text goes to SetRelativeRegisterAddress unparsed and is null when the
      // attribute is absent.
      item.SetRelativeRegisterAddress(reader.GetAttribute(STXItemConstants.STXBaseItemAddressAttribute));
      return true;
    }
    //--------------------------------------------------------------------------------------
    private static bool ReadStringItem(XmlReader reader, StxStringItem item)
    {
      if (item == null) { return false; }

      string lenString = reader.GetAttribute(STXItemConstants.STXStringItemLengthAttribute);
      // A string item without a Length attribute fails.
      if (lenString == null) { return false; }

      int length = -1;
      // A Length that does not parse leaves item.Length unchanged but still counts as success.
      if (Int32.TryParse(lenString, out length))
      {
        item.Length = length;
      }

      return true;
    }
    //--------------------------------------------------------------------------------------
    private static bool ReadArrayItem(XmlReader reader, StxArrayItem item)
    {
      if (item == null) { return false; }

      // -1 marks a bound that is missing from the element.
      int start = -1;
      int end = -1;
      string sString = reader.GetAttribute(STXItemConstants.STXArrayItemStartIndexAttribute);
      if (sString != null)
      {
        if (!Int32.TryParse(sString, out start))
        {
          // A bound that is present but not numeric fails, and ReadFromXml then reads the item as
          // a plain composite.
          return false;
        }
      }

      sString = reader.GetAttribute(STXItemConstants.STXArrayItemEndIndexAttribute);
      if (sString != null)
      {
        if (!Int32.TryParse(sString, out end))
        {
          return false;
        }
      }

      // From="0" To="9" gives SetArrayIndexes(0, 9); with To missing it gives SetArrayIndexes(0,
      // -1). The array elements are then read like any composite's children.
      item.SetArrayIndexes(start, end);
      return ReadCompositeItem(reader, item);

    }
    //--------------------------------------------------------------------------------------
    private static bool ReadCompositeItem(XmlReader reader, StxCompositeBaseItem item)
    {
      if (item == null) { return false; }

      StxBaseItem child = null;
      XmlReader subtree = null;

      // Reads until the reader is exhausted. For a subtree reader made below, that is the end of
      // the item's own element, so sibling elements are not taken in.
      while (reader.Read())
      {
        if (reader.IsStartElement())
        {
          // ReadSubtree confines the child to its own element, and Read moves onto that element so
          // its attributes can be read.
          subtree = reader.ReadSubtree();
          subtree.Read();

          child = CreateItemFromXml(subtree, item);
          item.Insert(child);

          // Closing the subtree moves the outer reader past the child's end element, so
          // grandchildren are read only by the recursive call and never by this loop.
          subtree.Close();
        }
      }
      return true;
    }
    #endregion
    #endregion
  }

  [ComVisible(false)]
  public class OldJDEXmlParser : IDisposable
  {
    private static RegisterSTXTypeHandler RegisterSTXTypeHandler
    {
      get { return JDEXmlParser.RegisterSTXTypeHandler; }
    }

    #region OLD XML PARSING
    /// <summary>
    /// Matches a segment such as Speed[2], capturing Speed as ArrayName and 2 as ArrayIndex.
    /// </summary>
    private static readonly Regex IsArrayRegex = new Regex(@"(?<ArrayName>\w+)\[(?<ArrayIndex>\d+)]");
    private static readonly char[] ItemSeparator = new char[] { '.' };

    /// <summary>
    /// Per-item state written by ParseXmlItemAttributes and read by CreateStackItems and
    /// CheckForArrayItem; it is overwritten for each Item element.
    /// </summary>
    private string[] _actualItemNameArray;
    private string _actualNameAttribute;
    private IStxType _actualStxType;
    private int _actualAddress;
    private string _actualDescription;

    /// <summary>
    /// The name given to an array's element item: index 2 becomes [2].
    /// </summary>
    private const string ArrayItemName = "[{0:D}]";

    #region Entry Point
    /// <summary>
    /// Each call builds a fresh parser over the reader and disposes it after a single parse. Null
    /// is returned when parsing fails.
    /// </summary>
    public static StxScopeItem Parse(XmlReader reader)
    {
      using (OldJDEXmlParser parser = new OldJDEXmlParser(reader))
      {
        return parser.ParseAsScope();
      }
    }
    #endregion

    public void Dispose()
    {
      Doc = null;
      RootNav = null;
      Root = null;
      XmlItemStack = null;


      _actualItemNameArray = null;
      _actualNameAttribute = null;
      _actualStxType = null;
      _actualAddress = -1;
      _actualDescription = null;
    }

    private XPathDocument Doc
    {
      get;
      set;
    }

    private XPathNavigator RootNav
    {
      get;
      set;
    }

    private OldJDEXmlParser(XmlReader reader)
    {
      // The whole document is loaded up front. The navigator is then moved to the first child of
      // the root, where ParseAsScope looks for Item elements.
      Doc = new XPathDocument(reader);
      RootNav = Doc.CreateNavigator();
      RootNav.MoveToRoot();
      RootNav.MoveToFirstChild();
      XmlItemStack = new Stack<StxBaseItem>(10);
    }

    private Stack<StxBaseItem> XmlItemStack
    {
      get;
      set;
    }

    private StxCompositeBaseItem Root
    {
      get;
      set;
    }

    private StxScopeItem ParseAsScope()
    {
      try
      {
        // Every item is merged into this one scope item, which is the result.
        IStxType type = RegisterSTXTypeHandler.GetSTXType(STXItemType.Scope);
        Root = STXTemplate.GetSTXItemWithType(type) as StxCompositeBaseItem;
        if (Root == null)
        {
          throw new ApplicationException("Cannot create object from type: " + STXItemType.Scope);
        }
        // Only child elements named Item in that element's namespace are taken. Each one runs
        // through the three steps in this order, because the steps share the per-item fields and
        // the stack.
        foreach (XPathNavigator itemNav in RootNav.SelectChildren(STXItemConstants.STXBaseItemElementName, RootNav.NamespaceURI))
        {
          ParseXmlItemAttributes(itemNav);
          CreateStackItems();
          AddStackItemsToRoot();
        }
      }
      catch (Exception e)
      {
        // One bad item aborts the whole parse: the error is traced and null is returned,
        // discarding the items already merged.
        Trace.WriteLine(e.ToString());
        Root = null;
      }
      return (Root as StxScopeItem);
    }

    private void ParseXmlItemAttributes(XPathNavigator itemNav)
    {
      _actualNameAttribute = itemNav.GetAttribute(STXItemConstants.STXBaseItemNameAttribute, itemNav.NamespaceURI);
      // XPathNavigator returns an empty string for a missing attribute, so an absent Name is
      // rejected here too.
      if (String.IsNullOrWhiteSpace(_actualNameAttribute))
      {
        throw new XmlException("Cannot parse Name - Attriute");
      }

      // Motor.Speed[2] gives the segments Motor and Speed[2]; empty segments from doubled or edge
      // dots are dropped.
      _actualItemNameArray = _actualNameAttribute.Split(ItemSeparator, StringSplitOptions.RemoveEmptyEntries);
      if (_actualItemNameArray == null)
      {
        throw new XmlException("Cannot parse xmlItem name attribute!");
      }

      string stxTypeName = itemNav.GetAttribute(STXItemConstants.STXBaseItemTypeAttribute, itemNav.NamespaceURI);
      // A type of bool, in any case, is mapped to a predefined type instead of being looked up by
      // name.
      if (stxTypeName.Equals("bool", StringComparison.OrdinalIgnoreCase))
      {
        if (_actualNameAttribute.Contains("."))
        {
          _actualStxType = RegisterSTXTypeHandler.GetSTXType(STXItemType.Bool);
        }
        else
        {
          _actualStxType = RegisterSTXTypeHandler.GetSTXType(STXItemType.Flag);
        }
      }
      else
      {
        _actualStxType = RegisterSTXTypeHandler.GetSTXType(stxTypeName);
      }

      // A lookup that yields null ends the parse here.
      if (_actualStxType == null)
      {
        throw new XmlException("Cannot parse Type - Attriute");
      }

      int count;
      _actualAddress = -1;
      if (Int32.TryParse(itemNav.GetAttribute(STXItemConstants.STXBaseItemAddressAttribute, itemNav.NamespaceURI), out count))
      {
        _actualAddress = count;
      }

      // Addresses below 1 are rejected.
      if (_actualAddress < 1)
      {
        throw new XmlException("Cannot parse Address - Attriute");
      }

      _actualDescription = String.Empty;
      if (itemNav.HasChildren)
      {
        // The description comes from a child Description element and stays empty when there is
        // none.
        XPathNavigator descNav = itemNav.SelectSingleNode("child::Description");
        if (descNav != null)
        {
          _actualDescription = descNav.Value;
        }
      }
    }

    /// <summary>
    /// Pops the chain starting from its outermost item and walks down the tree with FindChild. The
    /// first popped item with no match is inserted together with everything below it, because those
    /// children were attached while the chain was built. Example: once Motor.Speed[2] has been
    /// merged, Motor.Speed[5] finds Motor and Speed, widens Speed to 2..5 and inserts [5] under it.
    /// </summary>
    private StxBaseItem AddStackItemsToRoot()
    {
      StxCompositeBaseItem parent = Root;
      StxBaseItem theChild = null;
      StxBaseItem newChild = null;
      while (XmlItemStack.Count > 0)
      {
        newChild = XmlItemStack.Pop();
        if (newChild == null)
        {
          throw new ApplicationException("New StackItem is NULL!!");
        }

        theChild = parent.FindChild(newChild);

        if (theChild == null)
        {
          if (parent.Insert(newChild) < 0)
          {
            throw new XmlException("Cannot insert item into the tree");
          }
          newChild.SetItemComputed();
          return newChild;
        }
        else
        {
          HandleArrayItem(parent, theChild as StxArrayItem, newChild as StxArrayItem);
          // Descends into the matching node, which must be a composite because deeper segments
          // follow.
          parent = theChild as StxCompositeBaseItem;
          if (parent == null)
          {
            throw new ApplicationException("found last item in tree???");
          }
          if (parent.StxType == null)
          {
            throw new ApplicationException("Item with no Type???");
          }
        }
      }
      // Reached when every item in the chain already exists, as with a duplicate name; the throw
      // fails the whole parse.
      throw new XmlException("All Items are already inserted into the tree ???");
    }

    /// <summary>
    /// Widens the tree array's range to include the stack array's single index, held in its
    /// StartIndex. Example: a range of 2..2 meeting index 5 becomes 2..5, and index 0 then makes it
    /// 0..5; an index already inside the range changes nothing.
    /// </summary>
    private void HandleArrayItem(StxCompositeBaseItem treeParent
                                 , StxArrayItem treeArrayItem
                                 , StxArrayItem stackArrayItem)
    {
      if ((treeArrayItem == null) || (stackArrayItem == null))
        return;

      if (treeArrayItem.EndIndex < stackArrayItem.StartIndex)
      {
        treeArrayItem.EndIndex = stackArrayItem.StartIndex;
      }
      else
        if (treeArrayItem.StartIndex > stackArrayItem.StartIndex)
        {
          treeArrayItem.StartIndex = stackArrayItem.StartIndex;
        }
    }

    /// <summary>
    /// Builds the chain for the current item from the last segment back to the first, so each
    /// struct wraps the item made just before it. For Motor.Speed[2] the stack holds, from bottom
    /// to top, the leaf [2], the array Speed and the struct Motor. AddStackItemsToRoot pops the
    /// outermost item first.
    /// </summary>
    private void CreateStackItems()
    {
      StxBaseItem item = null;
      // The stack holds only the current item's chain.
      XmlItemStack.Clear();
      StxBaseItem childItem = null;
      StxStructItem structItem = null;
      for (int i = _actualItemNameArray.Length - 1; i >= 0; i--)
      {
        if (i == _actualItemNameArray.Length - 1)
        {
          item = STXTemplate.GetSTXItemWithType(_actualStxType);
          if (item == null)
          {
            throw new ApplicationException("Cannot create object from type: " + _actualStxType.DisplayName);
          }
          // A placeholder name; CheckForArrayItem renames the item to its segment or to [index].
          item.Name = item.StxType.DisplayName;
          item.AbsoluteRegisterAddress = _actualAddress;
          item.Description = _actualDescription;
        }
        else
          if (i >= 0)
          {
            IStxType structType = RegisterSTXTypeHandler.GetSTXType(STXItemType.Struct);
            structItem = STXTemplate.GetSTXItemWithType(structType) as StxStructItem;
            if (structItem == null)
            {
              throw new ApplicationException("Cannot create object from type: " + STXItemType.Struct);
            }
            structItem.Name = structItem.StxType.DisplayName;
            structItem.AbsoluteRegisterAddress = _actualAddress;
            // childItem is the outermost item built for the next segment, including its array
            // wrapper if it has one.
            structItem.Insert(childItem);
            item = structItem;
          }

        childItem = null;
        // The last item yielded, which is the array when there is one, becomes the child of the
        // next struct.
        foreach (StxBaseItem ci in CheckForArrayItem(_actualItemNameArray[i], item))
        {
          childItem = ci;
          XmlItemStack.Push(ci);
        }
        if (childItem == null)
        {
          throw new ApplicationException("Cannot create object!");
        }

      }
    }

    /// <summary>
    /// Yields the item first. For a segment like Speed[2] it then yields an array named Speed with
    /// range 2..2 that holds the item, and the item is renamed [2]. Because this is an iterator,
    /// the array is built only when the caller asks for the second value.
    /// </summary>
    private IEnumerable<StxBaseItem> CheckForArrayItem(string itemName, StxBaseItem item)
    {
      Match isArrayMatch = IsArrayRegex.Match(itemName);
      if (isArrayMatch.Success)
      {
        yield return item;
        IStxType typeObj = RegisterSTXTypeHandler.GetSTXType(STXItemType.Array);
        StxArrayItem arrayItem = STXTemplate.GetSTXItemWithType(typeObj) as StxArrayItem;
        if (arrayItem == null)
        {
          throw new ApplicationException("Cannot create object from type: " + STXItemType.Array);
        }
        arrayItem.Name = isArrayMatch.Groups["ArrayName"].Value;
        arrayItem.AbsoluteRegisterAddress = _actualAddress;

        // A digit run too large for Int32 throws an OverflowException, which ParseAsScope turns
        // into a null result.
        arrayItem.StartIndex = Int32.Parse(isArrayMatch.Groups["ArrayIndex"].Value);

        if (arrayItem.Insert(item) > 0)
        {
          throw new ApplicationException("Cannot insert item as child: " + item.ToString());
        }
        arrayItem.EndIndex = arrayItem.StartIndex;

        item.Name = String.Format(ArrayItemName, arrayItem.StartIndex);

        yield return arrayItem;
      }
      else
      {
        // A plain segment simply names the item.
        item.Name = itemName;
        yield return item;
      }
    }

    #endregion
  }
}
