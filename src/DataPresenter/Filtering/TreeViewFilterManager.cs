using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Infragistics.Windows.DataPresenter
{
	internal partial class GridUtilities
	{
		#region TreeViewFilterManager

		/// <summary>
		/// Filters a tree view: walks the records in the background, a slice of root records at a time, and keeps the
		/// filtered out records that have filtered in descendants visible and expanded so that those descendants show.
		/// </summary>
		internal sealed class TreeViewFilterManager
		{
			#region Member Variables

			private const int TicksPerTimerSlice = 50;

			private DataPresenterBase _dataPresenter;
			private DispatcherTimer _timer;
			private List<Record> _rootRecords;
			private int _nextRootIndex;
			private bool _isActive;

			#endregion //Member Variables

			#region Constructor

			internal TreeViewFilterManager( DataPresenterBase dataPresenter )
			{
				this._dataPresenter = dataPresenter;
			}

			#endregion //Constructor

			#region IsActive

			// True while records remain to be processed.
			internal bool IsActive
			{
				get { return this._isActive; }
			}

			#endregion //IsActive

			#region Methods

			#region ProcessRecords

			// Processes root records (with their descendants) for up to maxTicksPerSlice milliseconds; returns true if
			// records remain to be processed.
			internal bool ProcessRecords( int maxTicksPerSlice )
			{
				if ( !this._isActive )
					return false;

				int start = Environment.TickCount;

				while ( this._nextRootIndex < this._rootRecords.Count )
				{
					ProcessRecord( this._rootRecords[this._nextRootIndex++] );

					if ( Environment.TickCount - start >= maxTicksPerSlice )
						break;
				}

				if ( this._nextRootIndex >= this._rootRecords.Count )
					this.Stop( );

				return this._isActive;
			}

			#endregion //ProcessRecords

			#region Start

			// (Re)starts processing all the records from the first root record.
			internal void Start( )
			{
				RecordCollectionBase roots = this._dataPresenter.RecordManager.CurrentInternal;

				this._rootRecords = null != roots ? new List<Record>( roots ) : new List<Record>( );
				this._nextRootIndex = 0;
				this._isActive = true;

				this.VerifyTimer( );
			}

			#endregion //Start

			#region Stop

			internal void Stop( )
			{
				this._isActive = false;
				this._rootRecords = null;

				this.VerifyTimer( );
			}

			#endregion //Stop

			#region VerifyTimer

			// The timer runs while records remain to be processed, except while the data presenter exports.
			internal void VerifyTimer( )
			{
				bool run = this._isActive && !this._dataPresenter.IsExporting;

				if ( run && null == this._timer )
				{
					this._timer = new DispatcherTimer( DispatcherPriority.Background, this._dataPresenter.Dispatcher );
					this._timer.Interval = TimeSpan.FromMilliseconds( 10 );
					this._timer.Tick += delegate( object sender, EventArgs e ) { this.ProcessRecords( TicksPerTimerSlice ); };
				}

				if ( null != this._timer && run != this._timer.IsEnabled )
					this._timer.IsEnabled = run;
			}

			#endregion //VerifyTimer

			#region ProcessRecord

			// Returns true if the record or one of its descendants is filtered in. A filtered out record with filtered in
			// descendants stays visible, and while filters are active it is expanded to reveal them (and collapsed again
			// once it no longer needs to be, if the filtering expanded it).
			private static bool ProcessRecord( Record record )
			{
				RecordManager rm = record.RecordManager;

				// the filters of the record's manager have to exist for its records to be filtered
				ResolvedRecordFilterCollection filters = null != rm ? rm.RecordFiltersResolved : null;

				bool isFilteredIn = record is DataRecord && !record.InternalIsFilteredOut_Verify;
				bool anyDescendantFilteredIn = false;
				RecordCollectionBase children = record.ChildRecordsInternal;

				if ( null != children )
				{
					foreach ( Record child in children )
					{
						if ( ProcessRecord( child ) )
							anyDescendantFilteredIn = true;
					}
				}

				record.SetIsVisibleWhenFilteredOut( anyDescendantFilteredIn, true );

				bool filtersActive = null != filters && null != record.FieldLayout && filters.HasActiveFilters( record.FieldLayout );

				record.ExpandCollapse( filtersActive && anyDescendantFilteredIn, false, true );

				return isFilteredIn || anyDescendantFilteredIn;
			}

			#endregion //ProcessRecord

			#endregion //Methods
		}

		#endregion //TreeViewFilterManager
	}
}
