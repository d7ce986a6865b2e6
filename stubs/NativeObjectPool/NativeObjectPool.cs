/*
 * Stand-in for the IDE's native object pool (the host IDE is native code and is not rebuilt here):
 * one project's pool and its objects. The pool is read from the project's object-pool file
 * (<project>.jop, root JetView-ObjectPool with Objects/Object elements: Class, ObjectName, JVS-ID,
 * PropertySheet/Property/Value and child references Objects/Object[@JVS-ID]). Add, Change, Remove,
 * AddMask and Dispose are the IDE's edits; each reports to the registered observers, which call
 * the managed pool's On* callbacks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Solnolia.JetComponentFactory.Managed;

namespace Solnolia.JetComponentFactory
{
    /// <summary>
    /// Keeps each object as its element in the loaded pool document, so every edit here changes
    /// that in-memory XML, and finds children and parents by matching JVS-ID references in a linear
    /// scan of Objects; observers are notified from a copy of their list, so a callback may add or
    /// remove observers without disturbing the loop.
    /// </summary>
    public unsafe class NativeObjectPool : NativeRecord
    {
        public readonly string ProjectGuid;
        public readonly List<NativeObject> Objects = new List<NativeObject>();
        public readonly NativeResourceManager Resources;
        internal readonly Dictionary<string, NativeObject> Masks = new Dictionary<string, NativeObject>();
        internal readonly List<NativeObserver> Observers = new List<NativeObserver>();
        private readonly NativeObjectPoolManager _manager;
        private readonly XmlNode _objectsNode;

        internal NativeObjectPool(NativeObjectPoolManager manager, string projectGuid, string projectFile, IDictionary<Guid, string> maskFiles)
        {
            _manager = manager;
            ProjectGuid = projectGuid;
            var folder = Path.GetDirectoryName(Path.GetFullPath(projectFile));
            var document = new XmlDocument { XmlResolver = null };
            var poolFile = Path.Combine(folder, Path.GetFileNameWithoutExtension(projectFile) + ".jop");
            if (File.Exists(poolFile))
            {
                document.Load(poolFile);
            }
            else
            {
                document.LoadXml("<JetView-ObjectPool><Objects /></JetView-ObjectPool>");
            }

            _objectsNode = document.DocumentElement.SelectSingleNode("Objects");
            foreach (XmlElement element in _objectsNode.SelectNodes("Object"))
            {
                Objects.Add(new NativeObject(this, element));
            }

            foreach (var mask in maskFiles ?? new Dictionary<Guid, string>())
            {
                var maskObject = Objects.Find(o => o.Type == NativeObjectType.ET_MASK && SamePath(Resolve(folder, o.Property("Path")), mask.Value));
                if (maskObject != null)
                {
                    Masks[mask.Key.ToString()] = maskObject;
                }
            }

            string resourceFile = null;
            if (File.Exists(projectFile))
            {
                var project = new XmlDocument { XmlResolver = null };
                project.Load(projectFile);
                var resourcePath = project.DocumentElement.GetAttribute("ResourcePath");
                resourceFile = resourcePath.Length == 0 ? null : Resolve(folder, resourcePath);
            }

            Resources = new NativeResourceManager(resourceFile);
        }

        private static string Resolve(string folder, string path)
        {
            return string.IsNullOrEmpty(path) ? null : Path.GetFullPath(Path.Combine(folder, path.Replace('\\', '/')));
        }

        private static bool SamePath(string first, string second)
        {
            return first != null && string.Equals(first, Path.GetFullPath(second.Replace('\\', '/')), StringComparison.OrdinalIgnoreCase);
        }

        internal List<NativeObject> ChildrenOf(NativeObject parent)
        {
            return parent.ChildIds.Select(id => Objects.Find(o => o.Id == id)).Where(o => o != null).ToList();
        }

        internal NativeObject ParentOf(NativeObject child)
        {
            return Objects.Find(o => o.ChildIds.Contains(child.Id));
        }

        internal string VariableListToXML()
        {
            return new XElement("VariableList",
                new XElement("NumberVars", Variables("CNumberVariable", "NumberVar")),
                new XElement("StringVars", Variables("CStringVariable", "StringVar"))).ToString();
        }

        private IEnumerable<XElement> Variables(string className, string elementName)
        {
            return Objects.Where(o => o.Class == className).Select(o =>
                new XElement(elementName, new XAttribute("ObjectID", o.Id), new XAttribute("Name", o.Element.GetAttribute("ObjectName")), o.Property("Value") ?? ""));
        }

        private void Notify(Action<ObjectPool> callback)
        {
            foreach (var observer in Observers.ToArray())
            {
                callback(observer.ObjectPool);
            }
        }

        private NativeObject Create(string objectXml)
        {
            var fragment = _objectsNode.OwnerDocument.CreateDocumentFragment();
            fragment.InnerXml = objectXml;
            var created = new NativeObject(this, (XmlElement)_objectsNode.AppendChild(fragment.FirstChild));
            Objects.Add(created);
            return created;
        }

        /// <summary>Adds an object (an Object element of the .jop), referenced from the parent if one is given.</summary>
        public NativeObject Add(string objectXml, NativeObject parent)
        {
            var added = Create(objectXml);
            Notify(pool => pool.OnItemAdded((INativeBaseObject*)added.Ptr));
            if (parent != null)
            {
                var document = parent.Element.OwnerDocument;
                var references = parent.Element.SelectSingleNode("Objects") ?? parent.Element.AppendChild(document.CreateElement("Objects"));
                var reference = document.CreateElement("Object");
                reference.SetAttribute("JVS-ID", added.Id.ToString());
                references.AppendChild(reference);
                Notify(pool => pool.OnChildItemsChanged((INativeBaseObject*)parent.Ptr));
            }

            return added;
        }

        public NativeObject AddMask(Guid maskGuid, string objectXml)
        {
            var mask = Create(objectXml);
            Masks[maskGuid.ToString()] = mask;
            Notify(pool => pool.OnMaskAdded((INativeVisual*)mask.Ptr, maskGuid.ToString()));
            return mask;
        }

        /// <summary>Reports an object whose element was edited.</summary>
        public void Change(NativeObject changed)
        {
            Notify(pool => pool.OnItemChanged((INativeBaseObject*)changed.Ptr));
        }

        public void Remove(NativeObject removed)
        {
            foreach (var parent in Objects.Where(o => o.ChildIds.Contains(removed.Id)).ToList())
            {
                foreach (XmlNode reference in parent.Element.SelectNodes("Objects/Object[@JVS-ID='" + removed.Id + "']"))
                {
                    reference.ParentNode.RemoveChild(reference);
                }

                Notify(pool => pool.OnChildItemsChanged((INativeBaseObject*)parent.Ptr));
            }

            Objects.Remove(removed);
            removed.Element.ParentNode.RemoveChild(removed.Element);
            Notify(pool => pool.OnItemDisposed((INativeBaseObject*)removed.Ptr));
        }

        /// <summary>
        /// The data of objects copied out of the pool (into the component library): each object with the
        /// objects it holds, as Object elements of the .jop under JVS_CMP.
        /// </summary>
        internal string ComponentXml(IEnumerable<uint> ids)
        {
            var copied = new List<NativeObject>();
            Action<NativeObject> add = null;
            add = item =>
            {
                if (!copied.Contains(item))
                {
                    copied.Add(item);
                    ChildrenOf(item).ForEach(add);
                }
            };
            Objects.Where(o => ids.Contains(o.Id)).ToList().ForEach(add);
            return "<JVS_CMP>" + string.Concat(copied.Select(o => o.Element.OuterXml)) + "</JVS_CMP>";
        }

        /// <summary>Closes the pool, as when its project is closed.</summary>
        public void Dispose()
        {
            _manager.Remove(this);
            Notify(pool => pool.OnDisposed());
        }
    }

    public class NativeObject : NativeRecord
    {
        public readonly NativeObjectPool Pool;
        public readonly XmlElement Element;
        public bool MarkedToDelete;

        internal NativeObject(NativeObjectPool pool, XmlElement element)
        {
            Pool = pool;
            Element = element;
        }

        public string Class
        {
            get { return Element.GetAttribute("Class"); }
        }

        public string TypeName
        {
            get { return Class.StartsWith("C") ? Class.Substring(1) : Class; }
        }

        /// <summary>uint.MaxValue when the object has no id.</summary>
        public uint Id
        {
            get
            {
                uint id;
                return uint.TryParse(Element.GetAttribute("JVS-ID"), out id) ? id : uint.MaxValue;
            }
        }

        public NativeObjectType Type
        {
            get
            {
                switch (Class)
                {
                    case "CDataMask":
                    case "CSoftKeyMask":
                    case "CAlarmMask":
                        return NativeObjectType.ET_MASK;
                    case "CMacro":
                        return NativeObjectType.ET_MACRO;
                    case "CEvent":
                        return NativeObjectType.ET_EVENT;
                    case "CProxy":
                        return NativeObjectType.ET_PROXY;
                    case "CFillStyle":
                        return NativeObjectType.ET_FILL_STYLE;
                    case "CAlarmControl":
                        return NativeObjectType.ET_ALARM_CONTROL;
                    case "CLineStyle":
                    case "CFontStyle":
                        return NativeObjectType.ET_STYLE;
                    case "CNumberVariable":
                    case "CStringVariable":
                        return NativeObjectType.ET_VARIABLE;
                    default:
                        return NativeObjectType.ET_VISUAL;
                }
            }
        }

        internal List<uint> ChildIds
        {
            get
            {
                var ids = new List<uint>();
                foreach (XmlElement reference in Element.SelectNodes("Objects/Object"))
                {
                    uint id;
                    if (uint.TryParse(reference.GetAttribute("JVS-ID"), out id))
                    {
                        ids.Add(id);
                    }
                }

                return ids;
            }
        }

        /// <summary>The IDE's drag-drop info of the object when it is copied: its project and ID.</summary>
        public string DragDropInfo()
        {
            return "<DragInfo Project=\"" + Pool.ProjectGuid + "\"><Object JVS-ID=\"" + Id + "\" /></DragInfo>";
        }

        /// <summary>The value of a property in any property sheet of the object, or null.</summary>
        public string Property(string name)
        {
            var value = Element.SelectSingleNode("PropertySheet/Property[@Name='" + name + "']/Value");
            return value == null ? null : value.InnerText;
        }

        internal int IntProperty(string name, int missing)
        {
            int value;
            return int.TryParse(Property(name), out value) ? value : missing;
        }

        internal bool TryGetSize(out Size size)
        {
            size = new Size(IntProperty("Width", 0), IntProperty("Height", 0));
            return Property("Width") != null && Property("Height") != null;
        }

        internal string GetColumnsXml()
        {
            var columns = Element.SelectSingleNode("ColumnList");
            return columns == null ? "<ColumnList />" : columns.OuterXml;
        }

        internal void SetColumnsXml(string columnsXml)
        {
            var columns = Element.SelectSingleNode("ColumnList");
            if (columns != null)
            {
                Element.RemoveChild(columns);
            }

            var fragment = Element.OwnerDocument.CreateDocumentFragment();
            fragment.InnerXml = columnsXml;
            Element.AppendChild(fragment);
            Pool.Change(this);
        }
    }
}
