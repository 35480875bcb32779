using System.Threading;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The position (column, row, spans) of a field or field group in a field layout's <see cref="LayoutInfo"/>, with
	/// whether it is collapsed and when its position was last set explicitly.
	/// </summary>
	internal class ItemLayoutInfo
	{
		#region Member Variables

		private static long _timeStampCounter;

		private int _column;
		private int _row;
		private int _columnSpan = 1;
		private int _rowSpan = 1;
		private bool _isCollapsed;
		private long _explicitSetPositionTimeStamp;

		#endregion //Member Variables

		#region Constructor

		internal ItemLayoutInfo(int column, int row, int columnSpan, int rowSpan)
		{
			this.SetPosition(column, row, columnSpan, rowSpan);
		}

		#endregion //Constructor

		#region Properties

		internal int Column { get { return this._column; } }

		internal int ColumnSpan { get { return this._columnSpan; } }

		internal int Row { get { return this._row; } }

		internal int RowSpan { get { return this._rowSpan; } }

		/// <summary>
		/// Gets/sets whether the item is hidden (Hidden or Collapsed) in the layout.
		/// </summary>
		internal bool IsCollapsed
		{
			get { return this._isCollapsed; }
			set { this._isCollapsed = value; }
		}

		/// <summary>
		/// Returns a number that grows each time a position is set explicitly; the later set wins an overlap.
		/// </summary>
		internal long ExplicitSetPositionTimeStamp
		{
			get { return this._explicitSetPositionTimeStamp; }
		}

		#endregion //Properties

		#region Methods

		#region Clone

		internal ItemLayoutInfo Clone()
		{
			return (ItemLayoutInfo)this.MemberwiseClone();
		}

		#endregion //Clone

		#region Create

		/// <summary>
		/// Returns an item layout info at the position, collapsed if the field item isn't visible.
		/// </summary>
		internal static ItemLayoutInfo Create(FieldItem fieldItem, FieldPosition position)
		{
			ItemLayoutInfo info = new ItemLayoutInfo(position.Column, position.Row, position.ColumnSpan, position.RowSpan);

			if (null != fieldItem)
				info._isCollapsed = fieldItem.Visibility != Visibility.Visible;

			return info;
		}

		#endregion //Create

		#region HasSamePosition

		internal static bool HasSamePosition(ItemLayoutInfo x, ItemLayoutInfo y)
		{
			if (x == y)
				return true;

			if (null == x || null == y)
				return false;

			return x._column == y._column && x._row == y._row
				&& x._columnSpan == y._columnSpan && x._rowSpan == y._rowSpan
				&& x._isCollapsed == y._isCollapsed;
		}

		#endregion //HasSamePosition

		#region Overlaps

		internal bool Overlaps(ItemLayoutInfo other)
		{
			return this._column < other._column + other._columnSpan && other._column < this._column + this._columnSpan
				&& this._row < other._row + other._rowSpan && other._row < this._row + this._rowSpan;
		}

		#endregion //Overlaps

		#region SetPosition

		internal void SetPosition(FieldPosition position)
		{
			this.SetPosition(position.Column, position.Row, position.ColumnSpan, position.RowSpan);
		}

		internal void SetPosition(int column, int row, int columnSpan, int rowSpan)
		{
			this._column = System.Math.Max(0, column);
			this._row = System.Math.Max(0, row);
			this._columnSpan = System.Math.Max(1, columnSpan);
			this._rowSpan = System.Math.Max(1, rowSpan);
		}

		#endregion //SetPosition

		#region UpdateExplicitSetPositionTimeStamp

		internal void UpdateExplicitSetPositionTimeStamp()
		{
			this._explicitSetPositionTimeStamp = Interlocked.Increment(ref _timeStampCounter);
		}

		#endregion //UpdateExplicitSetPositionTimeStamp

		#endregion //Methods
	}
}
