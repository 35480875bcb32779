using System;
using System.ComponentModel;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	#region RecordFilterCollection

	/// <summary>
	/// The record filters (one per field) of a <see cref="FieldLayout"/> or of a <see cref="RecordManager"/>.
	/// </summary>
	/// <seealso cref="RecordFilter"/>
	/// <seealso cref="FieldLayout.RecordFilters"/>
	/// <seealso cref="RecordManager.RecordFilters"/>
	public class RecordFilterCollection : ObservableCollectionExtended<RecordFilter>
	{
		#region Member Variables

		private object _owner;
		private int _version;

		#endregion //Member Variables

		#region Constructors

		internal RecordFilterCollection( FieldLayout fieldLayout )
		{
			this._owner = fieldLayout;
		}

		internal RecordFilterCollection( RecordManager recordManager )
		{
			this._owner = recordManager;
		}

		#endregion //Constructors

		#region Base class overrides

		/// <summary>
		/// Returns true: the collection tracks its filters.
		/// </summary>
		protected override bool NotifyItemsChanged
		{
			get { return true; }
		}

		/// <summary>
		/// Makes the collection the parent of the added filter.
		/// </summary>
		protected override void OnItemAdded( RecordFilter itemAdded )
		{
			itemAdded.InitializeParentCollection( this, true );

			base.OnItemAdded( itemAdded );

			// a field has one filter: the added one takes the place of an empty one of its field (e.g. a filter cell's)
			Field field = itemAdded.Field;

			foreach ( RecordFilter filter in this )
			{
				if ( filter != itemAdded && null != field && filter.Field == field && !filter.HasConditions )
				{
					this.Remove( filter );
					break;
				}
			}

			if ( itemAdded.HasConditions )
				this.BumpVersion( );
		}

		/// <summary>
		/// Releases the removed filter.
		/// </summary>
		protected override void OnItemRemoved( RecordFilter itemRemoved )
		{
			itemRemoved.InitializeParentCollection( null, false );

			base.OnItemRemoved( itemRemoved );

			if ( itemRemoved.HasConditions )
				this.BumpVersion( );
		}

		#endregion //Base class overrides

		#region Properties

		#region Indexer

		/// <summary>
		/// Returns the record filter of the field, adding one (without conditions) if the collection has none yet.
		/// </summary>
		/// <param name="field">A field of the collection's field layout.</param>
		public RecordFilter this[Field field]
		{
			get
			{
				CoreUtilities.ValidateNotNull( field, "field" );

				foreach ( RecordFilter filter in this )
				{
					if ( filter.Field == field )
						return filter;
				}

				// a field layout's filters are for its own fields (a record manager may hold records of several)
				FieldLayout fl = this._owner as FieldLayout;

				if ( null != fl && field.Owner != fl )
					throw new ArgumentException( DataPresenterBase.GetString( "LE_MismatchedFieldLayoutInRecordFilter", field.Name ), "field" );

				RecordFilter newFilter = new RecordFilter( field );

				this.Add( newFilter );

				return newFilter;
			}
		}

		#endregion //Indexer

		#region FieldLayout

		// The field layout of the fields: the owner, or the field layout of the owning record manager.
		internal FieldLayout FieldLayout
		{
			get
			{
				RecordManager rm = this._owner as RecordManager;

				return null != rm ? rm.FieldLayout : this._owner as FieldLayout;
			}
		}

		#endregion //FieldLayout

		#region HasActiveFilters

		internal bool HasActiveFilters
		{
			get
			{
				foreach ( RecordFilter filter in this )
				{
					if ( filter.HasConditions )
						return true;
				}

				return false;
			}
		}

		#endregion //HasActiveFilters

		#region Owner

		/// <summary>
		/// Returns the owner of the collection: a <see cref="FieldLayout"/> or a <see cref="RecordManager"/>.
		/// </summary>
		public object Owner
		{
			get { return this._owner; }
		}

		#endregion //Owner

		#region Version

		/// <summary>
		/// Returns a number that changes whenever the criteria of a filter of the collection change (the field layout
		/// tracks it by name to filter its records again).
		/// </summary>
		public int Version
		{
			get { return this._version; }
		}

		#endregion //Version

		#endregion //Properties

		#region Methods

		#region BumpVersion

		// Tells the listeners (the resolved filter collections) that the records have to be filtered again.
		internal void BumpVersion( )
		{
			this._version++;

			this.OnPropertyChanged( new PropertyChangedEventArgs( "Version" ) );
		}

		#endregion //BumpVersion

		#region OnFieldLayoutInitialized

		// The fields of the field layout have been (re)created: the filters look their fields up again (by the
		// serialized field id or the name).
		internal void OnFieldLayoutInitialized( )
		{
			foreach ( RecordFilter filter in this )
				filter.InitializeParentCollection( this, true );

			this.BumpVersion( );
		}

		#endregion //OnFieldLayoutInitialized

		#region ShouldSerialize

		// True if a filter has conditions.
		internal bool ShouldSerialize( )
		{
			return this.HasActiveFilters;
		}

		#endregion //ShouldSerialize

		#region SynchronizeTreeFilters

		// In a tree view the field layouts of the levels share the filters of the field layout they are aligned with:
		// takes the conditions of its filters for the mapped fields of this collection's field layout.
		internal void SynchronizeTreeFilters( )
		{
			FieldLayout fl = this.FieldLayout;
			FieldLayout alignmentLayout = null != fl ? fl.AlignmentFieldLayout : null;

			if ( null == alignmentLayout || alignmentLayout == fl )
				return;

			RecordFilterCollection source = alignmentLayout.RecordFiltersIfAllocated;

			foreach ( RecordFilter filter in this )
			{
				if ( filter.HasConditions )
					filter.Clear( );
			}

			if ( null == source )
				return;

			foreach ( RecordFilter sourceFilter in source )
			{
				Field sourceField = sourceFilter.Field;
				Field field = null != sourceField && sourceFilter.HasConditions ? sourceField.GetMappedFieldInTree( fl ) : null;

				if ( null != field )
					this[field].InitializeFrom( sourceFilter, true, false );
			}
		}

		#endregion //SynchronizeTreeFilters

		#endregion //Methods
	}

	#endregion //RecordFilterCollection
}
