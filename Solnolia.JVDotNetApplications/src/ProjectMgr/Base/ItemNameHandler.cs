using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Base
{
    /// <summary>
    /// An static container class for string methods
    /// </summary>
    [ComVisibleAttribute(false)]
    public class ItemNameHandler
    {
        /// <summary>
        /// If a new item will be created, this string will be become its title if this title already exists
        /// </summary>
        public const string FirstExtension = "Copy of ";
        /// <summary>
        /// the second part of the string cnflict handling
        /// </summary>
        public const string SecondExtension = "Copy({0}) of ";

        /// <summary>
        /// Checks the string in collection.
        /// </summary>
        /// <typeparam name="ItemType">The INamedItem type of the collection</typeparam>
        /// <param name="collection">The collection of INamedItem typed elements</param>
        /// <param name="name">The name to compare this is a nonsensitive string comparison</param>
        /// <param name="stringComparer">The string comparerer</param>
        /// <returns>a none conflict name</returns>
        public static string CheckStringInCollection<ItemType>(IEnumerable<ItemType> collection,
            string name, System.StringComparison stringComparer) where ItemType : INamedItem
        {
            if (name == null)
                return null;
            if (collection == null)
                return name;
            return CheckStringInCollectionInternal(collection, name, stringComparer, 0);
        }

        /// <summary>
        /// The recursive method for checking a string in a collection
        /// </summary>
        /// <typeparam name="ItemType">The INamedItem type of the collection</typeparam>
        /// <param name="collection">The collection of INamedItem typed elements</param>
        /// <param name="name">The name to compare this is a nonsensitive string comparison</param>
        /// <param name="stringComparer">The string comparerer</param>
        /// <param name="counter">the internal counter</param>
        /// <returns>a none conflict name</returns>
        private static string CheckStringInCollectionInternal<ItemType>(IEnumerable<ItemType> collection,
            string name, System.StringComparison stringComparer, int counter) where ItemType : INamedItem
        {
            string Prefix = null;
            if (counter == 0)
                Prefix = name;
            else if (counter == 1)
                Prefix = FirstExtension + name;
            else if (counter > 1)
                Prefix = string.Format(SecondExtension, counter) + name;
            foreach (ItemType item in collection)
                if (Prefix.Equals(item.Name, stringComparer))
                {
                    counter++;
                    return CheckStringInCollectionInternal(collection, name, stringComparer, counter);
                }
            return Prefix;
        }
    }
}
