using System;
using System.ComponentModel;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region FilterRecord Class

	/// <summary>
	/// A special record in which the user enters the record filters of the fields of a field layout, one
	/// <see cref="FilterCell"/> per field.
	/// </summary>
	/// <seealso cref="FilterCell"/>
	/// <seealso cref="RecordFilter"/>
	public class FilterRecord : DataRecord
	{
		#region Member Variables

		private PropertyValueTracker _filterVersionTracker;

		#endregion //Member Variables

		#region Constructor

		internal FilterRecord( FieldLayout fieldLayout, RecordCollectionBase parentCollection )
			: base( fieldLayout, parentCollection, null )
		{
			RecordManager rm = parentCollection.ParentRecordManager;

			// the cells show the operands of the filters: they are told when the criteria change (in code, through a
			// drop-down or by undo)
			if ( null != rm )
				this._filterVersionTracker = new PropertyValueTracker( rm.RecordFiltersResolved, ResolvedRecordFilterCollection.VersionProperty,
					delegate { this.RaisePropertyChangedEvent( "HasActiveFilters" ); }, false );
		}

		#endregion //Constructor

		#region Base class overrides

		#region CanDelete

		internal override bool CanDelete
		{
			get { return false; }
		}

		#endregion //CanDelete

		#region ChildRecordsIfNeeded

		internal override RecordCollectionBase ChildRecordsIfNeeded
		{
			get { return null; }
		}

		#endregion //ChildRecordsIfNeeded

		#region ChildRecordsInternal

		internal override RecordCollectionBase ChildRecordsInternal
		{
			get { return null; }
		}

		#endregion //ChildRecordsInternal

		#region CreateCellCollection

		internal override CellCollection CreateCellCollection( )
		{
			return new FilterCellCollection( this );
		}

		#endregion //CreateCellCollection

		#region Description

		/// <summary>
		/// Returns or sets the description of the record.
		/// </summary>
		public override string Description
		{
			get
			{
				string description = base.Description;

				return !string.IsNullOrEmpty( description ) ? description : DataPresenterBase.GetString( "FilterRecordDescription" );
			}
			set { base.Description = value; }
		}

		#endregion //Description

		#region GetAssociatedRecord

		/// <summary>
		/// Returns null since a filter record is not cloned from another record.
		/// </summary>
		public override Record GetAssociatedRecord( )
		{
			return null;
		}

		#endregion //GetAssociatedRecord

		#region GetCellClickActionResolved

		// The cells of the filter record are always edited when clicked, never selected.
		internal override CellClickAction GetCellClickActionResolved( Field field )
		{
			return CellClickAction.EnterEditModeIfAllowed;
		}

		#endregion //GetCellClickActionResolved

		#region GetCellValue

		/// <summary>
		/// Returns the operand of the record filter of the specified field.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		/// <param name="cellValueType">Ignored: the operand is returned as entered.</param>
		public override object GetCellValue( Field field, CellValueType cellValueType )
		{
			GridUtilities.ValidateNotNull( field, "field" );

			if ( field.Owner != this.FieldLayout )
				throw new ArgumentException( DataPresenterBase.GetString( "LE_ArgumentException_FieldNotInRecordFieldLayout" ), "field" );

			return this.Cells[field].GetOperand( );
		}

		#endregion //GetCellValue

		#region GetIsEditingAllowed

		internal override bool GetIsEditingAllowed( Field field )
		{
			if ( null == field || field.Owner != this.FieldLayout )
				return false;

			return field.AllowRecordFilteringResolved && this.IsEnabledResolved;
		}

		#endregion //GetIsEditingAllowed

		#region HasChildrenInternal

		internal override bool HasChildrenInternal
		{
			get { return false; }
		}

		#endregion //HasChildrenInternal

		#region IsSelectable

		/// <summary>
		/// Returns false since a filter record can't be selected.
		/// </summary>
		protected internal override bool IsSelectable
		{
			get { return false; }
		}

		#endregion //IsSelectable

		#region IsSpecialRecord

		/// <summary>
		/// Returns true since the filter record is a special record.
		/// </summary>
		public override bool IsSpecialRecord
		{
			get { return true; }
		}

		#endregion //IsSpecialRecord

		#region RecordType

		/// <summary>
		/// Returns <see cref="Infragistics.Windows.DataPresenter.RecordType.FilterRecord"/>.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override RecordType RecordType
		{
			get { return RecordType.FilterRecord; }
		}

		#endregion //RecordType

		#region SetCellValue

		// Setting the value of a filter cell applies it as the operand of the record filter of the field.
		internal override bool SetCellValue( Field field, object val, bool useConverter, out DataErrorInfo errorInfo, bool dontSetDataChanged )
		{
			errorInfo = null;

			if ( !this.GetIsEditingAllowed( field ) )
				return false;

			this.Cells[field].ApplyOperand( val, false );

			return true;
		}

		#endregion //SetCellValue

		#region ToString

		/// <summary>
		/// Returns the description of the record.
		/// </summary>
		public override string ToString( )
		{
			return this.Description;
		}

		#endregion //ToString

		#region ViewableChildRecordsIfNeeded

		internal override ViewableRecordCollection ViewableChildRecordsIfNeeded
		{
			get { return null; }
		}

		#endregion //ViewableChildRecordsIfNeeded

		#endregion //Base class overrides

		#region Properties

		#region Cells

		/// <summary>
		/// Returns the filter cells of the record.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public new FilterCellCollection Cells
		{
			get { return (FilterCellCollection)base.Cells; }
		}

		#endregion //Cells

		#region Filters

		/// <summary>
		/// Returns the resolved record filters of the record manager of the filter record.
		/// </summary>
		public ResolvedRecordFilterCollection Filters
		{
			get
			{
				RecordManager rm = this.RecordManager;

				return null != rm ? rm.RecordFiltersResolved : null;
			}
		}

		#endregion //Filters

		#region HasActiveFilters

		/// <summary>
		/// Returns true if any field of the record's field layout has a record filter with conditions.
		/// </summary>
		public bool HasActiveFilters
		{
			get
			{
				ResolvedRecordFilterCollection filters = this.Filters;

				return null != filters && filters.HasActiveFilters( this.FieldLayout );
			}
		}

		#endregion //HasActiveFilters

		#endregion //Properties

		#region Methods

		#region ClearActiveFilters

		/// <summary>
		/// Removes the conditions of the record filters of all the fields of the record.
		/// </summary>
		/// <param name="addToUndo">True to make the change undoable.</param>
		public void ClearActiveFilters( bool addToUndo )
		{
			foreach ( Field field in this.FieldLayout.Fields )
			{
				FilterCell cell = this.GetCellIfAllocated( field ) as FilterCell;

				if ( null == cell )
				{
					RecordManager rm = this.RecordManager;

					if ( null == rm || !rm.RecordFiltersResolved.HasActiveFilter( field ) )
						continue;

					cell = this.Cells[field];
				}

				cell.ClearActiveFilters( addToUndo );
			}

			this.RaisePropertyChangedEvent( "HasActiveFilters" );
		}

		#endregion //ClearActiveFilters

		#endregion //Methods
	}

	#endregion //FilterRecord Class
}
