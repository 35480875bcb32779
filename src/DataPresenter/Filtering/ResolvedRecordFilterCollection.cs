using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	#region ResolvedRecordFilterCollection

	/// <summary>
	/// The record filters that apply to the records of a <see cref="RecordManager"/>: per field layout, those of the
	/// field layout (<see cref="RecordFilterScope.AllRecords"/>) or those of the record manager. Its
	/// <see cref="Version"/> changes whenever the criteria change, and the records are filtered again.
	/// </summary>
	/// <seealso cref="FilterRecord.Filters"/>
	public partial class ResolvedRecordFilterCollection : DependencyObject, IWeakEventListener
	{
		#region Member Variables

		private RecordManager _recordManager;
		private HashSet<RecordFilterCollection> _listenedCollections = new HashSet<RecordFilterCollection>( );

		#endregion //Member Variables

		#region Constructor

		internal ResolvedRecordFilterCollection( RecordManager recordManager )
		{
			CoreUtilities.ValidateNotNull( recordManager, "recordManager" );

			this._recordManager = recordManager;

			this.ListenTo( recordManager.RecordFilters );

			if ( null != recordManager.FieldLayout )
				this.ListenTo( recordManager.FieldLayout.RecordFilters );
		}

		#endregion //Constructor

		#region Properties

		#region RecordManager

		/// <summary>
		/// Returns the record manager whose records the filters apply to.
		/// </summary>
		public RecordManager RecordManager
		{
			get { return this._recordManager; }
		}

		#endregion //RecordManager

		#region Version

		/// <summary>
		/// Identifies the <see cref="Version"/> dependency property
		/// </summary>
		public static readonly DependencyProperty VersionProperty = DependencyProperty.Register( "Version",
			typeof( int ), typeof( ResolvedRecordFilterCollection ), new FrameworkPropertyMetadata( 0, new PropertyChangedCallback( OnVersionChanged ) ) );

		private static void OnVersionChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			ResolvedRecordFilterCollection filters = (ResolvedRecordFilterCollection)d;

			DirtyViewableRecords( filters._recordManager.CurrentInternal );
		}

		/// <summary>
		/// Returns a number that changes whenever the filter criteria of the records change.
		/// </summary>
		/// <seealso cref="VersionProperty"/>
		public int Version
		{
			get { return (int)this.GetValue( ResolvedRecordFilterCollection.VersionProperty ); }
		}

		#endregion //Version

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region GetRecordFilters

		/// <summary>
		/// Returns the record filters that apply to the records of the field layout.
		/// </summary>
		/// <param name="fieldLayout">The field layout of the records.</param>
		/// <param name="create">True to allocate the collection if it hasn't been; false to return null then.</param>
		public RecordFilterCollection GetRecordFilters( FieldLayout fieldLayout, bool create )
		{
			CoreUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );

			RecordFilterCollection filters;

			if ( RecordFilterScope.AllRecords == this.GetRecordFilterScopeResolved( fieldLayout ) )
				filters = create ? fieldLayout.RecordFilters : fieldLayout.RecordFiltersIfAllocated;
			else
				filters = create ? this._recordManager.RecordFilters : this._recordManager.RecordFiltersIfAllocated;

			if ( null != filters )
				this.ListenTo( filters );

			return filters;
		}

		#endregion //GetRecordFilters

		#region GetRecordFilterScopeResolved

		/// <summary>
		/// Returns which filters apply to the records of the field layout: the field layout's setting; by default those of
		/// the field layout for the root records and those of the record manager for child records.
		/// </summary>
		/// <param name="fieldLayout">The field layout of the records.</param>
		public RecordFilterScope GetRecordFilterScopeResolved( FieldLayout fieldLayout )
		{
			RecordFilterScope scope = fieldLayout.RecordFilterScopeResolvedDefault;

			if ( RecordFilterScope.Default != scope )
				return scope;

			return null == this._recordManager.ParentRecord ? RecordFilterScope.AllRecords : RecordFilterScope.SiblingDataRecords;
		}

		#endregion //GetRecordFilterScopeResolved

		#region HasActiveFilter

		/// <summary>
		/// Returns true if the record filter of the field has conditions.
		/// </summary>
		/// <param name="field">The field.</param>
		public bool HasActiveFilter( Field field )
		{
			FieldLayout fl = null != field ? field.Owner : null;
			RecordFilterCollection filters = null != fl ? this.GetRecordFilters( fl, false ) : null;

			if ( null != filters )
			{
				foreach ( RecordFilter filter in filters )
				{
					if ( filter.HasConditions && filter.Field == field )
						return true;
				}
			}

			return false;
		}

		#endregion //HasActiveFilter

		#region HasActiveFilters

		/// <summary>
		/// Returns true if a record filter of a field of the field layout has conditions, or the field layout has cross-field filters.
		/// </summary>
		/// <param name="fieldLayout">The field layout of the records.</param>
		public bool HasActiveFilters( FieldLayout fieldLayout )
		{
			RecordFilterCollection filters = this.GetRecordFilters( fieldLayout, false );

			if ( null != filters )
			{
				foreach ( RecordFilter filter in filters )
				{
					if ( filter.HasConditions && null != filter.Field && filter.Field.Owner == fieldLayout )
						return true;
				}
			}

			CrossFieldRecordFilterGroup crossFieldFilters = this._recordManager.GetCrossFieldRecordFilters( fieldLayout );

			return null != crossFieldFilters && crossFieldFilters.Filters.Count > 0;
		}

		#endregion //HasActiveFilters

		#endregion //Public Methods

		#region Internal Methods

		#region BumpVersion

		// Makes the records be filtered again.
		internal void BumpVersion( )
		{
			this.SetValue( VersionProperty, this.Version + 1 );
		}

		#endregion //BumpVersion

		#region DoesFilterCriteriaUseAllValues

		// True if a change of the record's value of the field (any field when null) can change whether other records
		// are filtered in: a condition of the field's filter depends on the values of all the records.
		internal bool DoesFilterCriteriaUseAllValues( Field fieldContext, DataRecord recordContext )
		{
			FieldLayout fl = null != recordContext ? recordContext.FieldLayout
				: null != fieldContext ? fieldContext.Owner : this._recordManager.FieldLayout;

			RecordFilterCollection filters = null != fl ? this.GetRecordFilters( fl, false ) : null;

			if ( null != filters )
			{
				foreach ( RecordFilter filter in filters )
				{
					if ( ( null == fieldContext || filter.Field == fieldContext ) && filter.UsesAllValues( ) )
						return true;
				}
			}

			return false;
		}

		#endregion //DoesFilterCriteriaUseAllValues

		#region OnFieldLayoutAdded

		// The record manager got (another) field layout: its filters apply now.
		internal void OnFieldLayoutAdded( FieldLayout fieldLayout )
		{
			this.GetRecordFilters( fieldLayout, true );
			this.BumpVersion( );
		}

		#endregion //OnFieldLayoutAdded

		#endregion //Internal Methods

		#region Private Methods

		#region DirtyViewableRecords

		// Rebuilds the viewable records of the collection and of the nested group-by records: their filter states are
		// then evaluated again for the new version.
		private static void DirtyViewableRecords( RecordCollectionBase records )
		{
			if ( null == records )
				return;

			ViewableRecordCollection viewableRecords = records.ViewableRecordsIfAllocated;

			if ( null != viewableRecords && !viewableRecords.IsEvaluatingFilters )
				viewableRecords.RaiseChangeEvents( true );

			foreach ( Record record in records.SparseArray.ToArray( false ) )
			{
				if ( record is GroupByRecord )
					DirtyViewableRecords( record.ChildRecordsInternal );
			}
		}

		#endregion //DirtyViewableRecords

		#region ListenTo

		private void ListenTo( RecordFilterCollection filters )
		{
			if ( this._listenedCollections.Add( filters ) )
				PropertyChangedEventManager.AddListener( filters, this, "Version" );
		}

		#endregion //ListenTo

		#endregion //Private Methods

		#endregion //Methods

		#region IWeakEventListener Members

		bool IWeakEventListener.ReceiveWeakEvent( Type managerType, object sender, EventArgs e )
		{
			if ( typeof( PropertyChangedEventManager ) != managerType )
				return false;

			// only a collection whose filters apply now changes the criteria
			RecordFilterCollection filters = sender as RecordFilterCollection;
			FieldLayout fl = null != filters ? filters.FieldLayout : null;

			if ( null != fl && filters == this.GetRecordFilters( fl, false ) )
				this.BumpVersion( );

			return true;
		}

		#endregion //IWeakEventListener Members

		#region FieldFilterInfo

		/// <summary>
		/// A field with the record manager whose records its filter UI applies to, and the record filter it edits.
		/// </summary>
		internal sealed class FieldFilterInfo
		{
			private ResolvedRecordFilterCollection _filters;
			private Field _field;

			internal FieldFilterInfo( ResolvedRecordFilterCollection filters, Field field )
			{
				this._filters = filters;
				this._field = field;
			}

			internal Field Field
			{
				get { return this._field; }
			}

			// The filter of the field in the filters that apply now (created if needed).
			internal RecordFilter RecordFilter
			{
				get { return this._filters.GetRecordFilters( this._field.Owner, true )[this._field]; }
			}

			internal RecordManager RecordManager
			{
				get { return this._filters.RecordManager; }
			}
		}

		#endregion //FieldFilterInfo

		#region AlternatBindingValueHolder

		/// <summary>
		/// Evaluates the alternate binding of a field (one that does not bind by name) against a data item.
		/// </summary>
		internal sealed class AlternatBindingValueHolder : FrameworkElement
		{
			internal static readonly DependencyProperty ValueProperty = DependencyProperty.Register( "Value",
				typeof( object ), typeof( AlternatBindingValueHolder ), new FrameworkPropertyMetadata( null ) );

			private BindingBase _binding;

			private AlternatBindingValueHolder( )
			{
			}

			// Returns a holder of the field's alternate binding (or of the binding path of an UnboundField) evaluated
			// against the data item, or null if the field has neither.
			internal static AlternatBindingValueHolder Create( Field field, object dataItem )
			{
				BindingBase binding = null != field ? field.AlternateBinding : null;
				PropertyPath path = null != field ? field.GetValue( UnboundField.BindingPathProperty ) as PropertyPath : null;

				if ( null == binding && null != path )
					binding = new Binding { Path = path, Mode = (BindingMode)field.GetValue( UnboundField.BindingModeProperty ) };

				if ( null == binding )
					return null;

				AlternatBindingValueHolder holder = new AlternatBindingValueHolder( );

				holder._binding = binding;
				holder.DataContext = dataItem;
				holder.SetBinding( ValueProperty, binding );

				return holder;
			}

			// The binding the holder evaluates.
			internal BindingBase Binding
			{
				get { return this._binding; }
			}

			// The value of the binding for the data item.
			internal object Value
			{
				get { return this.GetValue( ValueProperty ); }
				set { this.SetCurrentValue( ValueProperty, value ); }
			}
		}

		#endregion //AlternatBindingValueHolder
	}

	#endregion //ResolvedRecordFilterCollection
}
