/*
 * Builds a single object pool XML document in memory from converted source nodes and saves it as a
 * file in the new working directory. The constructor loads a skeleton made of a pool root and one
 * empty objects element. Each public Write method turns one source node into an object element
 * there, then hands off by class type to per-type routines that copy or derive property sheets,
 * dynamics, user levels and events. Groups recurse into their components, which are reached
 * through proxy objects, and line, fill and font styles are split off into separate objects. Each
 * event also gets its own macro object, and links between objects are nested lists of JVSIDs.
 * Resource IDs listed as duplicates are rewritten and logged, and SaveDocument stamps the product
 * version before writing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.Utils;
using Solnolia.JVERProjectConverterDotNet.XMLConverter;
using ERTResources = Solnolia.JVERProjectConverterDotNet.Resources.ResErrMsg;

namespace Solnolia.JVERProjectConverterDotNet.XMLWriter
{
  /// <summary>
  /// Writes the converted objects into the object pool XML document.
  /// </summary>
  internal class CJVObjectPoolWriter
  {
    #region Data

    /// <summary>
    /// Delimiters for splitting a points string such as "(110,60)(130,90)" into "110,60" and
    /// "130,90"; used with RemoveEmptyEntries so the empty piece between ")(" and at both ends is
    /// dropped.
    /// </summary>
    static char[]                    splitChars = new char[] { '(', ')' };

    /// <summary>
    /// Every element written by this class is created in this document; nodes from a source
    /// document are brought in with ImportNode or by reparsing their text before they are appended.
    /// </summary>
    XmlDocument                      m_xmlDocument;
    /// <summary>
    /// The objects element of the skeleton, located once in the constructor. All objects, including
    /// sub-objects, are appended here as a flat list, so ownership is expressed only through JVSID
    /// references in nested objects elements.
    /// </summary>
    XmlNode                          m_xmlObjectsNode;
    CJVObjectTemplateManager         m_objectTemplateManager;
    CJVConversionLogger              m_conversionLogger;

    /// <summary>
    /// Non-null only while WriteMaskObject runs. During that window CreateAndAppendEventNode
    /// records each top-level event node it appends; at any other time it is null and nothing is
    /// recorded.
    /// </summary>
    List<XmlNode>                    m_listMaskEventNodes;

    #endregion Data

    #region Constructors

    public CJVObjectPoolWriter(SJVConverterInitialData initialData)
    {
      // Assigned first because XmlObjectPoolTemplate, read a few lines below, takes the product
      // version from this data.
      ConverterInitialData = initialData;
      m_objectTemplateManager = CJVObjectTemplateManager.Instance();
      m_conversionLogger = CJVConversionLogger.Instance();
      m_xmlDocument = new XmlDocument();
      // The skeleton holds the pool root, carrying the pool version and product version
      // attributes, with an empty objects child.
      m_xmlDocument.LoadXml(XmlObjectPoolTemplate);
      m_listMaskEventNodes = null;
      // "//" selects the first objects element anywhere in the document; in the fresh skeleton
      // that is the only one, directly under the root.
      m_xmlObjectsNode = m_xmlDocument.SelectSingleNode(
        "//" + ResXML.OBJECTS);
    }

    #endregion Constructors

    /// <summary>
    /// Writes the data mask object for one mask file and hands back, through listEventNodes, the
    /// event nodes that were appended for it, or null when none were. The mask's events are read
    /// from the parent of xmlSourceNode, as CreateAndAppendDatamaskPropertySheets shows.
    /// </summary>
    public void WriteMaskObject(XmlNode xmlSourceNode, string strJVSIDObject,
      string strMaskFileName, out List<XmlNode> listEventNodes)
    {
      listEventNodes = null;
      // A fresh list switches on event collection in CreateAndAppendEventNode for the duration of
      // this write.
      m_listMaskEventNodes = new List<XmlNode>();
      CreateAndAppendMaskObjectNode(xmlSourceNode, JVClassType.ctDataMask,
        strJVSIDObject, strMaskFileName);
      if (m_listMaskEventNodes != null && m_listMaskEventNodes.Count > 0)
        listEventNodes = m_listMaskEventNodes;
      // Reset so events written by later object writes are not added to a list already handed to
      // the caller.
      m_listMaskEventNodes = null;
    }

    /// <summary>
    /// Writes an image object with no linked IDs and no proxy; when the node is itself a property
    /// sheet element, CreateAndAppendImagePropertySheets imports it whole.
    /// </summary>
    public void WriteMaskImageObject(XmlNode xmlSourceNode, string strJVSIDObject)
    {
      CreateAndAppendObjectNode(xmlSourceNode, JVClassType.ctImage, strJVSIDObject, null);
    }

    /// <summary>
    /// Writes one source object. It maps the class attribute to a class type, writes group
    /// components first, splits off style sheets into their own objects, then writes the object
    /// linked to all collected IDs and, when asked, a proxy for it. Sub-objects therefore land in
    /// the pool before their owner. Every call draws new IDs from the template manager, and
    /// ResolveStyle removes style sheets from the source node, so the source document is changed by
    /// this call.
    /// </summary>
    public void WriteObject(XmlNode xmlSourceNode, string strJVSIDObject,
      string strJVSIDProxy, bool bCreateProxy)
    {
      List<string> listCompJVSIDs = new List<string>();
      if (listCompJVSIDs != null)
      {
        // The source node must carry a class attribute; GetNamedItem returns null without it and
        // reading Value then throws.
        string strClassName = xmlSourceNode.Attributes.GetNamedItem(ResXML.CLASS).Value;
        JVClassType eClassType = m_objectTemplateManager.GetClassType(strClassName);

        // In case the class is a group then the components of the group have to
        // be resolved and the related XML nodes have to be written
        ResolveGroup(xmlSourceNode, eClassType, ref listCompJVSIDs);

        // Shared by the three style lookups below; a lookup that succeeds overwrites it before it
        // is added, and one that fails adds nothing. The list ends up as group component proxy
        // IDs, then line, fill and font IDs in that order.
        string strJVSID = string.Empty;

        // Check if the specified object has linetype line or fill pattern
        if (ResolveStyle(xmlSourceNode, JVClassType.ctLineAttributes,
            ref strJVSID))
          listCompJVSIDs.Add(strJVSID);
        if (ResolveStyle(xmlSourceNode, JVClassType.ctFillAttributes,
            ref strJVSID))
          listCompJVSIDs.Add(strJVSID);
        if (ResolveStyle(xmlSourceNode, JVClassType.ctFontAttributes,
            ref strJVSID))
          listCompJVSIDs.Add(strJVSID);

        // The collected IDs become a nested objects element on the new object, or nothing at all
        // when the list is empty.
        CreateAndAppendObjectNode(xmlSourceNode, eClassType, strJVSIDObject, listCompJVSIDs);

        // Check if object is type of mask or mask image. In that case no proxy has to
        // be generated
        if (bCreateProxy)
          CreateAndAppendProxyNode(xmlSourceNode, eClassType, strJVSIDObject, strJVSIDProxy);
      }
    }

    /// <summary>
    /// Does anything only for groups. Each component under components/component receives a fresh
    /// object ID drawn by its class name and a fresh proxy ID. It is written through WriteObject
    /// with a proxy, so nested groups recurse. Only the proxy ID goes into the parent's list, which
    /// means the group references proxies and each proxy references its component.
    /// </summary>
    private void ResolveGroup(XmlNode xmlSourceNode,
      JVClassType eClassType, ref List<string> strJVSIDResult)
    {
      if (eClassType.Equals(JVClassType.ctGroup))
      {
        // Relative path, so only component elements in a components child of this node are found,
        // not those of deeper groups.
        string strXPath = string.Format("{0}/{1}", ResXML.COMPONENTS, ResXML.COMPONENT);
        XmlNodeList xmlListComponents = xmlSourceNode.SelectNodes(strXPath);
        if (xmlListComponents != null && xmlListComponents.Count > 0)
        {
          string strClassName;
          string strJVSIDObject;
          string strJVSIDProxy;
          foreach (XmlNode xmlNodeComponent in xmlListComponents)
          {
            strClassName = xmlNodeComponent.Attributes.GetNamedItem(ResXML.CLASS).Value;
            strJVSIDObject = m_objectTemplateManager.GetJVSNextObjectID(strClassName);
            strJVSIDProxy = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctProxy);
            strJVSIDResult.Add(strJVSIDProxy);
            WriteObject(xmlNodeComponent, strJVSIDObject, strJVSIDProxy, true);
          }
        }
      }
    }

    /// <summary>
    /// Looks for the first descendant style sheet of the requested kind. Line and fill are property
    /// sheets matched by name; font is a properties element named font inside a property sheet.
    /// When one is found it is written as its own object, its ID is returned through strJVSID, and
    /// the style node is removed from the source. Returns false when the style is absent or writing
    /// fails. Only the three style types are passed in; for any other type the XPath stays empty.
    /// </summary>
    private bool ResolveStyle(XmlNode xmlSourceNode,
      JVClassType eClassType, ref string strJVSID)
    {
      bool bResult = false;

      string strXPath = string.Empty;

      switch (eClassType)
      {
        case JVClassType.ctFontAttributes:
          strXPath = string.Format("descendant::{0}/{1}[@{2}='{3}']",
            ResXML.PROPERTYSHEET, ResXML.PROPERTIES, ResXML.NAME, ResXML.FONT);
          break;
        case JVClassType.ctLineAttributes:
          strXPath = string.Format("descendant::{0}[@{1}='{2}']",
            ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.LINESTYLE);
          break;
        case JVClassType.ctFillAttributes:
          strXPath = string.Format("descendant::{0}[@{1}='{2}']",
            ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.FILLSTYLE);
          break;
      }

      XmlNode xmlNodeStyle = xmlSourceNode.SelectSingleNode(strXPath);
      if (xmlNodeStyle != null)
      {
        XmlNode xmlNodeStyleObject = null;
        switch (eClassType)
        {
          case JVClassType.ctFontAttributes:
            // The font properties element is wrapped in a new property sheet named font, so every
            // style object has the same shape: an object holding one named property sheet.
            xmlNodeStyleObject = m_xmlDocument.CreateElement(ResXML.PROPERTYSHEET);
            xmlNodeStyleObject.InnerXml = xmlNodeStyle.InnerXml;
            XmlUtils.AddNodeAttribute(xmlNodeStyleObject, ResXML.NAME, ResXML.FONT);
            break;
          case JVClassType.ctLineAttributes:
          case JVClassType.ctFillAttributes:
            xmlNodeStyleObject = xmlNodeStyle;
            break;
        }

        if (xmlNodeStyleObject != null)
        {
          // The sheet's name attribute (the line style, fill style or font name) acts as the old
          // class name used to look up the new class name, ID and template name.
          string strOldClassName = xmlNodeStyleObject.Attributes.GetNamedItem(ResXML.NAME).Value;
          bResult = CreateAndAppendStyleObject(xmlNodeStyleObject, strOldClassName,
            eClassType, ref strJVSID);

          // Delete now the processed attribute node
          if (bResult)
            xmlNodeStyle.ParentNode.RemoveChild(xmlNodeStyle);
        }
      }

      return bResult;
    }

    /// <summary>
    /// Builds an object whose only child is a copy of the given property sheet, appends it to the
    /// pool and stamps class, JVSID, objectname and pinned attributes. Line styles also gain a
    /// lineartbits property derived from their style property. Any exception is logged and traced,
    /// and the method returns false.
    /// </summary>
    private bool CreateAndAppendStyleObject(XmlNode xmlNodePropertySheet,
      string strOldClassName, JVClassType eClassType, ref string strJVSID)
    {
      // update resource via xml-writer;
      bool bResult = false;
      XmlNode xmlTargetNode = m_xmlDocument.CreateElement(ResXML.OBJECT);
      if (xmlTargetNode != null)
      {
        try
        {
          // Reparsing OuterXml inside this document copies a sheet that may belong to another
          // document without ImportNode.
          xmlTargetNode.InnerXml = xmlNodePropertySheet.OuterXml;
          m_xmlObjectsNode.AppendChild(xmlTargetNode);
          if (eClassType.Equals(JVClassType.ctLineAttributes))
          {
            string strXPath = string.Format("descendant::{0}[@{1}='{2}']",
              ResXML.PROPERTY, ResXML.NAME, ResXML.STYLE);
            XmlNode xmlNodeProperty = xmlTargetNode.SelectSingleNode(strXPath);
            string strValue = XmlUtils.GetPropertyValue(xmlNodeProperty);
            int nValue;
            // Style value "1" gives dashed and any other integer, such as "0" or "2", gives solid;
            // a missing or non-numeric value adds no lineartbits at all. The property goes into
            // the copied sheet, beside the style property.
            if (int.TryParse(strValue, out nValue))
            {
              if (nValue.Equals(1))
                XmlUtils.CreateAndAppendProperty(xmlNodeProperty.ParentNode, 
                  ResXML.LINEARTBITS, ResXML.DASHED, false);
              else
                XmlUtils.CreateAndAppendProperty(xmlNodeProperty.ParentNode, 
                  ResXML.LINEARTBITS, ResXML.SOLID, false);
            }
          }

          string strNewClassName = m_objectTemplateManager.GetNewClassName(strOldClassName);
          XmlUtils.AddNodeAttribute(xmlTargetNode, ResXML.CLASS, strNewClassName);
          // The ID is drawn by the old class name, and the object name becomes "<template
          // name>_<ID>" from the same lookup.
          strJVSID = m_objectTemplateManager.GetJVSNextObjectID(strOldClassName);
          XmlUtils.AddNodeAttribute(xmlTargetNode, ResXML.JVSID, strJVSID);
          string strTemplateName = m_objectTemplateManager.GetTemplateName(strOldClassName);
          string strObjectName = string.Format("{0}_{1}", strTemplateName, strJVSID);
          XmlUtils.AddNodeAttribute(xmlTargetNode, ResXML.OBJECTNAME, strObjectName);
          XmlUtils.AddNodeAttribute(xmlTargetNode, ResXML.PINNED, ResXML.FALSE);
          bResult = true;
        }
        catch (Exception excep)
        {
          m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter,
            JVMessagetype.Exception, excep.ToString());
          Trace.WriteLine(excep.ToString());
        }
      }
      return bResult;
    }


    /// <summary>
    /// Data masks are named after their file and link no other objects, so the ID list is null.
    /// </summary>
    private void CreateAndAppendMaskObjectNode(XmlNode xmlSourceNode,
     JVClassType eClassType, string strJVSIDObject, string strMaskFileName)
    {
      CreateAndAppendObjectNodeInternal(xmlSourceNode, eClassType, strJVSIDObject, strMaskFileName, null);
    }

    /// <summary>
    /// Passes an empty mask file name; only the data-mask branch of the shared builder reads it.
    /// </summary>
    private XmlNode CreateAndAppendObjectNode(XmlNode xmlSourceNode,
      JVClassType eClassType, string strJVSIDObject, List<string> listJVSIDsObject)
    {
      return CreateAndAppendObjectNodeInternal(xmlSourceNode,
        eClassType, strJVSIDObject, string.Empty, listJVSIDsObject);
    }

    /// <summary>
    /// Shared builder for every non-style, non-macro object. It sets attributes, generates
    /// type-specific property sheets, adds the nested objects links, and only then appends the
    /// element to the pool. Objects created while the sheets are generated, such as button images
    /// and event macros, therefore appear in the pool before their owner. The element is returned
    /// so callers can add properties to its sheets afterwards.
    /// </summary>
    private XmlNode CreateAndAppendObjectNodeInternal(XmlNode xmlSourceNode,
      JVClassType eClassType, string strJVSIDObject, string strMaskFileName, List<string> listJVSIDsObject)
    {
      SJVClassInfo sClassInfo = m_objectTemplateManager.GetClassInfo(eClassType);

      XmlNode xmlNodeNewObject = m_xmlDocument.CreateElement(ResXML.OBJECT);
      string strObjectName = string.Empty;

      // MaskObjects has the name of the maskfile
      if (eClassType.Equals(JVClassType.ctDataMask))
        strObjectName = Path.GetFileNameWithoutExtension(strMaskFileName);
      else
      {
        // First try to read the name of the object because it will be used in any case
        // for names of the inputdialogs, when the object will contain
        // an input dialog
        if (xmlSourceNode != null)
        {
          XmlNode xmlNodeName = xmlSourceNode.Attributes.GetNamedItem(ResXML.NAME);
          if (xmlNodeName != null)
            strObjectName = xmlNodeName.Value;
        }

        // A source named "Valve" with ID "7" gives "Valve_7"; with no name, or no source node at
        // all, the result is "<template name>_7".
        if (string.IsNullOrEmpty(strObjectName))
          strObjectName = string.Format("{0}_{1}", sClassInfo.m_strTemplateName, strJVSIDObject);
        else
          strObjectName = string.Format("{0}_{1}", strObjectName, strJVSIDObject);
      }

      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.CLASS, sClassInfo.m_strNewClassName);
      // The name attribute always holds the template name; the source object's own name survives
      // only inside objectname.
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.NAME, sClassInfo.m_strTemplateName);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.OBJECTNAME, strObjectName);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.PINNED, ResXML.FALSE);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.JVSID, strJVSIDObject);

      // Create all the necessary PropertySheets. 
      CreateAndAppendObjectPropertySheets(xmlSourceNode, xmlNodeNewObject, eClassType,
        strMaskFileName, strJVSIDObject);

      // In case the new object holds other objects, links the relevent JVSID of the other
      // objects related to this object.
      // This is necessary in case the child objects should be deleted when the parent object
      // will be deleted
      CreateAndAppendObjectsNode(xmlNodeNewObject, listJVSIDsObject);

      m_xmlObjectsNode.AppendChild(xmlNodeNewObject);
      return xmlNodeNewObject;
    }

    /// <summary>
    /// Writes a proxy that stands in for one object, for example a group component.
    /// sClassInfoObject holds the proxy's class info and sClassInfo the wrapped object's. The
    /// proxy's name is the wrapped object's template name plus the object's ID, its objectname is
    /// empty and its JVSID is the proxy ID. Its property sheet is built by CJVXmlUtils from the
    /// source node.
    /// </summary>
    private void CreateAndAppendProxyNode(XmlNode xmlSourceNode, JVClassType eClassTypeObject,
      string strJVSIDObject, string strJVSIDProxy)
    {
      SJVClassInfo sClassInfoObject = m_objectTemplateManager.GetClassInfo(JVClassType.ctProxy);
      SJVClassInfo sClassInfo = m_objectTemplateManager.GetClassInfo(eClassTypeObject);
      XmlNode xmlNodeNewObject = m_xmlDocument.CreateElement(ResXML.OBJECT);
      // Appended before its attributes and children are added; XmlNode edits after appending still
      // show in the document.
      m_xmlObjectsNode.AppendChild(xmlNodeNewObject);

      string strObjectName = string.Format("{0}_{1}", sClassInfo.m_strTemplateName, strJVSIDObject);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.CLASS, sClassInfoObject.m_strNewClassName);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.NAME, strObjectName);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.OBJECTNAME, string.Empty);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.PINNED, ResXML.FALSE);
      XmlUtils.AddNodeAttribute(xmlNodeNewObject, ResXML.JVSID, strJVSIDProxy);

      // Create now the PropertySheet
      XmlNode xmlNodePropertySheet = CJVXmlUtils.CreatePropertySheetProxy(m_xmlDocument, xmlSourceNode);
      if (xmlNodePropertySheet != null)
        xmlNodeNewObject.AppendChild(xmlNodePropertySheet);

      // Create now the ObjectIDs sheet
      List<string> listJVSIDs = new List<string>();
      // The single link from proxy to wrapped object, written by the same routine that writes an
      // object's component links.
      listJVSIDs.Add(strJVSIDObject);

      CreateAndAppendObjectsNode(xmlNodeNewObject, listJVSIDs);
    }

    /// <summary>
    /// Chooses the property-sheet routine by class type. Types without a case here get an object
    /// element with no property sheets. The grid routine ignores the class info and uses a fixed
    /// sheet name.
    /// </summary>
    private void CreateAndAppendObjectPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, JVClassType eClassType, string strMaskFileName, string strJVSIDObject)
    {
      SJVClassInfo sClassInfo = m_objectTemplateManager.GetClassInfo(eClassType);
      switch (eClassType)
      {
        case JVClassType.ctDataMask:
          CreateAndAppendDatamaskPropertySheets(xmlSourceNode, xmlTargetNode, strMaskFileName);
          break;
        case JVClassType.ctLine:
          CreateAndAppendLinePropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctRectangle:
          CreateAndAppendRectanglePropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctEllipse:
          CreateAndAppendEllipsePropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctPolygon:
          CreateAndAppendPolygonPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctText:
          CreateAndAppendTextPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo, strJVSIDObject);
          break;
        case JVClassType.ctImage:
          CreateAndAppendImagePropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo, strJVSIDObject);
          break;
        case JVClassType.ctButton:
          CreateAndAppendButtonPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo, strJVSIDObject);
          break;
        case JVClassType.ctEdit:
        case JVClassType.ctCheckbox:
        case JVClassType.ctListbox:
          CreateAndAppendHTMLControl(xmlSourceNode, xmlTargetNode, eClassType, sClassInfo, strJVSIDObject);
          break;
        case JVClassType.ctCombobox:
          CreateAndAppendComboboxPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo, strJVSIDObject);
          break;
        case JVClassType.ctGroup:
          CreateAndAppendGroupPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctFrame:
          CreateAndAppendFramePropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctXYGraph:
          CreateAndAppendXYGraphPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctGrid:
          CreateAndAppendGridPropertySheets(xmlSourceNode, xmlTargetNode, strJVSIDObject);
          break;
        case JVClassType.ctMeter:
          CreateAndAppendMeterPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
        case JVClassType.ctArc:
          CreateAndAppendArcPropertySheets(xmlSourceNode, xmlTargetNode, sClassInfo);
          break;
      }
    }

    /// <summary>
    /// Gives the data mask a model sheet with mask type "1" and a path to the mask file, relative
    /// from the new working directory. For example, if RelativePathTo returns "masks" for the two
    /// directories, file "a.jvi" becomes "masks\a.jvi". Events come from the source node's parent.
    /// </summary>
    private void CreateAndAppendDatamaskPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, string strMaskFileName)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, ResXML.MODEL);
      XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetModel, ResXML.MASKTYPE, "1", false);
      SJVConverterInitialData initData = ConverterInitialData;
      string strRelativeMaskPath = Path.Combine(
        JetFileUtils.RelativePathTo(
          initData.NewWorkingDir, ConverterInitialData.NewMaskDir),
        strMaskFileName);
      XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetModel,
        ResXML.PATH, strRelativeMaskPath, false);

      // The source node's parent must exist and is the element searched for a direct events child;
      // these are the event nodes WriteMaskObject collects.
      ImportAndAppendEvents(xmlSourceNode.ParentNode, xmlTargetNode);
    }

    /// <summary>
    /// Lines and polygons get height and width, then a points list shifted so its coordinates are
    /// relative to the object's own left and top, then dynamics; neither writes events.
    /// </summary>
    private void CreateAndAppendLinePropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      CreateAndAppendPointsProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Rectangles copy no property sheet wholesale: only height and width, followed by dynamics and
    /// events on the object element.
    /// </summary>
    private void CreateAndAppendRectanglePropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Unlike lines and rectangles, ellipses first copy every property from the source sheet named
    /// after the template, then append height and width.
    /// </summary>
    private void CreateAndAppendEllipsePropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode,
        sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
    }

    private void CreateAndAppendPolygonPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      CreateAndAppendPointsProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Copies all properties of the source sheet named after the template, then height and width.
    /// If a text property exists, its value is repeated in a value property, and word break is
    /// forced to "0" when present. Resource IDs follow as text resources. User level, dynamics and
    /// events are appended to the object element, not the model sheet.
    /// </summary>
    private void CreateAndAppendTextPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo, string strJVSIDObject)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode,
        sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);

      // Resolve resources for default and current text
      string strXPath = string.Format("{0}[@{1}='{2}']",
        ResXML.PROPERTY, ResXML.NAME, ResXML.TEXT);
      XmlNode xmlNodeText = xmlNodePropertysheetModel.SelectSingleNode(strXPath);
      string strValue;
      if (xmlNodeText != null)
      {
        strValue = XmlUtils.GetPropertyValue(xmlNodeText);
        XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetModel, ResXML.VALUE,
          strValue, true);
      }

      strXPath = string.Format("{0}[@{1}='{2}']",
        ResXML.PROPERTY, ResXML.NAME, ResXML.WORDBREAK);
      XmlNode xmlNodeWordbreak = xmlNodePropertysheetModel.SelectSingleNode(strXPath);
      if (xmlNodeWordbreak != null)
      {
        // Only an existing wordbreak property is changed; none is added when the source had none.
        XmlUtils.SetPropertyValue(xmlNodeWordbreak, "0", false);
      }

      CreateAndAppendResources(xmlSourceNode, xmlNodePropertysheetModel,
        JVClassType.ctText, null, strJVSIDObject);

      ImportAndAppendUserLevel(xmlSourceNode, xmlTargetNode);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Handles three shapes of input. A node that is itself a property sheet element (mask images)
    /// is imported whole, and its width and height are read from the image file at its path. Any
    /// other node gets a new model sheet with a resolved path, control type, general size,
    /// resources, dynamics and events. A null node, used for images created on behalf of buttons or
    /// resources, gets only an empty sheet that the caller fills afterwards.
    /// </summary>
    private void CreateAndAppendImagePropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo, string strJVSIDObject)
    {
      if (xmlSourceNode != null)
      {
        string strName = xmlSourceNode.Name;
        // This compares if the xmlSourceNode is a image objectand the objects will be stored in
        // the new object. 
        if (strName.Equals(ResXML.PROPERTYSHEET))
        {
          // It's ok to import the prop sheet completely, because all subsheets and properties
          // have the right name. But the property path value has probably to be changed.
          XmlNode xmlNodeImportPropertysheetModel = m_xmlDocument.ImportNode(xmlSourceNode, true);
          xmlTargetNode.AppendChild(xmlNodeImportPropertysheetModel);
          string strXPath = string.Format("{0}[@{1}='{2}']",
            ResXML.PROPERTY, ResXML.NAME, ResXML.PATH);
          XmlNode xmlNodePath = xmlNodeImportPropertysheetModel.SelectSingleNode(strXPath);
          if (xmlNodePath != null)
          {
            string strImagePath = XmlUtils.GetPropertyValue(xmlNodePath);
            // The path is used as stored; CreateAndAppendImageWidthAndHeightProperties combines it
            // with the working directory, and Image.FromFile throws when no file exists there.
            CreateAndAppendImageWidthAndHeightProperties(strImagePath, xmlNodeImportPropertysheetModel);
          }
        }
        // Otherwise it is a image that will be put in other object
        else
        {
        XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
          xmlTargetNode, sClassInfo.m_strTemplateName);
        // First import path and strip off the path
        XmlNode xmlNodePath = XmlUtils.ImportAndAppendProperty(xmlSourceNode,
          xmlNodePropertysheetModel, sClassInfo.m_strTemplateName, ResXML.PATH);
        string strPath = XmlUtils.GetPropertyValue(xmlNodePath);
        // The imported path is replaced by the path that ResloveAndCopyImage returns after copying
        // the image.
        strPath = CJVFileUtils.ResloveAndCopyImage(strPath, ConverterInitialData, JVConversionItem.ObjectpoolWriter);
        XmlUtils.SetPropertyValue(xmlNodePath, strPath, true);

        XmlUtils.ImportAndAppendProperty(xmlSourceNode, xmlNodePropertysheetModel,
          sClassInfo.m_strTemplateName, ResXML.CONTROLTYPE);
        CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
        CreateAndAppendResources(xmlSourceNode, xmlNodePropertysheetModel,
          JVClassType.ctImage, null, strJVSIDObject);
        ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
        ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
        }
      }
      else
      {
        XmlUtils.CreateAndAppendPropertySheet(xmlTargetNode, sClassInfo.m_strTemplateName);
      }
    }

    /// <summary>
    /// Copies the htmlcontrol properties plus height and width. An image property with a non-empty
    /// path spawns a separate image object, whose path is resolved and copied and whose size is
    /// read from the copied file. The button's image property is then renamed imageid and holds
    /// that object's JVSID, or an empty value when the path was empty. The spawned image node is
    /// passed on so image resources attach to it instead of to another new image.
    /// </summary>
    private void CreateAndAppendButtonPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo, string strJVSIDObject)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel, ResXML.HTMLCONTROL);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);

      // In jetview pro it's possible to associate images with a specified button.
      // In case in the source xml a button holds an image, then a new subobject has
      // to be created which is an image object. This button is rewired then with that
      // image object
      XmlNode xmlNodeStateImage = null;
      string strXPath = string.Format("child::{0}[@{1}='{2}']",
        ResXML.PROPERTY, ResXML.NAME, ResXML.IMAGE);
      XmlNode xmlNodeImage = xmlNodePropertysheetModel.SelectSingleNode(strXPath);
      if (xmlNodeImage != null)
      {
        string strJVSIDImageObject = string.Empty;
        string strPath = XmlUtils.GetPropertyValue(xmlNodeImage);
        if (!string.IsNullOrEmpty(strPath))
        {
          // Passing a null source makes CreateAndAppendImagePropertySheets create only an empty
          // sheet, which the next lines fill with path and size.
          strJVSIDImageObject = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctImage);
          xmlNodeStateImage = CreateAndAppendObjectNode(null, JVClassType.ctImage,
            strJVSIDImageObject, null);

          // Set path also before resources are evaluated
          XmlNode xmlNodeImageProperties = xmlNodeStateImage.SelectSingleNode(ResXML.PROPERTYSHEET);
          strPath = CJVFileUtils.ResloveAndCopyImage(strPath, ConverterInitialData, JVConversionItem.ObjectpoolWriter);
          XmlUtils.CreateAndAppendProperty(xmlNodeImageProperties, ResXML.PATH, strPath, true);
          // Path.Combine returns its second argument unchanged when that argument is rooted, so
          // the second combine inside the size routine keeps this path whenever NewWorkingDir is
          // rooted.
          strPath = Path.Combine(ConverterInitialData.NewWorkingDir, strPath);
          CreateAndAppendImageWidthAndHeightProperties(strPath, xmlNodeImageProperties);
        }
        // It's ok in any case (with a valid path or without) to manipulate
        // the image path property of the button
        XmlUtils.SetPropertyValue(xmlNodeImage, strJVSIDImageObject, false);
        // Renamed in place on the copied property, so the button refers to the image object
        // instead of to a file.
        xmlNodeImage.Attributes.GetNamedItem(ResXML.NAME).Value = ResXML.IMAGEID;
      }
      CreateAndAppendResources(xmlSourceNode, xmlNodePropertysheetModel,
        JVClassType.ctButton, xmlNodeStateImage, strJVSIDObject);
      ImportAndAppendUserLevel(xmlSourceNode, xmlTargetNode);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Static because it touches no instance state; groups carry only height and width, and their
    /// components are linked through the objects list.
    /// </summary>
    private static void CreateAndAppendGroupPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
    }

    /// <summary>
    /// Frames copy all properties of their template-named sheet, then height and width, with no
    /// dynamics or events.
    /// </summary>
    private void CreateAndAppendFramePropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
    }

    /// <summary>
    /// Copies every child of the template-named sheet, not only property elements, so nested
    /// sub-sheets of the graph survive; children named text are converted to Base64.
    /// </summary>
    private void CreateAndAppendXYGraphPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllSubNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Creates and append grid property sheets.
    /// </summary>
    /// <param name="xmlSourceNode">The XML source node.</param>
    /// <param name="xmlTargetNode">The XML target node.</param>
    private void CreateAndAppendGridPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, string strJVSIDObject)
    {
      // The sheet name is fixed rather than taken from the class info.
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, "ERTGrid");
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);

      // import the ert data at first in the ertgrid propertysheet
      string strXPath = string.Format("descendant::{0}/{1}[@{2}='{3}']/{4}",
        ResXML.PROPERTYSHEETS,ResXML.PROPERTYSHEET, ResXML.NAME, 
        ResXML.ERTGRID, ResXML.DATA);
      XmlNode xmlNodeData = xmlSourceNode.SelectSingleNode(strXPath);
      XmlNode xmlNodeResources = null;
      if (xmlNodeData != null)
      {
        // The data element is imported, so the two resolvers below rewrite the copy in the pool
        // and leave the source document unchanged.
        xmlNodeResources = m_xmlDocument.ImportNode(xmlNodeData, true);
        xmlNodePropertysheetModel.AppendChild(xmlNodeResources);
      }

      // always use the new grid
      XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetModel,
        ResXML.NEEDNEWSREENSHOT, "1", false);
      // Both resolvers run on the imported copy. If no data element was found, the first finds no
      // resources inside the model sheet and the second returns at once on null.
      ResolveGridResources(xmlNodePropertysheetModel, strJVSIDObject);
      ResolveInputDialogProperties(xmlNodeResources, strJVSIDObject);

      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Meters and arcs share one pattern: all properties of the template-named sheet, height and
    /// width, dynamics, then events.
    /// </summary>
    private void CreateAndAppendMeterPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    private void CreateAndAppendArcPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Resources are resolved as ctText, so text resources produce resourceid properties as they do
    /// for text objects rather than being skipped as for edits.
    /// </summary>
    private void CreateAndAppendComboboxPropertySheets(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, SJVClassInfo sClassInfo, string strJVSIDObject)
    {
      XmlNode xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
        xmlTargetNode, sClassInfo.m_strTemplateName);
      ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
        sClassInfo.m_strTemplateName);
      CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);

      CreateAndAppendResources(xmlSourceNode, xmlNodePropertysheetModel,
        JVClassType.ctText, null, strJVSIDObject);

      ImportAndAppendUserLevel(xmlSourceNode, xmlTargetNode);
      ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
      ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
    }

    /// <summary>
    /// Writes resource references for each resource info, chosen by its key property ID. Dialog
    /// labels become inputdlgresourceid properties. Text resources become resourceid properties,
    /// except for edits, which skip them. For buttons each new text resource replaces the previous
    /// one, so resources R1, R2, R3 leave only R3; other types keep all three. Image resources
    /// attach to an image object. Every ID is first checked for ambiguity, then the null marker is
    /// normalized and any other ID is uppercased, so "abc" becomes "ABC". Unknown key IDs are
    /// ignored.
    /// </summary>
    private void CreateAndAppendResources(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, JVClassType eClassType,
      XmlNode xmlNodeReferencedObject, string strJVSIDObject)
    {
      List<CJVResourceInfo> resourceInfos = GetResourceInfos(xmlSourceNode, eClassType);
      if (resourceInfos != null && resourceInfos.Count > 0)
      {
        int nResCount = 0;
        XmlNode xmlNodeNewResource = null;
        string strResourceID;
        foreach (CJVResourceInfo resourceInfo in resourceInfos)
        {
          strResourceID = resourceInfo.ResourceID;
          switch ((JVResourceKeyPropertyID)resourceInfo.KeyPropertyID)
          {
              // An InputDialog
            case JVResourceKeyPropertyID.targetInpuDlgLabel:
              InvalidateAmbigousResourceID(ref strResourceID, strJVSIDObject);
              if (string.Equals(strResourceID, ResXML.RESOURCE_NULL_NONE, StringComparison.OrdinalIgnoreCase))
              {
                // Matching ignores case, so any casing of the null marker is written in its
                // canonical form rather than uppercased.
                strResourceID = ResXML.RESOURCE_NULL_NONE;
              }
              else
              {
                strResourceID = strResourceID.ToUpper();
              }
              XmlUtils.CreateAndAppendProperty(xmlTargetNode,
                       ResXML.INPUTDLGRESOURCEID, strResourceID, false);
              break;
            case JVResourceKeyPropertyID.keyTextImage:
            case JVResourceKeyPropertyID.targetText:
              // Edits does'nt know the concept of default and current text. It's in any case
              // a current text property.
              // In edits the keyTextImage resources will be treated as default text
              // if this is not treat the Edit will have always the first resourceID
              // in the object pool xml file
              if (!eClassType.Equals(JVClassType.ctEdit))
              {
                // For a button the previous resourceid is removed before the next one is added, so
                // only the last text resource remains.
                if (nResCount > 0 && (eClassType.Equals(JVClassType.ctButton)))
                  // In case we want only the default resource for buttons then we have to 
                  // remove the newly created resource
                  xmlTargetNode.RemoveChild(xmlNodeNewResource);

                InvalidateAmbigousResourceID(ref strResourceID, strJVSIDObject);
                if (string.Equals(strResourceID, ResXML.RESOURCE_NULL_NONE,
                  StringComparison.OrdinalIgnoreCase))
                  {
                    strResourceID = ResXML.RESOURCE_NULL_NONE;
                  }
                  else
                  {
                    strResourceID = strResourceID.ToUpper();
                  }
                xmlNodeNewResource = XmlUtils.CreateAndAppendProperty(xmlTargetNode,
                       ResXML.RESOURCEID, strResourceID, false);
                ++nResCount;
              }
              break;
            case JVResourceKeyPropertyID.targetImage:
              if (!string.IsNullOrEmpty(strResourceID))
              {
                XmlNode xmlNodeImageProperties = null;
                if (xmlNodeReferencedObject == null)
                {
                  // Create the new image object
                  string strJVSIDImageObject = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctImage);
                  // The image object is created only once per call; reassigning the parameter
                  // makes later image resources in the same loop attach to it as additional
                  // resourceid properties.
                  xmlNodeReferencedObject = CreateAndAppendObjectNode(null, JVClassType.ctImage,
                    strJVSIDImageObject, null);
                  xmlNodeImageProperties = xmlNodeReferencedObject.SelectSingleNode(ResXML.PROPERTYSHEET);
                  // Remember to create the property path in any case because it is normally not created
                  // for the button states (properties stateImage0 and stateImage1)
                  XmlUtils.CreateAndAppendProperty(xmlNodeImageProperties,
                    ResXML.PATH, string.Empty, false);
                }
                if (xmlNodeImageProperties == null)
                  xmlNodeImageProperties = xmlNodeReferencedObject.SelectSingleNode(ResXML.PROPERTYSHEET);
                InvalidateAmbigousResourceID(ref strResourceID, strJVSIDObject);
                // Put now the image resource to the image object
                if (string.Equals(strResourceID, ResXML.RESOURCE_NULL_NONE,
                  StringComparison.OrdinalIgnoreCase))
                {
                  strResourceID = ResXML.RESOURCE_NULL_NONE;
                }
                else
                {
                  strResourceID = strResourceID.ToUpper();
                }
                XmlUtils.CreateAndAppendProperty(xmlNodeImageProperties,
                  ResXML.RESOURCEID, strResourceID, false);
              }
              break;
          }
        }
      }
    }

    /// <summary>
    /// Writes the given IDs, in order, as an objects element with one object child per ID, each
    /// carrying only a jvsid attribute. A null or empty list writes nothing, so objects without
    /// links have no objects child.
    /// </summary>
    private void CreateAndAppendObjectsNode(XmlNode xmlNodeNewObject, List<string> listJVSIDs)
    {
      if (listJVSIDs != null && listJVSIDs.Count > 0)
      {
        XmlNode xmlNodeObjects = m_xmlDocument.CreateElement(ResXML.OBJECTS);
        if (xmlNodeObjects != null)
        {
          XmlNode xmlNodeObject;
          foreach (string strObjectID in listJVSIDs)
          {
            xmlNodeObject = m_xmlDocument.CreateElement(ResXML.OBJECT);
            xmlNodeObjects.AppendChild(xmlNodeObject);
            XmlUtils.AddNodeAttribute(xmlNodeObject, ResXML.JVSID, strObjectID);
          }
          xmlNodeNewObject.AppendChild(xmlNodeObjects);
        }
      }
    }

    /// <summary>
    /// Reads left and top from the general sheet and the points string from the internal sheet,
    /// then shifts every point by that origin. With left 100, top 50 and points "(110,60)(130,90)",
    /// the result is "(10,10)(30,40)", written to both points and originalpoints. Coordinates must
    /// be invariant-culture integers, and each point must contain a comma, or Convert.ToInt32 or
    /// the index throws.
    /// </summary>
    private static void CreateAndAppendPointsProperties(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      string strGeneralXPathTemplate = "descendant::{0}[@{1}='{2}']/{3}[@{1}='{4}']";
      string strXPath = string.Format(strGeneralXPathTemplate,
        ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.GENERAL, ResXML.PROPERTY, ResXML.LEFT);
      XmlNode xmlNodeSource = xmlSourceNode.SelectSingleNode(strXPath);
      string strValue = XmlUtils.GetPropertyValue(xmlNodeSource);
      int nOrgXLeft = Convert.ToInt32(strValue, CultureInfo.InvariantCulture);
      strXPath = string.Format(strGeneralXPathTemplate,
        ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.GENERAL, ResXML.PROPERTY, ResXML.TOP);
      xmlNodeSource = xmlSourceNode.SelectSingleNode(strXPath);
      strValue = XmlUtils.GetPropertyValue(xmlNodeSource);
      int nOrgYTop = Convert.ToInt32(strValue, CultureInfo.InvariantCulture);

      strXPath = string.Format(strGeneralXPathTemplate,
        ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.INTERNAL, ResXML.PROPERTY, ResXML.POINTS);
      xmlNodeSource = xmlSourceNode.SelectSingleNode(strXPath);
      strValue = XmlUtils.GetPropertyValue(xmlNodeSource);
      string[] achPoints = strValue.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
      StringBuilder sbPoints = new StringBuilder();
      foreach (string strPoint in achPoints)
      {
        string[] achPoint = strPoint.Split(',');
        int nX = Convert.ToInt32(achPoint[0], CultureInfo.InvariantCulture);
        int nY = Convert.ToInt32(achPoint[1], CultureInfo.InvariantCulture);
        // Output is rebuilt in a fixed "(x,y)" form with no spaces, whatever spacing the source
        // used around the numbers.
        sbPoints.Append(string.Format("({0},{1})", nX - nOrgXLeft, nY - nOrgYTop));
      }
      XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.POINTS, sbPoints.ToString(), false);
      XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.ORIGINALPOINTS, sbPoints.ToString(), false);
    }

    /// <summary>
    /// Copies height and width from the source's general sheet; nearly every object type calls this
    /// after its own property import.
    /// </summary>
    private static void CreateAndAppendGeneralProperties(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      XmlUtils.ImportAndAppendProperty(xmlSourceNode,
        xmlTargetNode, ResXML.GENERAL, ResXML.HEIGHT);
      XmlUtils.ImportAndAppendProperty(xmlSourceNode,
        xmlTargetNode, ResXML.GENERAL, ResXML.WIDTH);
    }

    /// <summary>
    /// Copies top and left from the general sheet, the same two values that
    /// CreateAndAppendPointsProperties reads as the origin.
    /// </summary>
    private static void CreateAndAppendTopAndLeftProperties(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      XmlUtils.ImportAndAppendProperty(xmlSourceNode,
        xmlTargetNode, ResXML.GENERAL, ResXML.TOP);
      XmlUtils.ImportAndAppendProperty(xmlSourceNode,
        xmlTargetNode, ResXML.GENERAL, ResXML.LEFT);
    }

    /// <summary>
    /// Loads the image at the working directory plus the given path through System.Drawing and
    /// writes its pixel width and height as properties. A null path writes nothing. The using block
    /// disposes the image, releasing the file handle that Image.FromFile keeps open.
    /// </summary>
    private void CreateAndAppendImageWidthAndHeightProperties(string strImagePath, XmlNode xmlTargetNode)
    {
      if (strImagePath != null)
      {
        using (Image image = Image.FromFile(Path.Combine(ConverterInitialData.NewWorkingDir, strImagePath)))
        {
          if (image != null)
          {
            XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.WIDTH,
              image.Width.ToString(), false);
            XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.HEIGHT,
              image.Height.ToString(), false);
          }
        }
      }
    }

    /// <summary>
    /// Edit boxes get a sheet named editbox, while checkboxes and listboxes use the template name.
    /// All then receive htmlcontrol properties, with align remapped for edits, plus height, width,
    /// resources, user level, dynamics and events. Text resources do not apply to edits, as
    /// CreateAndAppendResources shows.
    /// </summary>
    private void CreateAndAppendHTMLControl(XmlNode xmlSourceNode, XmlNode xmlTargetNode,
      JVClassType eClassType, SJVClassInfo sClassInfo, string strJVSIDObject)
    {
      XmlNode xmlNodePropertysheetModel = null;
      if (eClassType.Equals(JVClassType.ctEdit))
      {
        xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
          xmlTargetNode, ResXML.EDITBOX);
      }
      else
      {
        xmlNodePropertysheetModel = XmlUtils.CreateAndAppendPropertySheet(
          xmlTargetNode, sClassInfo.m_strTemplateName);
      }
      if (xmlNodePropertysheetModel != null)
      {
        ImportAndAppendAllPropertyNodes(xmlSourceNode, xmlNodePropertysheetModel,
          ResXML.HTMLCONTROL);
        CreateAndAppendGeneralProperties(xmlSourceNode, xmlNodePropertysheetModel);
        // HTML Controls are connected with alonlly one resource, we have to pass
        // one JVSObject to the method CreateAndAppendResources, so that ambigous
        // resource ids can be analyzed and printed down to the logger if occured
        CreateAndAppendResources(xmlSourceNode, xmlNodePropertysheetModel, eClassType,
          null, strJVSIDObject);
        ImportAndAppendUserLevel(xmlSourceNode, xmlTargetNode);
        ImportAndAppendDynamics(xmlSourceNode, xmlTargetNode);
        ImportAndAppendEvents(xmlSourceNode, xmlTargetNode);
      }
    }

    /// <summary>
    /// Adds the two properties that bargraph dynamics need. Showticks is derived from the tick
    /// count: "5" gives "1", while "0" or "-3" gives "0"; a missing or non-integer count adds no
    /// showticks. Showborder is always "1". The caller passes the object element, so both land
    /// there rather than in the imported dynamic sheet.
    /// </summary>
    private static void CreateAndAppendMissingBargraphProperties(XmlNode xmlSourceNode,
          XmlNode xmlTargetNode)
    {
      // No of ticks is defined, appends the show ticks property
      string strXPath = string.Format("descendant::{0}[@{1}='{2}']",
        ResXML.PROPERTY, ResXML.NAME, ResXML.NOOFTICKS);
      XmlNode xmlNoOfTicks = xmlSourceNode.SelectSingleNode(strXPath);

      if (xmlNoOfTicks != null)
      {
        string strNoofTicks = XmlUtils.GetPropertyValue(xmlNoOfTicks);
        int numTicks;
        if (int.TryParse(strNoofTicks, out numTicks))
        {
          strNoofTicks = "0";
          if (numTicks > 0)
            strNoofTicks = "1";
          XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.SHOWTICKS, strNoofTicks, false);
        }
      }

      XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.SHOWBORDER, "1", false);
    }
    /// <summary>
    /// Builds one event element with id, name, param, macros, conditions and hotkey properties. An
    /// event the platform does not know is logged as an error and not appended. Attributed events
    /// are grouped under one parent event per name within the same events element, using a map that
    /// the caller keeps for that element. Plain events go directly into the target.
    /// </summary>
    private void CreateAndAppendEventNode(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, string strJVSIDObject,
      ref Dictionary<string, XmlNode> mapAttributedNodes)
    {
      XmlNode xmlNodeEvent = m_xmlDocument.CreateElement(ResXML.EVENT);
      if (xmlNodeEvent != null)
      {
        string strEventNameOld = xmlSourceNode.Attributes.GetNamedItem(ResXML.NAME).Value;
        CJVEvent oEvent = m_objectTemplateManager.GetEvent(
          m_objectTemplateManager.Platform, strEventNameOld);
        // The event table is keyed by platform and old event name; without an entry there is no
        // event ID, so nothing is written for this event.
        if (oEvent == null)
        {
          string strMsg = string.Format(ERTResources.EVENT_IS_NOT_DEFINED_FOR_PLATFORM,
            strEventNameOld, m_objectTemplateManager.Platform.ToString());
          m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, JVMessagetype.Error, strMsg);
          return;
        }
        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.ID, oEvent.m_strEventID, true);
        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.NAME, strEventNameOld, true);

        string strXPath = "descendant::{0}[@{1}='{2}']";
        XmlNode xmlNodeParam = xmlSourceNode.SelectSingleNode(
          string.Format(strXPath, ResXML.PROPERTY, ResXML.NAME, ResXML.PARAMETER));
        string strParameter;
        if (xmlNodeParam != null)
          strParameter = XmlUtils.GetPropertyValue(xmlNodeParam);
        else
          strParameter = string.Empty;
        // The sender ID always comes first: parameter "x,y" yields SENDERID followed by ",x,y",
        // and an empty parameter yields SENDERID alone.
        if (string.IsNullOrEmpty(strParameter))
          strParameter = ResXML.SENDERID;
        else
          strParameter = ResXML.SENDERID + "," + strParameter;

        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.PARAM,
          strParameter, true);
        // Points the event at the macro object the caller created for it, which holds the
        // converted code.
        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.MACROS,
          strJVSIDObject, true);

        // Try to read conditions out of the source xml
        string strConditions = string.Empty;
        bool bWriteAttributedEvent = false;
        xmlNodeParam = xmlSourceNode.SelectSingleNode(
          string.Format(strXPath, ResXML.PROPERTY, ResXML.NAME, ResXML.ATTRIBUTES));
        if (xmlNodeParam != null)
        {
          string strAttributes = XmlUtils.GetPropertyValue(xmlNodeParam);
          if (!string.IsNullOrEmpty(strAttributes))
          {
            bWriteAttributedEvent = true;
            string[] strValues = strAttributes.Split(',');
            // Values pair positionally with the event's conditional params. With params p and q,
            // attributes "1,2" give "p=1,q=2". A different count, such as "1,2,3" for two params,
            // is logged and the event is dropped.
            if (strValues.Length != oEvent.m_listConditionalParam.Count)
            {
              string strMsg = string.Format(ERTResources.EVENT_INVALID_PARAM_COUNT,
                strEventNameOld, strValues.Length.ToString(), oEvent.m_listConditionalParam.Count.ToString());
              m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, JVMessagetype.Error, strMsg);
              return;
            }

            int nIndex;
            string strValue;
            string strParamValue;
            foreach (CJVConditionalParam oCondParam in oEvent.m_listConditionalParam)
            {
              // IndexOf gives the param's position, so the value at position i pairs with param i.
              nIndex = oEvent.m_listConditionalParam.IndexOf(oCondParam);
              strValue = strValues[nIndex];
              strParamValue = oCondParam.m_strParamName + "=" + strValue;
              if (string.IsNullOrEmpty(strConditions))
                strConditions = strParamValue;
              else
                strConditions = strConditions + "," + strParamValue;
            }
          }
        }
        else
          strConditions = string.Empty;
        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.CONDITIONS,
          strConditions, true);

        xmlNodeParam = xmlSourceNode.SelectSingleNode(
          string.Format(strXPath, ResXML.PROPERTY, ResXML.NAME, ResXML.HOTKEY));
        string strHotKey;
        if (xmlNodeParam != null)
          strHotKey = XmlUtils.GetPropertyValue(xmlNodeParam);
        else
          strHotKey = string.Empty;
        XmlUtils.CreateAndAppendProperty(xmlNodeEvent, ResXML.HOTKEY,
          strHotKey, true);

        // Not all events can have attributed conditions
        {
          {
            if (bWriteAttributedEvent)
            {
              // Check if event is already written
              XmlNode xmlNodeAttributedEvent;
              XmlNode xmlNodeSubEvents;
              // The first attributed event with a given name creates the parent event (id, name,
              // param) with an empty subevents child and appends it to the target. Later ones with
              // the same name reuse it, so the parent appears once per name within one events
              // element.
              if (!mapAttributedNodes.TryGetValue(strEventNameOld, out xmlNodeAttributedEvent))
              {
                xmlNodeAttributedEvent = m_xmlDocument.CreateElement(ResXML.EVENT);
                XmlUtils.CreateAndAppendProperty(xmlNodeAttributedEvent, ResXML.ID, oEvent.m_strEventID, true);
                XmlUtils.CreateAndAppendProperty(xmlNodeAttributedEvent, ResXML.NAME, strEventNameOld, true);
                XmlUtils.CreateAndAppendProperty(xmlNodeAttributedEvent, ResXML.PARAM,
                  strParameter, true);
                xmlNodeSubEvents = m_xmlDocument.CreateElement(ResXML.SUBEVENTS);
                xmlNodeAttributedEvent.AppendChild(xmlNodeSubEvents);
                mapAttributedNodes.Add(strEventNameOld, xmlNodeAttributedEvent);
                xmlTargetNode.AppendChild(xmlNodeAttributedEvent);
              }
              else
              {
                xmlNodeSubEvents = xmlNodeAttributedEvent.SelectSingleNode(ResXML.SUBEVENTS);
              }
              // Append created event node to the subevents node
              xmlNodeSubEvents.AppendChild(xmlNodeEvent);
              // The parent is recorded once, however many attributed events share it, and only
              // while a mask is being written.
              if (m_listMaskEventNodes != null && !m_listMaskEventNodes.Contains(xmlNodeAttributedEvent))
                m_listMaskEventNodes.Add(xmlNodeAttributedEvent);
            }
            else
            {
              xmlTargetNode.AppendChild(xmlNodeEvent);
              if (m_listMaskEventNodes != null)
                m_listMaskEventNodes.Add(xmlNodeEvent);
            }
          }
        }
      }
    }

    /// <summary>
    /// Creates one macro object per event and returns its new JVSID. The macros sheet holds the
    /// platform as its integer enum value, local variables from the locals property, and code from
    /// the nativecode property. A missing property counts as empty.
    /// </summary>
    private string CreateAndAppendMacroObject(XmlNode xmlSourceNode)
    {
      string strJVSIDObject = string.Empty;
      SJVClassInfo sClassInfo = m_objectTemplateManager.GetClassInfo(JVClassType.ctMacro);
      XmlNode xmlNodeNewJetViewPROObject = m_xmlDocument.CreateElement(ResXML.OBJECT);
      if (xmlNodeNewJetViewPROObject != null)
      {
        strJVSIDObject = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctMacro);
        string strObjectName = string.Format("{0}_{1}", sClassInfo.m_strTemplateName, strJVSIDObject);
        XmlUtils.AddNodeAttribute(xmlNodeNewJetViewPROObject, ResXML.CLASS, sClassInfo.m_strNewClassName);
        XmlUtils.AddNodeAttribute(xmlNodeNewJetViewPROObject, ResXML.JVSID, strJVSIDObject);
        XmlUtils.AddNodeAttribute(xmlNodeNewJetViewPROObject, ResXML.OBJECTNAME, strObjectName);
        XmlUtils.AddNodeAttribute(xmlNodeNewJetViewPROObject, ResXML.PINNED, ResXML.FALSE);

        // Create macro property sheet
        XmlNode xmlNodePropertysheetMacros = XmlUtils.CreateAndAppendPropertySheet(
          xmlNodeNewJetViewPROObject, ResXML.MACROS);
        if (xmlNodePropertysheetMacros != null)
        {
          string strValue = ((int)(m_objectTemplateManager.Platform)).ToString();
          XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetMacros, ResXML.PLATFORM, strValue, false);

          string strXPath = "descendant::{0}[@{1}='{2}']";
          XmlNode xmlNode = xmlSourceNode.SelectSingleNode(
            string.Format(strXPath, ResXML.PROPERTY, ResXML.NAME, ResXML.LOCALS));
          if (xmlNode != null)
            strValue = XmlUtils.GetPropertyValue(xmlNode);
          else
            strValue = string.Empty;
          XmlUtils.CreateAndAppendProperty(xmlNodePropertysheetMacros, ResXML.LOCALVARS, strValue, false);

          xmlNode = xmlSourceNode.SelectSingleNode(
            string.Format(strXPath, ResXML.PROPERTY, ResXML.NAME, ResXML.NATIVECODE));
          if (xmlNode != null)
            strValue = XmlUtils.GetPropertyValue(xmlNode);
          else
            strValue = string.Empty;

          // Removing every carriage return turns "\r\n" line endings into "\n".
          strValue = strValue.Replace("\r", string.Empty);
          strValue = ResolveResourceInMacroCode(strValue, strJVSIDObject);
          strValue = ResolveMaskPathInMacroCode(strValue);
          XmlNode xmlNewNode = XmlUtils.CreateAndAppendProperty(
            xmlNodePropertysheetMacros, ResXML.CODE, strValue, false);
          // Base64 conversion comes last because both regex rewrites above need the plain code
          // text.
          XmlUtils.ConvertPropertyValuesToBase64(xmlNewNode);
        }

        m_xmlObjectsNode.AppendChild(xmlNodeNewJetViewPROObject);
      }
      return strJVSIDObject;
    }

    /// <summary>
    /// Rewrites each navigate call whose quoted argument ends in the vector file extension. For
    /// each call it searches the new workspace recursively for vector files whose full path ends
    /// with the called file name, ignoring case. A match replaces the call with one holding the
    /// workspace-relative path, with any leading ".\" or "./" dropped and forward slashes. For
    /// example, a call naming "old\main" plus extension, with a workspace file "screens\main" plus
    /// extension, becomes a call naming "screens/main" plus extension.
    /// </summary>
    private string ResolveMaskPathInMacroCode(string strMacroCode)
    {
      StringBuilder sbNavigateRegex = new StringBuilder(ResMacros.NAVIGATE);
      sbNavigateRegex.Append(Regex.Escape("(\""));
      sbNavigateRegex.Append("(?<groupPath>.*");
      sbNavigateRegex.Append(Regex.Escape(ResFile.EXT_JVI));
      sbNavigateRegex.Append(")");
      sbNavigateRegex.Append(Regex.Escape("\")"));
      // The path group is greedy, so it runs to the last quote, extension and closing parenthesis
      // that can close a match.
      Regex regexNavigate = new Regex(sbNavigateRegex.ToString());
      Match matchNavigate = regexNavigate.Match(strMacroCode);
      for (; matchNavigate.Success; matchNavigate = matchNavigate.NextMatch())
      {
        SJVConverterInitialData data = ConverterInitialData;
        DirectoryInfo project = new DirectoryInfo(data.NewWorkspaceDir);
        IEnumerable<FileInfo> vectorFiles = project.EnumerateFiles(
          string.Format("*{0}", ResFile.EXT_JVI), SearchOption.AllDirectories);
        foreach (var vectorFile in vectorFiles)
        {
          // Only the file name of the captured path is compared, so the directory in the old macro
          // code does not matter.
          if (vectorFile.FullName.EndsWith(Path.GetFileName(matchNavigate.Groups["groupPath"].Value), StringComparison.OrdinalIgnoreCase))
          {
            string strMaskPathRelative = JetFileUtils.RelativePathTo(ConverterInitialData.NewWorkspaceDir, vectorFile.FullName);
            if (strMaskPathRelative.StartsWith(@".\") || strMaskPathRelative.StartsWith("./"))
              strMaskPathRelative = strMaskPathRelative.Substring(2);
            strMaskPathRelative = strMaskPathRelative.Replace('\\', '/');
            string strNewPath = string.Format("{0}(\"{1}\")", ResMacros.NAVIGATE, strMaskPathRelative);
            // Replace works on the current code text; once one file has rewritten this call, its
            // original text is gone, so further matching files change nothing for it.
            strMacroCode = strMacroCode.Replace(matchNavigate.Value, strNewPath);
          }
        }
      }
      return strMacroCode;
    }

    /// <summary>
    /// Collects resource infos from a resource container. For grids and mask images the given node
    /// is the container; otherwise the resources property sheet is looked up under the source's
    /// property sheets. Returns null only when no container is found, and otherwise a list that may
    /// be empty.
    /// </summary>
    private static List<CJVResourceInfo> GetResourceInfos(XmlNode xmlSourceNode, JVClassType eClassType)
    {
      XmlNode xmlNodeSource = null;
      if (eClassType.Equals(JVClassType.ctGrid) || eClassType.Equals(JVClassType.ctDummy_MaskImage))
        xmlNodeSource = xmlSourceNode;
      else
      {
        string strXPath = "descendant::{0}/{1}[@{2}='{3}']";
        string strRes = string.Format(strXPath, ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET,
          ResXML.NAME, ResXML.RESOURCES);
        xmlNodeSource = xmlSourceNode.SelectSingleNode(strRes);
      }

      if (xmlNodeSource != null)
      {
        List<CJVResourceInfo> oResList = new List<CJVResourceInfo>();
        if (oResList != null)
        {
          XmlNodeList xmlNodes = xmlNodeSource.ChildNodes;
          if (eClassType.Equals(JVClassType.ctGrid))
          {
            foreach (XmlNode xmlNode in xmlNodes)
            {
              // Grid resources keep their ID as the text of each child's first child node, not as
              // a property value.
              XmlNode xmlNodeRes = xmlNode.FirstChild;
              if (xmlNodeRes != null)
              {
                CJVResourceInfo resourceInfo = new CJVResourceInfo();
                resourceInfo.ResourceID = xmlNodeRes.Value;
                resourceInfo.ResourceID = CJVResourceConverter.ReplaceMutatedVowels(resourceInfo.ResourceID);
                oResList.Add(resourceInfo);
              }
            }
          }
          else
          {
            string strJetResParam;
            CJVResourceInfo resourceInfo;
            foreach (XmlNode xmlNode in xmlNodes)
            {
              strJetResParam = XmlUtils.GetPropertyValue(xmlNode);
              resourceInfo = new CJVResourceInfo(strJetResParam);
              resourceInfo.ResourceID = CJVResourceConverter.ReplaceMutatedVowels(resourceInfo.ResourceID);
              // Mask images keep only entries whose key property is image, ignoring case; all
              // other types keep every entry.
              if (!eClassType.Equals(JVClassType.ctDummy_MaskImage) ||
                 resourceInfo.KeyProperty.Equals(ResXML.IMAGE, StringComparison.OrdinalIgnoreCase))
              {
                oResList.Add(resourceInfo);
              }
            }
          }
          return oResList;
        }
      }
      return null;
    }

    /// <summary>
    /// Copies every property sheet whose type attribute is dynamic onto the object element,
    /// removing that attribute first. The removal happens on the source node, so the source
    /// document is changed. Every dynamic sheet must have a name attribute, which is compared
    /// against bargraph.
    /// </summary>
    private void ImportAndAppendDynamics(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      string strXPath = "descendant::{0}/{1}[@{2}='{3}']";
      string strDynamics = string.Format(strXPath, ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET,
        ResXML.TYPE, ResXML.DYNAMIC);
      XmlNodeList xmlNodeListDynamics = xmlSourceNode.SelectNodes(strDynamics);
      if (xmlNodeListDynamics != null)
      {
        XmlAttribute xmlAttrTypeDynamics;
        foreach (XmlNode xmlNode in xmlNodeListDynamics)
        {
          xmlAttrTypeDynamics = (XmlAttribute)xmlNode.Attributes.GetNamedItem(ResXML.TYPE);
          if (xmlAttrTypeDynamics != null)
            xmlNode.Attributes.Remove(xmlAttrTypeDynamics);
          xmlTargetNode.AppendChild(m_xmlDocument.ImportNode(xmlNode, true));
          // Bargraph sheets also get showticks and showborder, appended to the object element
          // after the imported sheet.
          if (xmlNode.Attributes.GetNamedItem(ResXML.NAME).Value.Equals(ResXML.BARGRAPH))
          {
            CreateAndAppendMissingBargraphProperties(xmlNode, xmlTargetNode);
          }
        }
      }
    }

    /// <summary>
    /// Only a direct events child of the source is read. For each event a macro object is written
    /// first, and its ID goes into the event node. The events element is appended even when it ends
    /// up empty. An exception is logged and traced, and writing for this object continues without
    /// the remaining events.
    /// </summary>
    private void ImportAndAppendEvents(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      try
      {
        XmlNode xmlNodeSource = xmlSourceNode.SelectSingleNode(ResXML.EVENTS);
        if (xmlNodeSource != null)
        {
          XmlNode xmlNodeCreatedEvents = m_xmlDocument.CreateElement(ResXML.EVENTS);
          if (xmlNodeCreatedEvents != null)
          {
            // One map per events element, so attributed events are grouped by name within this
            // object only.
            Dictionary<string, XmlNode> mapAttributedNodes = new Dictionary<string, XmlNode>();
            if (mapAttributedNodes != null)
            {
              // All source event nodes must have at least one target node (at least one
              // macroobject with one event node).
              XmlNodeList xmlListEvents = xmlNodeSource.SelectNodes(ResXML.EVENT);
              string strJVSIDObject;
              foreach (XmlNode xmlNodeEvent in xmlListEvents)
              {
                strJVSIDObject = CreateAndAppendMacroObject(xmlNodeEvent);
                CreateAndAppendEventNode(xmlNodeEvent, xmlNodeCreatedEvents, strJVSIDObject,
                  ref mapAttributedNodes);
              }
            }
            xmlTargetNode.AppendChild(xmlNodeCreatedEvents);
          }
        }
      }
      catch (Exception excep)
      {
        m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter,
          JVMessagetype.Exception, excep.ToString());
        Trace.WriteLine(excep.ToString());
      }
    }

    /// <summary>
    /// Copies the first user-level property sheet onto the object element, removing its type
    /// attribute from the source node first.
    /// </summary>
    private void ImportAndAppendUserLevel(XmlNode xmlSourceNode, XmlNode xmlTargetNode)
    {
      string strXPath = "descendant::{0}/{1}[@{2}='{3}']";
      string strUserLevel = string.Format(strXPath, ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET,
        ResXML.NAME, ResXML.USERLEVEL);
      XmlNode xmlNodeSourceUserLevel = xmlSourceNode.SelectSingleNode(strUserLevel);
      if (xmlNodeSourceUserLevel != null)
      {
        XmlAttribute xmlAttrTypeUserLevel = (XmlAttribute)xmlNodeSourceUserLevel.Attributes.GetNamedItem(ResXML.TYPE);
        if (xmlAttrTypeUserLevel != null)
          xmlNodeSourceUserLevel.Attributes.Remove(xmlAttrTypeUserLevel);
        xmlTargetNode.AppendChild(m_xmlDocument.ImportNode(xmlNodeSourceUserLevel, true));
      }
    }

    /// <summary>
    /// Imports every property of the named source sheet. Properties named text are converted to
    /// Base64. For an htmlcontrol sheet whose object class is "CHtmlInput.Edit", ignoring case,
    /// align is replaced by align_h with the same value ("0" when align has no child) and align_v
    /// "0". An align value of "2" therefore gives align_h "2" and align_v "0". Properties without a
    /// name attribute are copied unchanged.
    /// </summary>
    private void ImportAndAppendAllPropertyNodes(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, string strPropertySheetName)
    {
      string strXPath = string.Format("descendant::{0}/{1}[@{2}='{3}']/{4}",
        ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET,
        ResXML.NAME, strPropertySheetName, ResXML.PROPERTY);
      XmlNodeList xmlNodeList = xmlSourceNode.SelectNodes(strXPath);

      bool bIsEditBox = false;
      if (strPropertySheetName == ResXML.HTMLCONTROL)
      {
        XmlAttribute xmlNodeClass = (XmlAttribute)xmlSourceNode.Attributes.GetNamedItem(ResXML.CLASS);
        // For htmlcontrol sheets the source node must have a class attribute, or reading Value
        // throws.
        if (xmlNodeClass.Value.Equals("CHtmlInput.Edit", StringComparison.OrdinalIgnoreCase))
        {
          bIsEditBox = true;
        }
      }

      if (xmlNodeList != null)
      {
        XmlNode xmlNodeCopy;
        XmlAttribute xmlAttrName;
        string strAlign;
        foreach (XmlNode xmlNode in xmlNodeList)
        {
          xmlNodeCopy = m_xmlDocument.ImportNode(xmlNode, true);
          xmlAttrName = (XmlAttribute)xmlNodeCopy.Attributes.GetNamedItem(ResXML.NAME);
          if (xmlAttrName != null)
          {
            if (xmlAttrName.Value.Equals(ResXML.TEXT, StringComparison.OrdinalIgnoreCase))
            {
              XmlUtils.ConvertPropertyValuesToBase64(xmlNodeCopy);
            }
            // HTML Edit control does not provide a align property, rather there the given
            // align property is interpreted as h_align property and added as a new Property.
            else if (bIsEditBox && xmlAttrName.Value.Equals(ResXML.ALIGN, StringComparison.OrdinalIgnoreCase))
            {
              strAlign = "0";

              // Valid Values : 1, 2, 3 and the Property has no child nodes
              if (xmlNodeCopy.FirstChild != null)
              {
                strAlign = xmlNodeCopy.FirstChild.InnerText;
              }

              // Action: align_h = align (child nodes values); align_v = 0;
              XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.ALIGN_H, strAlign, false);
              XmlUtils.CreateAndAppendProperty(xmlTargetNode, ResXML.ALIGN_V, "0", false);
              // Skips appending the original align, so an edit box carries only the two derived
              // properties.
              continue; // Align should only added once !
            }
          }
          xmlTargetNode.AppendChild(xmlNodeCopy); // In any other case
        }
      }
    }

    /// <summary>
    /// Copies every child of the named sheet rather than only its property elements; used where a
    /// sheet nests sub-sheets.
    /// </summary>
    private void ImportAndAppendAllSubNodes(XmlNode xmlSourceNode,
      XmlNode xmlTargetNode, string strPropertySheetName)
    {
      string strXPath = string.Format("descendant::{0}/{1}[@{2}='{3}']",
        ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET,
        ResXML.NAME, strPropertySheetName);
      XmlNode xmlNodePropertySheetSource = xmlSourceNode.SelectSingleNode(strXPath);
      if (xmlNodePropertySheetSource != null)
      {
        XmlNodeList xmlNodeList = xmlNodePropertySheetSource.ChildNodes;
        if (xmlNodeList != null)
        {
          XmlNode xmlNodeCopy;
          XmlAttribute xmlAttrName;
          foreach (XmlNode xmlNode in xmlNodeList)
          {
            xmlNodeCopy = m_xmlDocument.ImportNode(xmlNode, true);
            xmlAttrName = (XmlAttribute)xmlNodeCopy.Attributes.GetNamedItem(ResXML.NAME);
            if (xmlAttrName != null && xmlAttrName.Value.Equals(ResXML.TEXT,
              StringComparison.OrdinalIgnoreCase))
            {
              XmlUtils.ConvertPropertyValuesToBase64(xmlNodeCopy);
            }
            xmlTargetNode.AppendChild(xmlNodeCopy);
          }
        }
      }
    }

    /// <summary>
    /// Finds data/resources inside the given node, which the grid routine passes as its model sheet
    /// holding the imported copy. For each resource ID, the first resource element whose text
    /// equals it is looked up, and its text is set to the ID after the ambiguity check. IDs not in
    /// the duplicate map are written back unchanged.
    /// </summary>
    private void ResolveGridResources(XmlNode xmlSourceNode,
      string strJVSIDObject)
    {
      string strXPath = "descendant::{0}/{1}";
      string strXPathData = string.Format(strXPath, ResXML.DATA, ResXML.RESOURCES);
      XmlNode xmlNodeResources = xmlSourceNode.SelectSingleNode(strXPathData);
      if (xmlNodeResources != null)
      {
        // First collect just the resources in a list, evaluate the the correct resourceIDs 
        // and update then the resources
        List<CJVResourceInfo> resourceInfos = GetResourceInfos(xmlNodeResources, JVClassType.ctGrid);
        if (resourceInfos != null && resourceInfos.Count > 0)
        {
          // Matches a resource element by its string value rather than by an attribute.
          strXPath = "descendant::{0}[.='{1}']";
          XmlNode xmlNodeResource;
          string strResourceID;
          foreach (CJVResourceInfo resourceInfo in resourceInfos)
          {
            // resourceID can be change if it is supposed an ambigous resource id
            strXPathData = string.Format(strXPath, ResXML.RESOURCE, resourceInfo.ResourceID);
            xmlNodeResource = xmlNodeResources.SelectSingleNode(strXPathData);
            if (xmlNodeResource != null)
            {
              strResourceID = resourceInfo.ResourceID;
              InvalidateAmbigousResourceID(ref strResourceID, strJVSIDObject);
              xmlNodeResource.FirstChild.Value = strResourceID;
            }
          }
        }
      }
    }

    /// <summary>
    /// For each idpitem under idpitems, a label starting with "$" is cleared and the rest becomes
    /// the resource ID; "$TEMP" gives an empty label and a resourceid of "TEMP", rewritten if
    /// ambiguous. Every item gets a new resourceid attribute, empty for a plain label such as
    /// "Speed". Each item must have a label attribute.
    /// </summary>
    private void ResolveInputDialogProperties(XmlNode xmlSourceNode,
      string strJVSIDObject)
    {
      if (xmlSourceNode == null)
        return;
      string strXPathGridResources = "descendant::{0}/{1}";
      strXPathGridResources = string.Format(strXPathGridResources,
        ResXML.IDPITEMS, ResXML.IDPITEM);
      XmlNodeList xmlNodesGridResources = xmlSourceNode.SelectNodes(strXPathGridResources);
      XmlAttribute xmlAttr;
      string strResLabel, strJVSIDRes;
      foreach (XmlNode xmlNodeGridResource in xmlNodesGridResources)
      {
        xmlAttr = (XmlAttribute)xmlNodeGridResource.Attributes.GetNamedItem(ResXML.LABEL);
        strResLabel = xmlAttr.Value;
        strJVSIDRes = string.Empty;
        if (strResLabel.StartsWith("$", StringComparison.OrdinalIgnoreCase))
        {
          xmlAttr.Value = string.Empty;
          strJVSIDRes = strResLabel.Substring(1);
        }

        // The diributed resource is in any case evaluated and a new resource 
        // an Attribute has to be created
        xmlAttr = m_xmlDocument.CreateAttribute(ResXML.RESOURCEID);
        xmlNodeGridResource.Attributes.Append(xmlAttr);
        InvalidateAmbigousResourceID(ref strJVSIDRes, strJVSIDObject);
        xmlAttr.Value = strJVSIDRes;
      }
    }

    /// <summary>
    /// Rewrites the ID inside each getresource call when it is listed as ambiguous. Unlike property
    /// resources, IDs here are not uppercased.
    /// </summary>
    private string ResolveResourceInMacroCode(string strMacroCode, string strJVSIDObject)
    {
      // The lazy group makes each getresource call match on its own even when several share a
      // line.
      string strRegexGetResourcePattern = ResXML.GETRESOURCE + Regex.Escape("(\"") + @"(.*?)" + Regex.Escape("\")");
      Regex regexGetRes = new Regex(strRegexGetResourcePattern);
      strMacroCode = regexGetRes.Replace(strMacroCode,
        delegate(Match match)
        {
          string strRes = match.Value;
          if (match.Groups.Count.Equals(2))
          {
            string resourceId = match.Groups[1].Value;
            InvalidateAmbigousResourceID(ref resourceId, strJVSIDObject);
            strRes = string.Format("{0}(\"{1}\")", ResXML.GETRESOURCE, resourceId);
          }
          return strRes;
        });
      return strMacroCode;
    }

    /// <summary>
    /// Adds a resourceid to the image property sheet of the already written pool object with the
    /// given JVSID. Only image-keyed resources count, and the last one wins, so [img1, img2] yields
    /// img2. Nothing happens when the node is null or the object and sheet are not in the pool yet.
    /// </summary>
    public void ResolveResourceIDInMaskImageObject(XmlNode xmlNodeImageResources, string strJVSIDImage)
    {
      if (xmlNodeImageResources != null)
      {
        string strXPathTemplate = "descendant::{0}[@{1}='{2}']/{3}[@{4}='{5}']";
        string strXPath = string.Format(strXPathTemplate,
          ResXML.OBJECT, ResXML.JVSID, strJVSIDImage,
          ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.IMAGE);
        XmlNode xmlNodeImageProperty = m_xmlDocument.SelectSingleNode(strXPath);
        if (xmlNodeImageProperty != null)
        {
          List<CJVResourceInfo> resourceInfos = GetResourceInfos(xmlNodeImageResources, JVClassType.ctDummy_MaskImage);
          // GetResourceInfos returns a list here, never null, because for mask images the given
          // non-null node is the container itself.
          int nCount = resourceInfos.Count;
          if (nCount > 0)
          {
            // Use always the last resource id in case the image holds a list of resources
            string strResourceID = resourceInfos[nCount - 1].ResourceID;
            InvalidateAmbigousResourceID(ref strResourceID, strJVSIDImage);
            XmlUtils.CreateAndAppendProperty(xmlNodeImageProperty,
              ResXML.RESOURCEID, strResourceID, false);
          }
        }
      }
    }

    /// <summary>
    /// Writes the pool to FullFileName after refreshing the product version; write errors are
    /// logged and traced rather than thrown.
    /// </summary>
    public void SaveDocument()
    {
      // Overwrites the version placed in the skeleton at construction with the value
      // ConverterInitialData holds now.
      SetProduktVersion(m_xmlDocument.DocumentElement);
      try
      {
        XmlUtils.SaveFormatted(m_xmlDocument, FullFileName);
      }
      catch (Exception ex)
      {
        m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, JVMessagetype.Exception, ex.ToString());
        Trace.WriteLine(ex.ToString());
      }
    }

    /// <summary>
    /// Sets the root's product version attribute; a missing attribute makes the cast result null,
    /// and the resulting exception is logged.
    /// </summary>
    private void SetProduktVersion(XmlNode xmlNode)
    {
      try
      {
        XmlAttribute xmlAttrVersion = (XmlAttribute)xmlNode.Attributes.GetNamedItem(ResXML.PRODUCTVERSION);
        xmlAttrVersion.Value = ConverterInitialData.JVSProductVersion;
      }
      catch (Exception excep)
      {
        m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, 
          JVMessagetype.Exception, excep.ToString());
        Trace.WriteLine(excep.ToString());
      }
    }

    /// <summary>
    /// When the ID is a key of the duplicate resource map, this logs an error and a proposed
    /// solution, both naming the object, and replaces the ID with the INVALIDATED_RESOURCEID format
    /// applied to it. Other IDs stay unchanged. Each call logs again, so an ambiguous ID used three
    /// times produces three pairs of messages.
    /// </summary>
    private void InvalidateAmbigousResourceID(ref string strResourceID, string strJVSIDObject)
    {
      CJVConversionDataManager dataMgr = CJVConversionDataManager.Instance();
      if (dataMgr.DuplicateResourceID2ResourceFilesMap.ContainsKey(strResourceID))
      {
        string strInvalidatedResID = string.Format(ResXML.INVALIDATED_RESOURCEID, strResourceID);
        // Add an alternative text message to the logger which describes the problem 
        string strLogMsg = string.Format(ERTResources.AMBIGOUS_RESOURCE_ID_INVALIDATED, strResourceID,
          strJVSIDObject, strInvalidatedResID);
        m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, JVMessagetype.Error, strLogMsg);
        // Add also a proposion for a solution : 
        strLogMsg = string.Format(ERTResources.SOLUTION_AMBIGOUS_RESOURCE_ID_INVALIDATED,
          strResourceID, strJVSIDObject);
        m_conversionLogger.Log(JVConversionItem.ObjectpoolWriter, JVMessagetype.ErrorSolution, strLogMsg);

        // Invalidate the res id
        strResourceID = strInvalidatedResID;
      }
    }

    public string FileName
    {
      // The bare file name; FullFileName combines it with the new working directory.
      get { return ConverterInitialData.Name; }
    }

    /// <summary>
    /// Read at call time by path resolution, file naming and SaveDocument, so a later change
    /// affects subsequent writes and the save location.
    /// </summary>
    public SJVConverterInitialData ConverterInitialData { get; set; }

    /// <summary>
    /// Builds the skeleton text: the pool root opening tag with the pool version and current
    /// product version attributes, an empty objects element, and the closing root tag, one element
    /// per line.
    /// </summary>
    private string XmlObjectPoolTemplate
    {
      get
      {
        StringBuilder sbXmlObjectPoolTemplate = new StringBuilder();
        if (sbXmlObjectPoolTemplate != null)
        {
          string strStartNodeFormat = "<{0} {1}>";
          string strStartNodeFormat2 = "<{0}>";
          string strEndNodeFormat = "</{0}>";
          string strAttributeString = string.Format("{0}=\"{1}\" {2}=\"{3}\"",
            ResXML.VERSION, ResXML.POOLVER, ResXML.PRODUCTVERSION,
            ConverterInitialData.JVSProductVersion);
          sbXmlObjectPoolTemplate.AppendLine(string.Format(
            strStartNodeFormat, ResXML.JVOBJECTPOOL, strAttributeString));
          sbXmlObjectPoolTemplate.AppendLine(string.Format(strStartNodeFormat2, ResXML.OBJECTS));
          sbXmlObjectPoolTemplate.AppendLine(string.Format(strEndNodeFormat, ResXML.OBJECTS));
          sbXmlObjectPoolTemplate.AppendLine(string.Format(strEndNodeFormat, ResXML.JVOBJECTPOOL));
          return sbXmlObjectPoolTemplate.ToString();
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Target path for SaveDocument: the new working directory combined with the configured name.
    /// </summary>
    private string FullFileName
    {
      get
      {
        SJVConverterInitialData initData = ConverterInitialData;
        return Path.Combine(initData.NewWorkingDir, ConverterInitialData.Name);
      }
    }
  }
}
