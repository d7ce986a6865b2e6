/*
 * Holds one resource entry: its ID, a type given as any Enum, its value text and the source file
 * it came from. Every field is public and writable.
 */
using System;

namespace Solnolia.JetComponentFactory.Managed.Resources
{
    public class ResourceItem
    {
        #region Fields

        public string _ID;
        public Enum _Type;
        public string _Value;
        public string _SourceFile;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Starts with type ResourceItemType.None, while ID, value and source file remain null.
        /// </summary>
        public ResourceItem()
        {
            _ID = null;

            _ID = null;

            _ID = null;

            _Type = ResourceItemType.None;
        }

        public ResourceItem(string id, Enum type, string value, string sourceFile)
        {
            _ID = id;
            _Type = type;
            _Value = value;
            _SourceFile = sourceFile;
        }

        #endregion Constructors

        #region Properties

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public Enum Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public string SourceFile
        {
            get { return _SourceFile; }
            set { _SourceFile = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The copy shares the same string and boxed enum references. Neither can change in place,
        /// so later property changes on one item don't reach the other.
        /// </summary>
        public ResourceItem Clone()
        {
            return new ResourceItem(ID, Type, Value, SourceFile);
        }

        #endregion Methods
    }
}
