using System;

namespace Raldator.Common.Data.Util
{
	/// <summary>
	/// Inclusive range of record positions. Both indexes at -1 marks the empty range.
	/// </summary>
	public class IndexRange : ICloneable
	{
		private int firstIndex = -1;
		private int lastIndex = -1;

		/// <summary>
		/// Constructs an <see cref="IndexRange"/> to indicate that no records are available.
		/// </summary>
		public IndexRange()
		{
		}


		/// <summary>
		/// Constructs an <see cref="IndexRange"/> specifying the first and last index in range.
		/// </summary>
		public IndexRange(int firstIndex, int lastIndex)
		{
			// Any pair of negative indexes becomes the empty range, so (-5, -3) is stored as (-1,
			// -1).
			if (firstIndex < 0 && lastIndex < 0)
			{
				return;	// empty
			}

			// Only one negative index is rejected. The order of first and last is not checked.
			if (firstIndex < 0 || lastIndex < 0)
			{
				throw new ArgumentException("Invalid index.");
			}

			this.firstIndex = firstIndex;
			this.lastIndex = lastIndex;
		}

		/// <summary>
		/// The first index in the range.
		/// </summary>
		public int FirstIndex
		{
			get { return firstIndex; }
		}

		/// <summary>
		/// The last index in the range.
		/// </summary>
		public int LastIndex
		{
			get { return lastIndex; }
		}

		/// <summary>
		/// The number of indexes in the range.
		/// </summary>
		public int Count
		{
			get
			{
				if (IsEmpty)
				{
					return 0;
				}

				// Both ends are inclusive, so 3..7 gives 5.
				return lastIndex - firstIndex + 1;
			}
		}

		/// <summary>
		/// Returns <b>true</b> if the range is empty (i.e. FirstIndex is -1 and LastIndex is -1).
		/// </summary>
		public bool IsEmpty
		{
			get { return firstIndex < 0 && lastIndex < 0; }
		}

		/// <summary>
		/// Returns a new empty <see cref="IndexRange"/> instance.
		/// </summary>
		public static IndexRange Empty
		{
			get { return new IndexRange(); }
		}

		/// <summary>
		/// Checks if the specified index falls within the range.
		/// </summary>
		public bool Contains(int index)
		{
			// For an empty range this is true only for -1.
			return (index >= firstIndex && index <= lastIndex);
		}


		#region System.Object

		/// <summary>
		/// Serves as a               hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// Indicates whether the specified instance is equal to the current instance.
		/// </summary>
		public override bool Equals(object obj)
		{
			// Equals and GetHashCode keep reference identity. Value comparison is only through ==
			// and !=.
			return base.Equals(obj);
		}

		/// <summary>
		/// Returns <b>true</b> if index ranges are equal.
		/// </summary>
		public static bool operator ==(IndexRange lhs, IndexRange rhs)
		{
			// Two nulls are equal, and null never equals an instance.
			if (object.Equals(lhs, null) || object.Equals(rhs, null))
			{
				return object.Equals(lhs, rhs);
			}

			return lhs.firstIndex == rhs.firstIndex && lhs.lastIndex == rhs.lastIndex;
		}

		/// <summary>
		/// Returns <b>true</b> if index ranges are not equal.
		/// </summary>
		public static bool operator !=(IndexRange lhs, IndexRange rhs)
		{
			if (object.Equals(lhs, null) || object.Equals(rhs, null))
			{
				return !object.Equals(lhs, rhs);
			}

			return lhs.firstIndex != rhs.firstIndex || lhs.lastIndex != rhs.lastIndex;
		}


		/// <summary>
		/// Returns a deep clone of the current instance.
		/// </summary>
		public IndexRange Clone()
		{
			// An empty range passes through the constructor's empty path and stays empty.
			return new IndexRange(firstIndex, lastIndex);
		}

		/// <summary>
		/// Returns a deep clone of the current instance.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
