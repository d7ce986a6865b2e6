/*
 * Represents one alarm service file, with extension jas, inside a project. The constructor builds
 * the event tree root, the modal and non-modal event list settings, the event service and the list
 * of event controls, and AlarmXmlDocument reads and writes them as XML. Modified combines the base
 * item's flag with the flag of each of these parts, and clearing it clears them all. After a
 * successful read, the file subscribes to the project's object pool, so alarm control items added,
 * changed or disposed there are mirrored into EventControls while _gate is held; OnItemDisposed
 * removes those subscriptions. A newly created file is seeded with three default categories and
 * written out at once.
 */
namespace Solnolia.JVDotNetApplications.ProjectMgr.DataClasses.AlarmService
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Xml;

    using Base.Loader;

    using Common.Components.Extensions;

    using JetComponentFactory.Managed;

    using JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer;
    using JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer;

    using ProjectMgr.Base;

    using TreeNodeItems;

    [JvsFileSerializable(CanWriteFile = true)]
    [ComVisible(false)]
    public class AlarmServiceFile : BaseItem
    {
        #region Const

        /// <summary>
        /// Returned by FileExtension; the related communication service file uses the separate
        /// "_AS.jcs" suffix built below.
        /// </summary>
        internal const string ConstFileExtension = "jas";

        #endregion

        #region Fields

        /// <summary>
        /// Serializer bound to this file; loads and saves go through it while _gate is held.
        /// </summary>
        private readonly AlarmXmlDocument _alarmDoc;

        /// <summary>
        /// Backing field for EventInformationSize; it starts as an empty size, so the constructor's
        /// assignment of 320 by 240 counts as a change.
        /// </summary>
        private Size _eventInformationSize;

        #endregion

        #region Methods

        /// <summary>
        /// Built from the item name, e.g. Name "Line1" gives "Line1_AS.jcs"; the method below
        /// returns the same name without ".jcs".
        /// </summary>
        public string GetAlarmCommServiceFileName()
        {
            return Name + "_AS.jcs";
        }

        public string GetAlarmCommServiceFileNameWithoutExtension()
        {
            return Name + "_AS";
        }
        #endregion

        #region Properties
        public override string FileExtension
        {
            get
            {
                return ConstFileExtension;
            }
        }

        /// <summary>
        /// initialization
        /// </summary>
        public AlarmServiceFile()
        {
            _alarmDoc = new AlarmXmlDocument(this);

            Root = new RootItem(this);

            ModalEventList = new EventControlProperties(this)
                                 {
                                     Size = new Size(320, 240),
                                     Modified = false
                                 };

            NonModalEventList = new EventControlProperties(this)
                                    {
                                        Size = new Size(320, 240),
                                        Modified = false
                                    };

            // Runs before Service and EventControls are assigned, and the setter sets Modified to
            // true; the null checks in Modified keep that call away from the parts that are still
            // null.
            EventInformationSize = new Size(320, 240);

            Service = new EventService(this);
            EventControls = new EventControlList { AlarmServiceFile = this };
        }

        public override bool Modified
        {
            get
            {
                // True as soon as the base item or any one part reports a change; parts that are
                // still null are skipped.
                if (base.Modified)
                    return true;

                if (ModalEventList != null && ModalEventList.Modified)
                    return true;

                if (NonModalEventList != null && NonModalEventList.Modified)
                    return true;
                
                if (EventControls != null && EventControls.Modified)
                    return true;

                if (Service != null && Service.Modified)
                    return true;

                if (Root != null && Root.Modified)
                    return true;

                return false;
            }
            set
            {
                base.Modified = value;

                // Setting true marks only the base item; only clearing the flag is passed down to
                // every part.
                if (value)
                    return;

                if (ModalEventList != null)
                    ModalEventList.Modified = false;

                if (NonModalEventList != null)
                    NonModalEventList.Modified = false;

                if (EventControls != null)
                    EventControls.Modified = false;

                if (Service != null)
                    Service.Modified = false;
                
                if (Root != null)
                    Root.Modified = false;
            }
        }

        protected override void OnItemDisposed()
        {
            // Detaches the three pool handlers attached in OnReadFile so the pool no longer calls
            // into a disposed file.
            if (Project != null && Project.ObjectPool != null)
            {
                Project.ObjectPool.ItemAdded -= ObjectPoolItemAdded;
                Project.ObjectPool.ItemChanged -= ObjectPoolItemChanged;
                Project.ObjectPool.ItemDisposed -= ObjectPoolItemDisposed;
            }

            base.OnItemDisposed();
        }

        public RootItem Root
        {
            get;
            private set;
        }

        public EventControlList EventControls
        {
            get;
            private set;
        }

        public EventControlProperties ModalEventList
        {
            get;
            private set;
        }

        public EventControlProperties NonModalEventList
        {
            get;
            private set;
        }

        public Size EventInformationSize
        {
            get
            {
                return _eventInformationSize;
            }
            internal set
            {
                // Equal sizes return early so that reassigning the current size does not mark the
                // file as modified.
                if (_eventInformationSize == value)
                    return;
                _eventInformationSize = value;
                Modified = true;
            }
        }

        public EventService Service
        {
            get;
            private set;
        }

        public bool HasTrigger
        {
            get
            {
                // True only if at least one TriggerItem appears among the descendants of the event
                // tree.
                if (Root == null)
                    return false;

                return Root.HasChildren() &&
                       Root.Descendants.SkipDefault().OfType<TriggerItem>().Any();
            }
        }

        /// <summary>
        /// Searches for a modal/non-modal event
        /// </summary>
        /// <param name="dlgMode"></param>
        /// <returns></returns>
        public bool EventsUsesDialogMode(AlarmServiceConstantValues.DialogMode dlgMode)
        {
            // Checks every EventItem under the root and returns true when at least one uses the
            // given dialog mode; an empty tree gives false.
            if (Root == null)
                return false;

            return Root.HasChildren() && 
                   Root.Descendants.SkipDefault().OfType<EventItem>().Where(ev => ev.DialogMode == dlgMode).Any();     
        }

        public override void OnReadFile(Stream fReader, XmlReaderSettings settings)
        {
            // A null stream returns without loading and without subscribing to the object pool.
            if (fReader == null)
                return;

            XmlReader reader = null;

            try
            {
                reader = XmlReader.Create(fReader);

                // The pool handlers and OnWriteFile take the same _gate lock, so a load never
                // overlaps them.
                lock (_gate)
                    _alarmDoc.Load(reader);

                // Pool events are subscribed only when the pool reports it has finished loading;
                // otherwise the file loads but does not follow later pool changes.
                if (Project != null && 
                    Project.ObjectPool != null && 
                    Project.ObjectPool.WaitUntilLoaded())
                {
                    Project.ObjectPool.ItemAdded += ObjectPoolItemAdded;
                    Project.ObjectPool.ItemChanged += ObjectPoolItemChanged;
                    Project.ObjectPool.ItemDisposed += ObjectPoolItemDisposed;
                }
            }
            catch (Exception e)
            {
                // Read errors are traced and not rethrown, whereas OnWriteFile rethrows after
                // tracing.
                Trace.WriteLine(e.ToString());
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        public override void OnWriteFile(Stream wReader, XmlWriterSettings settings)
        {
            // Nothing is written if either the stream or the settings are null; both operands are
            // evaluated, but neither is dereferenced here.
            if ((wReader == null) | (settings == null))
                return;

            XmlWriter writer = null;

            try
            {
                writer = XmlWriter.Create(wReader, settings);

                lock (_gate)
                    _alarmDoc.Save(writer);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                // Rethrows after tracing so a failed save reaches the caller; the finally block
                // still closes the writer.
                throw;
            }
            finally
            {
                if (writer != null)
                    writer.Close();
            }
        }

        public override void OnCreateFile(Stream fWriter, XmlWriterSettings settings)
        {
            base.OnCreateFile(fWriter, settings);

            // A new file gets the Alarm, Warning and Information categories and is marked
            // modified. It is then written through OnWriteFile, so the created stream already
            // holds them.
            CreateDefaultCategories();
            Modified = true;

            OnWriteFile(fWriter, settings);
        }

        private void ObjectPoolItemChanged(ObjectPoolItem obj)
        {
            // Only alarm control items concern this file, and every other pool item is ignored;
            // each of the three handlers takes _gate before touching EventControls.
            if (obj is AlarmControlItem)
            {
                lock (_gate)
                    EventControls.Update(obj as AlarmControlItem);
            }
        }

        void ObjectPoolItemDisposed(ObjectPoolItem obj)
        {
            if (obj is AlarmControlItem)
            {
                lock (_gate)
                    EventControls.Remove(obj as AlarmControlItem);
            }
        }

        void ObjectPoolItemAdded(ObjectPoolItem obj)
        {
            if (obj is AlarmControlItem)
            {
                lock (_gate)
                    EventControls.Add(obj as AlarmControlItem);
            }
        }

        internal System.Collections.Generic.List<string> GetHardwareNameList()
        {
            // Returns null when the file belongs to no project, so callers must check for null.
            if (Project != null)
                return Project.GetHardwareNameList(true, false);

            return null;
        }

        internal void TraceAlarmFile()
        {
            var builder = new StringBuilder();

            // left is the indentation that TraceItem ends at; e.g. with left 4, "EventItems:" (11
            // characters) is padded to 15, putting four spaces in front, and left then grows by
            // two.
            int left = 0;
            TraceItem(builder, ref left);
            builder.AppendLine("EventItems:".PadLeft(left + "EventItems:".Length));
            left += 2;

            // Serializes a new AlarmXmlDocument bound to this file into a string, rather than the
            // stored _alarmDoc.
            var doc = new AlarmXmlDocument(this);

            var tw = new StringWriter();
            doc.Save(tw);
            tw.Flush();
            var s = tw.ToString();

            // PadLeft pads only strings shorter than left, so a serialized document longer than
            // that is appended unchanged.
            builder.AppendLine(s.PadLeft(left));

            System.Diagnostics.Trace.WriteLine("*****Alarm Items*****");
            System.Diagnostics.Trace.Write(builder.ToString());
            System.Diagnostics.Trace.WriteLine("*****Alarm Items*****");

        }

        internal void GetAdditionalProperties(System.IntPtr objectPtr, RowBuffer rowBuffer)
        {
            try
            {
                // Maps the native object pointer to its pool item; any failure in this method,
                // including a missing project, is traced and swallowed by the catch below.
                var poolItem = Project.ObjectPool.GetObjectPoolItem(objectPtr);
                var eventControl = EventControls.Get(poolItem as AlarmControlItem);

                // An alarm control that EventControls does not yet know is added on demand; if
                // adding also yields null, no rows are appended.
                if (eventControl == null)
                {
                    eventControl = EventControls.Add(poolItem as AlarmControlItem);                

                    if (eventControl == null)
                        return;
                }
                
                int totalAppendedRows;
                // The file is marked modified only when appending the properties reports a change;
                // the row count is not used.
                if (eventControl.AppendEventControlProperties(rowBuffer, out totalAppendedRows))
                    Modified = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        #endregion

        private void CreateDefaultCategories()
        {
            // Each default category carries its own Priority object; under Priority.CompareTo they
            // order Alarm (1) before Warning (128) before Information (256).
            Root.InsertChild(new CategoryItem(this)
            {
                Name = "Alarm", 
                Priority = new Priority
                {
                    Prio = 1, 
                    Name = "Alarm Priority", 
                    Description = "Highest Priority for Alarms"
                }
            });

            Root.InsertChild(new CategoryItem(this)
            {
                Name = "Warning", 
                Priority = new Priority
                {
                    Prio = 128, 
                    Name = "Warning Priority", 
                    Description = "Highest Priority for Warnings"
                }
            });

            Root.InsertChild(new CategoryItem(this)
            {
                Name = "Information", 
                Priority = new Priority
                {
                    Prio = 256, 
                    Name = "Info Priority", 
                    Description = "Highest Priority for Informations"
                }
            });
        }
    }
}
