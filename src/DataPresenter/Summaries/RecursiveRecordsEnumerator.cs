/*
 * Walks a record collection depth first, returning each record and then all the records under it.
 * Each level uses a FlatRecordsEnumerator over one collection, optionally limited to visible
 * records. For a record whose child records are available, a nested RecursiveRecordsEnumerator is
 * created for those children. Inside the lowest-level field layout, only group-by records whose
 * child collection uses that same layout are descended into; data records there are returned
 * without descending. Enumerable hands out a fresh enumerator on each GetEnumerator call.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Infragistics.Windows.DataPresenter
{
	internal class RecursiveRecordsEnumerator : IEnumerator<Record>
	{
		private RecordCollectionBase			_records;

		/// <summary>
		/// Enumerates the records of this level only; _child handles everything below the current
		/// record.
		/// </summary>
		private IEnumerator<Record>				_recordsEnumerator;
		private FieldLayout						_lowestLevelFieldLayout;
		private RecursiveRecordsEnumerator		_child;
		/// <summary>
		/// When non-null, this is a record that has been returned but not yet descended into, or
		/// the last record _child returned.
		/// </summary>
		private Record							_currentRecord;

		private bool							_visibleRecordsOnly;


		internal RecursiveRecordsEnumerator( RecordCollectionBase records, FieldLayout lowestLevelFieldLayout
			, bool visibleRecordsOnly )
		{
			GridUtilities.ValidateNotNull( records );

			this._records				= records;
			this._lowestLevelFieldLayout = lowestLevelFieldLayout;

			this._visibleRecordsOnly	= visibleRecordsOnly;

			this.Reset( );
		}

		public void Reset( )
		{
			// Reset rebuilds the flat enumerator and drops any child, so enumeration starts again
			// at the first record of this level.
			this._recordsEnumerator = new FlatRecordsEnumerator( this._records, this._visibleRecordsOnly );

			this._child = null;
			this._currentRecord = null;
		}

		public bool MoveNext( )
		{
			while ( true )
			{
				if ( null != this._child )
				{
					// While a child still has records, they are returned before this level moves
					// on to its next record.
					if ( this._child.MoveNext( ) )
					{
						this._currentRecord = this._child.Current;
						return true;
					}
				}

				// After a child runs out, this holds the last record that child returned; the
				// child already tried to descend into it, so normally no new child is created and
				// control falls through to the next sibling.
				if ( null != this._currentRecord )
				{
					RecordCollectionBase childRecords = null;

					bool createChildEnumerator = false;

					// Within the lowest level field layout only group-by records whose
					// child records belong to that field layout get child enumerators
					if (null != this._lowestLevelFieldLayout &&
						this._lowestLevelFieldLayout == this._currentRecord.FieldLayout)
					{
                        GroupByRecord groupByRecordInLayout = this._currentRecord as GroupByRecord;   
                        if (null != groupByRecordInLayout)
						{
                            RecordCollectionBase grBaseRecords = groupByRecordInLayout.ChildRecordsIfNeeded;
                            
                            if (grBaseRecords != null && this._lowestLevelFieldLayout == grBaseRecords.FieldLayout)
                            {
                                childRecords = grBaseRecords;
							        createChildEnumerator = true;
                            }
						}
					}
					else
					{
						createChildEnumerator = true;
					}

					// Outside the lowest level field layout get the child records the long way
					if (createChildEnumerator && null == childRecords)
					{
						DataRecord dataRecord = this._currentRecord as DataRecord;
						if (dataRecord != null)
						{
							childRecords = dataRecord.ChildRecordsIfAllocated;

							if (null == childRecords &&
								// Use the HasChildrenInternal property so we don't create
								// enumerators for record collections that have not been loaded yet
								dataRecord.HasChildrenInternal)
								childRecords = dataRecord.ChildRecordsInternal;
						}
						else
						{
							// Records that are not data records, such as group-by records outside
							// the lowest layout, give their children through ChildRecordsIfNeeded.
							childRecords = this._currentRecord.ChildRecordsIfNeeded;
						}
					}

					if (createChildEnumerator &&
						childRecords != null)
					{
						this._child = new RecursiveRecordsEnumerator(childRecords, this._lowestLevelFieldLayout, this._visibleRecordsOnly);

						// Clearing the current record lets the next pass start in the new child
						// and keeps this record from being descended into twice.
						this._currentRecord = null;
						continue;
					}
				}

				if ( this._recordsEnumerator.MoveNext( ) )
				{
					this._currentRecord = this._recordsEnumerator.Current;
					this._child = null;
				}
				else
				{
					this._currentRecord = null;
					break;
				}

				if (this._currentRecord != null)
					break;
			}

			return ( null != this._currentRecord );
		}

		public Record Current
		{
			get
			{
				return this._currentRecord;
			}
		}

		#region IEnumerator Members

		object System.Collections.IEnumerator.Current
		{
			get { return this._currentRecord; }
		}

		#endregion
		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion




		internal class Enumerable : IEnumerable<Record>
		{
			private RecordCollectionBase		_records;

			private FieldLayout					_lowestLevelFieldLayout;

			private bool						_visibleRecordsOnly;


			internal Enumerable( RecordCollectionBase records, FieldLayout lowestLevelFieldLayout, bool visibleRecordsOnly )
			{
				GridUtilities.ValidateNotNull(records);
				this._records = records;

				this._lowestLevelFieldLayout = lowestLevelFieldLayout;

				this._visibleRecordsOnly	= visibleRecordsOnly;
			}

			public IEnumerator<Record> GetEnumerator()
			{
				return new RecursiveRecordsEnumerator( this._records, this._lowestLevelFieldLayout, this._visibleRecordsOnly );
			}

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return this.GetEnumerator();
			}

			#endregion
		}


		/// <summary>
		/// Enumerates one collection without descending, applying the visibility filter when asked.
		/// </summary>
		internal class FlatRecordsEnumerator : IEnumerator<Record>
		{
			private RecordCollectionBase	_records;
			private Record					_current;

			private bool					_visibleOnly;
			
			private IEnumerator				_child;


			internal FlatRecordsEnumerator( RecordCollectionBase records, bool visibleOnly )
			{
				GridUtilities.ValidateNotNull(records);
				this._records = records;
				this._visibleOnly = visibleOnly;

				// MeetsCriteriaEnumerator is used for the visible records since it supports Reset.
				// 
				if ( visibleOnly )
					this._child = new GridUtilities.MeetsCriteriaEnumerator<Record>( ((IEnumerable<Record>)this._records).GetEnumerator( ), new GridUtilities.MeetsCriteria_RecordVisible( ) );
				else
					this._child = ((IEnumerable)this._records).GetEnumerator( );
				

				// The constructor calls Reset right away, so the underlying enumerator must
				// support Reset.
				this.Reset();
			}

			public void Reset()
			{
				this._current = null;
				this._child.Reset();
			}

			public bool MoveNext()
			{
				if (this._child.MoveNext())
				{
					// The non-generic enumerator gives back objects, so each one is cast back to
					// Record.
					this._current = (Record)this._child.Current;
					return true;
				}

				this._current = null;
				return false;
			}

			public Record Current
			{
				get
				{
					return this._current;
				}
			}

			#region IEnumerator Members

			object System.Collections.IEnumerator.Current
			{
				get
				{
					return this._current;
				}
			}

			#endregion

			#region IDisposable Members

			public void Dispose()
			{
			}

			#endregion
		}
	}
}
