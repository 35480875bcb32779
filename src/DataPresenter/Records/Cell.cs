using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using Infragistics.Windows;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	#region Cell Class

	/// <summary>
	/// Represents the cell of a <see cref="DataRecord"/> for a specific <see cref="Field"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">Cells are allocated lazily by the record's <see cref="DataRecord.Cells"/> collection the first time
	/// they are asked for. The value of a cell is read from and written to the record's data item through the record.</para>
	/// </remarks>
	/// <seealso cref="DataRecord"/>
	/// <seealso cref="CellCollection"/>
	public class Cell : PropertyChangeNotifier, ISelectableItem
	{
		#region Member Variables

		private DataRecord _record;
		private Field _field;
		private bool _selected;
		private WeakReference _associatedCellValuePresenter;
		private List<DataValueInfo> _valueHistory;

		#endregion //Member Variables

		#region Constructor

		internal Cell( DataRecord record, Field field )
		{
			GridUtilities.ValidateNotNull( record, "record" );
			GridUtilities.ValidateNotNull( field, "field" );

			this._record = record;
			this._field = field;
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region AssociatedCellValuePresenter

		/// <summary>
		/// Returns the <see cref="CellValuePresenter"/> that currently displays this cell, or null if the cell is not in view.
		/// </summary>
		public CellValuePresenter AssociatedCellValuePresenter
		{
			get
			{
				CellValuePresenter cvp = this.AssociatedCellValuePresenterInternal;

				if ( null != cvp )
					return cvp;

				cvp = CellValuePresenter.FromRecordAndField( this._record, this._field );

				if ( null != cvp )
					this.AssociatedCellValuePresenterInternal = cvp;

				return cvp;
			}
		}

		#endregion //AssociatedCellValuePresenter

		#region DataPresenter

		/// <summary>
		/// Returns the <see cref="DataPresenterBase"/> that contains the cell's record.
		/// </summary>
		public DataPresenterBase DataPresenter
		{
			get { return this._record.DataPresenter; }
		}

		#endregion //DataPresenter

		#region Field

		/// <summary>
		/// Returns the <see cref="Field"/> of the cell.
		/// </summary>
		public Field Field
		{
			get { return this._field; }
		}

		#endregion //Field

		#region IsActive

		/// <summary>
		/// Returns or sets whether this cell is the active cell of the <see cref="DataPresenterBase"/>.
		/// </summary>
		/// <seealso cref="DataPresenterBase.ActiveCell"/>
		public bool IsActive
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;

				return null != dp && dp.ActiveCell == this;
			}
			set
			{
				if ( value == this.IsActive )
					return;

				DataPresenterBase dp = this.DataPresenter;

				if ( null == dp )
					return;

				if ( value )
				{
					// the record of the active cell has to be the active record
					if ( dp.ActiveRecord != this._record )
						dp.ActiveRecord = this._record;

					if ( dp.ActiveRecord == this._record )
						dp.ActiveCell = this;
				}
				else
					dp.ActiveCell = null;
			}
		}

		#endregion //IsActive

		#region IsDataChanged

		/// <summary>
		/// Returns true if the value of the cell was changed and the change has not been committed to the data source yet.
		/// </summary>
		/// <seealso cref="DataRecord.IsDataChanged"/>
		public bool IsDataChanged
		{
			get { return this._record.IsCellDataChanged( this._field ); }
		}

		#endregion //IsDataChanged

		#region IsInEditMode

		/// <summary>
		/// Returns true if the cell is the active cell and its <see cref="CellValuePresenter"/> is in edit mode.
		/// </summary>
		public bool IsInEditMode
		{
			get
			{
				if ( !this.IsActive )
					return false;

				CellValuePresenter cvp = this.AssociatedCellValuePresenter;

				return null != cvp && cvp.IsInEditMode;
			}
		}

		#endregion //IsInEditMode

		#region IsSelected

		/// <summary>
		/// Returns or sets whether this cell is selected.
		/// </summary>
		/// <seealso cref="DataPresenterBase.SelectedItems"/>
		public bool IsSelected
		{
			get { return this._selected; }
			set
			{
				if ( this._selected == value )
					return;

				DataPresenterBase dp = this.DataPresenter;

				if ( null == dp )
					return;

				bool singleSelect = true;

				SelectionStrategyBase strategy = ( (ISelectionHost)dp ).GetSelectionStrategyForItem( this );
				if ( null != strategy )
					singleSelect = strategy.IsSingleSelect;

				// cells and records are not selected at the same time
				if ( value && dp.ClearSelectedRecords( ) == false )
					return;

				bool success = dp.InternalSelectItem( this, singleSelect, value );

				// the cell becomes the pivot of range selections when it is the only selected cell
				if ( success && dp.SelectedItems.Cells.Count == 1 )
					( (ISelectionHost)dp ).SetPivotItem( this, false );
			}
		}

		#endregion //IsSelected

		#region Record

		/// <summary>
		/// Returns the <see cref="DataRecord"/> that owns the cell.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		}

		#endregion //Record

		#region Value

		/// <summary>
		/// Returns or sets the value of the cell in the record's data item.
		/// </summary>
		/// <remarks>
		/// <para class="body">The value returned is the one after the <see cref="Field.Converter"/>, if any, is applied.
		/// Setting it goes through <see cref="DataRecord.SetCellValue(Field, object, bool)"/>.</para>
		/// </remarks>
		public object Value
		{
			get { return this._record.GetCellValue( this._field, true ); }
			set { this._record.SetCellValue( this._field, value, true ); }
		}

		#endregion //Value

		#endregion //Public Properties

		#region Internal Properties

		#region AssociatedCellValuePresenterInternal

		internal CellValuePresenter AssociatedCellValuePresenterInternal
		{
			get
			{
				if ( null == this._associatedCellValuePresenter )
					return null;

				CellValuePresenter cvp = CoreUtilities.GetWeakReferenceTargetSafe( this._associatedCellValuePresenter ) as CellValuePresenter;

				// the presenter may have been recycled for another cell
				if ( null == cvp || cvp.Record != this._record || cvp.Field != this._field )
				{
					this._associatedCellValuePresenter = null;
					return null;
				}

				return cvp;
			}
			set
			{
				this._associatedCellValuePresenter = null != value ? new WeakReference( value ) : null;
			}
		}

		#endregion //AssociatedCellValuePresenterInternal

		#region EditAsTypeResolved

		// The type the value of the cell is edited as.
		internal virtual Type EditAsTypeResolved
		{
			get { return this._field.EditAsTypeResolved; }
		}

		#endregion //EditAsTypeResolved

		#region IsEditingAllowed

		internal bool IsEditingAllowed
		{
			get { return this._record.GetIsEditingAllowed( this._field ); }
		}

		#endregion //IsEditingAllowed

		#region IsSelectable

		internal virtual bool IsSelectable
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;

				if ( null == dp || !this._record.IsEnabledResolved )
					return false;

				SelectionStrategyBase strategy = ( (ISelectionHost)dp ).GetSelectionStrategyForItem( this );

				return null != strategy && !( strategy is SelectionStrategyNone );
			}
		}

		#endregion //IsSelectable

		#region ValueHistory

		internal IList<DataValueInfo> ValueHistory
		{
			get
			{
				if ( null == this._valueHistory )
					this._valueHistory = new List<DataValueInfo>( );

				return this._valueHistory;
			}
		}

		#endregion //ValueHistory

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region EndEditMode

		/// <summary>
		/// Ends edit mode on the cell, accepting the edited value.
		/// </summary>
		/// <returns>True if the cell is no longer in edit mode.</returns>
		public bool EndEditMode( )
		{
			return this.EndEditMode( true, false );
		}

		/// <summary>
		/// Ends edit mode on the cell.
		/// </summary>
		/// <param name="acceptChanges">True to commit the edited value to the cell.</param>
		/// <returns>True if the cell is no longer in edit mode.</returns>
		public bool EndEditMode( bool acceptChanges )
		{
			return this.EndEditMode( acceptChanges, false );
		}

		/// <summary>
		/// Ends edit mode on the cell.
		/// </summary>
		/// <param name="acceptChanges">True to commit the edited value to the cell.</param>
		/// <param name="force">True to end edit mode even if the edited value is not valid or the ending is canceled.</param>
		/// <returns>True if the cell is no longer in edit mode.</returns>
		public bool EndEditMode( bool acceptChanges, bool force )
		{
			if ( !this.IsInEditMode )
				return true;

			DataPresenterBase dp = this.DataPresenter;

			if ( null == dp )
				return true;

			dp.EditHelper.EndEditMode( acceptChanges, force );

			return !this.IsInEditMode;
		}

		#endregion //EndEditMode

		#endregion //Public Methods

		#region Internal Methods

		#region AddDataValueChangedHistoryEntry

		// Records the specified value in the history of the cell, keeping at most the field's history limit.
		internal IList<DataValueInfo> AddDataValueChangedHistoryEntry( object value )
		{
			IList<DataValueInfo> history = this.ValueHistory;

			history.Insert( 0, new DataValueInfo( value ) );

			int limit = Math.Max( 1, this._field.DataValueChangedHistoryLimitResolved );

			while ( history.Count > limit )
				history.RemoveAt( history.Count - 1 );

			return history;
		}

		#endregion //AddDataValueChangedHistoryEntry

		#region AddDataValueChangedHistoryEntryForCurrentValue

		// Seeds the value history with the current value so the first change has something to compare against.
		internal void AddDataValueChangedHistoryEntryForCurrentValue( )
		{
			if ( !this._field.DataValueChangedNotificationsActiveResolved )
				return;

			this.AddDataValueChangedHistoryEntry( this._record.GetCellValue( this._field, true ) );
		}

		#endregion //AddDataValueChangedHistoryEntryForCurrentValue

		#region ClearValueHistory

		internal void ClearValueHistory( )
		{
			if ( null != this._valueHistory )
				this._valueHistory.Clear( );
		}

		#endregion //ClearValueHistory

		#region FocusIfActive

		internal void FocusIfActive( )
		{
			if ( !this.IsActive )
				return;

			CellValuePresenter cvp = this.AssociatedCellValuePresenter;

			if ( null != cvp )
				cvp.FocusIfAppropriate( );
			else
				this._record.FocusIfActive( );
		}

		#endregion //FocusIfActive

		#region InternalSelect

		internal void InternalSelect( bool value )
		{
			if ( this._selected != value )
			{
				this._selected = value;

				this.RaisePropertyChangedEvent( "IsSelected" );

				this._record.OnCellSelectionChange( );
			}
		}

		#endregion //InternalSelect

		#region IsOnSameTier

		// Returns true if the specified cell is in the same record and the same tier (row of cells in a vertical
		// layout, column of cells in a horizontal layout) as this cell.
		internal bool IsOnSameTier( Cell cell, Orientation logicalOrientation )
		{
			if ( null == cell || cell._record != this._record )
				return false;

			if ( cell == this )
				return true;

			// tiers run across the orientation in which records are arranged
			Orientation tierOrientation = logicalOrientation == Orientation.Vertical ? Orientation.Horizontal : Orientation.Vertical;

			int start1, span1, end1, start2, span2, end2;
			this._field.GridPosition.GetSlots( tierOrientation, out start1, out span1, out end1 );
			cell._field.GridPosition.GetSlots( tierOrientation, out start2, out span2, out end2 );

			int last1 = start1 + Math.Max( 1, span1 ) - 1;
			int last2 = start2 + Math.Max( 1, span2 ) - 1;

			return start1 <= last2 && start2 <= last1;
		}

		#endregion //IsOnSameTier

		#region OnActiveCellChanged

		internal void OnActiveCellChanged( )
		{
			this.RaisePropertyChangedEvent( "IsActive" );

			this._record.OnActiveCellChanged( );
		}

		#endregion //OnActiveCellChanged

		#region OnDataChanged

		// Called by the record when the cell's value or its changed state has changed.
		internal void OnDataChanged( bool valueChanged )
		{
			if ( valueChanged )
				this.RaisePropertyChangedEvent( "Value" );

			this.RaisePropertyChangedEvent( "IsDataChanged" );
		}

		#endregion //OnDataChanged

		#endregion //Internal Methods

		#endregion //Methods

		#region Base class overrides

		#region ToString

		/// <summary>
		/// Returns a string that describes the cell.
		/// </summary>
		public override string ToString( )
		{
			return string.Format( "Cell: Field='{0}', Record='{1}'", this._field, this._record );
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region ISelectableItem Members

		bool ISelectableItem.IsDraggable
		{
			get { return false; }
		}

		bool ISelectableItem.IsSelectable
		{
			get { return this.IsSelectable; }
		}

		bool ISelectableItem.IsSelected
		{
			get { return this.IsSelected; }
		}

		bool ISelectableItem.IsTabStop
		{
			get
			{
				if ( !this._record.IsEnabledResolved )
					return false;

				return this._record.IsAddRecord ? this._field.IsTabStopInAddRecord : this._field.IsTabStop;
			}
		}

		#endregion //ISelectableItem Members
	}

	#endregion //Cell Class
}
