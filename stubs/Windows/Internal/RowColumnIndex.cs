// Stand-in for the maker's InfragisticsWPF library (internal helpers): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// The row and column of a value in a two dimensional block of values (e.g. the cell of pasted clipboard data).
	/// </summary>
	public class RowColumnIndex
	{
		#region Member Variables

		private int _row;
		private int _column;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the index of the value at the row and column.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="column">The column.</param>
		public RowColumnIndex(int row, int column)
		{
			this._row = row;
			this._column = column;
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Returns true if this index is the given row and column.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="column">The column.</param>
		public bool Equals(int row, int column)
		{
			return this._row == row && this._column == column;
		}

		/// <summary>
		/// Returns true if the object is a <see cref="RowColumnIndex"/> with the same row and column.
		/// </summary>
		/// <param name="obj">The object.</param>
		public override bool Equals(object obj)
		{
			RowColumnIndex other = obj as RowColumnIndex;

			return other != null && this.Equals(other._row, other._column);
		}

		/// <summary>
		/// Returns a hash code from the row and column.
		/// </summary>
		public override int GetHashCode()
		{
			return (this._row * 397) ^ this._column;
		}

		/// <summary>
		/// Returns "(row, column)".
		/// </summary>
		public override string ToString()
		{
			return "(" + this._row + ", " + this._column + ")";
		}

		#endregion //Methods
	}
}
