/*
 * Collects buffered rows together with their category buffer, accepting a row only when its
 * category number resolves to a name; Clear empties both.
 */
using System;
using System.Collections.Generic;

using Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.CategoryBuffer;

namespace Solnolia.JVDotNetPropertyGrid.PropertyGrid.PropertyBuffer.RowBuffer
{
    public class RowBuffer
    {
        public CategoryBuffer.CategoryBuffer CategoryBuffer { get; private set; }

        public List<Row> Rows { get; private set; }

        public RowBuffer()
        {
            Rows = new List<Row>();
            CategoryBuffer = new CategoryBuffer.CategoryBuffer();
        }

        public void Clear()
        {
            Rows.Clear();
            CategoryBuffer.Clear();
        }

        /// <summary>
        /// Returns false and drops the row when its category was never registered;
        /// AddBufferedGridItem ignores this result.
        /// </summary>
        public bool AddRow(Row row)
        {
            string sCategoryName;
            if (CategoryBuffer.GetCategoryName(row.Category, out sCategoryName))
            {
                Rows.Add(row);
                return true;
            }
            return false;
        }

        public Row FindRowWithName(string name)
        {            
            if (!string.IsNullOrWhiteSpace(name))
            {
                // Case-sensitive exact match; the first row with that name wins, and null is
                // returned when none matches or the name is blank.
                return Rows.Find(row => name.Equals(row.Name));
            }
            return null;
        }
    }
}
