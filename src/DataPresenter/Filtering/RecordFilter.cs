using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region RecordFilter

	/// <summary>
	/// The filter conditions of one field: a record is filtered in when its value of the <see cref="Field"/> meets the
	/// <see cref="Conditions"/>.
	/// </summary>
	/// <seealso cref="RecordFilterCollection"/>
	/// <seealso cref="FieldLayout.RecordFilters"/>
	/// <seealso cref="RecordManager.RecordFilters"/>
	public class RecordFilter : PropertyChangeNotifier
	{
		#region Member Variables

		private Field _field;
		private string _fieldName;

		// used for serialization: takes priority over the field name when the field is resolved
		internal int _serializedFieldId = -1;

		private ConditionGroup _conditions = new ConditionGroup( );
		private RecordFilterCollection _parentCollection;
		private bool _isInParentCollection;
		private bool _isInitializing;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="RecordFilter"/>; set its <see cref="FieldName"/> or <see cref="Field"/>.
		/// </summary>
		public RecordFilter( )
		{
			this._conditions.CollectionChanged += new NotifyCollectionChangedEventHandler( this.OnConditionsCollectionChanged );
			( (INotifyPropertyChanged)this._conditions ).PropertyChanged += new PropertyChangedEventHandler( this.OnConditionsPropertyChanged );
		}

		/// <summary>
		/// Initializes a new <see cref="RecordFilter"/> for the field.
		/// </summary>
		/// <param name="field">The field whose values are filtered.</param>
		public RecordFilter( Field field )
			: this( )
		{
			this._field = field;
			this._fieldName = null != field ? field.Name : null;
		}

		#endregion //Constructors

		#region Properties

		#region Conditions

		/// <summary>
		/// Returns the conditions that the field's value of a record must meet.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ConditionGroup Conditions
		{
			get { return this._conditions; }
		}

		#endregion //Conditions

		#region Field

		/// <summary>
		/// Returns or sets the field whose values are filtered; when only the <see cref="FieldName"/> is set, the field is
		/// looked up in the field layout of the <see cref="ParentCollection"/>.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false )]
		public Field Field
		{
			get
			{
				if ( null == this._field )
					this.ResolveField( null != this._parentCollection ? this._parentCollection.FieldLayout : null );

				return this._field;
			}
			set
			{
				if ( value != this._field )
				{
					this._field = value;
					this._fieldName = null != value ? value.Name : null;
					this._serializedFieldId = -1;

					this.RaisePropertyChangedEvent( "Field" );
					this.RaisePropertyChangedEvent( "FieldName" );

					this.BumpVersion( );
				}
			}
		}

		#endregion //Field

		#region FieldName

		/// <summary>
		/// Returns or sets the name of the field whose values are filtered.
		/// </summary>
		[DefaultValue( null )]
		public string FieldName
		{
			get { return this._fieldName; }
			set
			{
				if ( value != this._fieldName )
				{
					this._fieldName = value;
					this._field = null;
					this._serializedFieldId = -1;

					this.RaisePropertyChangedEvent( "FieldName" );
					this.RaisePropertyChangedEvent( "Field" );

					this.BumpVersion( );
				}
			}
		}

		#endregion //FieldName

		#region HasConditions

		/// <summary>
		/// Returns true if the filter has conditions, i.e. it filters records out.
		/// </summary>
		public bool HasConditions
		{
			get { return this._conditions.Count > 0; }
		}

		#endregion //HasConditions

		#region ParentCollection

		/// <summary>
		/// Returns the collection the filter belongs to (for a clone, the collection of the filter it was cloned from).
		/// </summary>
		public RecordFilterCollection ParentCollection
		{
			get { return this._parentCollection; }
		}

		#endregion //ParentCollection

		#region DataPresenter

		private DataPresenterBase DataPresenter
		{
			get
			{
				Field field = this.Field;
				FieldLayout fl = null != field ? field.Owner : null != this._parentCollection ? this._parentCollection.FieldLayout : null;

				return null != fl ? fl.DataPresenter : null;
			}
		}

		#endregion //DataPresenter

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region Clear

		/// <summary>
		/// Removes the conditions of the filter.
		/// </summary>
		public void Clear( )
		{
			this.Clear( false );
		}

		// Removes the conditions; a user action raises the RecordFilterChanging/Changed events and can be undone.
		internal void Clear( bool userAction )
		{
			if ( !this.HasConditions )
				return;

			if ( userAction )
				this.ApplyUserChange( new ConditionGroup( ) );
			else
				this._conditions.Clear( );
		}

		#endregion //Clear

		#region ToString

		/// <summary>
		/// Returns the field name and a description of the conditions.
		/// </summary>
		public override string ToString( )
		{
			return string.Format( "{0}: {1}", this._fieldName, this._conditions );
		}

		#endregion //ToString

		#endregion //Public Methods

		#region Internal Methods

		#region ApplyUserChange

		// Replaces the conditions by those of a change the user made, raising the RecordFilterChanging (which may cancel
		// it) and RecordFilterChanged events: when addToUndo, through an undoable action if undo is enabled, which hands
		// the filter cell the change was made in (if any) to the action.
		internal void ApplyUserChange( ConditionGroup newConditions, bool addToUndo = true, FilterCell cell = null )
		{
			RecordFilter clone = this.Clone( false, this._parentCollection, true );

			clone._conditions.Clear( );
			clone._conditions.LogicalOperator = newConditions.LogicalOperator;

			foreach ( ICondition condition in newConditions )
				clone._conditions.Add( condition );

			DataPresenterBase dp = this.DataPresenter;

			if ( addToUndo && null != dp && dp.IsUndoEnabled && this._isInParentCollection )
				dp.History.PerformAction( new RecordFiltersAction( new RecordFilter[] { clone }, this._parentCollection.Owner, cell, dp ), null );
			else
				this.InitializeFrom( clone, false, true );
		}

		#endregion //ApplyUserChange

		#region BumpVersion

		internal void BumpVersion( )
		{
			if ( this._isInitializing )
				return;

			if ( this._isInParentCollection )
				this._parentCollection.BumpVersion( );
		}

		#endregion //BumpVersion

		#region Clone

		// Returns a copy of the filter for the parent collection (which does not hold the copy). The conditions are
		// cloned or shared; copyField keeps the field, else the copy looks its field up by name in the collection's
		// field layout.
		internal RecordFilter Clone( bool cloneConditions, RecordFilterCollection parentCollection, bool copyField )
		{
			RecordFilter clone = new RecordFilter( );

			clone._fieldName = this._fieldName;
			clone._serializedFieldId = this._serializedFieldId;
			clone._parentCollection = parentCollection;

			if ( copyField )
				clone._field = this.Field;

			clone.CopyConditions( this, cloneConditions );

			return clone;
		}

		#endregion //Clone

		#region InitializeFrom

		// Takes the conditions of the source; returns false if they were the same already (or the change was canceled
		// in the RecordFilterChanging event).
		internal bool InitializeFrom( RecordFilter source, bool cloneConditions, bool raiseEvents )
		{
			if ( this.AreConditionsEqual( source ) )
				return false;

			DataPresenterBase dp = raiseEvents ? this.DataPresenter : null;

			if ( null != dp )
			{
				RecordFilterChangingEventArgs changingArgs = new RecordFilterChangingEventArgs( source );

				dp.RaiseRecordFilterChanging( changingArgs );

				if ( changingArgs.Cancel )
					return false;
			}

			this.CopyConditions( source, cloneConditions );

			if ( null != dp )
				dp.RaiseRecordFilterChanged( new RecordFilterChangedEventArgs( this ) );

			return true;
		}

		#endregion //InitializeFrom

		#region InitializeParentCollection

		// Called by the collection when the filter is added to (or removed from) it.
		internal void InitializeParentCollection( RecordFilterCollection parentCollection, bool isInCollection )
		{
			this._parentCollection = parentCollection;
			this._isInParentCollection = isInCollection && null != parentCollection;

			// a field of another field layout (or one taken out of the field layout) is looked up again
			FieldLayout fl = isInCollection ? parentCollection.FieldLayout : null;

			if ( null != fl && null != this._field && ( this._field.Owner != fl || !fl.Fields.Contains( this._field ) ) )
				this._field = null;
		}

		#endregion //InitializeParentCollection

		#region MeetsCriteria

		// True if the record's value of the field meets the conditions, evaluated by the field's FilterEvaluator if it has one.
		internal bool MeetsCriteria( DataRecord record )
		{
			Field field = this.Field;

			if ( null == field || !this.HasConditions || field.Owner != record.FieldLayout )
				return true;

			object value = record.GetCellValue( field, CellValueType.EditAsType );
			IFilterEvaluator evaluator = field.FilterEvaluatorResolved;

			if ( null == evaluator )
				return this._conditions.IsMet( value );

			RecordManager rm = record.RecordManager;
			FilterConditionEvaluationContextBase context = new FilterConditionEvaluationContextBase.RecordContext( field, record, value,
				null != rm ? rm.Unsorted : null );

			bool isAnd = LogicalOperator.And == this._conditions.LogicalOperator;

			foreach ( ICondition condition in this._conditions )
			{
				if ( evaluator.IsMet( condition, context ) != isAnd )
					return !isAnd;
			}

			return isAnd;
		}

		#endregion //MeetsCriteria

		#region UsesAllValues

		// True if the evaluation of a condition depends on the values of all the records (see IFilterEvaluator).
		internal bool UsesAllValues( )
		{
			Field field = this.Field;
			IFilterEvaluator evaluator = null != field && this.HasConditions ? field.FilterEvaluatorResolved : null;

			if ( null != evaluator )
			{
				foreach ( ICondition condition in this._conditions )
				{
					if ( evaluator.UsesAllValues( condition ) )
						return true;
				}
			}

			return false;
		}

		#endregion //UsesAllValues

		#endregion //Internal Methods

		#region Private Methods

		#region AreConditionsEqual

		private bool AreConditionsEqual( RecordFilter source )
		{
			ConditionGroup x = this._conditions;
			ConditionGroup y = source._conditions;

			if ( x.Count != y.Count || ( x.Count > 1 && x.LogicalOperator != y.LogicalOperator ) )
				return false;

			for ( int i = 0; i < x.Count; i++ )
			{
				if ( x[i] != y[i] && x[i].ToString( ) != y[i].ToString( ) )
					return false;
			}

			return true;
		}

		#endregion //AreConditionsEqual

		#region CopyConditions

		// Replaces the conditions by those of the source with one version change.
		private void CopyConditions( RecordFilter source, bool cloneConditions )
		{
			this._isInitializing = true;

			try
			{
				this._conditions.Clear( );
				this._conditions.LogicalOperator = source._conditions.LogicalOperator;

				foreach ( ICondition condition in source._conditions )
				{
					ICloneable cloneable = cloneConditions ? condition as ICloneable : null;

					this._conditions.Add( null != cloneable ? (ICondition)cloneable.Clone( ) : condition );
				}
			}
			finally
			{
				this._isInitializing = false;
			}

			this.BumpVersion( );
		}

		#endregion //CopyConditions

		#region OnConditionsChanged

		private void OnConditionsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			this.RaisePropertyChangedEvent( "HasConditions" );
			this.BumpVersion( );
		}

		private void OnConditionsPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( "LogicalOperator" == e.PropertyName )
				this.BumpVersion( );
		}

		#endregion //OnConditionsChanged

		#region ResolveField

		// Looks the field up in the field layout (that of the parent collection, or the one loaded customizations are
		// applied to): by the serialized field id, else by name.
		internal Field ResolveField( FieldLayout fl )
		{
			if ( null == fl || ( null == this._fieldName && this._serializedFieldId < 0 ) )
				return this._field;

			if ( this._serializedFieldId >= 0 )
			{
				foreach ( KeyValuePair<Field, int> pair in fl.FieldIdMap )
				{
					if ( pair.Value == this._serializedFieldId )
					{
						this._field = pair.Key;
						this._fieldName = pair.Key.Name;
						return this._field;
					}
				}
			}

			if ( null != this._fieldName )
				this._field = GridUtilities.GetField( fl, this._fieldName, false );

			return this._field;
		}

		#endregion //ResolveField

		#endregion //Private Methods

		#endregion //Methods
	}

	#endregion //RecordFilter
}
