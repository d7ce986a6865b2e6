/*
 * Maps each key to a list of distinct values, creating the list on the first add for that key.
 * Values are compared through IEquatable, so duplicates are decided by Equals. Missing keys make
 * the lookups return null or an empty sequence. A list that becomes empty stays in the map until
 * RemoveKey or Clear.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solnolia.Common.Components.Collections
{
    public class DictionaryWithList<KeyType, ListValueType>
                        where ListValueType : IEquatable<ListValueType>
    {
        protected Dictionary<KeyType, List<ListValueType>> _Map = new Dictionary<KeyType, List<ListValueType>>();

        #region Leeren

        public void Clear()
        {
            _Map.Clear();
        }

        #endregion

        #region Werte Abfragen

        /// <summary>
        /// Deferred iterator: the lookup happens when enumeration starts, a missing key yields
        /// nothing, and changing the list during enumeration makes the List enumerator throw.
        /// </summary>
        public IEnumerable<ListValueType> GetEnumerableValues(KeyType key)
        {
            List<ListValueType> collection = null;
            if (!_Map.TryGetValue(key, out collection))
                yield break;

            foreach (var element in collection)
            {
                yield return element;
            }
        }

        
        //ReadOnlyCollection zurückgeben
        public ReadOnlyCollection<ListValueType> GetValues(KeyType key)
        {
            // Wraps the live list rather than a snapshot, so later adds and removes show through;
            // a missing key gives null.
            List<ListValueType> valueList = null;
            if (!_Map.TryGetValue(key, out valueList))
                return null;

            return new ReadOnlyCollection<ListValueType>(valueList);
	    }
        
        /// <summary>
        /// Liste zurückgeben
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public List<ListValueType> GetValueList(KeyType key)
        {
            // Returns the internal list itself, so values added through it skip the duplicate
            // check in AddValue.
            List<ListValueType> valueList = null;
            if (!_Map.TryGetValue(key, out valueList))
                return null;

            return valueList;
        }
        
        #endregion


        #region Werte hinzufügen

        public void AddValue(KeyType key, ListValueType value)
        {
            List<ListValueType> valueList = null;
            if (_Map.TryGetValue(key, out valueList))
            {
                // Contains is a linear scan, so each add costs time proportional to the number of
                // values already stored under the key.
                if (!valueList.Contains(value)) //Kein doppelter Eintrag
                    valueList.Add(value);
            }
            else
            {
                valueList = new List<ListValueType>();
                valueList.Add(value);   // Neue Liste mit einzigem Item
                _Map.Add(key, valueList);

            }
        }
        public void RemoveKey(KeyType key)
        {
            _Map.Remove(key);

        }
        public virtual void RemoveValue(KeyType key, ListValueType value)
        {
            List<ListValueType> valueList = null;
            if (!_Map.TryGetValue(key, out valueList))
                return;

            // Removes the first equal value only. Since AddValue never stores duplicates, that is
            // the only one. A missing key or value changes nothing.
            int index = valueList.IndexOf(value);
            if (index >= 0)
                valueList.RemoveAt(index);
        }
        #endregion


    }
}
