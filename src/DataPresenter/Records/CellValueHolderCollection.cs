using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	#region CellValueHolderCollection Class

	/// <summary>
	/// A block of <see cref="CellValueHolder"/> objects addressed by row (record) and column (field), as used by the
	/// clipboard operations.
	/// </summary>
	/// <seealso cref="CellValueHolder"/>
	public class CellValueHolderCollection : ICellValueProvider
	{
		#region Member Variables

		private DataRecord[] _records;
		private Field[] _fields;
		private CellValueHolder[,] _values;

		#endregion //Member Variables

		#region Constructor

		internal CellValueHolderCollection( DataRecord[] records, Field[] fields )
		{
			GridUtilities.ValidateNotNull( records, "records" );
			GridUtilities.ValidateNotNull( fields, "fields" );

			this._records = (DataRecord[])records.Clone( );
			this._fields = (Field[])fields.Clone( );
			this._values = new CellValueHolder[this._records.Length, this._fields.Length];
		}

		#endregion //Constructor

		#region Properties

		#region FieldCount

		/// <summary>
		/// Returns the number of columns (fields).
		/// </summary>
		public int FieldCount
		{
			get { return this._fields.Length; }
		}

		#endregion //FieldCount

		#region FieldLayout

		internal FieldLayout FieldLayout
		{
			get
			{
				for ( int i = 0; i < this._fields.Length; i++ )
				{
					if ( null != this._fields[i] && null != this._fields[i].Owner )
						return this._fields[i].Owner;
				}

				for ( int i = 0; i < this._records.Length; i++ )
				{
					if ( null != this._records[i] )
						return this._records[i].FieldLayout;
				}

				return null;
			}
		}

		#endregion //FieldLayout

		#region Indexer

		/// <summary>
		/// Returns or sets the value holder at the specified row and column.
		/// </summary>
		/// <param name="recordIndex">The zero-based row index.</param>
		/// <param name="fieldIndex">The zero-based column index.</param>
		public CellValueHolder this[int recordIndex, int fieldIndex]
		{
			get { return this._values[recordIndex, fieldIndex]; }
			set { this._values[recordIndex, fieldIndex] = value; }
		}

		#endregion //Indexer

		#region RecordCount

		/// <summary>
		/// Returns the number of rows (records).
		/// </summary>
		public int RecordCount
		{
			get { return this._records.Length; }
		}

		#endregion //RecordCount

		#endregion //Properties

		#region Methods

		#region GetCell

		/// <summary>
		/// Returns the cell at the specified row and column, or null if the row has no record.
		/// </summary>
		/// <param name="recordIndex">The zero-based row index.</param>
		/// <param name="fieldIndex">The zero-based column index.</param>
		public Cell GetCell( int recordIndex, int fieldIndex )
		{
			DataRecord record = this._records[recordIndex];
			Field field = this.GetFieldForRecord( fieldIndex, recordIndex );

			if ( null == record || null == field || field.Owner != record.FieldLayout )
				return null;

			CellCollection cells = record.Cells;

			return null != cells ? cells[field] : null;
		}

		#endregion //GetCell

		#region GetField

		/// <summary>
		/// Returns the field of the column at the specified index.
		/// </summary>
		/// <param name="fieldIndex">The zero-based column index.</param>
		public Field GetField( int fieldIndex )
		{
			return this._fields[fieldIndex];
		}

		#endregion //GetField

		#region GetFieldForRecord

		internal Field GetFieldForRecord( int fieldIndex, int recordIndex )
		{
			Field field = this._fields[fieldIndex];
			DataRecord record = this._records[recordIndex];

			if ( null == field || null == record || field.Owner == record.FieldLayout )
				return field;

			return field.GetMappedFieldInTree( record.FieldLayout );
		}

		#endregion //GetFieldForRecord

		#region GetRecord

		/// <summary>
		/// Returns the record of the row at the specified index.
		/// </summary>
		/// <param name="recordIndex">The zero-based row index.</param>
		public DataRecord GetRecord( int recordIndex )
		{
			return this._records[recordIndex];
		}

		#endregion //GetRecord

		#region IndexOf

		/// <summary>
		/// Returns the index of the column of the specified field, or -1.
		/// </summary>
		/// <param name="field">The field to look for.</param>
		public int IndexOf( Field field )
		{
			return Array.IndexOf( this._fields, field );
		}

		/// <summary>
		/// Returns the index of the row of the specified record, or -1.
		/// </summary>
		/// <param name="record">The record to look for.</param>
		public int IndexOf( DataRecord record )
		{
			return Array.IndexOf( this._records, record );
		}

		#endregion //IndexOf

		#endregion //Methods

		#region ICellValueProvider Members

		FieldLayout ICellValueProvider.FieldLayout
		{
			get { return this.FieldLayout; }
		}

		Field ICellValueProvider.GetFieldForRecord( int fieldIndex, int recordIndex )
		{
			return this.GetFieldForRecord( fieldIndex, recordIndex );
		}

		CellValueHolder ICellValueProvider.GetValue( int recordIndex, int fieldIndex )
		{
			return this._values[recordIndex, fieldIndex];
		}

		CellValueHolder ICellValueProvider.GetValue( CellKey cellKey )
		{
			int recordIndex = this.IndexOf( cellKey.Record );

			if ( recordIndex < 0 )
				return null;

			for ( int i = 0; i < this._fields.Length; i++ )
			{
				if ( this.GetFieldForRecord( i, recordIndex ) == cellKey.Field )
					return this._values[recordIndex, i];
			}

			return null;
		}

		ICellValueProvider ICellValueProvider.GetCurrentCellValues( bool useConverter )
		{
			CellValueHolderCollection current = new CellValueHolderCollection( this._records, this._fields );

			for ( int i = 0; i < this._records.Length; i++ )
			{
				DataRecord record = this._records[i];

				if ( null == record )
					continue;

				for ( int j = 0; j < this._fields.Length; j++ )
				{
					// only the cells that this block addresses are captured
					if ( null == this._values[i, j] )
						continue;

					Field field = this.GetFieldForRecord( j, i );

					if ( null == field || field.Owner != record.FieldLayout )
						continue;

					current._values[i, j] = new CellValueHolder( record.GetCellValue( field, useConverter ) );
				}
			}

			return current;
		}

		void ICellValueProvider.ReplaceRecord( int recordIndex, DataRecord record )
		{
			this._records[recordIndex] = record;
		}

		#endregion //ICellValueProvider Members
	}

	#endregion //CellValueHolderCollection Class
}
