using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Applies the sorted and group-by fields of a field layout to the data source's collection view (as
	/// <see cref="SortDescription"/>s and <see cref="PropertyGroupDescription"/>s) when the record manager sorts or
	/// groups through the collection view, and builds the group-by records from the view's groups.
	/// </summary>
	internal class SortedFieldsToCollectionViewSynchronizer
	{
		#region Member Variables

		internal readonly FieldLayout _fieldLayout;

		private RecordManager _recordManager;
		private ICollectionView _view;
		private bool _isUpdatingCollectionView;
		private bool _isSynchingInProgress;
		private bool _hasGroupByFields;
		private bool _hasNonGroupBySortFields;
		private bool _isDisposed;

		// the descriptions this synchronizer put on the view (so that only those are taken away again)
		private List<SortDescription> _appliedSortDescriptions = new List<SortDescription>( );
		private List<GroupDescription> _appliedGroupDescriptions = new List<GroupDescription>( );

		#endregion //Member Variables

		#region Constructor

		private SortedFieldsToCollectionViewSynchronizer( RecordManager recordManager, ICollectionView view )
		{
			this._recordManager = recordManager;
			this._fieldLayout = recordManager.FieldLayout;
			this._view = view;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns true if the records are grouped through the collection view's groups.
		/// </summary>
		internal bool HasGroupByFields
		{
			get { return this._hasGroupByFields; }
		}

		/// <summary>
		/// Returns true if the collection view sorts by fields other than the group-by fields.
		/// </summary>
		internal bool HasNonGroupBySortFields
		{
			get { return this._hasNonGroupBySortFields; }
		}

		/// <summary>
		/// Returns true while <see cref="Synchronize"/> runs.
		/// </summary>
		internal bool IsCollectionViewSynchingInProgress
		{
			get { return this._isSynchingInProgress; }
		}

		/// <summary>
		/// Returns true while the sort and group descriptions of the collection view are being changed (the view then
		/// raises resets that the record manager should not treat as data changes).
		/// </summary>
		internal bool IsUpdatingCollectionView
		{
			get { return this._isUpdatingCollectionView; }
		}

		#endregion //Properties

		#region Methods

		#region CreateHelper

		/// <summary>
		/// Creates the synchronizer for the record manager's field layout and collection view.
		/// </summary>
		internal static SortedFieldsToCollectionViewSynchronizer CreateHelper( RecordManager recordManager )
		{
			if ( null == recordManager )
				throw new ArgumentNullException( "recordManager" );

			return new SortedFieldsToCollectionViewSynchronizer( recordManager, VUtils.GetCollectionView( recordManager ) );
		}

		#endregion //CreateHelper

		#region Dispose

		/// <summary>
		/// Takes the descriptions this synchronizer applied off the collection view and stops the synchronization of the
		/// group-by records with the view's groups.
		/// </summary>
		internal void Dispose( )
		{
			if ( this._isDisposed )
				return;

			this._isDisposed = true;

			GroupByRecordCollection groups = this._recordManager.GroupsInternal;

			if ( null != groups && null != groups._groupsSynchronizer )
			{
				groups._groupsSynchronizer._disposable.Dispose( );
				groups._groupsSynchronizer.Dispose( false );
				groups._groupsSynchronizer = null;
			}

			if ( null != this._view && ( this._appliedSortDescriptions.Count > 0 || this._appliedGroupDescriptions.Count > 0 ) )
			{
				this._isUpdatingCollectionView = true;

				try
				{
					using ( this._view.DeferRefresh( ) )
					{
						if ( this._view.CanSort )
						{
							foreach ( SortDescription sd in this._appliedSortDescriptions )
								this._view.SortDescriptions.Remove( sd );
						}

						if ( this._view.CanGroup && null != this._view.GroupDescriptions )
						{
							foreach ( GroupDescription gd in this._appliedGroupDescriptions )
								this._view.GroupDescriptions.Remove( gd );
						}
					}
				}
				finally
				{
					this._isUpdatingCollectionView = false;
				}
			}

			this._appliedSortDescriptions.Clear( );
			this._appliedGroupDescriptions.Clear( );
			this._hasGroupByFields = false;
			this._hasNonGroupBySortFields = false;
		}

		#endregion //Dispose

		#region Synchronize

		/// <summary>
		/// Puts the field layout's sorted and group-by fields on the collection view and, when the view groups, builds the
		/// group-by records from its groups.
		/// </summary>
		/// <param name="verifyGroups">True to synchronize the group-by records with the view's groups.</param>
		/// <param name="groupViaCollectionView">False to not group through the view even when the evaluation mode asks
		/// for it (e.g. for exports, which group the records themselves); null to follow the evaluation mode.</param>
		internal void Synchronize( bool verifyGroups, bool? groupViaCollectionView )
		{
			ICollectionView view = this._view;
			FieldLayout fl = this._fieldLayout;

			this._hasGroupByFields = false;
			this._hasNonGroupBySortFields = false;

			if ( this._isDisposed || null == view || null == fl )
				return;

			RecordManager rm = this._recordManager;
			bool wantSort = SortEvaluationMode.UseCollectionView == rm.SortEvaluationModeResolved;
			bool wantGroup = GroupByEvaluationMode.UseCollectionView == rm.GroupByEvaluationModeResolved && false != groupViaCollectionView;

			List<FieldSortDescription> groupByFields = new List<FieldSortDescription>( );
			List<FieldSortDescription> sortFields = new List<FieldSortDescription>( );

			foreach ( FieldSortDescription fsd in fl.SortedFields )
			{
				if ( null == fsd || string.IsNullOrEmpty( VUtils.GetPropertyName( fsd ) ) )
					continue;

				if ( fsd.IsGroupBy )
					groupByFields.Add( fsd );
				else
					sortFields.Add( fsd );
			}

			bool canSort = view.CanSort;
			bool canGroup = view.CanGroup && null != view.GroupDescriptions;

			// the view sorts the groups by the group-by fields and, when sorting through it, by the other sorted fields
			List<SortDescription> sortDescriptions = new List<SortDescription>( );

			if ( canSort )
			{
				if ( wantGroup && canGroup )
				{
					foreach ( FieldSortDescription fsd in groupByFields )
						sortDescriptions.Add( new SortDescription( VUtils.GetPropertyName( fsd ), fsd.Direction ) );
				}

				if ( wantSort )
				{
					foreach ( FieldSortDescription fsd in sortFields )
						sortDescriptions.Add( new SortDescription( VUtils.GetPropertyName( fsd ), fsd.Direction ) );
				}
			}

			List<GroupDescription> groupDescriptions = new List<GroupDescription>( );

			if ( wantGroup && canGroup )
			{
				foreach ( FieldSortDescription fsd in groupByFields )
					groupDescriptions.Add( new PropertyGroupDescription( VUtils.GetPropertyName( fsd ) ) );
			}

			this._isSynchingInProgress = true;

			try
			{
				if ( !this.AreSortDescriptionsApplied( sortDescriptions ) || !this.AreGroupDescriptionsApplied( groupDescriptions ) )
					this.ApplyDescriptions( sortDescriptions, groupDescriptions );

				this._hasNonGroupBySortFields = wantSort && canSort && sortFields.Count > 0;
				this._hasGroupByFields = wantGroup && canGroup && groupByFields.Count > 0;

				if ( verifyGroups )
				{
					GroupByRecordCollection groups = rm.Groups;
					ReadOnlyObservableCollection<object> viewGroups = view.Groups;

					if ( this._hasGroupByFields && null != viewGroups )
					{
						VUtils.CreateGroupByRecordsSynchronizerHelper( this, groups, viewGroups );
					}
					else if ( null != groups._groupsSynchronizer )
					{
						// grouping through the view stopped
						groups._groupsSynchronizer.Dispose( false );
						groups._groupsSynchronizer = null;
					}
				}
			}
			finally
			{
				this._isSynchingInProgress = false;
			}
		}

		#endregion //Synchronize

		#region Private Methods

		private void ApplyDescriptions( List<SortDescription> sortDescriptions, List<GroupDescription> groupDescriptions )
		{
			ICollectionView view = this._view;

			this._isUpdatingCollectionView = true;

			try
			{
				using ( view.DeferRefresh( ) )
				{
					if ( view.CanSort )
					{
						foreach ( SortDescription sd in this._appliedSortDescriptions )
							view.SortDescriptions.Remove( sd );

						foreach ( SortDescription sd in sortDescriptions )
							view.SortDescriptions.Add( sd );
					}

					if ( view.CanGroup && null != view.GroupDescriptions )
					{
						foreach ( GroupDescription gd in this._appliedGroupDescriptions )
							view.GroupDescriptions.Remove( gd );

						foreach ( GroupDescription gd in groupDescriptions )
							view.GroupDescriptions.Add( gd );
					}
				}
			}
			finally
			{
				this._isUpdatingCollectionView = false;
			}

			this._appliedSortDescriptions = sortDescriptions;
			this._appliedGroupDescriptions = groupDescriptions;
		}

		private bool AreGroupDescriptionsApplied( List<GroupDescription> groupDescriptions )
		{
			if ( groupDescriptions.Count != this._appliedGroupDescriptions.Count )
				return false;

			ObservableCollection<GroupDescription> current = this._view.GroupDescriptions;

			for ( int i = 0; i < groupDescriptions.Count; i++ )
			{
				PropertyGroupDescription wanted = groupDescriptions[i] as PropertyGroupDescription;
				PropertyGroupDescription applied = this._appliedGroupDescriptions[i] as PropertyGroupDescription;

				if ( null == wanted || null == applied || wanted.PropertyName != applied.PropertyName )
					return false;

				// the application may have taken it off the view
				if ( null == current || !current.Contains( applied ) )
					return false;
			}

			return true;
		}

		private bool AreSortDescriptionsApplied( List<SortDescription> sortDescriptions )
		{
			if ( sortDescriptions.Count != this._appliedSortDescriptions.Count )
				return false;

			SortDescriptionCollection current = this._view.SortDescriptions;

			for ( int i = 0; i < sortDescriptions.Count; i++ )
			{
				if ( sortDescriptions[i] != this._appliedSortDescriptions[i] )
					return false;

				if ( null == current || !current.Contains( sortDescriptions[i] ) )
					return false;
			}

			return true;
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
