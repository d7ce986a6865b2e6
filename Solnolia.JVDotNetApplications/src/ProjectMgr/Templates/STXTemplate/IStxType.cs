using System;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate
{
    /// <summary>
    /// Data objects for Stx objects
    /// </summary>
    [ComVisible(false)]
    public interface IStxType : IDisposable, IEquatable<IStxType>
    {
        /// <summary>
        /// parent node, should me IStxTypeCollection
        /// </summary>
        IStxType Parent
        {
            get;
        }

        /// <summary>
        /// true if this entry has no children
        /// </summary>
        bool IsLeaf
        {
            get;
        }

        /// <summary>
        /// name of the this item
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// display name. If a BaseReg (like BIT) is selected as data
        /// type a answer must be given for this questions
        /// </summary>
        string DisplayName
        {
            get;
        }

        /// <summary>
        /// size of the item
        /// </summary>
        int Size
        {
            get;
        }

        /// <summary>
        /// Get the size as string. If its a array type, this string shows
        /// the detail size of the complete array. Form of string: 10[m,y,m,x,z]
        /// </summary>
        string SizeString
        {
            get;
        }

        /// <summary>
        /// Get RegisterDB object description from item type
        /// </summary>
        /// <returns>XmlRegDescrObj</returns>
        string ControllerDataType
        {
            get;
        }

        /// <summary>
        /// Type of the object
        /// </summary>
        STXItemType STXItemType
        {
            get;
        }

        /// <summary>
        /// Get data type object describing the content of the data
        /// </summary>
        /// <returns>data object</returns>
        ISTXDataAccessableObject GetDataAccessHandler();
    }
}
