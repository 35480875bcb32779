using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	public abstract partial class UndeleteRecordsStrategy
	{
		#region RecordInfo Class

		/// <summary>
		/// What is known about a deleted record to undelete it: its record manager, data item and index, and the same
		/// for those of its descendants that actions in the undo history touched.
		/// </summary>
		public class RecordInfo
		{
			#region Member Variables

			private RecordManager _recordManager;
			private object _dataItem;
			private int _dataItemIndex;
			private Dictionary<Field, IList<RecordInfo>> _children;

			#endregion //Member Variables

			#region Constructor

			/// <summary>
			/// Initializes a new <see cref="RecordInfo"/>.
			/// </summary>
			internal RecordInfo( RecordManager recordManager, object dataItem, int dataItemIndex )
			{
				this._recordManager = recordManager;
				this._dataItem = dataItem;
				this._dataItemIndex = dataItemIndex;
			}

			#endregion //Constructor

			#region Properties

			/// <summary>
			/// The information on the descendants of the record, by the expandable field they are under (null if none).
			/// </summary>
			internal Dictionary<Field, IList<RecordInfo>> Children
			{
				get { return this._children; }
			}

			/// <summary>
			/// Returns the data item of the deleted record.
			/// </summary>
			public object DataItem
			{
				get { return this._dataItem; }
			}

			/// <summary>
			/// Returns the index the data item had in its list.
			/// </summary>
			public int DataItemIndex
			{
				get { return this._dataItemIndex; }
			}

			/// <summary>
			/// The record manager the record belonged to (updated when its parent record is undeleted).
			/// </summary>
			public RecordManager RecordManager
			{
				get { return this._recordManager; }
				internal set { this._recordManager = value; }
			}

			#endregion //Properties

			#region Methods

			#region AddChildren

			/// <summary>
			/// Stores the information on the descendants of the record that the descendant info says actions touched.
			/// </summary>
			internal void AddChildren( DataRecord record, DescendantRecordInfo descendantInfo )
			{
				if ( null == record || null == descendantInfo )
					return;

				ExpandableFieldRecordCollection childRecords = record.ChildRecordsIfAllocated;

				if ( null == childRecords )
					return;

				foreach ( object item in childRecords.SparseArray.NonNullItems )
				{
					ExpandableFieldRecord expandableFieldRecord = item as ExpandableFieldRecord;
					RecordManager childRm = null != expandableFieldRecord ? expandableFieldRecord.ChildRecordManagerIfAllocated : null;

					if ( null == childRm )
						continue;

					List<RecordInfo> infos = null;

					foreach ( object child in childRm.UnsortedInternalVerify.SparseArray.NonNullItems )
					{
						DataRecord childRecord = child as DataRecord;

						if ( null == childRecord || !descendantInfo.IsInvolved( childRecord ) )
							continue;

						RecordInfo info = Create( childRecord );
						info.AddChildren( childRecord, descendantInfo );

						if ( null == infos )
							infos = new List<RecordInfo>( );

						infos.Add( info );
					}

					if ( null != infos )
					{
						if ( null == this._children )
							this._children = new Dictionary<Field, IList<RecordInfo>>( );

						this._children[expandableFieldRecord.Field] = infos;
					}
				}
			}

			#endregion //AddChildren

			#region Create

			/// <summary>
			/// Returns the information of the record.
			/// </summary>
			internal static RecordInfo Create( DataRecord record )
			{
				if ( null == record )
					return null;

				return new RecordInfo( record.RecordManager, record.DataItem, record.DataItemIndex );
			}

			#endregion //Create

			#endregion //Methods
		}

		#endregion //RecordInfo Class
	}
}
