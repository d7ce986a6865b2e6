/*
 * Loads register data type definitions from the STX definition XML and maps type names to new STX
 * item objects. STXTemplate opens the definition file under the template directory, finds the
 * RegisterDataTypes element and hands the reader to RegisterSTXTypeHandler. That handler reads the
 * root's attributes and creates one RegisterDataType per distinct element name inside the block.
 * Each entry fills its display name, leaf flag, size and controller data type from its own
 * attributes, falling back to its parent's values when one is absent, so the root's attributes act
 * as defaults. All entries share one lazily created RegisterAccessHandler, and disposal runs from
 * the template through the handler to each entry.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Xml;
using System.Runtime.InteropServices;

#endregion

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate
{
    [ComVisible(false)]
    public static class STXDataAccessHandler
    {
        #region Fields

        /// <summary>
        /// _SyncObj guards the lazy creation of _RegisterAccessHandler, which is created once and
        /// never replaced.
        /// </summary>
        private static object _SyncObj = new object();
        private static RegisterAccessHandler _RegisterAccessHandler = null;

        #endregion

        public static ISTXDataAccessableObject RegisterAccessHandler
        {
            get
            {
                // The lock makes concurrent first reads produce a single instance; the return sits
                // outside the lock because the field, once set, never changes.
                lock (_SyncObj)
                {
                    if (_RegisterAccessHandler == null)
                        _RegisterAccessHandler = new RegisterAccessHandler();
                }

                return ( _RegisterAccessHandler );
            }
        }
    }

    [ComVisible(false)]
    public class RegisterAccessHandler : ISTXDataAccessableObject
    {
        #region Public Methods

        /// <summary>
        /// Returns -1 for a length below 1 and 1 for a length of 1. Otherwise it returns 1 plus the
        /// remaining characters divided by three, rounded up: length 7 gives 1 + ceil(6 / 3.0) = 3,
        /// and length 8 gives 1 + ceil(7 / 3.0) = 4.
        /// </summary>
        public int ComputeStringSize(int stringLength)
        {
            if (stringLength < 1)
            {
                return -1;
            }

            if (stringLength == 1)
            {
                return 1;
            }

            // Dividing by 3.0 keeps the division in floating point so Math.Ceiling can round up;
            // integer division would truncate 7 / 3 to 2.
            return ( 1 + (int)Math.Ceiling((stringLength - 1) / 3.0) );
        }

        #endregion
    }

    [ComVisible(false)]
    public class RegisterDataType : IStxType, IDisposable, IEquatable<IStxType>, IEquatable<RegisterDataType>
    {
        #region Fields

        protected bool Disposed;
        /// <summary>
        /// _parent supplies the fallback values in ReadAttributes; it is null for the root handler
        /// and after Dispose.
        /// </summary>
        protected IStxType _parent;

        protected STXItemType StxItemType;
        /// <summary>
        /// _Size stays -1 when no Size attribute is given and no parent supplies one, or when the
        /// attribute is not an integer.
        /// </summary>
        protected int _Size = -1;
        protected string _SizeString = String.Empty;
        protected bool _IsLeaf = true;
        protected string _DisplayName = String.Empty;
        protected string _ControllerDataType = String.Empty;
        #endregion

        #region Constructors

        protected RegisterDataType()
        {
            _parent = null;
        }

        protected RegisterDataType(IStxType parent)
        {
            _parent = parent;
        }

        #endregion

        #region Equals

        public bool Equals(IStxType other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            return Equals((RegisterDataType) other);
        }

        #endregion

        #region Equality members

        /// <summary>
        /// Two entries are equal when they share STXItemType and DisplayName; parent, size, leaf
        /// flag and controller data type play no part.
        /// </summary>
        public bool Equals(RegisterDataType other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.StxItemType, StxItemType) && Equals(other._DisplayName, _DisplayName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An obj of any derived type, such as RegisterSTXTypeHandler, is rejected here unless
            // it is this same instance.
            if (obj.GetType() != typeof (RegisterDataType)) return false;
            return Equals((RegisterDataType) obj);
        }

        public override int GetHashCode()
        {
            // Uses the same two fields as equality, so equal entries share a hash code; a null
            // display name contributes 0.
            return (StxItemType.GetHashCode()*397) ^ (_DisplayName != null ? _DisplayName.GetHashCode() : 0);
        }

        #endregion

        #region Construction

        /// <summary>
        /// Builds an entry from the element the reader is positioned on without advancing the
        /// reader, so the caller keeps control of iteration.
        /// </summary>
        public RegisterDataType(XmlReader xmlReader, IStxType parent)
        {
            _parent = parent;

            if (xmlReader == null)
            {
                throw new ApplicationException("Cannot instantiate object of type STXType!");
            }

            // The element name is parsed case-insensitively into STXItemType, giving None when
            // unknown. This must happen before ReadAttributes, which may read Name.
            StxItemType = STXTemplate.GetSTXTypeFromTypeName(xmlReader.Name);
            ReadAttributes(xmlReader);
        }

        #endregion

        #region IDispose

        /// <summary>
        /// Only drops the parent link; a second call does nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed)
            {
                Disposed = true;
                _parent = null;
            }
        }

        #endregion
        
        #region Protected Methods

        /// <summary>
        /// Each attribute is read in the namespace of the current element. When it is absent or
        /// empty, the parent's value is taken if there is a parent.
        /// </summary>
        protected void ReadAttributes(XmlReader xmlReader)
        {
            if (xmlReader == null) return;

            // Read the Register Data Type
            _DisplayName = xmlReader.GetAttribute("DisplayName", xmlReader.NamespaceURI);
            if (String.IsNullOrEmpty(_DisplayName) && _parent != null)
            {
                _DisplayName = _parent.DisplayName;
            }

            //
            // Attention: Not the most elegant way of doing it...
            //
            if ((_parent != null) && String.Equals("STXItemType", _DisplayName, StringComparison.OrdinalIgnoreCase))
            {
                _DisplayName = Name;
            }

            // Check wether this is a leaf item
            string isLeaf = xmlReader.GetAttribute("IsLeaf", xmlReader.NamespaceURI);
            if (String.IsNullOrEmpty(isLeaf))
            {
                if (_parent != null)
                {
                    _IsLeaf = _parent.IsLeaf;
                }
            }
            else
            {
                isLeaf = isLeaf.ToLower();
                // On text that is not true or false, TryParse writes false, so the entry becomes a
                // non-leaf rather than keeping the default or the parent's value.
                Boolean.TryParse(isLeaf, out _IsLeaf);
            }

            // Get the data width of the Register
            _SizeString = xmlReader.GetAttribute("Size", xmlReader.NamespaceURI);
            // When Size is absent, both the text and the parsed number come from the parent, so a
            // child inherits -1 from a parent that had no usable size.
            if (String.IsNullOrEmpty(_SizeString))
            {
                if (_parent != null)
                {
                    _SizeString = _parent.SizeString;
                    _Size = _parent.Size;
                }
            }
            else
            {
                int size;
                // Text that is not an integer is kept in SizeString but leaves _Size at its
                // current value, -1 on a fresh entry.
                if (Int32.TryParse(_SizeString, out size))
                {
                    _Size = size;
                }
            }

            // Get the type in the Controller
            _ControllerDataType = xmlReader.GetAttribute("DataType", xmlReader.NamespaceURI);
            if (String.IsNullOrEmpty(_ControllerDataType))
            {
                if (_parent != null)
                {
                    _ControllerDataType = _parent.ControllerDataType;
                }
            }
        }
        #endregion

        #region Public Properties

        public IStxType Parent
        {
            get { return ( _parent ); }
        }

        public STXItemType STXItemType
        {
            get { return ( StxItemType ); }
        }

        public string Name
        {
            get { return ( StxItemType.ToString() ); }
        }

        public string DisplayName
        {
            get { return ( _DisplayName ); }
        }

        public bool IsLeaf
        {
            get { return ( _IsLeaf ); }
        }

        public string SizeString
        {
            get { return ( _SizeString ); }
        }

        public int Size
        {
            get { return ( _Size ); }
        }

        public string ControllerDataType
        {
            get { return ( _ControllerDataType ); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Every entry returns the same shared RegisterAccessHandler instance.
        /// </summary>
        public ISTXDataAccessableObject GetDataAccessHandler()
        {
            return ( STXDataAccessHandler.RegisterAccessHandler );
        }

        #endregion
    }

    [ComVisible(false)]
    public class RegisterSTXTypeHandler : RegisterDataType
    {
        /// <summary>
        /// Maps each element name, spelled as in the XML, to its entry, using the default
        /// case-sensitive comparer.
        /// </summary>
        private Dictionary<string, RegisterDataType> _DataTypeDict;

        /// <summary>
        /// Expects the reader on the RegisterDataTypes start element (name compared ignoring case)
        /// and reads on until the next RegisterDataTypes end element.
        /// </summary>
        public RegisterSTXTypeHandler(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ApplicationException("Cannot instantiate object of type STXType!");
            }

            if ( !String.Equals("RegisterDataTypes", xmlReader.Name, StringComparison.OrdinalIgnoreCase) )
            {
                throw new ApplicationException("Cannot instantiate object of type RegisterXmlTemplate!");
            }
            _parent = null;

            // The root has no parent, so its attributes get no fallbacks and become the defaults
            // its children inherit.
            ReadAttributes(xmlReader);

            _DataTypeDict = new Dictionary<string, RegisterDataType>();
            RegisterDataType result = null;
            while (xmlReader.Read())
            {
                // Every start element inside the block, at any depth, becomes an entry whose
                // parent is this handler. For a repeated name only the first occurrence is kept,
                // so two Int elements yield one entry built from the first.
                if ( xmlReader.IsStartElement() && !_DataTypeDict.TryGetValue(xmlReader.Name, out result) )
                {
                    result = new RegisterDataType(xmlReader, this);
                    _DataTypeDict.Add(xmlReader.Name, result);
                }

                if ( (xmlReader.NodeType == XmlNodeType.EndElement) &&
                    String.Equals("RegisterDataTypes", xmlReader.Name, StringComparison.OrdinalIgnoreCase) )
                {
                    // Stop reading
                    break;
                }
            }
        }

        #region Public Methods

        /// <summary>
        /// Disposes the children before the base clears the parent link; afterwards GetSTXType
        /// returns null because the dictionary is gone.
        /// </summary>
        public override void Dispose()
        {
            if (_DataTypeDict != null)
            {
                foreach (KeyValuePair<string, RegisterDataType> kvp in _DataTypeDict)
                {
                    kvp.Value.Dispose();
                }
                _DataTypeDict.Clear();
                _DataTypeDict = null;
            }

            base.Dispose();
        }

        /// <summary>
        /// None maps to null; any other value is looked up by its enum name.
        /// </summary>
        public IStxType GetSTXType(STXItemType type)
        {
            if ( type == STXItemType.None )
            {
                return ( null );
            }

            return ( GetSTXType(type.ToString()) );
        }

        public IStxType GetSTXType(string typeName)
        {
            if (_DataTypeDict == null || String.IsNullOrEmpty(typeName))
            {
                return ( null );
            }

            // The name is lowercased before lookup while the keys keep their XML spelling, so only
            // entries whose element names are all lowercase can be found.
            string name = typeName.ToLower();
            RegisterDataType result = null;
            if ( _DataTypeDict.TryGetValue(name, out result) )
            {
                return ( result );
            }
            
            return ( null );
        }

        #endregion
    }

    [ComVisible(false)]
    public class STXTemplate
    {
        /// <summary>
        /// Relative to the template directory and combined with it in the constructor.
        /// </summary>
        private const string _RelativeSTXDefPath = "STX\\StxDef.xml";
        private const string RootElementName = "StxDef";

        private bool _Disposed;

        /// <summary>
        /// Leaves RegisterSTXTypeHandler null when the definition file is missing, when no
        /// RegisterDataTypes element is found, or when reading throws.
        /// </summary>
        public STXTemplate()
        {
            System.IO.FileStream file = null;
            XmlReader xmlreader = null;

            try
            {
                // Load the STX definition...
                _STXDefPath = System.IO.Path.Combine(AppTemplateMgr.TemplateDirectoryInfo.FullName, _RelativeSTXDefPath);
                // Returning here still runs the finally block, with the reader still null.
                if (!System.IO.File.Exists(_STXDefPath))
                {
                    return;
                }

                // Will dispose underlying steam automatically when finished...
                xmlreader = XmlReader.Create(_STXDefPath);

                if (xmlreader == null)
                {
                    return;
                }

                while (xmlreader.Read())
                {
                    // IsStartElement moves to content and compares the element name exactly, so
                    // loading starts at the first element spelled RegisterDataTypes.
                    if ( xmlreader.IsStartElement("RegisterDataTypes") )
                    {
                        _RegisterSTXTypeHandler = new RegisterSTXTypeHandler(xmlreader);
                        // Stop reading
                        break;
                    }
                }
            }
            catch ( Exception ex )
            {
                // A loading error is only traced; Dispose then releases any handler already
                // assigned and marks the template disposed.
                System.Diagnostics.Trace.WriteLine(ex.ToString());
                Dispose();
            }
            finally
            {
                if (xmlreader != null)
                {
                    xmlreader.Close();
                    xmlreader = null;
                }

                if (file != null)
                {
                    file.Close();
                    file.Dispose();
                    file = null;
                }
            }
        }

        #region IDispose

        /// <summary>
        /// After the first call, later calls do nothing, including after a failed construction.
        /// </summary>
        public void Dispose()
        {
            if (!_Disposed)
            {
                _Disposed = true;

                if (_RegisterSTXTypeHandler != null)
                {
                    _RegisterSTXTypeHandler.Dispose();
                    _RegisterSTXTypeHandler = null;
                }
            }
        }
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Creates a fresh item for the type's STXItemType and attaches the type, so the item can
        /// later reach its data access handler. Returns null for a null type or an item type with
        /// no item class.
        /// </summary>
        public static Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem GetSTXItemWithType(IStxType stxType)
        {
            if (stxType == null) return null;


            Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem retVal = GetSTXItemFromSTXItemType(stxType.STXItemType);

            if (retVal != null)
            {
                retVal.StxType = stxType;
            }

            return retVal;
        }

        /// <summary>
        /// Parsing ignores case, and empty, null or unknown names give None. A numeric string
        /// parses to that number even when no member is defined for it, as Enum.Parse allows.
        /// </summary>
        public static STXItemType GetSTXTypeFromTypeName(string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                return STXItemType.None;
            }

            STXItemType result = STXItemType.None;
            try
            {
                result = (STXItemType) Enum.Parse(typeof (STXItemType), typeName, true);
            }
            catch
            {
                return STXItemType.None;
            }

            return ( result );
        }

        public static Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem
            GetSTXItemFromSTXItemType(STXItemType type)
        {
            // Each call returns a new instance; None and any value not listed fall through to
            // null.
            switch (type)
            {
                case STXItemType.Flag:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxFlagItem() );
                case STXItemType.Bool:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBoolItem() );
                case STXItemType.Bit:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBitItem() );
                case STXItemType.Int:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxIntItem() );
                case STXItemType.Float:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxFloatItem() );
                case STXItemType.String:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxStringItem() );
                case STXItemType.Input:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxInputItem() );
                case STXItemType.Output:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxOutputItem() );
                case STXItemType.Scope:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxScopeItem() );
                case STXItemType.Array:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxArrayItem() );
                case STXItemType.Struct:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxStructItem() );
                case STXItemType.Bits:
                    return ( new Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBitsList() );
            }

            return ( null );
        }

        public static Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes.StxBaseItem
            GetSTXItemFromString(string typeName)
        {
            // For example, "string" parses to STXItemType.String and yields a new StxStringItem,
            // while an unknown name gives None and so null.
            return ( GetSTXItemFromSTXItemType(GetSTXTypeFromTypeName(typeName)) );
        }

        #endregion

        #region Public Properties

        public RegisterSTXTypeHandler RegisterSTXTypeHandler
        {
            get { return ( _RegisterSTXTypeHandler ); }
        }

        /// <summary>
        /// Returns the same process-wide instance as STXDataAccessHandler.RegisterAccessHandler,
        /// not one per template.
        /// </summary>
        public ISTXDataAccessableObject RegisterAccessHandler
        {
            get { return ( STXDataAccessHandler.RegisterAccessHandler ); }
        }

        #endregion

        #region Private Properties

        private string _STXDefPath;

        /// <summary>
        /// Set only when the definition file yields a RegisterDataTypes block; cleared by Dispose.
        /// </summary>
        private RegisterSTXTypeHandler _RegisterSTXTypeHandler = null;
        #endregion
    }
}
