using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Solnolia.Common.Components.Comparer;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
	/// <summary>
	/// StxItemComparer sorter class for sorting StxBaseItems.
	/// </summary>
	[ComVisible(false)]
	public class StxItemComparer : IComparer<StxBaseItem>
	{
		#region [Members]

		private Func<StxBaseItem, StxBaseItem, int> _activeComparer;
		private StringComparison _stringComparison;
		private readonly object _syncObject = new object();
		#endregion

		#region [Constructor / Destructor]
		/// <summary>
		/// Initializes a new instance of the StxItemComparer class.
		/// </summary>
		public StxItemComparer()
		{
			_activeComparer = StandardNameSorter;
			_stringComparison = StringComparison.OrdinalIgnoreCase;
		}
		#endregion

		#region [Properties]

		/// <summary>
		/// The Current Active StxItem sorting.
		/// </summary>
		public Func<StxBaseItem, StxBaseItem, int> ActiveComparer
		{
			get { lock (_syncObject) return _activeComparer; }
			private set { lock (_syncObject) _activeComparer = value; }
		}

		/// <summary>
		/// Sets the active string comparison which is
		/// used when comparing two items.
		/// </summary>
		public StringComparison StringComparer
		{
			get { return _stringComparison; }
			set { _stringComparison = value; }
		}

		#endregion

		#region [Implementation of IComparer<StxBaseItem>]

		/// <summary>
		/// The Compare method implementation.
		/// </summary>
		/// <param name="first">First object to compare</param>
		/// <param name="second">Second object to compare</param>
		/// <returns>Result of the active comparer; null items are sorted last.</returns>
		public int Compare(StxBaseItem first, StxBaseItem second)
		{
			if (ReferenceEquals(null, first) && ReferenceEquals(null, second))
				return 0;

			if (ReferenceEquals(null, first))
				return 1;

			if (ReferenceEquals(null, second))
				return -1;

			if (ReferenceEquals(first, second))
				return 0;

			return ActiveComparer(first, second);
		}
		#endregion [Implementation of IComparer<StxBaseItem>]

		#region [Public methods]

		/// <summary>
		/// Sets the Active StxItem Comparer used to compare objects.
		/// </summary>
		/// <param name="sorting"></param>
		/// <param name="sortAscending"></param>
		/// <returns>
		/// True -> If new method was used
		/// else False. 
		/// </returns>
		public bool SetComparer(SortingParameter sorting, bool sortAscending)
		{
			var newComparer = default(Func<StxBaseItem, StxBaseItem, int>);

			#region [Comparer selection based on sorting parameter]
			switch (sorting)
			{
				case SortingParameter.Name:
					if (sortAscending)
						newComparer = AscendingNameSorter;
					else
						newComparer = DescendingNameSorter;
					break;

				case SortingParameter.Address:
					if (sortAscending)
						newComparer = AscendingAddressSorter;
					else
						newComparer = DescendingAddressSorter;
					break;

				default:
					newComparer = StandardNameSorter;
					break;
			}
			#endregion [Comparer selection based on sorting parameter]

			lock (_syncObject)
			if (newComparer != ActiveComparer)
			{
				ActiveComparer = newComparer;
				return true;
			}
			return false;
		}

		#endregion

		#region [Private Methods implementing sorting algorithms]

		private int StandardNameSorter(StxBaseItem first, StxBaseItem second)
		{
			return string.Compare(first.GetSearchString(), second.GetSearchString(), StringComparer);
		}

		private int AscendingAddressSorter(StxBaseItem first, StxBaseItem second)
		{
			var result = first.AbsoluteRegisterAddress.CompareTo(second.AbsoluteRegisterAddress);

			if (result == 0)
			{
				return StxBoolItem.Compare(first as StxBoolItem, second as StxBoolItem);
			}

			return result;
		}

		private int DescendingAddressSorter(StxBaseItem first, StxBaseItem second)
		{
			return (AscendingAddressSorter(first, second) * -1);
		}

		private int AscendingNameSorter(StxBaseItem first, StxBaseItem second)
		{
			return NumericStringComparer.Compare(first.GetSearchString(), second.GetSearchString(), StringComparer);
		}

		private int DescendingNameSorter(StxBaseItem first, StxBaseItem second)
		{
			return (AscendingNameSorter(first, second) * -1);
		}
		#endregion
	}
}
