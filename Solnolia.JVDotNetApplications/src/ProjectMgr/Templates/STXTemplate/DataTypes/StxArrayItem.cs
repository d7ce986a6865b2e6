/*
 * Describes an array data type with inclusive start and end indexes and a single child that acts
 * as the element template. ComputeChildren expands that template into one copied element per index
 * and assigns each element a register address. Size adds a header size to Length times the element
 * size and caches the result. SetArrayIndexes resets the cached size, children and address flags
 * so they are computed again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Solnolia.JVDotNetApplications.ProjectMgr.Templates.STXTemplate.DataTypes
{
	/// <summary>
	/// This class should represent a ARRAY in JVS.
	/// An ARRAY can have different array ranges.
	/// For instance: 
	///						000..000 -->	one element
	///									012..012 -->	one element
	///									030..039 -->	ten elements
	///									045..125 -->	eighty one elements
	///	and so on.
	/// Array sizes are not limited. No Array array ranges can exist.
	/// </summary>
	[ComVisible(false)]
	public class StxArrayItem : StxCompositeBaseItem
	{
		#region [Constructor / Destructor]

		public StxArrayItem()
		{
			// With StartIndex 0 and EndIndex -1, Length is 0, so a new array is unsized until
			// SetArrayIndexes is called.
			EndIndex = -1;
		}

		#endregion

		#region [Properties]

		public int StartIndex { get; set; }

		public int EndIndex { get; set; }

		/// <summary>
		/// Both indexes are inclusive: indexes 30..39 give 39 - 30 + 1 = 10.
		/// </summary>
		public int Length { get { return EndIndex - StartIndex + 1; } }

		public override string DisplayName
		{
			get
			{
				// A name of exactly "[]" shows only the dimensions. Otherwise the name comes
				// first: "A" with 0..9 holding a 0..2 array displays as "A[10][3]".
				if (Name.Equals("[]", StringComparison.Ordinal) == true)
					return GetArrayString(true);
				else
					return Name + GetArrayString(true);
			}
		}
		#endregion

		#region [Private helper methods]

		private string GetArrayString(bool recursive)
		{
			string retVal = null;

			lock (SyncObject)
			{
				if (recursive == true)
				{
					if (HasChildren() == true)
					{
						// Further dimensions are appended by recursing into the first child
						// whenever it is itself an array.
						var arrayItem = Children[0] as StxArrayItem;

						if (arrayItem != null)
						{
							retVal = arrayItem.GetArrayString(true);
						}
					}
				}
			}

			var arrayChildCount = EndIndex - StartIndex + 1;

			if (arrayChildCount > 0)
				return string.Format("[{0:d}]", arrayChildCount) + retVal;

			// An array with no positive length shows as "[]".
			return "[]" + retVal;
		}
		#endregion

		#region [Public Item overrides]
		public override object Clone()
		{
			return (new StxArrayItem());
		}

		public override StxBaseItem CopyMembersTo(StxBaseItem other)
		{
			if (other == null)
				return null;
			var dst = other as StxArrayItem;
			if (dst == null)
				return null;

			// An unsized source is copied field by field, because SetArrayIndexes would reject an
			// end index below the start. A sized one goes through SetArrayIndexes, which also
			// resets the target's cached values.
			if (EndIndex < 0)
			{
				dst.StartIndex = StartIndex;
				dst.EndIndex = EndIndex;
			}
			else if (!dst.SetArrayIndexes(StartIndex, EndIndex))
				return null;

			return base.CopyMembersTo(other);
		}

		public override bool Equals(StxBaseItem other)
		{
			bool isEqual = false;

			if ((isEqual = base.Equals(other)) == false)
				return false;

			var oStxArrayItem = other as StxArrayItem;

			if (oStxArrayItem == null)
				return false;

			if (Length != oStxArrayItem.Length)
				return false;

			var otherArrayIemType = oStxArrayItem.GetArrayItemType();
			var thisArrayItemType = GetArrayItemType();

			// Two arrays with no element type count as equal; otherwise equality depends on the
			// element types after base equality and equal lengths.
			if (otherArrayIemType == null && thisArrayItemType == null)
				return true;
			else if (otherArrayIemType != null)
				return otherArrayIemType.Equals(thisArrayItemType);
			else
				return thisArrayItemType.Equals(otherArrayIemType);
		}
		#endregion

		#region [Public helper methods]

		public IStxType GetArrayItemType()
		{
			lock (SyncObject)
			if (HasChildren() == true)
			{
				var child = Children[0];
				return child == null ? null : child.StxType;
			}
			return null;
		}

		#endregion

		#region [Protected Item overrides]
		/// <summary>
		/// Compute Children
		/// </summary>
		/// <returns></returns>
		protected override bool ComputeChildren()
		{
			lock (SyncObject)
			{
				if (ChildrenComputed == true)
					return true;

				if (ComputeRegisterAddress() == false)
					return false;

				// Expansion needs exactly one child, the element template.
				if (ChildrenCount() != 1)
					return false;

				var arrayItemType = Children[0];
				if (arrayItemType == null)
					return false;

				// A negative element size counts as 0 when spacing element addresses.
				var arrayBaseElementSize = arrayItemType.Size;

				if (arrayBaseElementSize < 0)
					arrayBaseElementSize = 0;

				var arrayItemCount = EndIndex - StartIndex + 1;

				if (arrayItemCount < 0)
					return false;

				if (arrayItemCount == 0)
				{
					ChildrenComputed = true;
					return true;
				}

				// The header offset is the type's own size, clamped to 0. With base address 100,
				// header 2 and element size 4, element i = 3 gets 100 + 2 + 12 = 114.
				var arrayItemList = new List<StxBaseItem>(arrayItemCount);

				var absoluteRelativeAddress = 0;

				if (StxType != null)
					absoluteRelativeAddress = StxType.Size;

				if (absoluteRelativeAddress < 0)
					absoluteRelativeAddress = 0;

				var currentAbsoluteBaseRegAddress = AbsoluteRegisterAddress;

				for (var i = 0; i < arrayItemCount; i++)
				{
					var arrayItem = arrayItemType.CopyMembersTo(arrayItemType.Clone() as StxBaseItem);
					// Elements are named by their real index, so 30..39 gives names "[30]" to
					// "[39]", while RelativeRegisterAddress counts from 0.
					arrayItem.Name = string.Format("[{0:D}]", StartIndex + i);
					arrayItem.Parent = this;
					arrayItem.RelativeRegisterAddress = i;

					// Addresses are assigned and ComputeItem runs only when the array has a
					// positive base address. An element whose ComputeItem fails is left out of the
					// list.
					if (currentAbsoluteBaseRegAddress > 0)
					{
						var arrayElementAbsoluteAddress = currentAbsoluteBaseRegAddress + absoluteRelativeAddress + i * arrayBaseElementSize;
						arrayItem.AbsoluteRegisterAddress = arrayElementAbsoluteAddress;
						if (arrayItem.ComputeItem() == false)
							continue;
					}
					arrayItemList.Add(arrayItem);
				}

				// The template child is replaced by the expanded elements.
				Children = arrayItemList;
				ChildrenComputed = true;

				return true;
			}
		}

		/// <summary>
		/// Size of block in bytes
		/// </summary>
		public override int Size
		{
			get
			{
				var result = _size;

				if (SizeComputed == true)
					return result;

				lock (SyncObject)
				{
					if (StxType != null)
					{
						_size = StxType.Size;

						if (_size < 0)
							_size = 0;
					}

					// With no children the header size is returned without setting SizeComputed,
					// so it is recomputed on the next read.
					if (HasChildren() == false || Children[0] == null)
						return _size;

					var childSize = Children[0].Size;
					if (childSize > 0)
					{
						// Header 2, Length 10 and element size 4 give 10 * 4 + 2 = 42.
						_size = (Length * childSize) + _size;
					}

					SizeComputed = true;

					result = _size;

					return result;
				}
			}
		}
		#endregion

		#region [New Array Members]

		public bool SetArrayIndexes(int start, int end)
		{
			// A negative start or an end before the start is rejected; 5..5 is accepted as one
			// element.
			if (start < 0 || end < start || (end - start) < 0)
				return false;
			EndIndex = end;
			StartIndex = start;

			SizeComputed = false;
			ChildrenComputed = false;
			_absoluteRegisterAddressComputed = false;

			return true;
		}

		#endregion
	}
}
