using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Keeps the group-by records of a record collection in step with the groups of a collection view: one
	/// <see cref="GroupByRecord"/> for each <see cref="CollectionViewGroup"/>, reusing the records of groups that stay.
	/// </summary>
	internal class GroupsSynchronizer : ListSynchronizer<object, GroupByRecord>
	{
		#region Member Variables

		internal readonly Field _groupByField;

		private readonly RecordCollectionBase _groupByRecordsColl;

		#endregion //Member Variables

		#region Constructor

		// VUtils passes the synchronizer that produced the groups; the records need nothing of it.
		internal GroupsSynchronizer( SortedFieldsToCollectionViewSynchronizer collectionViewSynchronizer,
			RecordCollectionBase groupByRecordsColl, IList<object> groupObjects, Disposable disposable )
			: base( groupObjects, new CoreUtilities.TypedList<GroupByRecord>( groupByRecordsColl.SparseArray ), disposable )
		{
			this._groupByRecordsColl = groupByRecordsColl;
			this._groupByField = groupByRecordsColl.GroupByField;

			this.Initialize( this.CreateGroupByRecord,
							 this.InitializeGroupByRecord,
							 this.DisposeGroupByRecord,
							 GetGroupFromRecord,
							 ( group ) => group,
							 this.OnGroupByRecordRecycled );
		}

		#endregion //Constructor

		#region ListSynchronizer<object,GroupByRecord> Implementations

		#region RecordCollection

		internal override RecordCollectionBase RecordCollection
		{
			get { return this._groupByRecordsColl; }
		}

		#endregion //RecordCollection

		#region Process_CollectionChangedWhenAsyncResetPending

		protected override void Process_CollectionChangedWhenAsyncResetPending( object sender, NotifyCollectionChangedEventArgs e )
		{
			// groups never delay a reset: process the change as it comes
			this._asyncResetPending = false;
			this.OnSource_CollectionChanged( sender, e );
		}

		#endregion //Process_CollectionChangedWhenAsyncResetPending

		#region RaiseDestCollectionEvent

		protected override void RaiseDestCollectionEvent( NotifyCollectionChangedEventArgs args )
		{
			this._groupByRecordsColl.RaiseChangeEvents( true );
		}

		#endregion //RaiseDestCollectionEvent

		#endregion //ListSynchronizer<object,GroupByRecord> Implementations

		#region Callbacks

		private GroupByRecord CreateGroupByRecord( object group )
		{
			CollectionViewGroup cvGroup = group as CollectionViewGroup;
			object commonValue = null != cvGroup ? (object)new CollectionViewGroupInfo( cvGroup ) : group;

			if ( null != this._groupByField )
				return new GroupByRecord( this._groupByField, this._groupByRecordsColl, commonValue );

			// without a group-by field the groups stand for field layouts
			GroupByRecord record = new GroupByRecord( this._groupByRecordsColl.FieldLayout, this._groupByRecordsColl );
			record.InitializeCommonValue( commonValue );

			return record;
		}

		private void DisposeGroupByRecord( GroupByRecord record )
		{
			RecordCollection children = record.ChildRecordsInternal as RecordCollection;

			if ( null != children )
			{
				if ( null != children._groupsSynchronizer )
				{
					children._groupsSynchronizer.Dispose( true );
					children._groupsSynchronizer = null;
				}

				if ( null != children._recordsSynchronizer )
				{
					children._recordsSynchronizer.Dispose( false );
					children._recordsSynchronizer = null;
				}
			}

			RecordManager rm = this._groupByRecordsColl.ParentRecordManager;

			if ( null != rm )
				rm.OnGroupyByRecordDisposed( record );
		}

		private static object GetGroupFromRecord( GroupByRecord record )
		{
			CollectionViewGroupInfo info = record.CommonValueInternal as CollectionViewGroupInfo;

			return null != info ? info.CollectionViewGroup : record.CommonValueInternal;
		}

		private void InitializeGroupByRecord( GroupByRecord record )
		{
			record.FireInitializeRecord( );
		}

		private void OnGroupByRecordRecycled( GroupByRecord record, object group )
		{
			if ( GetGroupFromRecord( record ) == group )
				return;

			CollectionViewGroup cvGroup = group as CollectionViewGroup;
			record.InitializeCommonValue( null != cvGroup ? (object)new CollectionViewGroupInfo( cvGroup ) : group );

			// children that were loaded follow the new group's items
			RecordCollection children = record.ChildRecordsInternal as RecordCollection;

			if ( null != children && ( null != children._groupsSynchronizer || null != children._recordsSynchronizer ) )
				record.LoadVirtualData( );
		}

		#endregion //Callbacks
	}
}
