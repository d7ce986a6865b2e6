/*
 * Compiles the project's alarm service tree into one XML document and writes it to the project's
 * output folder. The document has an EventHandling root holding EventData, EventService and
 * EventClient sections. All work runs on one private static instance. Compile clears its state and
 * builds the document, CreateAlarmDlgControls adds the modal and non-modal event list dialogs to
 * the client section, and Save writes the result; the client attributes reach the file only when
 * the calls run in that order. Values, triggers, priorities, categories and events are written
 * once each into their lists and referenced elsewhere by numeric Id, using dictionaries that map
 * each item to its element. Names, texts and tag paths are replaced by ids from the string,
 * resource and tag managers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Solnolia.Common.Components.Reflection;
using Solnolia.Common.Components.Conversion;
using Solnolia.Common.Components.Extensions;
using Solnolia.Common.Components.Xml;
using Solnolia.JVDotNetApplications.ProjectMgr.Base;
using Solnolia.JVDotNetApplications.ProjectMgr.ControllerClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService;
using Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.TreeNodeItems;
using Solnolia.JVDotNetApplications.ProjectMgr.ValueItems;
using Solnolia.JVERCompilerDotNet.Singletons;
using Priority=Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService.Priority;
using ValueType=Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.ValueType;

namespace Solnolia.JVERCompilerDotNet
{
    /// <summary>
    /// Holds the state of one compile run in instance fields. The constructor is private, so
    /// callers use only the static members, and those all act on the single instance
    /// EventServiceParser.
    /// </summary>
    internal class EventXmlParser
    {
        /// <summary>
        /// Thrown inside the filter walk when a selected filter item has no counterpart of the same
        /// name in the alarm service tree. ParseEventFilterItems catches it, which abandons the
        /// rest of that control's filter.
        /// </summary>
        private class InvalidAlarmFilterObjectException : ApplicationException
        {
            public InvalidAlarmFilterObjectException() {}
        }

        #region ValueCompiler

        /// <summary>
        /// Selects which manager GetIdFromSource asks to turn a name or text into a numeric id;
        /// None yields -1.
        /// </summary>
        private enum IdProvider
        {
            None,
            String,
            Resource,
            TagItem,
            TagGroup,
            TagHardware,
            TagService
        }

        /// <summary>
        /// Resolves a text to its numeric id, with -1 meaning no id. Empty or null input, an empty
        /// resource id, None and any unlisted provider all give -1. String ids are requested from
        /// StringMgr with 0 as the second argument, and tag lookups go to the matching TagMgr
        /// method.
        /// </summary>
        private static int GetIdFromSource(IdProvider idSource, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
               return -1;
            }
            switch (idSource)
            {
                case IdProvider.Resource:
                    if (ResourceMgr.IsEmptyOrNullID(value))
                    {
                        return -1;
                    }
                    int rId = ResourceMgr.GetRID(value, false);
                    // A negative resource id is still returned, so the attribute written from it
                    // carries that negative number; the warning is the only report.
                    if (rId < 0)
                    {
                        WarningLogger.Log(WarningMessage.PropNoRID, value);
                    }
                    return rId;
                case IdProvider.String:
                    return StringMgr.GetRID(value, 0);
                case IdProvider.TagItem:
                    return TagMgr.GetTagRID(value);
                case IdProvider.TagGroup:
                    return TagMgr.GetGroupRID(value);
                case IdProvider.TagHardware:
                    return TagMgr.GetHardwareRID(value);
                case IdProvider.TagService:
                    return TagMgr.GetServiceRID(value);
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Overwrites one attribute of node with the id resolved from a text. For example, a Name
        /// attribute holding a text becomes the string id that StringMgr returns for that text.
        /// When idSourceValue is given, that value is resolved instead of the attribute's current
        /// text; the TagValue branch relies on this. A missing attribute leaves the node untouched,
        /// and no attribute is created.
        /// </summary>
        private static void ReplaceNamedAttributeWithRid(XmlNode node, IdProvider idSource, string attributeName, string idSourceValue = null)
        {
            XmlNode nodeValue = GetXmlAttributeWithName(node, attributeName);
            if (nodeValue == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(idSourceValue))
            {
                nodeValue.Value = GetIdFromSource(idSource, nodeValue.Value).ToString();
            }
            else
            {
                nodeValue.Value = GetIdFromSource(idSource, idSourceValue).ToString();
            }
        }

        /// <summary>
        /// Attribute lookup that returns null for a null node, an empty name, a node without an
        /// attribute collection, or an absent attribute.
        /// </summary>
        private static XmlAttribute GetXmlAttributeWithName(XmlNode node, string name)
        {
            if (node == null || String.IsNullOrEmpty(name) || node.Attributes == null)
            {
                return null;
            }

            return node.Attributes[name];
        }

        /// <summary>
        /// Appends a new attribute; XmlAttributeCollection.Append replaces an existing attribute of
        /// the same name, so repeated calls do not duplicate it. Nodes without an owner document
        /// are skipped silently.
        /// </summary>
        private static void CreateNewAttribute(XmlNode parent, string name, string value)
        {
            if (parent.OwnerDocument == null)
            {
                return;
            }
            XmlAttribute attribute = parent.OwnerDocument.CreateAttribute(name);
            attribute.Value = value;
            if(parent.Attributes != null)
                parent.Attributes.Append(attribute);
        }

        /// <summary>
        /// Sets an attribute and creates it if it is absent. An existing attribute object is kept
        /// and only its value changes. Returns quietly when the node is null or carries no
        /// attribute collection.
        /// </summary>
        private static void SetAttribute(XmlNode parent, string attributeName, string value)
        {
            if (parent == null)
            {
                return;
            }
            if (parent.Attributes == null)
            {
                return;
            }
            XmlAttribute attribute = parent.Attributes[attributeName];
            if (attribute == null)
            {
                if (parent.OwnerDocument == null)
                {
                    return;
                }
                attribute = parent.OwnerDocument.CreateAttribute(attributeName);
                parent.Attributes.Append(attribute);
            }
            attribute.Value = value;
        }

        /// <summary>
        /// Appends an empty child named elementName plus "Ref" carrying one attribute. For example,
        /// elementName "Priority" with Id 3 yields &lt;PriorityRef Id="3"/&gt;.
        /// </summary>
        private static void AddNewRefElement(XmlElement parent, string elementName, string refAttributeName, string refAttributeValue)
        {
            if (parent.OwnerDocument == null)
            {
                return;
            }
            XmlElement refElement = parent.AppendChild(parent.OwnerDocument.CreateElement(elementName + XmlReferenceElementName)) as XmlElement;
            if(refElement != null)
                refElement.SetAttribute(refAttributeName, refAttributeValue);
        }

        #endregion

        #region Xml-Strings

        /// <summary>
        /// Element and attribute names shared by the writing code and by the XPath queries below;
        /// changing one changes the output format and every query built from it.
        /// </summary>
        private const string XmlEventHandlingElementName        = "EventHandling";
        private const string XmlNameAttributeName               = "Name";
        private const string XmlTextAttributeName               = "Text";
        private const string XmlIdAttributeName                 = "Id";
        private const string XmlValueAttributeName              = "Value";
        private const string XmlTypeAttributeName               = "Type";
        private const string XmlAttributeModalDialogId          = "ModalId";
        private const string XmlAttributeNonModalDialogId       = "NonmodalId";
        private const string XmlAttributeModalDialogSize        = "ModalSize";
        private const string XmlAttributeNonModalDialogSize     = "NonmodalSize";
        private const string XmlAttributeEventInfoDialogSize    = "EventDlgSize";

        private const string XmlProductVersionAttributeName     = "ProductVersion";
        private const string XmlPlatformAttributeName           = "Platform";

        private const string XmlEventClientRootElementName      = "EventClient";

        private const string XmlEventDataRootElementName        = "EventData";

        private const string XmlValueListElementName            = "ValueList";
        private const string XmlPriorityListElementName         = "PriorityList";
        private const string XmlPriorityElementName             = "Priority";
        private const string XmlCategoryListElementName         = "CategoryList";
        private const string XmlReferenceElementName            = "Ref";
        private const string XmlTriggerListElementName          = "TriggerList";
        private const string XmlTriggerReferenceElementName     = "TriggerRef";

        #endregion

        #region Trace

        /// <summary>
        /// Trace output of the compiler; the static constructor opens it to every level up to
        /// Verbose.
        /// </summary>
        internal static readonly TraceSource Tracer = new TraceSource("AlarmServiceCompiler");

        static EventXmlParser()
        {
            Tracer.Switch.Level = SourceLevels.Verbose;
        }

        private static void Trace(TraceEventType evType, string text)
        {
            // Each message carries the EventCompile id and is prefixed with the current thread's
            // name; an unnamed thread contributes nothing before the separator.
            Tracer.TraceEvent(evType, (int)TraceCategory.EventCompile, Thread.CurrentThread.Name + " - " + text);
        }

        #endregion

        #region Static methods

        /// <summary>
        /// The one instance every static entry point uses. Its maps and XML fields persist between
        /// calls, which is how Compile, CreateAlarmDlgControls and Save share one document.
        /// </summary>
        private static readonly EventXmlParser EventServiceParser = new EventXmlParser();

        /// <summary>
        /// Gate for every entry point. It fails when no alarm service file is available or the
        /// service has no trigger, and traces the reason. Reading AlarmService here may block until
        /// the project is found.
        /// </summary>
        private static bool EnableEventCompiling()
        {
            if (EventServiceParser.AlarmService == null)
            {
                Trace(TraceEventType.Error, "EventServiceParser.AlarmService == Null");
                return false;
            }

            if (EventServiceParser.AlarmService.HasTrigger == false)
            {
                Trace(TraceEventType.Information, "No Trigger added");
                return false;
            }
            Trace(TraceEventType.Information, "Compiler started");
            return true;
        }

        /// <summary>
        /// Lazy iterator: no check and no XML work happens until the caller enumerates it, and a
        /// null doc yields nothing. The attributes it adds to EventClient end up in the file only
        /// if Compile ran before the enumeration and Save runs after it completes.
        /// </summary>
        internal static IEnumerable<AlarmDialogControl> CreateAlarmDlgControls(uint lastUsedObjectId, XmlDocument doc)
        {
            if (EnableEventCompiling() && doc != null)
            {
                foreach (AlarmDialogControl control in EventServiceParser.ParseAlarmDlgControls(lastUsedObjectId, doc))
                {
                    Trace(TraceEventType.Information, "AlarmControl (" + control.Name + ") created!");
                    yield return control;
                }
            }
        }

        /// <summary>
        /// Starts a fresh run. Clear first drops the cached alarm file and all maps, so the next
        /// read of AlarmService fetches the project's current file and GUID numbering starts again
        /// at zero.
        /// </summary>
        internal static void Compile()
        {
            EventServiceParser.Clear();
            if (EnableEventCompiling())
            {
                EventServiceParser.CreateEventServiceXmlFile();
            }
        }

        /// <summary>
        /// Writes the document held from the last Compile, including anything
        /// CreateAlarmDlgControls added to it afterwards.
        /// </summary>
        internal static void Save()
        {
            if (EnableEventCompiling())
            {
                EventServiceParser.SaveXml();
            }
        }

        /// <summary>
        /// Saves under the name of _eventFile, which the AlarmService read inside
        /// EnableEventCompiling has set.
        /// </summary>
        private void SaveXml()
        {
            SaveEventXmlFile(_eventFile);
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the lookup maps once; Clear only empties them afterwards.
        /// </summary>
        private EventXmlParser()
        {
            InitEventXmlTempMembers();
        }

        #endregion

        #region Nonstatic methods

        /// <summary>
        /// Builds a dialog control for each dialog mode the events use and registers it in the
        /// EventClient section. Object ids count up from lastUsedObjectId. With 10 passed and both
        /// modes in use, the modal list gets ObjectPoolId 11 and the non-modal list gets 12; with
        /// only the non-modal mode in use, it gets 11. The incremented value stays local, so the
        /// caller does not learn which ids were taken. A list whose mode is unused gets
        /// ObjectPoolId 0.
        /// </summary>
        private IEnumerable<AlarmDialogControl> ParseAlarmDlgControls(uint lastUsedObjectId, XmlDocument doc)
        {
            //Parse Modal EventListControl
            if (AlarmService != null && _eventClientRootElement != null && _eventClientRootElement.OwnerDocument != null)
            {
                if (AlarmService.EventsUsesDialogMode(AlarmServiceConstantValues.DialogMode.Modal) && AlarmService.ModalEventList != null)
                {
                    AlarmService.ModalEventList.ObjectPoolId = ++lastUsedObjectId;
                    XmlElement controlElement = AlarmService.ModalEventList.CreateAlarmControlObjectXml(doc);
                    if (controlElement != null)
                    {
                        // Code after each yield runs only when the caller asks for the next item.
                        // If enumeration stops early, the client entry and the size attributes for
                        // that list are not written.
                        yield return new AlarmDialogControl(controlElement);
                    }
                    EventServiceParser.ParseEventControl(AlarmService.ModalEventList);
                    // Records the dialog's pool id and its size as "width,height", for example
                    // "400,300", on the EventClient element.
                    CreateNewAttribute(_eventClientRootElement, XmlAttributeModalDialogId, AlarmService.ModalEventList.ObjectPoolId.ToString());
                    CreateNewAttribute(_eventClientRootElement, XmlAttributeModalDialogSize, string.Format("{0},{1}", AlarmService.ModalEventList.Size.Width, AlarmService.ModalEventList.Size.Height));
                }
                else if (AlarmService.ModalEventList != null)
                {
                    AlarmService.ModalEventList.ObjectPoolId = 0;
                }

                //Parse NonModal EventListControl
                if (AlarmService.EventsUsesDialogMode(AlarmServiceConstantValues.DialogMode.NotModal) && AlarmService.NonModalEventList != null)
                {
                    AlarmService.NonModalEventList.ObjectPoolId = ++lastUsedObjectId;
                    XmlElement controlElement = AlarmService.NonModalEventList.CreateAlarmControlObjectXml(doc);
                    if (controlElement != null)
                    {
                        yield return new AlarmDialogControl(controlElement);
                    }
                    EventServiceParser.ParseEventControl(AlarmService.NonModalEventList);
                    CreateNewAttribute(_eventClientRootElement, XmlAttributeNonModalDialogId, AlarmService.NonModalEventList.ObjectPoolId.ToString());
                    CreateNewAttribute(_eventClientRootElement, XmlAttributeNonModalDialogSize, string.Format("{0},{1}", AlarmService.NonModalEventList.Size.Width, AlarmService.NonModalEventList.Size.Height));
                }
                else if (AlarmService.NonModalEventList != null)
                {
                    AlarmService.NonModalEventList.ObjectPoolId = 0;
                }

                // The event information size is written whenever the client section exists, even
                // when neither dialog mode is in use.
                CreateNewAttribute(_eventClientRootElement, XmlAttributeEventInfoDialogSize, string.Format("{0},{1}", this.AlarmService.EventInformationSize.Width, this.AlarmService.EventInformationSize.Height));
            }
        }

        #region AlarmServiceFile

        /// <summary>
        /// Cached alarm service file; null after Clear until AlarmService is read again.
        /// </summary>
        private AlarmServiceFile _eventFile;

        /// <summary>
        /// Looks up the project's alarm service file on first read and caches it. The loop repeats
        /// until FindProject returns a project, sleeping 1 ms and calling StopOnAbortionRequest on
        /// each pass. It ends only by finding the project or through whatever that call does on an
        /// abort request.
        /// </summary>
        private AlarmServiceFile AlarmService
        {
            get
            {
                if (_eventFile == null)
                {
                    Project lProject = null;
                    while (lProject == null)
                    {
                        lProject = JvSingletonHandler.FindProject(Compiler.This.ProjectMgr.ProjectFile);
                        Thread.Sleep(1);
                        Compiler.This.StopOnAbortionRequest();
                    }
                    _eventFile = lProject.AlarmServiceFile;
                }
                return _eventFile;
            }
        }

        #endregion
        #region CreateAlarmFile

        /// <summary>
        /// Dotted path of the event whose description is being resolved. It is static so that the
        /// static EnableTagValue overload can name it in its warning.
        /// </summary>
        private static string _descritionPath;
        /// <summary>
        /// The document under construction and the section elements that new nodes are appended to.
        /// CreateEmptyAlarmxmlfile sets all of them and Clear resets them.
        /// </summary>
        private XmlDocument _eventXmlDoc;
        private XmlElement _eventServiceRootElement;
        private XmlElement _eventClientRootElement;
        private XmlElement _eventDataRootElement;
        private XmlElement _eventServiceValueItemsListElement;
        private XmlElement _eventServicePriorityListElement;
        private XmlElement _eventServiceTriggerListElement;
        private XmlElement _eventServiceCategoryListElement;

        /// <summary>
        /// Builds the document in a fixed order. The tree is sorted first, so the walk and the ids
        /// it assigns follow the sorted order. The skeleton must exist before any section is
        /// filled. Event data is written before the client section because client filters look up
        /// ids in GuidMap and TriggerMap. Any exception is traced with the project path and ends
        /// the run, leaving a partly built document for Save.
        /// </summary>
        private void CreateEventServiceXmlFile()
        {
            if (AlarmService == null || AlarmService.Root == null)
            {
                return;
            }
            try
            {
                AlarmService.Root.Sort(true);
                CreateEmptyAlarmxmlfile();
                CreateEventServiceXml();
                CreateEventDataXml(AlarmService.Root);
                CreateEventClientXml(AlarmService.EventControls);
            }
            catch (Exception ex)
            {
                Trace(TraceEventType.Error, "Cannot add AlarmServiceFile to Project: " + AlarmService.Project.FilePath + Environment.NewLine + ex);
                return;
            }
        }

        /// <summary>
        /// Resets all run state so the next compile starts without cached elements or ids; the maps
        /// are emptied rather than replaced.
        /// </summary>
        private void Clear()
        {
            _eventFile = null;
            _eventXmlDoc = null;
            _eventServiceRootElement = null;
            _eventClientRootElement = null;
            _eventDataRootElement = null;
            _eventServiceValueItemsListElement = null;
            _eventServiceTriggerListElement = null;
            _eventServiceCategoryListElement = null;
            _eventServicePriorityListElement = null;
            ClearEventXmlTempMembers();
        }

        /// <summary>
        /// Creates the skeleton: an EventHandling root with ProductVersion and Platform attributes.
        /// It holds EventData (with ValueList, TriggerList, PriorityList and CategoryList),
        /// EventService and EventClient, in that order. The root is attached to the document only
        /// after its children are built.
        /// </summary>
        private void CreateEmptyAlarmxmlfile()
        {
            _eventXmlDoc = new XmlDocument();

            _eventXmlDoc.AppendChild(_eventXmlDoc.CreateXmlDeclaration("1.0", null, null));

            XmlElement alarmElement = _eventXmlDoc.CreateElement(XmlEventHandlingElementName);

            alarmElement.SetAttribute(XmlProductVersionAttributeName, "3.3.6.2966");
            alarmElement.SetAttribute(XmlPlatformAttributeName, Compiler.This.ProjectMgr.PlatformID.ToString());

            _eventDataRootElement = alarmElement.AppendChild(_eventXmlDoc.CreateElement(XmlEventDataRootElementName)) as XmlElement;
            _eventServiceRootElement = alarmElement.AppendChild(_eventXmlDoc.CreateElement("EventService")) as XmlElement;
            _eventClientRootElement = alarmElement.AppendChild(_eventXmlDoc.CreateElement(XmlEventClientRootElementName)) as XmlElement;

            if (_eventDataRootElement != null)
            {
                _eventServiceValueItemsListElement = _eventDataRootElement.AppendChild(_eventXmlDoc.CreateElement(XmlValueListElementName)) as XmlElement;
                _eventServiceTriggerListElement = _eventDataRootElement.AppendChild(_eventXmlDoc.CreateElement(XmlTriggerListElementName)) as XmlElement;
                _eventServicePriorityListElement = _eventDataRootElement.AppendChild(_eventXmlDoc.CreateElement(XmlPriorityListElementName)) as XmlElement;
                _eventServiceCategoryListElement = _eventDataRootElement.AppendChild(_eventXmlDoc.CreateElement(XmlCategoryListElementName)) as XmlElement;
            }

            _eventXmlDoc.AppendChild(alarmElement);
        }

        /// <summary>
        /// Serializes the service settings with ToXml. It then removes the log event properties
        /// element that ToXml wrote and appends the compiled form from
        /// CreateEventControlListElement, whose columns carry neither Width nor HAlign.
        /// </summary>
        private void CreateEventServiceXml()
        {
            if (_eventServiceRootElement == null)
            {
                return;
            }

            AlarmService.Service.ToXml(_eventServiceRootElement);
            XmlNode node = _eventServiceRootElement.SelectSingleNode("child::" + AlarmService.Service.LogEventProperties.XmlElementName);
            if (node != null)
            {
                _eventServiceRootElement.RemoveChild(node);
            }
            CreateEventControlListElement(_eventServiceRootElement, AlarmService.Service.LogEventProperties, false, false);
        }

        /// <summary>
        /// Turns the first Description element anywhere below a priority node into a reference to a
        /// value in ValueList.
        /// </summary>
        private void ReplaceDescriptionsInPriority(XmlNode prioNode)
        {
            if (prioNode == null)
            {
                return;
            }
            XmlNode descrNode = prioNode.SelectSingleNode("descendant::Description");
            ReplaceDescriptionWithValue(descrNode);
        }

        /// <summary>
        /// Moves a description's inner text into a new StringValue. The element is left holding
        /// only a Value attribute with that value's Id, because RemoveAll also drops its existing
        /// attributes. Blank or whitespace-only text is left unchanged.
        /// </summary>
        private void ReplaceDescriptionWithValue(XmlNode descrNode)
        {
            if (descrNode == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(descrNode.InnerText))
            {
                return;
            }
            StringValue newNode = new StringValue {Text = descrNode.InnerText};
            descrNode.RemoveAll();
            CreateValueReference(newNode, descrNode as XmlElement);
        }

        /// <summary>
        /// Writes the document into the project's output folder under the file name taken from the
        /// alarm file's path. For example, a FilePath ending in Alarms.xml is saved as Alarms.xml
        /// inside OutputPath. The folder is created even when nothing is saved afterwards because
        /// the file or its path is null. doc defaults to the compiled document.
        /// </summary>
        private void SaveEventXmlFile(AlarmServiceFile eventFile, XmlDocument doc = null)
        {
            string path = Compiler.This.ProjectMgr.OutputPath;
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            if (eventFile == null)
            {
                return;
            }
            if (eventFile.FilePath == null)
            {
                return;
            }
            string filename = Path.GetFileName(eventFile.FilePath);
            if (filename != null)
            {
                if (doc == null)
                {
                    doc = _eventXmlDoc;
                }
                XmlUtils.SaveFormatted(doc, Path.Combine(path, filename));
            }
        }

        #endregion
        #region CreateAlarmClientFile

        /// <summary>
        /// Adds one compiled control entry with filter references to EventClient for each event
        /// control.
        /// </summary>
        private void CreateEventClientXml(IEnumerable<EventControlProperties> eventControls)
        {
            if (_eventClientRootElement == null)
            {
                return;
            }
            if (eventControls == null)
            {
                return;
            }
            foreach (EventControlProperties eventControl in eventControls)
            {
                ParseEventControl(eventControl);
            }
        }

        /// <summary>
        /// Appends the client entry for one control, then fills its EventFilter element. A control
        /// without a filter gets no EventFilter, so the second step returns at once.
        /// </summary>
        private void ParseEventControl(EventControlProperties eventControl)
        {
            ParseEventFilterItems(CreateClientEventControlListElement(eventControl), eventControl);
        }

        /// <summary>
        /// Translates the control's selected filter tree into nested reference elements under
        /// EventFilter, one per selected category, event and trigger. Each carries the Id given to
        /// the matching item of the alarm service tree. Matching is by name and ignores case. Each
        /// level is searched only below the matched parent, so an event is found only within its
        /// own category and a trigger only within its event.
        /// </summary>
        private void ParseEventFilterItems(XmlNode eventControlNode, EventControlProperties properties)
        {
            if (eventControlNode == null)
            {
                return;
            }
            if (eventControlNode.OwnerDocument == null)
            {
                return;
            }
            if (properties == null)
            {
                return;
            }
            XmlNode eventFilterNode = eventControlNode.SelectSingleNode("EventFilter");
            if (eventFilterNode == null)
            {
                return;
            }
            TreeCompositeBaseItem filterRoot = properties.Filter.SelectedItems;
            if (filterRoot == null)
            {
                return;
            }

            // _eventFile is read directly and must already be loaded; the gate check in each entry
            // point does that through AlarmService.
            _eventFile.Root.Sort(true);

            try
            {
                filterRoot.GetDescendands<CategoryItem>()
                          .Execute((CategoryItem filterCategory)
                                   =>
                                       {
                                           CategoryItem eventServiceCategory = _eventFile.Root.FindDescendant(filterCategory.Name, true, StringComparison.OrdinalIgnoreCase) as CategoryItem;
                                           if (eventServiceCategory == null)
                                           {
                                               // A selected item without a counterpart aborts the
                                               // remaining walk for this control; elements already
                                               // added stay in place.
                                               throw new InvalidAlarmFilterObjectException();
                                           }
                                           XmlNode filterCategoryNode = CreateFilterNode(eventFilterNode, eventServiceCategory);
                                           if (filterCategoryNode == null)
                                           {
                                               // CreateFilterNode returns null when no Id is known
                                               // for the item, and the item's children are then
                                               // skipped.
                                               return;
                                           }
                                           filterCategory.GetDescendands<EventItem>()
                                                         .Execute((EventItem filterEvent) =>
                                                              {
                                                                  EventItem eventServiceEvent = eventServiceCategory.FindDescendant(filterEvent.Name, true, StringComparison.OrdinalIgnoreCase) as EventItem;
                                                                  if (eventServiceEvent == null)
                                                                  {
                                                                      throw new InvalidAlarmFilterObjectException();
                                                                  }
                                                                  XmlNode filterEventNode = CreateFilterNode(filterCategoryNode, eventServiceEvent);
                                                                  if (filterEventNode == null)
                                                                  {
                                                                      return;
                                                                  }
                                                                  filterEvent.GetDescendands<TriggerItem>()
                                                                             .Execute((TriggerItem filterTrigger) =>
                                                                                  {
                                                                                      TriggerItem eventServiceTrigger = eventServiceEvent.FindDescendant(filterTrigger.Name, true, StringComparison.OrdinalIgnoreCase) as TriggerItem;
                                                                                      if (eventServiceTrigger == null)
                                                                                      {
                                                                                          throw new InvalidAlarmFilterObjectException();
                                                                                      }
                                                                                      CreateFilterNode(filterEventNode, eventServiceTrigger);
                                                                                  });
                                                              });
                                       });
            }
            catch (InvalidAlarmFilterObjectException exception)
            {
                // The specific exception is caught before its base ApplicationException. Both are
                // only traced and logged, so compiling continues, and the first also reports the
                // control's ObjectPoolId.
                Trace(TraceEventType.Error, exception.ToString());
                ErrorLogger.Log(ErrorMessage.EventNoValidFilterObjectFound, -1, properties.ObjectPoolId);
            }
            catch (ApplicationException exception)
            {
                Trace(TraceEventType.Error, exception.ToString());
                ErrorLogger.Log(ErrorMessage.EventNoFilterObjectFound);
            }
        }

        /// <summary>
        /// Builds a compiled element for eventControl and adds its activated columns. When a filter
        /// is set, it adds an EventFilter element with OnlyPrio and Prios. It then appends the
        /// element to parentNode and returns it. The two flags go to AddHeaderValues, where true
        /// adds the Width or HAlign attribute to each column.
        /// </summary>
        private XmlNode CreateEventControlListElement(XmlNode parentNode, EventControlProperties eventControl, bool hideWidthColumn, bool hideHAlignColumn)
        {
            if (eventControl == null)
            {
                return null;
            }
            if (parentNode == null)
            {
                return null;
            }
            if (parentNode.OwnerDocument == null)
            {
                return null;
            }

            XmlNode eventControlNode = eventControl.CreateEventServiceCompilerXml(parentNode.OwnerDocument);
            AddHeaderValues( eventControl, eventControlNode, hideWidthColumn, hideHAlignColumn) ;
            if (eventControl.Filter != null && !eventControl.Filter.IsEmpty()) 
            {
                XmlNode eventFilterNode = eventControlNode.AppendChild(parentNode.OwnerDocument.CreateElement("EventFilter"));
                if (eventFilterNode == null)
                {
                    return null;
                }
                SetAttribute(eventFilterNode, "OnlyPrio", (eventControl.Filter.UseOnlyPriorityFilter).ToIntegerString());

                string priorities;
                // Prios takes the string PriorityChecker computes against this alarm file; when
                // Compute fails, the raw SelectedPriorities text is written instead.
                var prioChecker = new PriorityChecker(){ AlarmServiceFile = AlarmService};
                if (prioChecker.Compute(eventControl.Filter.SelectedPriorities, out priorities))
                {
                    SetAttribute(eventFilterNode, "Prios", priorities);
                }
                else
                {
                    SetAttribute(eventFilterNode, "Prios", eventControl.Filter.SelectedPriorities);    
                }
            }

            return (eventControlNode != null) ? parentNode.AppendChild(eventControlNode) : null;
        }

        /// <summary>
        /// Client entries go under EventClient, and each of their columns gets both Width and
        /// HAlign.
        /// </summary>
        private XmlNode CreateClientEventControlListElement(EventControlProperties eventControl)
        {
            return CreateEventControlListElement(_eventClientRootElement, eventControl, true, true);
        }

        /// <summary>
        /// Appends one Column element per activated column, with Type, optional HAlign and Width,
        /// and a Header child that references the header value in ValueList. Inactive columns are
        /// left out entirely.
        /// </summary>
        private void AddHeaderValues(EventListControl eventControl, XmlNode parentNode, bool addWidthColumn, bool addHAlignColumn)
        {
            if (eventControl == null)
            {
                return;
            }
            if (eventControl.EnumerateColumns == null)
            {
                return;
            }
            XmlDocument ownerDoc = parentNode.OwnerDocument;
            if (ownerDoc == null)
            {
                return;
            }

            foreach (EventListColumn column in eventControl.EnumerateColumns.Where(column => column.Activated))
            {
                XmlElement columnElement = ownerDoc.CreateElement("Column");

                if (addHAlignColumn)
                {
                    columnElement.SetAttribute("HAlign", column.HorizontalAlign.ToValueString());
                }
                if (addWidthColumn)
                {
                    columnElement.SetAttribute("Width", column.Width.ToString());
                }
                columnElement.SetAttribute(XmlTypeAttributeName, column.Type.ToValueString());

                if (column.Header != null)
                {
                    XmlNode headerNode = columnElement.AppendChild(ownerDoc.CreateElement("Header"));
                    CreateValueReference(column.Header, headerNode as XmlElement);
                }

                parentNode.AppendChild(columnElement);
            }
        }

        /// <summary>
        /// Appends an element named by the item's ItemTypeName plus "Ref" and gives it the item's
        /// compiled Id. Triggers take the Id attribute of their element in TriggerMap; categories
        /// and events take their number in GuidMap. When no Id is found, or the item is another
        /// type, the element stays without an Id and null is returned, which stops the caller from
        /// descending into it.
        /// </summary>
        private XmlNode CreateFilterNode(XmlNode parentNode, TreeBaseItem item)
        {
            if (parentNode.OwnerDocument == null)
            {
                return null;
            }
            XmlNode node = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(item.ItemTypeName + XmlReferenceElementName));
            if (node == null)
            {
                return null;
            }
            if (item is TriggerItem)
            {
                XmlElement triggerElement;
                int id;
                if (TriggerMap.TryGetValue(item as TriggerItem, out triggerElement) && int.TryParse(triggerElement.GetAttribute(XmlIdAttributeName), out id))
                {
                    CreateNewAttribute(node, XmlIdAttributeName, id.ToString());
                    return node;
                }
            }
            else if(item is CategoryItem || item is EventItem)
            {
                int id;
                if (GuidMap.TryGetValue(item.Guid, out id))
                {
                    CreateNewAttribute(node, XmlIdAttributeName, id.ToString());
                    return node;
                }
            }
            return null;
        } 
        #endregion
        #region EventXmlFileTemp

        /// <summary>
        /// Comparers from ItemComparer decide when two triggers, categories or events count as the
        /// same key; values and priorities use their own equality.
        /// </summary>
        private void InitEventXmlTempMembers()
        {
            ValueMap = new Dictionary<ValueItem, XmlElement>();
            TriggerMap = new Dictionary<TriggerItem, XmlElement>(ItemComparer.TriggerComparer);
            PrioritySet = new HashSet<Priority>();
            GuidMap = new Dictionary<Guid, int>();
            CategoryMap = new Dictionary<CategoryItem, XmlElement>(ItemComparer.NameComparer);
            EventMap = new Dictionary<EventItem, XmlElement>(ItemComparer.EventComparer);
        }

        private void ClearEventXmlTempMembers()
        {
            CategoryMap.Clear();
            EventMap.Clear();
            ValueMap.Clear();
            TriggerMap.Clear();
            PrioritySet.Clear();
            GuidMap.Clear();
        }

        /// <summary>
        /// Zero-based number of each category and event GUID in order of first appearance; it
        /// becomes their Id attribute.
        /// </summary>
        private  Dictionary<Guid, int> GuidMap { get; set; }

        /// <summary>
        /// A repeated GUID keeps its first number. For a category A with events E1 (two triggers)
        /// and E2, the walk adds A as 0 and E1 as 1, then sees A and E1 again without change, then
        /// adds E2 as 2.
        /// </summary>
        private void AddGuid(Guid guid)
        {
            if (!GuidMap.ContainsKey(guid))
            {
                GuidMap.Add(guid, GuidMap.Count);
            }
        }
        

        #endregion
        #region CreateEventDataXml

        /// <summary>
        /// Carries the category, event and trigger currently being walked, so each parser step sees
        /// the full chain.
        /// </summary>
        private class EventParserContext
        {
            public EventParserContext() {}
            public CategoryItem Category { get; set; }
            public EventItem Event { get; set; }
            public TriggerItem Trigger { get; set; }
        }

        /// <summary>
        /// Walks every trigger of every event of every category and registers the category and
        /// event GUIDs. The category goes into CategoryList, the event inside its category element,
        /// and a TriggerRef inside the event points at the trigger's definition in TriggerList.
        /// Categories and events are reached only through a trigger, so those without one are not
        /// written. The maps make repeated visits return the existing element.
        /// </summary>
        private void CreateEventDataXml(TreeCompositeBaseItem parentItem)
        {
            if (parentItem == null)
            {
                return;
            }
            parentItem.GetDescendands<CategoryItem>()
                      .Execute(
                          (CategoryItem categoryItem) =>
                              {
                                  categoryItem.GetDescendands<EventItem>()
                                              .Execute((EventItem eventItem) =>
                                                           {
                                                               eventItem.GetDescendands<TriggerItem>()
                                                                        .Execute((TriggerItem triggerItem) =>
                                                                                     {
                                                                                         var context = new EventParserContext() 
                                                                                         {
                                                                                             Category = categoryItem,
                                                                                             Event = eventItem,
                                                                                             Trigger = triggerItem
                                                                                         };
                                                                                         AddGuid(categoryItem.Guid);
                                                                                         AddGuid(eventItem.Guid);
                                                                                         // ParseCategory runs first and ParseEvent uses its
                                                                                         // element as the parent; a null event element makes
                                                                                         // ParseTrigger return without adding a reference.
                                                                                         ParseTrigger(context, ParseEvent(context, ParseCategory(context)));
                                                                                     });
                                                           });
                              });
        }

        #region ValueParser

        /// <summary>
        /// One element per distinct value, so repeated values share one element and one Id in
        /// ValueList.
        /// </summary>
        private Dictionary<ValueItem, XmlElement> ValueMap { get; set; }

        /// <summary>
        /// Returns the cached element for a value, or creates and caches one. A failed creation is
        /// not cached, so it is tried again on the next request.
        /// </summary>
        private XmlElement GetValueElement(ValueItem valueItem, XmlElement parentElement)
        {
            if (valueItem == null)
            {
                return null;
            }

            XmlElement valueElement;
            if (! ValueMap.TryGetValue(valueItem, out valueElement))
            {
                valueElement = CreateValueElement(valueItem, parentElement);
                if (valueElement == null)
                {
                    return null;
                }
                ValueMap.Add(valueItem, valueElement);
            }
            return valueElement;
        }

        /// <summary>
        /// Points parentElement at a value. It makes sure the value is in ValueList, then removes
        /// any inline child named by the value's TypeName whose Value attribute equals the value's
        /// text. It then sets parentElement's Value attribute to the listed element's Id, and makes
        /// parentElement self-closing when no children remain.
        /// </summary>
        private void CreateValueReference(ValueItem valueItem, XmlElement parentElement)
        {
            XmlElement valueElement = GetValueElement(valueItem, parentElement);
            if (valueElement == null)
            {
                return;
            }
            if(parentElement.OwnerDocument == null)
            {
                return;
            }
            var sb = new StringBuilder(50);
            sb.Append("child::");
            sb.Append(valueItem.TypeName);
            sb.Append("[@");
            sb.Append(XmlValueAttributeName);
            sb.Append("=");
            // Builds a query of the form child::TypeName[@Value=literal], with the literal
            // produced by XmlUtils.ToXPathLiteral from the value's text.
            sb.Append(XmlUtils.ToXPathLiteral(Convert.ToString(valueItem.Value)));
            sb.Append("]");
            XmlNode allreadyInserted = parentElement.SelectSingleNode(sb.ToString());
            if (allreadyInserted != null)
            {
                parentElement.RemoveChild(allreadyInserted);
            }
            parentElement.SetAttribute(XmlValueAttributeName, valueElement.GetAttribute(XmlIdAttributeName));
            // IsEmpty makes the element serialize as a self-closing tag; it is set only when the
            // element has no children left.
            if (!parentElement.HasChildNodes && !parentElement.IsEmpty)
            {
                parentElement.IsEmpty = true;
            }
        }

        /// <summary>
        /// Reads an attribute as an unsigned number. Returns defaultValue when the node, the name
        /// or the attribute is missing, or when the text does not parse, for example "-1" or "abc".
        /// </summary>
        private static uint GetAttributeValueAsUInt(XmlNode node, string attributeName, uint defaultValue)
        {
            if (node == null || attributeName == null || node.Attributes == null || node.Attributes.Count < 1)
            {
                return defaultValue;
            }
            XmlNode idValue = node.Attributes.GetNamedItem(attributeName);
            uint id;
            if (idValue != null && idValue.Value != null && UInt32.TryParse(idValue.Value, out id))
            {
                return id;  
            }
            return defaultValue;
        }

        /// <summary>
        /// Writes a value into ValueList and post-processes it by type: numeric values get a Type
        /// attribute, booleans an integer Value, and every value an Id. Resource, tag and string
        /// texts are then replaced by ids. For a string with nested values, each nested value is
        /// listed first, so it gets a lower Id than the string itself.
        /// </summary>
        private XmlElement CreateValueElement(ValueItem valueItem, XmlElement parentElement)
        {
            if (valueItem == null)
            {
                return null;
            }

            var stringValue = valueItem as StringValue;
            if (stringValue != null)
            {
                foreach (var kvp in stringValue.EnumerableNestedDynamcis())
                {
                    GetValueElement(kvp.Value, parentElement);
                }
            }

            XmlElement valueElement = valueItem.WriteXml(_eventServiceValueItemsListElement);


            var numericValue = valueItem as NumericValue;
            if (numericValue != null)
            {
                valueElement.SetAttribute(XmlTypeAttributeName, numericValue.ValueType.ToValueString());
                if (numericValue.ValueType == Solnolia.JVDotNetApplications.ProjectMgr.ValueItems.ValueType.Bool)
                {
                    valueElement.SetAttribute(XmlValueAttributeName, numericValue.Value.ConvertTo<bool>().ToIntegerString());
                }
            }

            // The Id is ValueList's child count right after WriteXml. If WriteXml appended the new
            // element, that count is its one-based position; with three values already listed, the
            // fourth gets "4".
            CreateNewAttribute(valueElement, XmlIdAttributeName, _eventServiceValueItemsListElement.ChildNodes.Count.ToString());

            #region ValueTypen

            if (valueItem is ResourceValue)
            {
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.Resource, XmlValueAttributeName);
            }
            else if (valueItem is TagValue)
            {
                // The tag id is resolved from the value's own Value rather than from the attribute
                // text.
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.TagItem, XmlValueAttributeName, valueItem.Value.ToString());
 
                // A tag used inside a description is switched active and reported under
                // _descritionPath.
                if (parentElement.Name.Equals("Description"))
                {
                    EnableTagValue(valueItem as TagValue);
                }
            }
            else if (valueItem is StringValue)
            {
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.String, XmlValueAttributeName);
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.String, XmlTextAttributeName);

                // Each NestedValue child holds in its Id attribute the index passed to
                // GetNestedValue; a missing or unparsable Id becomes uint.MaxValue. Its Text
                // becomes a string id and its first child is removed. The node is then pointed at
                // the nested value's Id in ValueList.
                XmlNodeList nestedValueNodes = valueElement.SelectNodes("child::NestedValue");
                if (nestedValueNodes == null)
                {
                    return null;
                }
                foreach (XmlNode node in nestedValueNodes)
                {
                    ValueItem nestedStringValue = stringValue.GetNestedValue(GetAttributeValueAsUInt(node, XmlIdAttributeName, uint.MaxValue));
                    if (nestedStringValue != null)
                    {
                        ReplaceNamedAttributeWithRid(node, IdProvider.String, XmlTextAttributeName);

                        if (node.HasChildNodes)
                        {
                            node.RemoveChild(node.FirstChild);
                        }
                        CreateValueReference(nestedStringValue, node as XmlElement);
                    }
                }
            }
            else if (valueItem is DynamicValue)
            {
                // Dynamic values have both Value and Type resolved as string ids.
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.String, XmlValueAttributeName);
                ReplaceNamedAttributeWithRid(valueElement, IdProvider.String, XmlTypeAttributeName);
            }
            #endregion

            return valueElement;
        }

        #endregion
        #region CategoryParser

        /// <summary>
        /// One element per category, keyed with ItemComparer.NameComparer.
        /// </summary>
        private Dictionary<CategoryItem, XmlElement> CategoryMap { get; set; }


        /// <summary>
        /// Returns the category's element, creating it in CategoryList on first use.
        /// </summary>
        private XmlElement ParseCategory(EventParserContext context)
        {
            XmlElement categoryNode;
            if (!CategoryMap.TryGetValue(context.Category, out categoryNode))
            {
                categoryNode = CreateCategoryNode(context.Category);
                CategoryMap.Add(context.Category, categoryNode);
            }
            return categoryNode;
        }

        /// <summary>
        /// Writes the category into CategoryList and drops its inline Priority child. Its
        /// description becomes a value reference, its Id comes from GuidMap and its Name becomes a
        /// string id. The GuidMap lookup needs AddGuid to have run for this category first, as
        /// CreateEventDataXml does; otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        private XmlElement CreateCategoryNode(CategoryItem categoryItem)
        {
            XmlElement node = categoryItem.WriteToXml(_eventXmlDoc, _eventServiceCategoryListElement, true);

            XmlNode priorityNode = node.SelectSingleNode("child::" + XmlPriorityElementName);
            if (priorityNode != null)
            {
                node.RemoveChild(priorityNode);
            }

            if (categoryItem.Description != null)
            {
                XmlNode descrNode = node.SelectSingleNode("child::Description");
                if (descrNode != null)
                {
                    descrNode.RemoveAll();
                    CreateValueReference(categoryItem.Description.Value, descrNode as XmlElement);
                }
            }

            node.SetAttribute(XmlIdAttributeName, GuidMap[categoryItem.Guid].ToString());
            ReplaceNamedAttributeWithRid(node, IdProvider.String, XmlNameAttributeName);
            return node;
        }

        #endregion
        #region EventParser

        private Dictionary<EventItem, XmlElement> EventMap { get; set; }

        /// <summary>
        /// Returns the event's element, creating it inside eventListNode (the category element) on
        /// first use. A failed creation is traced and yields null, and null is not cached.
        /// </summary>
        private XmlElement ParseEvent(EventParserContext context, XmlNode eventListNode)
        {
            if (eventListNode == null)
            {
                return null;
            }
            XmlElement eventNode;
            if (!EventMap.TryGetValue(context.Event, out eventNode))
            {
                eventNode = CreateEventNode(eventListNode, context.Event);
                if (eventNode == null)
                {
                    Trace(TraceEventType.Warning, "Cannot get or create eventnode from event: " + context.Event.Name);
                    return null;
                }
                EventMap.Add(context.Event, eventNode);
            }
            return eventNode;
        }

        /// <summary>
        /// Writes the event into its category element. Its priority becomes a reference and its
        /// description a value reference, and Name becomes a string id. The GuidMap Id and the
        /// LogToFile and MustAck flags are added as attributes.
        /// </summary>
        private XmlElement CreateEventNode(XmlNode eventListNode, EventItem eventItem)
        {
            if (eventListNode.OwnerDocument == null)
            {
                return null;
            }
            XmlElement node = eventItem.WriteToXml(eventListNode.OwnerDocument, eventListNode as XmlElement, true);

            if (node == null)
            {
                return null;
            }
            ParsePriority(eventItem.CategoryPriority, node);
            if (eventItem.Description != null)
            {
                XmlNode descrNode = node.SelectSingleNode("child::Description");
                if (descrNode != null)
                {
                    descrNode.RemoveAll();
                    // Set before the description is resolved so that a tag inside it is reported
                    // with this event's path.
                    _descritionPath = eventItem.GetFullPathName(".", true);
                    CreateValueReference(eventItem.Description.Value, descrNode as XmlElement);
                }
            }

            ReplaceNamedAttributeWithRid(node, IdProvider.String, XmlNameAttributeName);
            
            // addguids
            node.SetAttribute(XmlIdAttributeName, GuidMap[eventItem.Guid].ToString());
            node.SetAttribute("LogToFile", eventItem.LogToFile.ToIntegerString());
            node.SetAttribute("MustAck", eventItem.MustAck.ToIntegerString());
            
            return node;
        }

        #endregion
        #region TriggerParser

        /// <summary>
        /// One element per trigger, keyed with ItemComparer.TriggerComparer; CreateFilterNode reads
        /// trigger Ids from it.
        /// </summary>
        private Dictionary<TriggerItem, XmlElement> TriggerMap { get; set; }

        /// <summary>
        /// Makes sure the trigger is defined in TriggerList and adds a reference to its Id under
        /// the event element.
        /// </summary>
        private void ParseTrigger(EventParserContext context, XmlNode parentNode)
        {
            XmlElement triggerNode = GetTriggerNode(context.Trigger);
            if (triggerNode == null || parentNode == null)
            {
                return;
            }
            AddTriggerReference(parentNode, triggerNode.GetAttribute(XmlIdAttributeName));
        }

        /// <summary>
        /// Returns the trigger's definition element, creating and caching it on first use.
        /// </summary>
        private XmlElement GetTriggerNode(TriggerItem trigger)
        {
            if (trigger == null)
            {
                return null;
            }
            XmlElement triggerNode;
            if (!TriggerMap.TryGetValue(trigger, out triggerNode))
            {
                triggerNode = CreateTriggerNode(trigger);
                if (triggerNode == null)
                {
                    return null;
                }
                TriggerMap.Add(trigger, triggerNode);
            }
            return triggerNode;
        }


        /// <summary>
        /// Writes the trigger into TriggerList with SourceValue, TriggerValue and ResetValue
        /// children that reference values in ValueList. It also adds an Id, AutoReset and
        /// ResetLevel attributes, and a Name converted to a string id. Tags used by the three
        /// values are switched active, and the trigger's settings are checked for contradictions.
        /// </summary>
        private XmlElement CreateTriggerNode(TriggerItem trigger)
        {
            if (_eventServiceTriggerListElement.OwnerDocument == null)
            {
                return null;
            }
            if (trigger == null)
            {
                return null;
            }
            XmlElement node = trigger.WriteToXml(_eventServiceTriggerListElement.OwnerDocument, _eventServiceTriggerListElement, true);

            CreateValueReference(trigger.Source, node.AppendChild(_eventXmlDoc.CreateElement("SourceValue")) as XmlElement);
            CreateValueReference(trigger.Trigger, node.AppendChild(_eventXmlDoc.CreateElement("TriggerValue")) as XmlElement);
            CreateValueReference(trigger.Reset, node.AppendChild(_eventXmlDoc.CreateElement("ResetValue")) as XmlElement);

            // The count is taken after WriteToXml placed the trigger in TriggerList, so trigger
            // ids follow the order in which triggers are first reached.
            CreateNewAttribute(node, XmlIdAttributeName, _eventServiceTriggerListElement.ChildNodes.Count.ToString());

            EnableTagValue(trigger, trigger.Source as TagValue);
            EnableTagValue(trigger, trigger.Trigger as TagValue);
            EnableTagValue(trigger, trigger.Reset as TagValue);


            node.SetAttribute("AutoReset", trigger.AutoReset.ToIntegerString());

            node.SetAttribute("ResetLevel", trigger.ResetUserLevel.ToString());

            ReplaceNamedAttributeWithRid(node, IdProvider.String, XmlNameAttributeName);
            
            TriggerPlausibilityCheck(trigger);

            return node;
        }

        /// <summary>
        /// Logs the first problem found in a trigger's settings. Source equal to trigger value is
        /// an error, source equal to reset value a warning, and trigger equal to reset value an
        /// error. Otherwise, if the comparer matches the reset value against the trigger value,
        /// that is an error with AutoReset and a warning without it. AutoReset without a reset
        /// value is reported only when none of the returning branches fired.
        /// </summary>
        private static void TriggerPlausibilityCheck(TriggerItem trigger)
        {
            if (trigger == null)
            {
                return;
            }

            if (trigger.Source.Equals(trigger.Trigger))
            {
                ErrorLogger.Log(ErrorMessage.EventTriggerSameAsSource, trigger.GetFullPathName("."));
                return;
            }
            else if (trigger.Source.Equals(trigger.Reset))
            {
                WarningLogger.Log(WarningMessage.EventResetSameAsSource, trigger.GetFullPathName("."));
                return;
            }
            else if (trigger.Trigger.Equals(trigger.Reset))
            {
                ErrorLogger.Log(ErrorMessage.EventTriggerSameAsReset, trigger.GetFullPathName("."));
                return;
            }
            else if (trigger.Comparer.Match(trigger.Reset, trigger.Trigger))
            {
                if (trigger.AutoReset)
                {
                    ErrorLogger.Log(ErrorMessage.EventTriggerMatchsReset, trigger.GetFullPathName("."), trigger.Reset.Value, trigger.Comparer.Type.ToDescription(), trigger.Trigger.Value);
                    return;
                }
                else
                {
                    WarningLogger.Log(WarningMessage.EventTriggerMatchsResetAutoReset, trigger.GetFullPathName("."), trigger.Reset.Value, trigger.Comparer.Type.ToDescription(), trigger.Trigger.Value);
                }
            }
            if (trigger.AutoReset && trigger.Reset == null)
            {
                ErrorLogger.Log(ErrorMessage.EventAutoResetWithoutReset, trigger.GetFullPathName("."));
            }
        }

        /// <summary>
        /// Forces a tag used by a trigger to active and warns with the trigger's path and the tag's
        /// path; tags that are already active are left alone.
        /// </summary>
        private static void EnableTagValue(TriggerItem trigger, TagValue tagValue)
        {
            if (tagValue == null)
            {
                return;
            }
            CSTag tag = TagMgr.GetTag(tagValue.JdePath);
            if (tag.State != CSTag.ActiveState.True)
            {
                tag.State = CSTag.ActiveState.True;
                WarningLogger.Log(WarningMessage.EventTagDisabled, trigger.GetFullPathName(".", true), tagValue.JdePath);
            }
        }

        /// <summary>
        /// Forces a tag used in an event description to active; the warning names the path stored
        /// in _descritionPath.
        /// </summary>
        private static void EnableTagValue(TagValue tagValue)
        {
            if (tagValue == null)
            {
                return;
            }
            CSTag tag = TagMgr.GetTag(tagValue.JdePath);
            if (tag.State != CSTag.ActiveState.True)
            {
                tag.State = CSTag.ActiveState.True;
                WarningLogger.Log(WarningMessage.EventProcessvariableDisabled, _descritionPath, tagValue.JdePath);
            }
        }

        /// <summary>
        /// Adds a TriggerRef with the given Id under the event element unless one with the same Id
        /// is already there. An event therefore lists each trigger once even when the walk reaches
        /// it again.
        /// </summary>
        private static void AddTriggerReference(XmlNode parentNode, string triggerid)
        {
            if (parentNode == null || triggerid == null || parentNode.OwnerDocument == null)
            {
                return;
            }
            XmlNode findNode = parentNode.SelectSingleNode("child::" + XmlTriggerReferenceElementName + "[@" + XmlIdAttributeName + "='" + triggerid + "']");
            if (findNode != null)
            {
                return;
            }
            if (parentNode.OwnerDocument == null)
            {
                return;
            }
            XmlElement triggerElement = parentNode.AppendChild(parentNode.OwnerDocument.CreateElement(XmlTriggerReferenceElementName)) as XmlElement;
            if(triggerElement != null)
                triggerElement.SetAttribute(XmlIdAttributeName, triggerid);
        }


        #endregion
        #region PriorityParser

        /// <summary>
        /// Priorities already written to PriorityList, compared by Priority's own equality.
        /// </summary>
        private HashSet<Priority> PrioritySet { get; set; }

        /// <summary>
        /// Writes each distinct priority once into PriorityList. It then replaces the event's
        /// inline element named after the priority's type with a reference whose Id is prio.Prio.
        /// If writing fails, the priority is not recorded and is tried again next time, but the
        /// reference is still added.
        /// </summary>
        private void ParsePriority(Priority prio, XmlElement refNodeParent)
        {
            if (prio == null)
            {
                return;
            }
            if (!PrioritySet.Contains(prio) && CreatePriorityNode(prio) != null)
            {
                PrioritySet.Add(prio);
            }
            XmlNode deleteNode = refNodeParent.SelectSingleNode("child::" + prio.GetType().Name);
            if (deleteNode != null)
            {
                refNodeParent.RemoveChild(deleteNode);
            }
            AddNewRefElement(refNodeParent, prio.GetType().Name, XmlIdAttributeName, prio.Prio.ToString());
        }

        /// <summary>
        /// Writes the priority into PriorityList, turns its description into a value reference and
        /// converts its Name to a string id; returns null when nothing was written.
        /// </summary>
        private XmlElement CreatePriorityNode(Priority prio)
        {
            XmlElement prioNode = prio.WriteToXml(_eventXmlDoc, _eventServicePriorityListElement, false);

            if (prioNode == null)
            {
                return null;
            }

            ReplaceDescriptionsInPriority(prioNode);


            ReplaceNamedAttributeWithRid(prioNode, IdProvider.String, XmlNameAttributeName);

            return prioNode;
        }

        #endregion

        #endregion

        #endregion
    }
}
