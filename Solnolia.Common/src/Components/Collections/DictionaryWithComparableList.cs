/*
 * Keeps each key's list sorted, so inserts and removals find their position by binary search. The
 * lists must stay sorted for BinarySearch to be correct, so values for these keys should come only
 * through InsertValue, not the base AddValue, which appends at the end.
 */
using System;
using System.Collections.Generic;

namespace Solnolia.Common.Components.Collections
{
    public class DictionaryWithComparableList<KeyType, ListValueType> : DictionaryWithList<KeyType, ListValueType>
                        where ListValueType : IEquatable<ListValueType>, IComparable<ListValueType>
    {

        #region Werte hinzufügen

        public void InsertValue(KeyType key, ListValueType value)
        {
            List<ListValueType> valueList = null;

            if (_Map.TryGetValue(key, out valueList))
            {
                // For the list [2, 5, 9], inserting 7 makes BinarySearch return ~2, which is -3.
                // Complementing that gives index 2, and the list becomes [2, 5, 7, 9]. Inserting 5
                // returns 1, so nothing is added.
                int index = valueList.BinarySearch(value);
                if (index < 0) //Kein doppelter Eintrag
                {
                    index = ~index; //Ergebnis bitweise komplementieren um den Index zum Einfügen zu erhalten
                    valueList.Insert(index, value);
                }
            }
            else
            {
                valueList = new List<ListValueType>();
                valueList.Add(value);   // Neue Liste mit einzigem Item
                _Map.Add(key, valueList);
            }
        }

        public override void RemoveValue(KeyType key, ListValueType value)
        {
            List<ListValueType> valueList = null;
            if (!_Map.TryGetValue(key, out valueList))
                return;

            // The binary search relies on the list being sorted; a value that is not found leaves
            // the list unchanged.
            int index = valueList.BinarySearch(value);
            if (index >= 0)
                valueList.RemoveAt(index);
        }
        #endregion


    }
}
