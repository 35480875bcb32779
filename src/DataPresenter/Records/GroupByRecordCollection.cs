using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The top level <see cref="GroupByRecord"/>s of a <see cref="RecordManager"/> whose records are grouped.
	/// </summary>
	public class GroupByRecordCollection : RecordCollectionBase
	{
		#region Constructor

		internal GroupByRecordCollection( Record parentRecord, RecordManager parentRecordManager, FieldLayout fieldLayout )
			: base( parentRecord, parentRecordManager, fieldLayout )
		{
			this.InitializeGroupByField( );
		}

		#endregion //Constructor

		#region Properties

		#region Indexer

		/// <summary>
		/// Returns the group-by record at the specified index.
		/// </summary>
		public new GroupByRecord this[int index]
		{
			get { return (GroupByRecord)base[index]; }
		}

		#endregion //Indexer

		#region RecordsType

		/// <summary>
		/// Returns <see cref="RecordType.GroupByField"/>, or <see cref="RecordType.GroupByFieldLayout"/> when the records
		/// are grouped by field layout.
		/// </summary>
		public override RecordType RecordsType
		{
			get { return null != this.GroupByField ? RecordType.GroupByField : RecordType.GroupByFieldLayout; }
		}

		#endregion //RecordsType

		#endregion //Properties

		#region Methods

		#region CreateGroupByRecordsHelper

		/// <summary>
		/// Builds the group-by records (and nested group-by records) for the specified data records, which are in
		/// sorted order so that the records of a group are consecutive.
		/// </summary>
		internal void CreateGroupByRecordsHelper( DataRecord[] records )
		{
			this.BeginUpdate( );

			try
			{
				if ( null != this.ViewableRecordsIfAllocated )
					this.ViewableRecordsIfAllocated.ClearFixedRecords( );

				this.SparseArray.Clear( );

				if ( null == records || records.Length == 0 )
					return;

				RecordManager rm = this.ParentRecordManager;
				DataPresenterBase dp = this.DataPresenter;

				bool groupByFieldLayout = null != rm && rm.HasMultipleFieldLayouts && null != dp && dp.SortRecordsByDataType;

				if ( groupByFieldLayout )
				{
					this.InitializeGroupByFieldHelper( null );

					int start = 0;

					for ( int i = 1; i <= records.Length; i++ )
					{
						if ( i == records.Length || records[i].FieldLayout != records[start].FieldLayout )
						{
							GroupByRecord group = new GroupByRecord( records[start].FieldLayout, this );
							this.SparseArray.Add( group );
							AddChildren( group, records, start, i );
							start = i;
						}
					}
				}
				else
				{
					this.InitializeGroupByField( );
					BuildGroups( this, records, 0, records.Length );
				}
			}
			finally
			{
				this.EndUpdate( false );
			}

			FireInitializeRecords( this );
		}

		#endregion //CreateGroupByRecordsHelper

		#region CreateSparseArray

		internal override RecordSparseArrayBase CreateSparseArray( )
		{
			return new MainRecordSparseArray( this, false );
		}

		#endregion //CreateSparseArray

		#region InitializeFieldLayout

		internal override void InitializeFieldLayout( FieldLayout fieldLayout )
		{
			base.InitializeFieldLayout( fieldLayout );

			this.InitializeGroupByField( );
		}

		#endregion //InitializeFieldLayout

		#region VerifySortOrder

		/// <summary>
		/// Re-sorts the group-by records (and, when recursive, their descendants) if the sort criteria changed.
		/// </summary>
		internal void VerifySortOrder( bool recursive )
		{
			this.VerifySortOrderHelper( recursive );
		}

		#endregion //VerifySortOrder

		#region Private Methods

		#region AddChildren

		// Puts records [start, end) under the group: nested groups if the group's child collection groups by a field,
		// else the data records themselves.
		private static void AddChildren( GroupByRecord group, DataRecord[] records, int start, int end )
		{
			RecordCollection children = group.ChildRecords;

			children.SparseArray.Clear( );
			children.InitializeGroupByField( );

			if ( null != children.GroupByField )
			{
				BuildGroups( children, records, start, end );
				return;
			}

			for ( int i = start; i < end; i++ )
			{
				records[i].InitializeParentCollection( children );
				children.SparseArray.Add( records[i] );
			}
		}

		#endregion //AddChildren

		#region BuildGroups

		// Creates one group-by record for each run of consecutive records that share the value of the collection's group-by field.
		private static void BuildGroups( RecordCollectionBase target, DataRecord[] records, int start, int end )
		{
			Field field = target.GroupByField;

			if ( null == field )
			{
				for ( int i = start; i < end; i++ )
				{
					records[i].InitializeParentCollection( target );
					target.SparseArray.Add( records[i] );
				}

				return;
			}

			IGroupByEvaluator evaluator = field.GroupByEvaluatorResolved;
			GroupByRecord current = null;
			int runStart = start;

			for ( int i = start; i < end; i++ )
			{
				DataRecord record = records[i];

				if ( null != current && current.DoesRecordMatchGroup( record, false, evaluator ) )
					continue;

				if ( null != current )
					AddChildren( current, records, runStart, i );

				current = new GroupByRecord( field, target, GroupByEvaluatorFactory.GetCommonValue( evaluator, record.GetCellValue( field, CellValueType.EditAsType ) ) );
				target.SparseArray.Add( current );

				// the group's first record lets the group compare the records that follow
				RecordCollection children = current.ChildRecords;
				record.InitializeParentCollection( children );
				children.SparseArray.Add( record );

				runStart = i;
			}

			if ( null != current )
				AddChildren( current, records, runStart, end );

			// an application's comparer orders the groups
			if ( null != field.GroupByComparerResolved )
				target.SparseArray.Sort( CreateSortComparer( ) );
		}

		#endregion //BuildGroups

		#region FireInitializeRecords

		// Raises InitializeRecord for the group-by records of the collection and their descendants once all are in place
		// (an export copy maps its groups to the source's on the first one).
		private static void FireInitializeRecords( RecordCollectionBase records )
		{
			for ( int i = 0; i < records.Count; i++ )
			{
				GroupByRecord group = records[i] as GroupByRecord;

				if ( null == group )
					return;

				group.FireInitializeRecord( );
				FireInitializeRecords( group.ChildRecords );
			}
		}

		#endregion //FireInitializeRecords

		#endregion //Private Methods

		#endregion //Methods
	}
}
