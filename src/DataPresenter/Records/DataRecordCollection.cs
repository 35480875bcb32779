using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A collection of <see cref="DataRecord"/>s: the records of a <see cref="RecordManager"/> in the order of the data
	/// source (<see cref="RecordManager.Unsorted"/>) or in sorted order (<see cref="RecordManager.Sorted"/>).
	/// </summary>
	/// <remarks>
	/// <para class="body">Records are created when they are first needed: an empty slot of the collection gets its
	/// <see cref="DataRecord"/> from the item at the same index of the data source.</para>
	/// </remarks>
	public class DataRecordCollection : RecordCollectionBase, IList<DataRecord>
	{
		#region Member Variables

		private bool _isUnsorted;

		#endregion //Member Variables

		#region Constructor

		internal DataRecordCollection( Record parentRecord, RecordManager parentRecordManager, FieldLayout fieldLayout, bool isUnsorted )
			: base( parentRecord, parentRecordManager, fieldLayout )
		{
			this._isUnsorted = isUnsorted;
		}

		#endregion //Constructor

		#region Properties

		#region Indexer

		/// <summary>
		/// Returns the data record at the specified index, creating it if needed.
		/// </summary>
		public new DataRecord this[int index]
		{
			get { return (DataRecord)base[index]; }
			internal set { this.SparseArray[index] = value; }
		}

		#endregion //Indexer

		#region RecordsType

		/// <summary>
		/// Returns <see cref="RecordType.DataRecord"/>.
		/// </summary>
		public override RecordType RecordsType
		{
			get { return RecordType.DataRecord; }
		}

		#endregion //RecordsType

		#endregion //Properties

		#region Methods

		#region CreateRecordForSlot

		/// <summary>
		/// Creates the data record for the data item at the index of an empty slot and puts it in the same slot of the
		/// other (sorted or unsorted) collection of the record manager when that slot is empty too.
		/// </summary>
		internal override Record CreateRecordForSlot( int index )
		{
			RecordManager rm = this.ParentRecordManager;

			if ( null == rm )
				return null;

			IList list = rm.List;

			if ( null == list || index < 0 || index >= list.Count )
				return null;

			DataRecordCollection sorted = rm.SortedInternal;
			DataRecordCollection unsorted = this._isUnsorted ? rm.UnsortedInternalVerify : null;

			// only the two collections of the record manager create records (not e.g. template record collections)
			if ( this != sorted && this != unsorted )
				return null;

			bool created;
			DataRecord record = DataRecord.Create( sorted, list[index], false, index, out created );

			if ( null == record )
				return null;

			// while the other collection has the same empty slot the record belongs there too
			DataRecordCollection other = this == sorted ? rm.UnsortedInternalVerify : sorted;

			if ( null != other && other != this && index < other.SparseArray.Count && null == other.SparseArray[index] )
				other.SparseArray[index] = record;

			// in its own slot before its InitializeRecord too: an export copy that maps its records then finds it there
			if ( null == this.SparseArray[index] )
				this.SparseArray[index] = record;

			if ( created )
				record.FireInitializeRecord( );

			return record;
		}

		#endregion //CreateRecordForSlot

		#region CreateSparseArray

		internal override RecordSparseArrayBase CreateSparseArray( )
		{
			return new MainRecordSparseArray( this, this._isUnsorted );
		}

		#endregion //CreateSparseArray

		#region GetEnumerator

		/// <summary>
		/// Enumerates the data records, creating those not created yet.
		/// </summary>
		public new IEnumerator<DataRecord> GetEnumerator( )
		{
			RecordSparseArrayBase sparseArray = this.SparseArray;

			for ( int i = 0; i < sparseArray.Count; i++ )
				yield return sparseArray.GetItem( i, true ) as DataRecord;
		}

		#endregion //GetEnumerator

		#region GetDataRecordFromDataItem

		/// <summary>
		/// Returns the data record of the data item, searching the child records too when <paramref name="recursive"/>
		/// is true, or null if no record of this collection represents it.
		/// </summary>
		internal DataRecord GetDataRecordFromDataItem( object dataItem, bool recursive )
		{
			DataItemRecordMap map = new DataItemRecordMap( this.DataPresenter, new object[] { dataItem } );

			this.LoadDataItemRecordMap( map, recursive );

			return map._map[map._dataItemsForComparison[0]];
		}

		#endregion //GetDataRecordFromDataItem

		#region LoadDataItemRecordMap

		/// <summary>
		/// Fills the map with the records of its data items, stopping as soon as every item is mapped; when
		/// <paramref name="recursive"/> is true, the records of the expanded child record managers are searched too.
		/// </summary>
		internal void LoadDataItemRecordMap( DataItemRecordMap map, bool recursive )
		{
			foreach ( DataRecord record in this )
			{
				if ( 0 == map._itemsRemainingToBeMapped )
					return;

				if ( null == record )
					continue;

				DataRecord current = record;
				map.CheckMap( record.DataItemForComparison, delegate { return current; } );
			}

			if ( !recursive )
				return;

			foreach ( DataRecord record in this )
			{
				ExpandableFieldRecordCollection children = null != record ? record.ChildRecordsIfAllocated : null;

				if ( null == children )
					continue;

				for ( int i = 0; i < children.Count; i++ )
				{
					if ( 0 == map._itemsRemainingToBeMapped )
						return;

					ExpandableFieldRecord child = children[i] as ExpandableFieldRecord;
					RecordManager childManager = null != child ? child.ChildRecordManagerIfAllocated : null;

					if ( null != childManager )
						childManager.UnsortedInternalVerify.LoadDataItemRecordMap( map, true );
				}
			}
		}

		#endregion //LoadDataItemRecordMap

		#region InsertRecord

		/// <summary>
		/// Inserts a data record at the specified index and raises the change notifications.
		/// </summary>
		internal void InsertRecord( int index, DataRecord record )
		{
			base.InsertRecord( index, record );
		}

		#endregion //InsertRecord

		#endregion //Methods

		#region IList<DataRecord>

		DataRecord IList<DataRecord>.this[int index]
		{
			get { return this[index]; }
			set { throw new NotSupportedException( ); }
		}

		bool ICollection<DataRecord>.IsReadOnly
		{
			get { return true; }
		}

		void ICollection<DataRecord>.Add( DataRecord item )
		{
			throw new NotSupportedException( );
		}

		void ICollection<DataRecord>.Clear( )
		{
			throw new NotSupportedException( );
		}

		bool ICollection<DataRecord>.Contains( DataRecord item )
		{
			return this.Contains( item );
		}

		void ICollection<DataRecord>.CopyTo( DataRecord[] array, int arrayIndex )
		{
			for ( int i = 0, count = this.Count; i < count; i++ )
				array[arrayIndex + i] = this[i];
		}

		int IList<DataRecord>.IndexOf( DataRecord item )
		{
			return this.IndexOf( item );
		}

		void IList<DataRecord>.Insert( int index, DataRecord item )
		{
			throw new NotSupportedException( );
		}

		bool ICollection<DataRecord>.Remove( DataRecord item )
		{
			throw new NotSupportedException( );
		}

		void IList<DataRecord>.RemoveAt( int index )
		{
			throw new NotSupportedException( );
		}

		#endregion //IList<DataRecord>
	}
}
