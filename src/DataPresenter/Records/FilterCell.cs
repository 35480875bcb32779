using System;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region FilterCell Class

	/// <summary>
	/// The cell of a <see cref="FilterRecord"/>: the user enters the operand (and picks the operator) of the record
	/// filter of its field in it.
	/// </summary>
	/// <seealso cref="FilterRecord"/>
	/// <seealso cref="RecordFilter"/>
	public class FilterCell : Cell
	{
		#region Member Variables

		private ComparisonOperator _operator;
		private bool _isOperatorSet;
		private RecordFilter _filterBeforeTyping;

		#endregion //Member Variables

		#region Constructor

		internal FilterCell( FilterRecord record, Field field )
			: base( record, field )
		{
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region HasActiveFilters

		/// <summary>
		/// Returns true if the record filter of the cell's field has conditions.
		/// </summary>
		public bool HasActiveFilters
		{
			get
			{
				RecordManager rm = this.Record.RecordManager;

				return null != rm && rm.RecordFiltersResolved.HasActiveFilter( this.Field );
			}
		}

		#endregion //HasActiveFilters

		#region Operator

		/// <summary>
		/// Returns or sets the comparison operator used with the value entered in the cell; by default the field's
		/// <see cref="Field.FilterOperatorDefaultValueResolved"/>.
		/// </summary>
		public ComparisonOperator Operator
		{
			get
			{
				if ( this._isOperatorSet )
					return this._operator;

				ComparisonCondition condition = this.GetComparisonCondition( );

				if ( null != condition )
					return condition.Operator;

				return this.Field.FilterOperatorDefaultValueResolved;
			}
			set
			{
				if ( this._isOperatorSet && this._operator == value )
					return;

				this._operator = value;
				this._isOperatorSet = true;

				this.RaisePropertyChangedEvent( "Operator" );

				// re-apply the operand with the new operator
				object operand = this.GetOperand( );

				if ( !GridUtilities.IsNullOrEmpty( operand ) )
					this.ApplyOperand( operand, false );
			}
		}

		#endregion //Operator

		#region RecordFilter

		/// <summary>
		/// Returns the record filter of the cell's field in the filters that apply to the filter record.
		/// </summary>
		public RecordFilter RecordFilter
		{
			get
			{
				RecordFilterCollection filters = this.GetRecordFilters( );

				return null != filters ? filters[this.Field] : null;
			}
		}

		#endregion //RecordFilter

		#endregion //Public Properties

		#region Internal Properties

		#region EditAsTypeResolved

		// The operand of a filter is edited as the field's filter type.
		internal override Type EditAsTypeResolved
		{
			get { return this.Field.FilterEditAsTypeResolved; }
		}

		#endregion //EditAsTypeResolved

		#region IsSelectable

		// filter cells are activated, not selected
		internal override bool IsSelectable
		{
			get { return false; }
		}

		#endregion //IsSelectable

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region ClearActiveFilters

		/// <summary>
		/// Removes the conditions of the record filter of the cell's field.
		/// </summary>
		/// <param name="addToUndo">True to make the change undoable.</param>
		public void ClearActiveFilters( bool addToUndo )
		{
			// an operand being edited is dropped first: ending edit mode would apply it again
			this.EndEditMode( false, true );

			RecordFilter filter = this.RecordFilter;

			if ( null == filter || !filter.HasConditions )
				return;

			this._isOperatorSet = false;

			this.ChangeFilter( filter, null, addToUndo );
		}

		#endregion //ClearActiveFilters

		#region ApplyOperand

		// Replaces the conditions of the field's record filter by one comparison of the current operator with the
		// operand (or clears them for an empty operand).
		internal void ApplyOperand( object operand, bool addToUndo )
		{
			RecordFilterCollection filters = this.GetRecordFilters( );

			if ( null == filters )
				return;

			RecordFilter filter = filters[this.Field];

			if ( null == filter )
				return;

			// an operand the operator can't use (e.g. a bad Match pattern) leaves the filter as it is
			Exception error;

			if ( !this.Field.IsFilterCellEntryValid( operand, this.Operator, out error ) )
				return;

			ComparisonCondition condition = null;

			if ( !GridUtilities.IsNullOrEmpty( operand ) )
			{
				condition = new ComparisonCondition( );
				condition.Operator = this.Operator;
				condition.Value = operand;
			}

			this.ChangeFilter( filter, condition, addToUndo );
		}

		#endregion //ApplyOperand

		#region ApplyTypedOperand

		// Applies the operand as it is typed (FilterEvaluationTrigger.OnCellValueChange). The first time in an edit, the
		// state of the filter is kept: the undoable apply at the end of edit mode records it as the state undo restores.
		internal void ApplyTypedOperand( object operand )
		{
			RecordFilter filter = this.RecordFilter;

			if ( null != filter && null == this._filterBeforeTyping )
				this._filterBeforeTyping = filter.Clone( true, filter.ParentCollection, true );

			this.ApplyOperand( operand, false );
		}

		#endregion //ApplyTypedOperand

		#region GetOperand

		// The operand shown in the cell: the value of the comparison condition of the field's record filter.
		internal object GetOperand( )
		{
			ComparisonCondition condition = this.GetComparisonCondition( );

			return null != condition ? condition.Value : null;
		}

		#endregion //GetOperand

		#region ChangeFilter

		private void ChangeFilter( RecordFilter filter, ComparisonCondition newCondition, bool addToUndo )
		{
			DataPresenterBase dp = this.DataPresenter;
			ConditionGroup conditions = new ConditionGroup( );

			if ( null != newCondition )
				conditions.Add( newCondition );

			// an operand applied as it was typed goes back first, so that the undo action records the state before the edit
			if ( addToUndo && null != this._filterBeforeTyping && null != dp && dp.IsUndoEnabled )
				filter.InitializeFrom( this._filterBeforeTyping, false, false );

			filter.ApplyUserChange( conditions, addToUndo, this );

			if ( addToUndo )
				this._filterBeforeTyping = null;

			this.OnDataChanged( true );
			this.RaisePropertyChangedEvent( "HasActiveFilters" );
		}

		#endregion //ChangeFilter

		#region EndTyping

		// Edit mode ended: the state kept by ApplyTypedOperand is forgotten.
		internal void EndTyping( )
		{
			this._filterBeforeTyping = null;
		}

		#endregion //EndTyping

		#region GetComparisonCondition

		private ComparisonCondition GetComparisonCondition( )
		{
			RecordFilter filter = this.RecordFilter;

			if ( null == filter || !filter.HasConditions )
				return null;

			foreach ( object condition in filter.Conditions )
			{
				ComparisonCondition comparison = condition as ComparisonCondition;

				if ( null != comparison )
					return comparison;
			}

			return null;
		}

		#endregion //GetComparisonCondition

		#region GetRecordFilters

		private RecordFilterCollection GetRecordFilters( )
		{
			RecordManager rm = this.Record.RecordManager;

			return null != rm ? rm.GetRecordFiltersResolved( this.Record.FieldLayout ) : null;
		}

		#endregion //GetRecordFilters

		#endregion //Methods
	}

	#endregion //FilterCell Class
}
