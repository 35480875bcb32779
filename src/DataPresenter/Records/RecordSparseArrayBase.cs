using System;
using System.Collections;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Abstract base for the sparse arrays that hold the records of a <see cref="RecordCollectionBase"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A slot may stay empty until its record is needed; <see cref="GetItem"/> then asks the owning
	/// collection to create it. The array keeps the index of each record on the record itself so that
	/// <see cref="SparseArray.IndexOf"/> is fast.</para>
	/// </remarks>
	internal abstract class RecordSparseArrayBase : SparseArray
	{
		#region Member Variables

		private RecordCollectionBase _owner;
		private bool _useUnsortedOwnerData;

		#endregion //Member Variables

		#region Constructor

		protected RecordSparseArrayBase( RecordCollectionBase owner, bool manageItemsScrollCount, bool useUnsortedOwnerData )
			: base( manageItemsScrollCount )
		{
			this._owner = owner;
			this._useUnsortedOwnerData = useUnsortedOwnerData;
		}

		#endregion //Constructor

		#region Methods

		#region GetItem

		/// <summary>
		/// Returns the record at the specified index.
		/// </summary>
		/// <param name="index">The index of the slot.</param>
		/// <param name="create">True to create the record if the slot is still empty.</param>
		internal Record GetItem( int index, bool create )
		{
			Record record = this[index] as Record;

			if ( null == record && create )
			{
				record = this._owner.CreateRecordForSlot( index );

				if ( null != record && this[index] == null )
					this[index] = record;
			}

			return record;
		}

		#endregion //GetItem

		#region ToArray

		/// <summary>
		/// Returns the records as an array.
		/// </summary>
		/// <param name="createRecords">True to create the records of the empty slots first; empty slots that stay
		/// empty are left out.</param>
		internal Record[] ToArray( bool createRecords )
		{
			return (Record[])this.ToArray( createRecords, typeof( Record ) );
		}

		/// <summary>
		/// Returns the records as an array of the specified element type.
		/// </summary>
		/// <param name="createRecords">True to create the records of the empty slots first; empty slots that stay
		/// empty are left out.</param>
		/// <param name="elementType">The element type of the array.</param>
		internal new Array ToArray( bool createRecords, Type elementType )
		{
			if ( createRecords )
			{
				for ( int i = 0; i < this.Count; i++ )
					this.GetItem( i, true );
			}

			return base.ToArray( true, elementType );
		}

		#endregion //ToArray

		#endregion //Methods

		#region Base Class Overrides

		#region GetOwnerData

		protected override object GetOwnerData( object item )
		{
			Record record = item as Record;

			if ( null == record )
				return null;

			return this._useUnsortedOwnerData ? record._sparseArrayOwnerData_Unsorted : record._sparseArrayOwnerData_Sorted;
		}

		#endregion //GetOwnerData

		#region OnItemsChanged

		protected override void OnItemsChanged( )
		{
			base.OnItemsChanged( );

			this._owner.OnSparseArrayChanged( );
		}

		#endregion //OnItemsChanged

		#region OnScrollCountChanged

		protected override void OnScrollCountChanged( )
		{
			ViewableRecordCollection viewableRecords = this._owner.ViewableRecordsIfAllocated;

			// while the filters of the collection are evaluated the change is passed on once at the end
			if ( null != viewableRecords && viewableRecords.IsEvaluatingFilters )
			{
				viewableRecords.OnScrollCountDirtied( );
				return;
			}

			// the scroll count of the parent record includes ours
			Record parentRecord = this._owner.ParentRecord;

			if ( null != parentRecord )
				parentRecord.DirtyScrollCount( );

			if ( null != viewableRecords )
				viewableRecords.OnScrollCountDirtied( );
		}

		#endregion //OnScrollCountChanged

		#region SetOwnerData

		protected override void SetOwnerData( object item, object ownerData )
		{
			Record record = item as Record;

			if ( null == record )
				return;

			if ( this._useUnsortedOwnerData )
				record._sparseArrayOwnerData_Unsorted = ownerData;
			else
				record._sparseArrayOwnerData_Sorted = ownerData;
		}

		#endregion //SetOwnerData

		#endregion //Base Class Overrides
	}
}
