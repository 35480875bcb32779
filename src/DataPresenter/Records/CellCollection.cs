using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region CellCollection Class

	/// <summary>
	/// The cells of a <see cref="DataRecord"/>, one for each <see cref="Field"/> of the record's <see cref="FieldLayout"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A cell is created the first time it is asked for.</para>
	/// </remarks>
	/// <seealso cref="DataRecord.Cells"/>
	public class CellCollection : IEnumerable<Cell>
	{
		#region Member Variables

		private DataRecord _record;
		private Dictionary<Field, Cell> _cells;

		#endregion //Member Variables

		#region Constructor

		internal CellCollection( DataRecord record )
		{
			GridUtilities.ValidateNotNull( record, "record" );

			this._record = record;
		}

		#endregion //Constructor

		#region Properties

		#region Indexers

		/// <summary>
		/// Returns the cell of the specified field.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		public Cell this[Field field]
		{
			get
			{
				GridUtilities.ValidateNotNull( field, "field" );

				if ( field.Owner != this._record.FieldLayout )
					throw new ArgumentException( DataPresenterBase.GetString( "LE_ArgumentException_FieldNotInRecordFieldLayout" ), "field" );

				Cell cell = this.GetCellIfAllocated( field );

				if ( null == cell )
				{
					cell = this.CreateCell( field );

					if ( null == this._cells )
						this._cells = new Dictionary<Field, Cell>( );

					this._cells[field] = cell;
				}

				return cell;
			}
		}

		#endregion //Indexers

		#region Record

		/// <summary>
		/// Returns the record that owns the cells.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		}

		#endregion //Record

		#endregion //Properties

		#region Methods

		#region CreateCell

		// Creates the cell for the field: fields that are not bound by name to a property of the data item get an
		// UnboundCell that resolves or holds their value.
		internal virtual Cell CreateCell( Field field )
		{
			if ( DataRecord.IsFieldUnbound( field ) )
				return new UnboundCell( this._record, field );

			return new Cell( this._record, field );
		}

		#endregion //CreateCell

		#region GetCellIfAllocated

		internal Cell GetCellIfAllocated( Field field )
		{
			if ( null == this._cells || null == field )
				return null;

			Cell cell;
			if ( !this._cells.TryGetValue( field, out cell ) )
				return null;

			// a field that was removed from the layout no longer has a cell
			if ( field.Owner != this._record.FieldLayout )
			{
				this._cells.Remove( field );
				return null;
			}

			return cell;
		}

		#endregion //GetCellIfAllocated

		#region GetAllocatedCells

		// The cells created so far.
		internal IEnumerable<Cell> GetAllocatedCells( )
		{
			if ( null == this._cells )
				return new Cell[0];

			return new List<Cell>( this._cells.Values );
		}

		#endregion //GetAllocatedCells

		#endregion //Methods

		#region IEnumerable<Cell> Members

		/// <summary>
		/// Returns an enumerator over the cells of all the fields, allocating them as needed.
		/// </summary>
		public IEnumerator<Cell> GetEnumerator( )
		{
			FieldLayout fl = this._record.FieldLayout;

			if ( null == fl )
				yield break;

			Field[] fields = new Field[fl.Fields.Count];
			fl.Fields.CopyTo( fields, 0 );

			foreach ( Field field in fields )
				yield return this[field];
		}

		IEnumerator IEnumerable.GetEnumerator( )
		{
			return this.GetEnumerator( );
		}

		#endregion //IEnumerable<Cell> Members
	}

	#endregion //CellCollection Class
}
