/*
 * Converts one mask XML document, held by the base class as Document, to the new project layout
 * and feeds its objects to a shared object-pool writer. Convert runs ResolveMask, which sets root
 * and General-sheet properties, writes the mask, image and event data to the pool, and then runs
 * ResolveComponents. ResolveComponents rebuilds each Component as General and Proxy property
 * sheets that point to a new object ID. UpdateProxiesForISOPolygonAndLinePoints and ResolveImages
 * are separate later passes over the same Document, and each saves it again. IDs and new class
 * names come from the template manager singleton, so the order of calls fixes which IDs are handed
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.FileUtils;
using Solnolia.Common.Components.Xml;
using Solnolia.Common.DataTypes.Resources;
using Solnolia.JVERProjectConverterDotNet.Singletons;
using Solnolia.JVERProjectConverterDotNet.Utils;
using Solnolia.JVERProjectConverterDotNet.XMLWriter;

namespace Solnolia.JVERProjectConverterDotNet.XMLConverter
{
    internal class CJVMaskConverter : CJVBaseConverter
    {
        /// <summary>
        /// Used only to trim entries. Unlike splitChars it holds a space, so a space inside a path
        /// never splits it; only leading and trailing whitespace is trimmed.
        /// </summary>
        readonly static char[] trimChars = " \t\r\n".ToCharArray();
        readonly static char[] splitChars = "\r\n\t".ToCharArray();

        /// <summary>
        /// Fetched once in the constructor; every ID allocation and class rename in this converter
        /// goes through it.
        /// </summary>
        private CJVObjectTemplateManager m_objectTemplateManager;
        /// <summary>
        /// Supplied by the caller and shared with it. Its FileName forms the related object pool
        /// path written into the mask.
        /// </summary>
        private CJVObjectPoolWriter m_objectPoolWriter;

        public CJVMaskConverter(SJVConverterInitialData initialData, CJVObjectPoolWriter objectPoolWriter)
            : base(initialData, JVConversionItem.Mask)
        {
            m_objectPoolWriter = objectPoolWriter;
            m_objectTemplateManager = CJVObjectTemplateManager.Instance();
        }

        /// <summary>
        /// Returns false only when an exception escapes both steps. ResolveMask and each
        /// ResolveComponent catch and log their own exceptions, so a failure inside them still
        /// yields true.
        /// </summary>
        public override bool Convert()
        {
            bool result = false;
            Log(JVMessagetype.Start);

            try
            {
                ResolveMask();
                ResolveComponents();
                result = true;
            }
            catch (Exception ex)
            {
                Log(JVMessagetype.Exception, ex.ToString());
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
            finally
            {
                // Runs even after an exception, so a partly converted document is still written
                // out.
                SaveDocument();
            }
            Log(JVMessagetype.Stop);
            return result;
        }

        private void ResolveMask()
        {
            try
            {
                //root 层级
                System.Xml.XmlAttribute  attVersion = Document.CreateAttribute(ResXML.OBJECTPOOLVERSION);
                attVersion.Value = ResXML.POOLVER;

                System.Xml.XmlAttribute attribute_productVersion = (System.Xml.XmlAttribute)Document.DocumentElement.Attributes.GetNamedItem(ResXML.PRODUCTVERSION);
                // Places the pool version attribute just before the product version attribute on
                // the root element.
                Document.DocumentElement.Attributes.InsertBefore(attVersion, attribute_productVersion);

                // The related object pool path is the relative path between the new mask and
                // working directories, combined with the writer's file name.
                string maskDir = JetFileUtils.RelativePathTo(InitialData.NewMaskDir, InitialData.NewWorkingDir);
                string path = Path.Combine(maskDir, m_objectPoolWriter.FileName);
                string xPath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.GENERAL);
                System.Xml.XmlNode properties = this.Document.SelectSingleNode(xPath);
                XmlUtils.CreateAndAppendProperty(properties, ResXML.RELATEDOBJECTPOOL, path, false);
                XmlUtils.CreateAndAppendProperty(properties, ResXML.MASKTYPE, "1", false);

                //写入Objectpool.jop，并另存为oldFileName.jvm
                string maskId = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctDataMask, Path.GetFileNameWithoutExtension(NewFileName));
                xPath = string.Format("/{0}/{1}", Document.DocumentElement.Name, ResXML.PROPERTYSHEETS);
                System.Xml.XmlNode propertySheets = Document.SelectSingleNode(xPath);
                List<System.Xml.XmlNode> events;
                // The out parameter returns the event nodes, which are copied back into this
                // document further below.
                m_objectPoolWriter.WriteMaskObject(propertySheets, maskId, NewFileName, out events);

                //解析图片
                xPath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.IMAGE);
                System.Xml.XmlNode xmlImage = Document.SelectSingleNode(xPath);
                if (xmlImage != null)
                {
                    //获取原来的属性节点
                    xPath = string.Format("{0}/{1}/{2}[@{3}='{4}']",
                        ResXML.JETVIEWDOCUMENT,
                        ResXML.PROPERTYSHEETS,
                        ResXML.PROPERTYSHEET,
                        ResXML.NAME,
                        ResXML.RESOURCES);
                    // The Resources sheet is looked up first because
                    // ResolveResourceIDInMaskImageObject needs it. It is removed afterwards
                    // whenever it exists, even if the image value was empty.
                    System.Xml.XmlNode properties_source = Document.SelectSingleNode(xPath);

                    // The image path is read from the first child property of the Image sheet.
                    string imageFile = XmlUtils.GetPropertyValue(xmlImage.FirstChild);
                    if (false == string.IsNullOrEmpty(imageFile))
                    {
                        // The path is resolved and copied, and the new path is set before
                        // WriteMaskImageObject reads the sheet. After that the first child is
                        // dropped and an ObjectID property is appended at the end.
                        imageFile = CJVFileUtils.ResloveAndCopyImage(imageFile, InitialData, m_eConversionItem);
                        string imageId = m_objectTemplateManager.GetJVSNextObjectID(JVClassType.ctImage);
                        XmlUtils.SetPropertyValue(xmlImage.FirstChild, imageFile, false);
                        //处理object节点，并且删除不需要的属性
                        m_objectPoolWriter.WriteMaskImageObject(xmlImage, imageId);
                        //删除原来的H码属性节点
                        xmlImage.RemoveChild(xmlImage.FirstChild);
                        //在原来的XML基础上，创建一个JVS-ID节点，并且保证PropertySheets/PropertySheet[Name='Image']在最底层。
                        XmlUtils.CreateAndAppendProperty(xmlImage, ResXML.OBJECTID, imageId, false);
                        //更改ResourceView中的资源ID与当前JVM中的一致。
                        m_objectPoolWriter.ResolveResourceIDInMaskImageObject(properties_source, imageId);
                    }
                    //转换完成之后删除原来的节点
                    if (properties_source != null)
                    {
                        properties_source.ParentNode.RemoveChild(properties_source);
                    }
                }

                //insert Events Node
                System.Xml.XmlNode xmlNode_source;
                // If the writer returned no events, any existing Events node is left untouched.
                if ((events != null) && (events.Count > 0))
                {
                    xmlNode_source = Document.DocumentElement.SelectSingleNode(ResXML.EVENTS);
                    if (xmlNode_source != null)
                    {
                        // An existing Events node is emptied here. The AppendChild call below
                        // moves it to the end of the root element, because appending a node
                        // already in the tree relocates it.
                        xmlNode_source.RemoveAll();
                    }
                    else
                    {
                        xmlNode_source = Document.CreateElement(ResXML.EVENTS);
                    }
                    if (xmlNode_source != null)
                    {
                        Document.DocumentElement.AppendChild(xmlNode_source);
                        //添加对应的符节点
                        foreach (System.Xml.XmlNode cur_node in events)
                        {
                            // ImportNode deep-copies each event into this document, so nodes owned
                            // by another document can be appended.
                            xmlNode_source.AppendChild(Document.ImportNode(cur_node, true));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowed here so that Convert still goes on to the components.
                Log(JVMessagetype.Exception, ex.ToString());
                System.Diagnostics.Trace.WriteLine(ex.ToString());
            }
        }

        private void ResolveComponents()
        {
            //获得所有<Component>节点。
            string xPath = string.Format("/{0}/{1}/{2}",
                Document.DocumentElement.Name,
                ResXML.COMPONENTS,
                ResXML.COMPONENT);
            System.Xml.XmlNodeList nodeList = Document.DocumentElement.SelectNodes(xPath);
            if (nodeList != null)
            {
                foreach (System.Xml.XmlNode cur_node in nodeList)
                {
                    ResolveComponent(cur_node);
                }
            }
        }

        /// <summary>
        /// The clone is taken before the node's content is wiped; that clone is what is written to
        /// the pool. The General sheet receives ZOrder, Visible (set to "1" when the import returns
        /// null) and TabIndex. The Proxy sheet is built from the node while its original children
        /// still exist.
        /// </summary>
        public void ResolveComponent(System.Xml.XmlNode node)
        {
            if (node == null)
            {
                return;
            }

            System.Xml.XmlNode nodeClone4OPL = node.Clone();

            System.Xml.XmlNode sheets = Document.CreateElement(ResXML.PROPERTYSHEETS);
            if (sheets != null)
            {
                try
                {
                    //创建PropertySheet节点，并设置Name='General'
                    System.Xml.XmlNode generalProperty = XmlUtils.CreateAndAppendPropertySheet(sheets, ResXML.GENERAL);

                    //复制属性到General节点下。
                    XmlUtils.ImportAndAppendProperty(node, generalProperty, ResXML.GENERAL, ResXML.ZORDER);
                    if (XmlUtils.ImportAndAppendProperty(node, generalProperty, ResXML.GENERAL, ResXML.VISIBLE) == null)
                    {
                        //default
                        XmlUtils.CreateAndAppendProperty(generalProperty, ResXML.VISIBLE, "1", false); // 1: Visible
                    }
                    XmlUtils.ImportAndAppendProperty(node, generalProperty, ResXML.GENERAL, ResXML.TABINDEX);

                    var propertySheetProxy = CJVXmlUtils.CreatePropertySheetProxy(Document, node);
                    sheets.AppendChild(propertySheetProxy);

                    //添加General与Proxy属性
                    node.InnerXml = string.Empty;
                    node.AppendChild(sheets);
                    List<string> idList = new List<string>();
                    // The ID is allocated under the old class name. If the Class attribute is
                    // missing, this throws, the exception is logged below, and the node keeps the
                    // sheets already appended.
                    string objectId = m_objectTemplateManager.GetJVSNextObjectID(node.Attributes.GetNamedItem(ResXML.CLASS).Value);
                    idList.Add(objectId);
                    CJVXmlUtils.CreateAndAppendObjects(node, idList);
                    m_objectPoolWriter.WriteObject(nodeClone4OPL, objectId, string.Empty, false);
                    System.Xml.XmlAttribute classAttribute = (System.Xml.XmlAttribute)node.Attributes.GetNamedItem(ResXML.CLASS);
                    if (classAttribute != null)
                    {
                        string value = classAttribute.Value.ToString();
                        // The class is renamed last, after the ID allocation and the pool write
                        // have used the old name.
                        string className = m_objectTemplateManager.GetNewClassName(value);
                        classAttribute.Value = className;
                    }
                }
                catch (Exception ex)
                {
                    Log(JVMessagetype.Exception, ex.ToString());
                    System.Diagnostics.Trace.WriteLine(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Keys are original object IDs and values are offsets. Only components that have a Proxy
        /// sheet are adjusted, and the document is saved afterwards.
        /// </summary>
        public void UpdateProxiesForISOPolygonAndLinePoints(
            Dictionary<uint, Point> offset4IdMap)
        {
            System.Xml.XmlNodeList nodeList = Document.SelectNodes("JetView-Document/Components/Component");
            foreach (System.Xml.XmlNode node in nodeList)
            {
                System.Xml.XmlNode xmlProxy = node.SelectSingleNode(
                    String.Format("{0}/{1} [@{2}='Proxy']",
                        ResXML.PROPERTYSHEETS, ResXML.PROPERTYSHEET, ResXML.NAME));
                if (null != xmlProxy)
                {
                    this.SetOffsetToProxy(node, xmlProxy, offset4IdMap);
                }
            }

            SaveDocument();
        }


        /// <summary>
        /// Despite its name, xmlProxy is the Component node and proxyProperties is its Proxy sheet.
        /// Each matching Object adds its offset again, so several matches accumulate.
        /// </summary>
        internal void SetOffsetToProxy(System.Xml.XmlNode xmlProxy, System.Xml.XmlNode proxyProperties,
            Dictionary<uint, Point> offset4IdMap)
        {
            System.Xml.XmlNodeList nodeList = xmlProxy.SelectNodes("Objects/Object");

            foreach (System.Xml.XmlNode node in nodeList)
            {
                uint oriID = JVConvert.toDWord(XmlUtils.GetXmlNodeAttribute(node, "JVS-ID"),
                    uint.MaxValue);
                Point offset;
                if (offset4IdMap.TryGetValue(oriID, out offset))
                {
                    // A missing Top or Left counts as 0. For example, Top 10 and Left 20 with
                    // offset (5, -3) become Top 7 and Left 25, because Y is added to Top and X to
                    // Left.
                    int oldTop = JVConvert.toInt(XmlUtils.GetPropertyValue(proxyProperties, "Top"), 0);
                    int oldLeft = JVConvert.toInt(XmlUtils.GetPropertyValue(proxyProperties, "Left"), 0);

                    oldTop += offset.Y;
                    oldLeft += offset.X;

                    XmlUtils.SetPropertyValue(proxyProperties, "Top", oldTop.ToString(), false);
                    XmlUtils.SetPropertyValue(proxyProperties, "Left", oldLeft.ToString(), false);

                    // Points, OriginalPoints and Transform are deleted whenever an offset is
                    // applied.
                    System.Xml.XmlNode oldXmlPoints = proxyProperties.SelectSingleNode("Property[@Name='Points']");
                    if (null != oldXmlPoints)
                    {
                        proxyProperties.RemoveChild(oldXmlPoints);
                    }

                    oldXmlPoints = proxyProperties.SelectSingleNode("Property[@Name='OriginalPoints']");
                    if (null != oldXmlPoints)
                    {
                        proxyProperties.RemoveChild(oldXmlPoints);
                    }

                    oldXmlPoints = proxyProperties.SelectSingleNode("Property[@Name='Transform']");
                    if (null != oldXmlPoints)
                    {
                        proxyProperties.RemoveChild(oldXmlPoints);
                    }
                }

            }
        }

        /// <summary>
        /// Two passes: any Image property anywhere, then the Path property inside Image sheets. The
        /// document is saved after both.
        /// </summary>
        internal void ResolveImages()
        {
            //descendant::Property[@Name='Image']
            string xPath = string.Format("descendant::{0}[@{1}='{2}']", ResXML.PROPERTY, ResXML.NAME, ResXML.IMAGE);
            ResolveImage(Document.DocumentElement.SelectNodes(xPath));

            //descendant::PropertySheet[@Name='Image']/Property[@Name='Path']
            xPath = string.Format("descendant::{0}[@{1}='{2}']/{3}[@{1}='{4}']", ResXML.PROPERTYSHEET, ResXML.NAME, ResXML.IMAGE, ResXML.PROPERTY, ResXML.PATH);
            ResolveImage(Document.DocumentElement.SelectNodes(xPath));
            SaveDocument();
        }

        private void ResolveImage(System.Xml.XmlNodeList nodeList)
        {
            if (nodeList == null)
            {
                return;
            }

            foreach (System.Xml.XmlNode node in nodeList)
            {
                System.Text.StringBuilder value = new System.Text.StringBuilder();
                // A value may hold several paths separated by CR, LF or tab. For example,
                // "a.png\r\n b.png" gives "a.png" and "b.png". Each is joined to the old mask
                // directory and made relative to the new mask directory. Path.Combine keeps an
                // already absolute entry as it is.
                string[] splitPaths = XmlUtils.GetPropertyValue(node).Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
                foreach (var splitPath in splitPaths)
                {
                    string imageName = splitPath.TrimStart(trimChars);
                    if (false == string.IsNullOrEmpty(imageName))
                    {
                        SJVConverterInitialData initialData = InitialData;
                        string imagePath = Path.Combine(initialData.OldMaskDir, imageName); //得到原来的图片绝对路径
                        string relativePath = JetFileUtils.RelativePathTo(InitialData.NewMaskDir, imagePath);
                        value.AppendLine(relativePath);
                    }
                }
                // The trailing newline from AppendLine is trimmed. A value with no entries becomes
                // an empty string.
                XmlUtils.SetPropertyValue(node, value.ToString().TrimEnd(trimChars), false);
            }
        }
    }
}
