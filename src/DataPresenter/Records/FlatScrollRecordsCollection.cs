using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The records of a <see cref="RecordManager"/> and all their expanded descendants as one flat list, in scroll
	/// order: the item at index i is the record at overall scroll position i. Flat views show this list.
	/// </summary>
	internal class FlatScrollRecordsCollection : RecordListBase, INotifyCollectionChanged, INotifyPropertyChanged
	{
		#region Member Variables

		private RecordManager _recordManager;
		private ViewableRecordCollection _viewableRecords;
		private NotifyCollectionChangedEventHandler _collectionChanged;
		private PropertyChangedEventHandler _propertyChanged;
		private List<Record> _lastRecords;

		#endregion //Member Variables

		#region Constructor

		internal FlatScrollRecordsCollection( RecordManager recordManager )
		{
			if ( null == recordManager )
				throw new ArgumentNullException( "recordManager" );

			this._recordManager = recordManager;
		}

		#endregion //Constructor

		#region Events

		/// <summary>
		/// Occurs when the records change: the records between those that stay at the start and at the end are removed and
		/// added one at a time, so the records that stay keep their presenters (a reset when none stays).
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged
		{
			add
			{
				this._collectionChanged += value;
				this.HookUnhook( );
			}
			remove
			{
				this._collectionChanged -= value;
				this.HookUnhook( );
			}
		}

		/// <summary>
		/// Occurs when Count changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				this._propertyChanged += value;
				this.HookUnhook( );
			}
			remove
			{
				this._propertyChanged -= value;
				this.HookUnhook( );
			}
		}

		#endregion //Events

		#region Properties

		/// <summary>
		/// Returns the number of scroll positions of the record manager's records.
		/// </summary>
		public override int Count
		{
			get
			{
				ViewableRecordCollection records = this._recordManager.ViewableRecords;

				return null != records ? records.ScrollCount : 0;
			}
		}

		/// <summary>
		/// Returns the record at the specified scroll position.
		/// </summary>
		public override Record this[int index]
		{
			get
			{
				if ( index < 0 || index >= this.Count )
					throw new ArgumentOutOfRangeException( "index" );

				return this._recordManager.ViewableRecords.GetRecordAtScrollPosition( index );
			}
		}

		/// <summary>
		/// Returns the record manager whose records are listed.
		/// </summary>
		internal RecordManager RecordManager
		{
			get { return this._recordManager; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Enumerates the records in scroll order.
		/// </summary>
		public override IEnumerator<Record> GetEnumerator( )
		{
			ViewableRecordCollection records = this._recordManager.ViewableRecords;

			if ( null == records )
				yield break;

			for ( int i = 0, count = records.ScrollCount; i < count; i++ )
				yield return records.GetRecordAtScrollPosition( i );
		}

		/// <summary>
		/// Returns the overall scroll position of the record, or -1.
		/// </summary>
		public override int IndexOf( Record item )
		{
			if ( null == item || item.RecordManager == null )
				return -1;

			// the record must belong to this record manager or one of its descendants
			RecordManager rm = item.RecordManager;

			while ( null != rm && rm != this._recordManager )
			{
				Record parent = rm.ParentRecord;
				rm = null != parent ? parent.RecordManager : null;
			}

			if ( null == rm )
				return -1;

			int position = item.OverallScrollPosition;

			return position >= 0 && position < this.Count && this[position] == item ? position : -1;
		}

		private void HookUnhook( )
		{
			bool hook = null != this._collectionChanged || null != this._propertyChanged;
			ViewableRecordCollection records = hook ? this._recordManager.ViewableRecords : null;
			INotifyPropertyChanged rm = this._recordManager as INotifyPropertyChanged;

			if ( records == this._viewableRecords )
				return;

			if ( null != this._viewableRecords )
			{
				this._viewableRecords.CollectionChanged -= this.OnViewableRecordsCollectionChanged;
				this._viewableRecords.PropertyChanged -= this.OnViewableRecordsPropertyChanged;

				if ( null != rm && !hook )
					rm.PropertyChanged -= this.OnRecordManagerPropertyChanged;
			}

			if ( null != records )
			{
				records.CollectionChanged += this.OnViewableRecordsCollectionChanged;
				records.PropertyChanged += this.OnViewableRecordsPropertyChanged;

				if ( null != rm && null == this._viewableRecords )
					rm.PropertyChanged += this.OnRecordManagerPropertyChanged;
			}

			// the records the listeners start from, which the changes are reported against
			if ( null == this._viewableRecords || null == records )
				this._lastRecords = null != records ? new List<Record>( this ) : null;

			this._viewableRecords = records;
		}

		private void OnRecordManagerPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			// the records shown switch between the sorted records and the groups
			if ( e.PropertyName == "Current" || e.PropertyName == "Sorted" || e.PropertyName == "Groups" || string.IsNullOrEmpty( e.PropertyName ) )
			{
				this.HookUnhook( );
				this.RaiseChanges( );
			}
		}

		private void OnViewableRecordsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			this.RaiseChanges( );
		}

		private void OnViewableRecordsPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( e.PropertyName == "ScrollCount" )
				this.RaiseChanges( );
		}

		// Reports the records as they are now against those last reported; the list is read before the last reported
		// records are, since reading it may evaluate the filters, which reports the change first.
		private void RaiseChanges( )
		{
			NotifyCollectionChangedEventHandler handler = this._collectionChanged;
			List<Record> newRecords = new List<Record>( this );
			List<Record> oldRecords = this._lastRecords;
			int start = 0, oldEnd = null != oldRecords ? oldRecords.Count : 0, newEnd = newRecords.Count;

			this._lastRecords = newRecords;

			while ( start < oldEnd && start < newEnd && oldRecords[start] == newRecords[start] )
				start++;

			while ( oldEnd > start && newEnd > start && oldRecords[oldEnd - 1] == newRecords[newEnd - 1] )
			{
				oldEnd--;
				newEnd--;
			}

			if ( null != handler && ( null == oldRecords || ( 0 == start && oldEnd == oldRecords.Count ) ) )
				handler( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
			else if ( null != handler )
			{
				// each removed at the first changed index, so that the index lies within the list as it is now
				for ( int i = start; i < oldEnd; i++ )
					handler( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Remove, oldRecords[i], start ) );

				for ( int i = start; i < newEnd; i++ )
					handler( this, new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Add, newRecords[i], i ) );
			}

			if ( null == oldRecords || oldRecords.Count != newRecords.Count )
			{
				PropertyChangedEventHandler propertyHandler = this._propertyChanged;

				if ( null != propertyHandler )
				{
					propertyHandler( this, new PropertyChangedEventArgs( "Count" ) );
					propertyHandler( this, new PropertyChangedEventArgs( "Item[]" ) );
				}
			}
		}

		#endregion //Methods
	}
}
