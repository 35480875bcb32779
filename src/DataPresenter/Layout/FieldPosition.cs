using System;
using System.Text;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Identifies the Row, Column and Row/Column span position for a <see cref="FieldItem"/>.
    /// </summary>
    /// <remarks>
    /// <para class="body">The <b>FieldPosition</b> objects are used to determine the layout position as well as the spanning for a field item.
    /// The positions are all relative to the Row and Column that is owned by the <see cref="FieldItem"/>. In this way, GroupByFields are positioned
    /// relative to their containing <see cref="FieldGroup"/> and regular fields are positioned relative to their containing group or relative to
    /// the view that contains them if they are not owned by a group.</para>
    /// </remarks>
    /// <seealso cref="FieldLayoutSettings.FieldPositionResolver"/>
    public struct FieldPosition : IEquatable<FieldPosition>
    {
        #region Private Members
        /// <summary>
        /// Spans are at least 1 when built through the constructor. CreateHelper can store any
        /// span, including 0 or negative ones.
        /// </summary>
        private int _column;
        private int _row;
        private int _columnSpan;
        private int _rowSpan;
        #endregion //Private Members

        #region Constructor
        /// <summary>
        /// Initializes a <see cref="FieldPosition"/>.
        /// </summary>
        /// <param name="column">The column index (zero based).</param>
        /// <param name="row">The row index (zero based).</param>
        /// <param name="columnSpan">The number of columns to span. If less than 1, the Span defaults to 1.</param>
        /// <param name="rowSpan">The number of rows to span.If less than 1, the Span defaults to 1.</param>
        public FieldPosition(int column, int row, int columnSpan, int rowSpan)
        {
            this._column = column;
            this._row = row;
            // Example: new FieldPosition(2, 1, 3, 0) keeps column 2, row 1 and column span 3, and
            // clamps the row span to 1.
            this._columnSpan = columnSpan > 0 ? columnSpan : 1;
            this._rowSpan = rowSpan > 0 ? rowSpan : 1;
        }
        #endregion //Constructor

        #region Base Class Overrides & Operators

        /// <summary>
        /// Returns a string representation of the field position. 
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // Order is row, column, row span, column span, unlike the constructor's column-first
            // order. The example above prints "1,2,1,3".
            sb.Append(_row);
            sb.Append(",");
            sb.Append(_column);
            sb.Append(",");
            sb.Append(_rowSpan);
            sb.Append(",");
            sb.Append(_columnSpan);

            return sb.ToString();
        }

        /// <summary>
        /// Indicates whether this instance is equal to the specified instance.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            return obj is FieldPosition && this.Equals((FieldPosition)obj);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        public override int GetHashCode()
        {
            // Equal positions always hash alike. Because XOR ignores which value is which,
            // swapping row and column gives the same hash.
            return _row.GetHashCode() ^
                       _column.GetHashCode() ^
                       _rowSpan.GetHashCode() ^
                       _columnSpan.GetHashCode();
        }

        /// <summary>
        /// Returns true if the two FieldPosition objects are equal otherwise false.
        /// </summary>
        /// <param name="pos1">The <see cref="FieldPosition"/> object to compare with the second .</param>
        /// <param name="pos2">The <see cref="FieldPosition"/> object to compare with the first .</param>
        public static bool operator ==(FieldPosition pos1, FieldPosition pos2)
        {
            return pos1._row == pos2._row &&
                       pos1._column == pos2._column &&
                       pos1._rowSpan == pos2._rowSpan &&
                       pos1._columnSpan.Equals(pos2._columnSpan);
        }

        /// <summary>
        /// Returns true if the two FieldPosition objects are not equal otherwise false.
        /// </summary>
        /// <param name="length1">The <see cref="FieldPosition"/> object to compare with the second .</param>
        /// <param name="length2">The <see cref="FieldPosition"/> object to compare with the first .</param>
        /// <returns></returns>
        public static bool operator !=(FieldPosition length1, FieldPosition length2)
        {
            return !(length1 == length2);
        }

        /// <summary>
        /// Returns true if the specified object is equal to the current instance; otherwise, false.
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(FieldPosition other)
        {
            return this == other;
        }

        #endregion //Base Class Overrides & Operators

        #region Public Properties

        #region Row
        /// <summary>
        /// Gets the row index (zero based).
        /// </summary>
        public int Row
        {
            get { return this._row; }
        }
        #endregion //Row

        #region Column
        /// <summary>
        /// Gets the column index (zero based).
        /// </summary>
        public int Column
        {
            get { return this._column; }
        }
        #endregion //Column

        #region RowSpan
        /// <summary>
        /// Gets the number of rows to span.
        /// </summary>
        public int RowSpan
        {
            get { return this._rowSpan; }
        }
        #endregion //RowSpan

        #region ColumnSpan
        /// <summary>
        /// Gets the number of columns to span.
        /// </summary>
        public int ColumnSpan
        {
            get { return this._columnSpan; }
        }
        #endregion //ColumnSpan

        #endregion //Public Properties

        #region Internal / Private

        #region Contains
        internal bool Contains(int row, int col)
        {
            // Arguments are row first. A position with a span of 0 or less contains nothing.
            // Example: column 2, row 1, column span 3 contains (1,2) to (1,4), but not (1,5) or
            // (2,2).
            return 0 < _columnSpan && 
                0 < _rowSpan &&
                _row <= row && row < _row + _rowSpan &&
                _column <= col && col < _column + _columnSpan;
        }
        #endregion //Contains

        #region CreateHelper
        internal static FieldPosition CreateHelper(int col, int row, int colSpan, int rowSpan)
        {
            // Assigns fields directly, bypassing the constructor's clamping, so spans stay exactly
            // as given.
            return new FieldPosition
            {
                _column = col,
                _row = row,
                _columnSpan = colSpan,
                _rowSpan = rowSpan,
            };
        }
        #endregion // CreateHelper

        #region FlipRowColumn
        /// <summary>
        /// Returns a new FieldPosition with swapped roles of Row and Column.
        /// </summary>
        internal FieldPosition FlipRowColumn()
        {
            // Each value is passed into the other's constructor slot: Row becomes the column and
            // RowSpan becomes the column span.
            return new FieldPosition(Row, Column, RowSpan, ColumnSpan);
        }
        #endregion // FlipRowColumn

        #region WithAdjustment
        /// <summary>
        /// Returns a new FieldPosition with an offset applied to Column.
        /// </summary>
        internal FieldPosition WithColumnOffset(int offset)
        {
            return new FieldPosition(_column + offset, _row, _columnSpan, _rowSpan);
        }

        /// <summary>
        /// Returns a new FieldPosition with an adjustment applied to ColumnSpan.
        /// </summary>
        internal FieldPosition WithColumnSpanAdjustment(int adjustment)
        {
            // Goes through the constructor, so a result below 1 is clamped. Example: span 2
            // adjusted by -3 gives 1, not -1.
            return new FieldPosition(_column, _row, _columnSpan + adjustment, _rowSpan);
        }

        /// <summary>
        /// Returns a new FieldPosition with an offset applied to Row.
        /// </summary>
        internal FieldPosition WithRowOffset(int offset)
        {
            return new FieldPosition(_column, _row + offset, _columnSpan, _rowSpan);
        }

        /// <summary>
        /// Returns a new FieldPosition with an adjustment applied to RowSpan.
        /// </summary>
        internal FieldPosition WithRowSpanAdjustment(int adjustment)
        {
            return new FieldPosition(_column, _row, _columnSpan, _rowSpan + adjustment);
        }
        #endregion // WithAdjustment

        #endregion //Internal / Private
    }
}
