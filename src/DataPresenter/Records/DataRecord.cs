using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Data;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	#region DataRecord Class

	/// <summary>
	/// The record of one data item of the data source of a <see cref="DataPresenterBase"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">A data record reads and writes the values of its <see cref="Cells"/> through the property
	/// descriptors of its <see cref="DataItem"/> (or through the field's binding for fields that are not bound by name).
	/// Changed values stay pending until the record is updated (see <see cref="Update()"/> and
	/// <see cref="DataPresenterBase.UpdateMode"/>) or the changes are canceled (see <see cref="CancelUpdate"/>).
	/// A data item that implements <see cref="IEditableObject"/> gets BeginEdit, EndEdit and CancelEdit calls around
	/// the changes.</para>
	/// <para class="body">The add record is a data record without a data item until a value is entered in it. Its
	/// values are kept by the <see cref="RecordManager"/> until then.</para>
	/// </remarks>
	/// <seealso cref="Cell"/>
	/// <seealso cref="RecordManager"/>
	public class DataRecord : Record
	{
		#region Constants

		/// <summary>
		/// The value passed as preferred original value of a cell value change when there is none.
		/// </summary>
		internal static readonly object UndoValueMissing = new object( );

		#endregion //Constants

		#region Member Variables

		private object _dataItem;
		private int _dataItemIndex = -1;
		private bool _isAddRecord;
		private bool _isDeleted;
		private bool _isDataChanged;
		private bool _isDataChangedSinceLastCommitAttempt;
		private bool _wasBeginEditCalled;
		private bool _isUpdating;
		private FieldLayout.LayoutPropertyDescriptorProvider _propertyDescriptorProvider;
		private CellCollection _cells;
		private ExpandableFieldRecordCollection _childRecords;
		private Dictionary<Field, object> _originalValues;
		private INotifyPropertyChanged _hookedNotifier;
		private bool _areAllUnboundFormulaCellsSet;

		internal RecordManager.SameFieldRecordsSortComparer.CellInfo _cachedSortCellInfo;

		#endregion //Member Variables

		#region Constructor

		internal DataRecord( FieldLayout layout, RecordCollectionBase parentCollection, FieldLayout.LayoutPropertyDescriptorProvider propertyDescriptorProvider )
			: base( layout, parentCollection )
		{
			this._propertyDescriptorProvider = propertyDescriptorProvider;
		}

		#endregion //Constructor

		#region Base class overrides

		#region CanDelete

		internal override bool CanDelete
		{
			get
			{
				if ( this._isDeleted || ( this.IsSpecialRecord && !this._isAddRecord ) || this.IsAddRecordTemplate )
					return false;

				RecordManager rm = this.RecordManager;

				if ( null == rm || !rm.DataSourceAllowsDelete )
					return false;

				return this.FieldLayout.AllowDeleteResolved;
			}
		}

		#endregion //CanDelete

		#region ChildRecordsInternal

		internal override RecordCollectionBase ChildRecordsInternal
		{
			get { return this.ChildRecords; }
		}

		#endregion //ChildRecordsInternal

		#region CreateRecordPresenter

		internal override RecordPresenter CreateRecordPresenter( )
		{
			return new DataRecordPresenter( );
		}

		#endregion //CreateRecordPresenter

		#region Description

		/// <summary>
		/// Returns or sets the description of the record; by default empty, except for the add record.
		/// </summary>
		public override string Description
		{
			get
			{
				string description = base.Description;

				if ( string.IsNullOrEmpty( description ) && this._isAddRecord )
					return DataPresenterBase.GetString( "AddRecordDescription" );

				return description;
			}
			set { base.Description = value; }
		}

		#endregion //Description

		#region EnsureFiltersEvaluated

		internal override void EnsureFiltersEvaluated( )
		{
			if ( Record.FilterState.NeverFilter == this._cachedFilterState )
				return;

			// a record being edited keeps its filter state until filtering is resumed
			if ( ( this._cachedFilterState & Record.FilterState.FilterSuspended ) != 0 )
				return;

			if ( ( this._cachedFilterState & Record.FilterState.NeedsToRefilter ) == 0 )
				return;

			RecordCollectionBase parentCollection = this.ParentCollection;
			ViewableRecordCollection vrc = null != parentCollection ? parentCollection.ViewableRecords : null;

			if ( null != vrc )
				vrc.EnsureFiltersEvaluated( );
		}

		#endregion //EnsureFiltersEvaluated

		#region GetAssociatedRecord

		/// <summary>
		/// Returns the record of the source data presenter that this record was cloned from (for reports and exports), or null.
		/// </summary>
		public override Record GetAssociatedRecord( )
		{
			RecordManager rm = this.RecordManager;

			return null != rm ? rm.GetAssociatedRecordInternal( this ) : null;
		}

		#endregion //GetAssociatedRecord

		#region HasChildrenInternal

		internal override bool HasChildrenInternal
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;

				if ( null == dp || !dp.IsNestedDataDisplayEnabled )
					return false;

				return this.FieldLayout.Fields.NotCollapsedExpandableFieldsCount > 0;
			}
		}

		#endregion //HasChildrenInternal

		#region IsDataRecord

		/// <summary>
		/// Returns true since this is a data record.
		/// </summary>
		public override bool IsDataRecord
		{
			get { return true; }
		}

		#endregion //IsDataRecord

		#region IsSelectable

		/// <summary>
		/// Returns false for the add record before a value was entered in it (it has no data to select).
		/// </summary>
		protected internal override bool IsSelectable
		{
			get
			{
				if ( this.IsAddRecordTemplate )
					return false;

				return base.IsSelectable;
			}
		}

		#endregion //IsSelectable

		#region IsSpecialRecord

		/// <summary>
		/// Returns true for the add record, which is displayed apart from the other records until it is committed.
		/// </summary>
		public override bool IsSpecialRecord
		{
			get { return this._isAddRecord; }
		}

		#endregion //IsSpecialRecord

		#region IsStillValid

		internal override bool IsStillValid
		{
			get
			{
				if ( this._isDeleted )
					return false;

				// the add record is not in its parent collection
				if ( this._isAddRecord )
				{
					RecordManager rm = this.RecordManager;

					if ( null != rm && rm.CurrentAddRecordInternal == this )
						return null != this.DataPresenter;
				}

				return base.IsStillValid;
			}
		}

		#endregion //IsStillValid

		#region RecordType

		/// <summary>
		/// Returns <see cref="Infragistics.Windows.DataPresenter.RecordType.DataRecord"/>.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override RecordType RecordType
		{
			get { return RecordType.DataRecord; }
		}

		#endregion //RecordType

		#region SortChildren

		internal override void SortChildren( )
		{
			// the child records follow the order of the expandable fields; each one sorts its own children
			if ( null == this._childRecords )
				return;

			foreach ( Record child in this._childRecords.SparseArray.NonNullItems )
				child.SortChildren( );
		}

		#endregion //SortChildren

		#region ToString

		/// <summary>
		/// Returns a string that identifies the record: its description, or its index and data item.
		/// </summary>
		public override string ToString( )
		{
			string description = this.Description;

			if ( !string.IsNullOrEmpty( description ) )
				return string.Format( "DataRecord: {0}", description );

			return string.Format( "DataRecord: Index={0}, DataItem={1}", this.Index, this._dataItem );
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region Cells

		/// <summary>
		/// Returns the cells of the record, one for each field of its field layout.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public CellCollection Cells
		{
			get
			{
				if ( null == this._cells )
					this._cells = this.CreateCellCollection( );

				return this._cells;
			}
		}

		#endregion //Cells

		#region ChildRecords

		/// <summary>
		/// Returns the child records of this record: one <see cref="ExpandableFieldRecord"/> for each expandable field.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public ExpandableFieldRecordCollection ChildRecords
		{
			get
			{
				if ( null == this._childRecords )
					this._childRecords = new ExpandableFieldRecordCollection( this );

				return this._childRecords;
			}
		}

		#endregion //ChildRecords

		#region DataItem

		/// <summary>
		/// Returns the data item of the record, or null for the add record before a value was entered in it.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public object DataItem
		{
			get { return this._dataItem; }
		}

		#endregion //DataItem

		#region DataItemIndex

		/// <summary>
		/// Returns the index of the data item in the underlying list, or -1.
		/// </summary>
		public int DataItemIndex
		{
			get
			{
				if ( null == this._dataItem )
					return -1;

				RecordManager rm = this.RecordManager;
				IList list = null != rm ? rm.List : null;

				if ( null == list )
					return this._dataItemIndex;

				// verify the cached index since the list may have changed
				if ( this._dataItemIndex >= 0 && this._dataItemIndex < list.Count &&
					GridUtilities.AreEqual( list[this._dataItemIndex], this._dataItem ) )
					return this._dataItemIndex;

				this._dataItemIndex = list.IndexOf( this._dataItem );

				return this._dataItemIndex;
			}
		}

		#endregion //DataItemIndex

		#region IsAddRecord

		/// <summary>
		/// Returns true if this is the add record of its record manager (before or after a value was entered in it and
		/// until it is committed).
		/// </summary>
		public bool IsAddRecord
		{
			get { return this._isAddRecord; }
		}

		#endregion //IsAddRecord

		#region IsDataChanged

		/// <summary>
		/// Returns true if cell values were changed and not committed to the data source yet.
		/// </summary>
		/// <seealso cref="Update()"/>
		/// <seealso cref="CancelUpdate"/>
		public bool IsDataChanged
		{
			get { return this._isDataChanged; }
		}

		#endregion //IsDataChanged

		#region IsDeleted

		/// <summary>
		/// Returns true if the record was removed from its data source.
		/// </summary>
		public bool IsDeleted
		{
			get { return this._isDeleted; }
		}

		#endregion //IsDeleted

		#region IsFilteredOut

		/// <summary>
		/// Returns true if the record is filtered out, false if it is filtered in and null if no filter applies to it.
		/// </summary>
		public bool? IsFilteredOut
		{
			get { return this.InternalIsFilteredOutNullable_Verify; }
		}

		#endregion //IsFilteredOut

		#endregion //Public Properties

		#region Internal Properties

		#region ChildRecordsIfAllocated

		internal ExpandableFieldRecordCollection ChildRecordsIfAllocated
		{
			get { return this._childRecords; }
		}

		#endregion //ChildRecordsIfAllocated

		#region DataItemForComparison

		internal object DataItemForComparison
		{
			get { return GetObjectForRecordComparision( this._dataItem ); }
		}

		#endregion //DataItemForComparison

		#region DataItemInternal

		internal object DataItemInternal
		{
			get { return this._dataItem; }
		}

		#endregion //DataItemInternal

		#region FirstDisplayedCell

		internal Cell FirstDisplayedCell
		{
			get { return this.GetDisplayedCell( true ); }
		}

		#endregion //FirstDisplayedCell

		#region IsAddRecordTemplate

		// The add record before a value was entered in it: it has no data item yet.
		internal bool IsAddRecordTemplate
		{
			get { return this._isAddRecord && null == this._dataItem; }
		}

		#endregion //IsAddRecordTemplate

		#region IsDataChangedSinceLastCommitAttempt

		internal bool IsDataChangedSinceLastCommitAttempt
		{
			get { return this._isDataChangedSinceLastCommitAttempt; }
			set { this._isDataChangedSinceLastCommitAttempt = value; }
		}

		#endregion //IsDataChangedSinceLastCommitAttempt

		#region IsDynamicDataPending

		// A record whose data item has not been provided yet by the data source (e.g. an asynchronous source).
		internal bool IsDynamicDataPending
		{
			get { return !this._isAddRecord && !this._isDeleted && null == this._dataItem && !this.IsSpecialRecord && !( this is TemplateDataRecord ); }
		}

		#endregion //IsDynamicDataPending

		#region LastDisplayedCell

		internal Cell LastDisplayedCell
		{
			get { return this.GetDisplayedCell( false ); }
		}

		#endregion //LastDisplayedCell

		#region PropertyDescriptorProvider

		internal FieldLayout.LayoutPropertyDescriptorProvider PropertyDescriptorProvider
		{
			get
			{
				if ( null == this._propertyDescriptorProvider && null != this._dataItem )
					this._propertyDescriptorProvider = this.FieldLayout.GetProvider( this._dataItem, this.GetContainingList( ) );

				return this._propertyDescriptorProvider;
			}
		}

		#endregion //PropertyDescriptorProvider

		#region SortIndex

		// The index of the record in the sorted records of its record manager.
		internal int SortIndex
		{
			get
			{
				RecordManager rm = this.RecordManager;

				return null != rm ? rm.Sorted.IndexOf( this ) : -1;
			}
		}

		#endregion //SortIndex

		#region WasBeginEditCalled

		internal bool WasBeginEditCalled
		{
			get { return this._wasBeginEditCalled; }
		}

		#endregion //WasBeginEditCalled

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region CancelUpdate

		/// <summary>
		/// Discards the pending changes of the record and restores the values the data item had before they were made.
		/// </summary>
		/// <remarks>
		/// <para class="body">The RecordUpdateCanceling event is raised first and can cancel the operation. For the add
		/// record the new data item is removed from the data source.</para>
		/// </remarks>
		public void CancelUpdate( )
		{
			if ( !this._isDataChanged )
				return;

			DataPresenterBase dp = this.DataPresenter;

			if ( null != dp )
			{
				RecordUpdateCancelingEventArgs args = new RecordUpdateCancelingEventArgs( this );
				dp.RaiseRecordUpdateCanceling( args );

				if ( args.Cancel )
					return;
			}

			// the cell being edited can't keep its edit value
			Cell activeCell = null != dp ? dp.ActiveCell : null;

			if ( null != activeCell && activeCell.Record == this && activeCell.IsInEditMode )
				activeCell.EndEditMode( false, true );

			this.CancelEdit( );

			if ( null != dp )
				dp.RaiseRecordUpdateCanceled( new RecordUpdateCanceledEventArgs( this ) );
		}

		#endregion //CancelUpdate

		#region GetCellText

		/// <summary>
		/// Returns the text that the cell of the specified field displays.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		public string GetCellText( Field field )
		{
			this.ValidateField( field );

			return CellTextConverterInfo.ConvertCellValue( this, field );
		}

		#endregion //GetCellText

		#region GetCellValue

		/// <summary>
		/// Returns the value of the cell of the specified field, after the field's converter, if any.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		public object GetCellValue( Field field )
		{
			return this.GetCellValue( field, true );
		}

		/// <summary>
		/// Returns the value of the cell of the specified field.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		/// <param name="useConverter">True to apply the field's <see cref="Field.Converter"/> to the value.</param>
		public virtual object GetCellValue( Field field, bool useConverter )
		{
			return this.GetCellValue( field, useConverter ? CellValueType.Converted : CellValueType.Normal );
		}

		/// <summary>
		/// Returns the value of the cell of the specified field in the requested form.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		/// <param name="cellValueType">Raw: as the data item holds it; Normal: DBNull as null; Converted: after the
		/// field's converter; EditAsType: converted to the type the cell is edited as.</param>
		public virtual object GetCellValue( Field field, CellValueType cellValueType )
		{
			this.ValidateField( field );

			object value = this.GetCellValueRaw( field );

			switch ( cellValueType )
			{
				case CellValueType.Raw:
					return value;

				case CellValueType.Normal:
					return value is DBNull ? null : value;

				case CellValueType.Converted:
					return field.ConvertValue( value, this );

				case CellValueType.EditAsType:
				default:
					{
						object converted = field.ConvertValue( value, this );

						if ( null == converted || converted is DBNull )
							return converted;

						Cell cell = this.GetCellIfAllocated( field );
						Type editAsType = CoreUtilities.GetUnderlyingType( null != cell ? cell.EditAsTypeResolved : field.EditAsTypeResolved );

						if ( null == editAsType || editAsType.IsInstanceOfType( converted ) )
							return converted;

						object editAsValue = Utilities.ConvertDataValue( converted, editAsType, field.ConverterCultureResolved, null );

						return null != editAsValue ? editAsValue : converted;
					}
			}
		}

		#endregion //GetCellValue

		#region SetCellValue

		/// <summary>
		/// Sets the value of the cell of the specified field.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		/// <param name="value">The new value.</param>
		/// <param name="useConverter">True if the value has been converted by the field's converter and has to be converted back.</param>
		public void SetCellValue( Field field, object value, bool useConverter )
		{
			DataErrorInfo errorInfo;

			this.SetCellValue( field, value, useConverter, out errorInfo );

			if ( null != errorInfo && null != this.DataPresenter )
				this.DataPresenter.RaiseDataError( errorInfo );
		}

		/// <summary>
		/// Sets the value of the cell of the specified field, optionally as an undoable action.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		/// <param name="value">The new value.</param>
		/// <param name="useConverter">True if the value has been converted by the field's converter and has to be converted back.</param>
		/// <param name="addToUndo">True to add the change to the undo history of the data presenter.</param>
		/// <returns>True if the value was set.</returns>
		public bool SetCellValue( Field field, object value, bool useConverter, bool addToUndo )
		{
			return this.SetCellValue( field, value, useConverter, addToUndo, false, UndoValueMissing, false );
		}

		#endregion //SetCellValue

		#region Update

		/// <summary>
		/// Commits the pending changes of the record to the data source.
		/// </summary>
		/// <returns>True if the record has no pending changes afterwards.</returns>
		public bool Update( )
		{
			DataErrorInfo errorInfo;

			bool result = this.Update( out errorInfo );

			if ( null != errorInfo && null != this.DataPresenter )
				this.DataPresenter.RaiseDataError( errorInfo );

			return result;
		}

		#endregion //Update

		#endregion //Public Methods

		#region Internal Methods

		#region CancelEdit

		// Discards the pending changes without raising the canceling events: restores the original values (through
		// IEditableObject.CancelEdit when the data item supports it) and, for an add record, removes its new data item.
		internal void CancelEdit( )
		{
			RecordManager rm = this.RecordManager;
			DataPresenterBase dp = this.DataPresenter;
			object dataItem = this._dataItem;

			try
			{
				EditableCollectionViewProxy ecvProxy = null != rm ? rm.EditableCollectionView : null;
				IEditableCollectionView ecv = null != ecvProxy ? ecvProxy.View as IEditableCollectionView : null;

				if ( null != ecv && ecv.IsAddingNew && GridUtilities.AreEqual( ecv.CurrentAddItem, dataItem ) )
					ecv.CancelNew( );
				else if ( null != ecv && ecv.IsEditingItem && GridUtilities.AreEqual( ecv.CurrentEditItem, dataItem ) )
				{
					// a view can only cancel the edit of an IEditableObject; otherwise the values are put back
					if ( ecv.CanCancelEdit )
						ecv.CancelEdit( );
					else
					{
						this.RestoreOriginalValues( );
						ecv.CommitEdit( );
					}
				}
				else
				{
					IEditableObject editable = dataItem as IEditableObject;

					if ( null != editable && ( this._wasBeginEditCalled || this._isAddRecord ) )
						editable.CancelEdit( );
					else
						this.RestoreOriginalValues( );

					if ( this._isAddRecord && null != dataItem && null != rm )
					{
						// remove the item that was added for the add record
						IList list = rm.List;
						ICancelAddNew canceler = list as ICancelAddNew;
						int index = this.DataItemIndex;

						if ( null != canceler && index >= 0 )
							canceler.CancelNew( index );
						else if ( null != list && index >= 0 && index < list.Count && !list.IsReadOnly && !list.IsFixedSize )
							list.RemoveAt( index );
					}
				}
			}
			catch ( Exception ex )
			{
				if ( null != dp )
					dp.RaiseDataError( this, null, ex, DataErrorOperation.RecordCancelUpdate,
						DataPresenterBase.GetString( "DataErrorCancelUpdateUnableToCancel", ex.Message ) );
			}
			finally
			{
				this._wasBeginEditCalled = false;
				this._originalValues = null;
			}

			bool wasAddRecord = this._isAddRecord && null != dataItem;

			this.InternalSetDataChanged( false, true );
			this._isDataChangedSinceLastCommitAttempt = false;

			// the add record goes back to being the template, with none of the values entered in it (the record
			// manager removes the record of the discarded item when the list reports the removal)
			if ( wasAddRecord && null != rm && rm.CurrentAddRecordInternal == this )
			{
				this.SetDataItemHelper( null );
				rm.ClearAddRecordCellData( );
			}

			this.RefreshCellValues( false, true );
		}

		#endregion //CancelEdit

		#region CloneAssociatedCellSettings

		// Copies the selection state of the cells of the record that this record was cloned from.
		internal void CloneAssociatedCellSettings( DataRecord associatedRecord )
		{
			if ( null == associatedRecord || null == associatedRecord._cells )
				return;

			FieldLayout fl = this.FieldLayout;

			foreach ( Cell sourceCell in associatedRecord._cells.GetAllocatedCells( ) )
			{
				if ( !sourceCell.IsSelected )
					continue;

				int index = fl.Fields.IndexOf( sourceCell.Field.Name );

				if ( index >= 0 )
					this.Cells[fl.Fields[index]].InternalSelect( true );
			}
		}

		#endregion //CloneAssociatedCellSettings

		#region CoerceNullEditValue

		// Turns an empty edit value (null, DBNull or empty text for a non-text field) into the null value the data
		// item expects: DBNull for a data column, null otherwise.
		internal void CoerceNullEditValue( Field field, ref object value )
		{
			bool isEmpty = null == value || value is DBNull;

			if ( !isEmpty )
			{
				string text = value as string;

				if ( null != text && text.Length == 0 && typeof( string ) != CoreUtilities.GetUnderlyingType( field.EditAsTypeResolved ) )
					isEmpty = true;
			}

			if ( !isEmpty )
				return;

			FieldLayout.FieldDescriptor descriptor = null != this.PropertyDescriptorProvider ? this.PropertyDescriptorProvider.GetFieldDescriptor( field ) : null;

			if ( null != descriptor && null != descriptor.DataColumn )
				value = DBNull.Value;
			else
				value = null;
		}

		#endregion //CoerceNullEditValue

		#region Create

		// Creates the record of a data item (or the add record when isAddRecord is true), reusing the record that the
		// record manager has cached for the data item if there is one.
		internal static DataRecord Create( RecordCollectionBase parentCollection, object listObject, bool isAddRecord, int listIndex, out bool created )
		{
			GridUtilities.ValidateNotNull( parentCollection, "parentCollection" );

			created = false;

			RecordManager rm = parentCollection.ParentRecordManager;

			if ( !isAddRecord && null != listObject && null != rm )
			{
				DataRecord cachedRecord = rm.GetPreviouslyCachedDataRecord( listObject );

				if ( null != cachedRecord && !cachedRecord.IsDeleted )
				{
					if ( cachedRecord.ParentCollection != parentCollection )
						cachedRecord.InitializeParentCollection( parentCollection );

					cachedRecord.InitializeDataItem( listObject, listIndex );

					return cachedRecord;
				}
			}

			DataPresenterBase dp = rm.DataPresenter;
			IEnumerable containingList = rm.DataSource;

			// let the application pick the field layout of the item
			AssigningFieldLayoutToItemEventArgs args = new AssigningFieldLayoutToItemEventArgs( listObject, containingList, null, isAddRecord,
				dp, parentCollection, null, listIndex );

			dp.RaiseAssigningFieldLayoutToItem( args );

			FieldLayout fl = args.FieldLayout;

			if ( null == fl )
				fl = rm.FieldLayout;

			if ( null == fl )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_NoFieldLayoutForItem" ) );

			if ( !fl.AreFieldsInitialized )
				fl.InitializeFields( listObject, containingList, parentCollection );

			FieldLayout.LayoutPropertyDescriptorProvider provider = null != listObject || null != containingList
				? fl.GetProvider( listObject, containingList )
				: null;

			DataRecord record = new DataRecord( fl, parentCollection, provider );

			record._isAddRecord = isAddRecord;
			record._dataItemIndex = listIndex;

			if ( null != listObject )
				record.SetDataItemHelper( listObject );

			created = true;

			rm.OnDataRecordCreated( record );

			if ( isAddRecord )
				dp.RaiseInitializeTemplateAddRecord( record );

			return record;
		}

		#endregion //Create

		#region CreateCellCollection

		internal virtual CellCollection CreateCellCollection( )
		{
			return new CellCollection( this );
		}

		#endregion //CreateCellCollection

		#region CreateTemplateDataRecord

		// Creates the record that the field layout uses to measure and generate its cell content.
		internal static void CreateTemplateDataRecord( FieldLayout fieldLayout, out DataRecord templateDataRecord )
		{
			GridUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );

			DataPresenterBase dp = fieldLayout.DataPresenter;

			if ( null == dp )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_TemplateRecordWithoutDataPresenter" ) );

			// the template records of all the field layouts are held by the data presenter's field layouts (the
			// field layout removes its record from there when it is removed)
			RecordCollectionBase templateParentCollection = dp.FieldLayouts.TemplateDataRecords;

			TemplateDataRecord record = new TemplateDataRecord( fieldLayout, templateParentCollection );

			// assigned before the record is added so a nested request for the template record finds it
			templateDataRecord = record;

			templateParentCollection.BeginUpdate( );
			templateParentCollection.AddRecord( record );
			templateParentCollection.EndUpdate( true );
		}

		#endregion //CreateTemplateDataRecord

		#region DeleteHelper

		// Deletes the record's data item from the data source; returns true if the record was deleted.
		internal bool DeleteHelper( )
		{
			RecordManager rm = this.RecordManager;

			if ( null == rm || this._isDeleted )
				return false;

			// the add record template has no data item to delete
			if ( this.IsAddRecordTemplate )
				return false;

			rm.DeleteRecord( this );

			return this._isDeleted;
		}

		#endregion //DeleteHelper

		#region GetAreAllUnboundFormulaCellsSet

		// Returns true once the calculation engine has set the values of all the unbound cells that have formulas.
		// A positive answer is remembered (see ResetAreAllUnboundFormulaCellsSetFlag) unless ignoreCachedFlag is true.
		internal bool GetAreAllUnboundFormulaCellsSet( bool ignoreCachedFlag )
		{
			if ( this._areAllUnboundFormulaCellsSet && !ignoreCachedFlag )
				return true;

			FieldLayout fl = this.FieldLayout;
			bool allSet = true;

			if ( null != fl && fl.Fields.UnboundFieldsWithFormulasCount > 0 )
			{
				foreach ( Field field in fl.Fields )
				{
					if ( !field.HasFormula || !IsFieldUnbound( field ) )
						continue;

					UnboundCell cell = this.GetCellIfAllocated( field ) as UnboundCell;

					if ( null == cell || !cell.HasValue )
					{
						allSet = false;
						break;
					}
				}
			}

			this._areAllUnboundFormulaCellsSet = allSet;

			return allSet;
		}

		#endregion //GetAreAllUnboundFormulaCellsSet

		#region GetCellIfAllocated

		internal Cell GetCellIfAllocated( Field field )
		{
			return null != this._cells ? this._cells.GetCellIfAllocated( field ) : null;
		}

		#endregion //GetCellIfAllocated

		#region GetCellClickActionResolved

		// What clicking the cell of the specified field does in this record.
		internal virtual CellClickAction GetCellClickActionResolved( Field field )
		{
			return field.CellClickActionResolved;
		}

		#endregion //GetCellClickActionResolved

		#region GetEditorTypeResolved

		internal virtual Type GetEditorTypeResolved( Field field )
		{
			return field.EditorTypeResolved;
		}

		#endregion //GetEditorTypeResolved

		#region GetExportValue

		// The value that an export writes for the cell: the display text where the field exports text, otherwise the
		// value converted to the field's edit type.
		internal object GetExportValue( Field field )
		{
			CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter( field );

			if ( null != info && info.ShouldExportText )
				return info.ConvertCellValue( this );

			return this.GetCellValue( field, CellValueType.EditAsType );
		}

		#endregion //GetExportValue

		#region GetIsEditingAllowed

		internal virtual bool GetIsEditingAllowed( Field field )
		{
			if ( null == field || field.Owner != this.FieldLayout )
				return false;

			if ( this._isDeleted || !this.IsEnabledResolved )
				return false;

			if ( !field.AllowEditResolved )
				return false;

			if ( this._isAddRecord && !field.IsEnabledInAddRecord )
				return false;

			if ( IsFieldUnbound( field ) )
				return true;

			// a read only property can't be edited
			PropertyDescriptor pd = this.GetPropertyDescriptor( field );

			return null == pd || !pd.IsReadOnly;
		}

		#endregion //GetIsEditingAllowed

		#region GetObjectForRecordComparision

		// The object that identifies a data item when records are matched to items: the DataRow of a DataRowView
		// (the views are created anew) and the item itself otherwise.
		internal static object GetObjectForRecordComparision( object dataItem )
		{
			DataRowView rowView = dataItem as DataRowView;

			if ( null != rowView )
				return rowView.Row;

			return dataItem;
		}

		#endregion //GetObjectForRecordComparision

		#region GetPropertyDescriptor

		internal PropertyDescriptor GetPropertyDescriptor( Field field )
		{
			FieldLayout.LayoutPropertyDescriptorProvider provider = this.PropertyDescriptorProvider;

			if ( null == provider || null == field )
				return null;

			FieldLayout.FieldDescriptor descriptor = provider.GetFieldDescriptor( field );

			return null != descriptor ? descriptor.PropertyDescriptor : null;
		}

		#endregion //GetPropertyDescriptor

		#region HasSelectedCells

		internal bool HasSelectedCells
		{
			get
			{
				if ( null == this._cells )
					return false;

				foreach ( Cell cell in this._cells.GetAllocatedCells( ) )
				{
					if ( cell.IsSelected )
						return true;
				}

				return false;
			}
		}

		#endregion //HasSelectedCells

		#region InitializeDataItem

		// Called by the record manager when the record is (re)assigned to a data item at the specified list index.
		internal void InitializeDataItem( object dataItem, int index )
		{
			this._dataItemIndex = index;

			if ( !object.ReferenceEquals( dataItem, this._dataItem ) )
			{
				bool wasTemplate = this.IsAddRecordTemplate;

				this.SetDataItemHelper( dataItem );

				// the values entered in the add record before it had a data item go into the new item
				if ( wasTemplate && null != dataItem )
				{
					RecordManager rm = this.RecordManager;

					if ( null != rm )
						rm.InitializeAddRecordCellValuesFromCache( this );
				}
			}
		}

		#endregion //InitializeDataItem

		#region InternalSetDataChanged

		internal void InternalSetDataChanged( bool isDataChanged, bool raiseNotifications )
		{
			if ( isDataChanged )
				this._isDataChangedSinceLastCommitAttempt = true;

			if ( this._isDataChanged == isDataChanged )
				return;

			this._isDataChanged = isDataChanged;

			if ( !isDataChanged )
			{
				this._originalValues = null;
				this._isDataChangedSinceLastCommitAttempt = false;
			}

			if ( raiseNotifications )
			{
				this.RaisePropertyChangedEvent( "IsDataChanged" );

				if ( null != this._cells )
				{
					foreach ( Cell cell in this._cells.GetAllocatedCells( ) )
						cell.OnDataChanged( false );
				}
			}
		}

		#endregion //InternalSetDataChanged

		#region InternalSetIsDeleted

		internal void InternalSetIsDeleted( )
		{
			if ( this._isDeleted )
				return;

			this._isDeleted = true;
			this.UnhookNotifier( );

			this.RaisePropertyChangedEvent( "IsDeleted" );
		}

		#endregion //InternalSetIsDeleted

		#region IsAncestorOf

		// Returns true if this record is a parent (at any level) of the specified record.
		internal bool IsAncestorOf( Record record )
		{
			Record parent = null != record ? record.ParentRecord : null;

			while ( null != parent )
			{
				if ( parent == this )
					return true;

				parent = parent.ParentRecord;
			}

			return false;
		}

		#endregion //IsAncestorOf

		#region IsCellDataChanged

		internal bool IsCellDataChanged( Field field )
		{
			return this._isDataChanged && null != this._originalValues && this._originalValues.ContainsKey( field );
		}

		#endregion //IsCellDataChanged

		#region IsDataItemEqual

		internal bool IsDataItemEqual( object dataItem, IEqualityComparer<object> comparer )
		{
			object x = GetObjectForRecordComparision( dataItem );
			object y = this.DataItemForComparison;

			if ( null == comparer )
				return object.Equals( x, y );

			return comparer.Equals( x, y );
		}

		#endregion //IsDataItemEqual

		#region IsFieldUnbound

		// True for a field whose value does not come from a property descriptor of the data item by name.
		internal static bool IsFieldUnbound( Field field )
		{
			return field.IsUnbound || field.BindingType != BindingType.Data;
		}

		#endregion //IsFieldUnbound

		#region IsFirstDisplayedCell

		internal bool IsFirstDisplayedCell( Cell cell )
		{
			return null != cell && cell.Record == this && cell.Field == this.GetDisplayedField( true );
		}

		#endregion //IsFirstDisplayedCell

		#region IsLastDisplayedCell

		internal bool IsLastDisplayedCell( Cell cell )
		{
			return null != cell && cell.Record == this && cell.Field == this.GetDisplayedField( false );
		}

		#endregion //IsLastDisplayedCell

		#region OnEditValueChanged

		internal bool OnEditValueChanged( bool calledFromCommit, bool suppressAddEvents )
		{
			return this.OnEditValueChanged( calledFromCommit, 0, suppressAddEvents );
		}

		// Called after a cell value of the record was changed by the user. For the add record template this adds a
		// new data item to the data source (raising RecordAdding, which can cancel it, and RecordAdded); otherwise it
		// commits the record when the update mode asks for it on every cell change. Returns false if the change could
		// not be applied.
		internal bool OnEditValueChanged( bool calledFromCommit, int recordOnTopOffset, bool suppressAddEvents )
		{
			DataPresenterBase dp = this.DataPresenter;
			RecordManager rm = this.RecordManager;

			if ( null == dp || null == rm )
				return false;

			if ( this.IsAddRecordTemplate )
			{
				if ( !suppressAddEvents )
				{
					RecordAddingEventArgs addingArgs = new RecordAddingEventArgs( this );
					dp.RaiseRecordAdding( addingArgs );

					if ( addingArgs.Cancel )
						return false;
				}

				object newItem = rm.AddNew( recordOnTopOffset );

				if ( null == newItem )
					return false;

				// the record manager normally hands the new item to the add record through its change notification
				if ( this.IsAddRecordTemplate )
				{
					this._dataItemIndex = -1;
					this.InitializeDataItem( newItem, this.DataItemIndex );
				}

				// the new data item is being edited until the record is committed
				this.BeginEditIfNeeded( );

				this.InternalSetDataChanged( true, true );

				rm.OnDataChanged( DataChangeType.AddRecord, this, null );

				if ( !suppressAddEvents )
					dp.RaiseRecordAdded( new RecordAddedEventArgs( this ) );

				return true;
			}

			if ( !calledFromCommit && this._isDataChanged )
			{
				switch ( dp.UpdateMode )
				{
					case UpdateMode.OnCellChange:
					case UpdateMode.OnCellChangeOrLostFocus:
						return this.Update( );
				}
			}

			return true;
		}

		#endregion //OnEditValueChanged

		#region OnIsNestedDataDisplayEnabledChanged

		internal void OnIsNestedDataDisplayEnabledChanged( )
		{
			this.InvalidateHasChildren( );
			this.InvalidateExpansionIndicatorVisibility( );
			this.DirtyScrollCount( );

			this.RaisePropertyChangedEvent( "HasChildren" );
		}

		#endregion //OnIsNestedDataDisplayEnabledChanged

		#region ProcessPendingChanges

		// Commits (or discards) the pending changes of the record and, when recursive, of its descendants.
		internal void ProcessPendingChanges( bool discardChanges, bool recursive )
		{
			if ( this._isDataChanged )
			{
				if ( discardChanges )
					this.CancelUpdate( );
				else
					this.Update( );
			}

			if ( !recursive )
				return;

			foreach ( RecordManager childRm in this.GetChildRecordManagers( ) )
				childRm.UpdateRecordsWithPendingChanges( discardChanges, true );
		}

		#endregion //ProcessPendingChanges

		#region RefreshCellValue

		// Refreshes the cells that show the property of the data item with the specified name (a change notification
		// of the data item): the bound field of that name and the unbound fields whose binding path is that property.
		internal void RefreshCellValue( string propertyName, bool notifyDataChanged, bool isPresenterDeactivated )
		{
			FieldLayout fl = this.FieldLayout;

			if ( null == fl )
				return;

			int index = fl.Fields.IndexOf( propertyName );

			if ( index >= 0 )
				this.RefreshCellValue( fl.Fields[index], notifyDataChanged, isPresenterDeactivated );

			Field unboundField = FieldLayout.LayoutPropertyDescriptorProvider.GetUnboundFieldWithPropertyDescriptor( this, propertyName );

			if ( null != unboundField )
				this.RefreshCellValue( unboundField, notifyDataChanged, isPresenterDeactivated );

			// fields that use an alternate binding may depend on any property
			foreach ( Field field in fl.Fields )
			{
				if ( field.BindingType == BindingType.UseAlternateBinding && field != unboundField && null != field.AlternateBinding )
					this.RefreshCellValue( field, notifyDataChanged, isPresenterDeactivated );
			}
		}

		internal void RefreshCellValue( Field field, bool notifyDataChanged, bool isPresenterDeactivated )
		{
			this.RefreshCellValueHelper( field, true, !isPresenterDeactivated );

			if ( notifyDataChanged )
			{
				RecordManager rm = this.RecordManager;

				if ( null != rm )
					rm.OnDataChanged( DataChangeType.CellDataChange, this, field );
			}
		}

		#endregion //RefreshCellValue

		#region RefreshCellValues

		// Refreshes all the cells after the data item changed as a whole.
		internal void RefreshCellValues( bool raiseDataValueChanged, bool refreshCellPresenters )
		{
			this.RefreshCellValues( raiseDataValueChanged, refreshCellPresenters, false, false );
		}

		// refreshChildRecords: re-evaluates the child records of the expandable fields; refreshRecordPresenter: lets the
		// record presenter re-read the whole record.
		internal void RefreshCellValues( bool raiseDataValueChanged, bool refreshCellPresenters, bool refreshChildRecords, bool refreshRecordPresenter )
		{
			FieldLayout fl = this.FieldLayout;

			if ( null == fl )
				return;

			Field[] fields = new Field[fl.Fields.Count];
			fl.Fields.CopyTo( fields, 0 );

			foreach ( Field field in fields )
				this.RefreshCellValueHelper( field, raiseDataValueChanged, refreshCellPresenters );

			if ( refreshChildRecords && null != this._childRecords )
			{
				foreach ( Record child in this._childRecords.SparseArray.NonNullItems )
				{
					child.InvalidateHasChildren( );
					child.InvalidateExpansionIndicatorVisibility( );
				}

				this.DirtyScrollCount( );
			}

			if ( refreshRecordPresenter )
				this.RaisePropertyChangedEvent( "DataItem" );
		}

		// Refreshes the specified cells (e.g. fields whose settings changed).
		internal void RefreshCellValues( IEnumerable<Field> fields, bool refreshCellPresenters )
		{
			foreach ( Field field in fields )
			{
				if ( null != field && field.Owner == this.FieldLayout )
					this.RefreshCellValueHelper( field, false, refreshCellPresenters );
			}
		}

		#endregion //RefreshCellValues

		#region ResetDataValueHistory

		// Clears the value history of the cells (and of the descendant records when recursive).
		internal void ResetDataValueHistory( bool recursive )
		{
			if ( null != this._cells )
			{
				foreach ( Cell cell in this._cells.GetAllocatedCells( ) )
					cell.ClearValueHistory( );
			}

			if ( !recursive )
				return;

			foreach ( RecordManager childRm in this.GetChildRecordManagers( ) )
				childRm.ResetDataValueHistory( true );
		}

		#endregion //ResetDataValueHistory

		#region ResetAreAllUnboundFormulaCellsSetFlag

		// Forgets that all the formula cells were found set, so the next check enumerates them again (the values
		// of unbound cells can change without a notification).
		internal void ResetAreAllUnboundFormulaCellsSetFlag( )
		{
			this._areAllUnboundFormulaCellsSet = false;
		}

		#endregion //ResetAreAllUnboundFormulaCellsSetFlag

		#region SetCellValue

		internal bool SetCellValue( Field field, object value, bool useConverter, out DataErrorInfo errorInfo )
		{
			return this.SetCellValue( field, value, useConverter, out errorInfo, false );
		}

		// Sets the value of a cell: converts it back through the field's converter when useConverter is true, raises
		// CellUpdating (which can cancel it) and CellUpdated, and writes it into the data item (or, for the add record
		// template, into the record manager's pending add record values). Unless dontSetDataChanged is true the record
		// is marked as changed. Returns false with errorInfo set if the value could not be set.
		internal virtual bool SetCellValue( Field field, object value, bool useConverter, out DataErrorInfo errorInfo, bool dontSetDataChanged )
		{
			errorInfo = null;

			this.ValidateField( field );

			DataPresenterBase dp = this.DataPresenter;

			if ( useConverter )
			{
				try
				{
					value = this.ConvertBack( field, value );
				}
				catch ( Exception ex )
				{
					errorInfo = new DataErrorInfo( this, field, ex, DataErrorOperation.CellValueSet,
						DataPresenterBase.GetString( "DataErrorCellUpdateUnableToConvert", ex.Message ) );
					return false;
				}
			}

			if ( null != dp )
			{
				CellUpdatingEventArgs updatingArgs = new CellUpdatingEventArgs( this, field );
				dp.RaiseCellUpdating( updatingArgs );

				if ( updatingArgs.Cancel )
					return false;
			}

			try
			{
				if ( this.IsAddRecordTemplate )
				{
					RecordManager rm = this.RecordManager;

					if ( null == rm )
						return false;

					rm.SetAddRecordCellData( field, value );
				}
				else
				{
					// the original value is kept so the change can be canceled
					if ( !dontSetDataChanged )
						this.RememberOriginalValue( field );

					this.BeginEditIfNeeded( );

					this.SetCellValueRaw( field, value );
				}
			}
			catch ( Exception ex )
			{
				errorInfo = new DataErrorInfo( this, field, ex, DataErrorOperation.CellValueSet,
					DataPresenterBase.GetString( "DataErrorCellUpdateUnableToUpdate", ex.Message ) );
				return false;
			}

			if ( !dontSetDataChanged )
				this.InternalSetDataChanged( true, true );

			this.RefreshCellValueHelper( field, true, true );

			if ( null != dp )
				dp.RaiseCellUpdated( new CellUpdatedEventArgs( this, field ) );

			RecordManager manager = this.RecordManager;

			if ( null != manager && !this.IsAddRecordTemplate )
				manager.OnDataChanged( DataChangeType.CellDataChange, this, field );

			return true;
		}

		// Sets the value of a cell with the options of the cell value actions: when addToUndo is true the change is
		// performed through an undoable action (with preferredUndoValue, unless UndoValueMissing, as the value that
		// undo restores); when suppressErrorMessage is false a failure is reported through the DataError event.
		internal bool SetCellValue( Field field, object value, bool useConverter, bool addToUndo, bool suppressErrorMessage,
			object preferredUndoValue, bool isCommittingEdit )
		{
			DataPresenterBase dp = this.DataPresenter;

			if ( addToUndo && null != dp && dp.IsUndoEnabled )
			{
				SingleCellValueAction action = new SingleCellValueAction( value, useConverter, this, field, preferredUndoValue, isCommittingEdit );

				return dp.History.PerformAction( action, null );
			}

			DataErrorInfo errorInfo;

			bool result = this.SetCellValue( field, value, useConverter, out errorInfo );

			// as the undoable action does, a user's change adds the add record's data item or commits on cell change
			if ( result && addToUndo )
				result = this.OnEditValueChanged( false, false );

			if ( null != errorInfo && !suppressErrorMessage && null != dp )
				dp.RaiseDataError( errorInfo );

			return result;
		}

		#endregion //SetCellValue

		#region SetDataItemForExternalGroupingTemplate

		// Points the record used as a template for the external grouping of a field at a data item of the group;
		// it only reads values so it does not listen to the item.
		internal void SetDataItemForExternalGroupingTemplate( object dataItem )
		{
			this._dataItem = dataItem;
		}

		#endregion //SetDataItemForExternalGroupingTemplate

		#region SetDataItemHelper

		// Assigns the data item of the record, listening to its property change notifications when needed.
		internal void SetDataItemHelper( object dataItem )
		{
			if ( object.ReferenceEquals( this._dataItem, dataItem ) )
				return;

			this.UnhookNotifier( );

			object oldDataItem = this._dataItem;

			this._dataItem = dataItem;
			this._wasBeginEditCalled = false;
			this._cachedSortCellInfo = null;

			// the property descriptors depend on the item's type
			if ( null != dataItem && null != this._propertyDescriptorProvider && null != oldDataItem &&
				oldDataItem.GetType( ) != dataItem.GetType( ) )
				this._propertyDescriptorProvider = null;

			if ( null != this._cells )
			{
				foreach ( Cell cell in this._cells.GetAllocatedCells( ) )
				{
					UnboundCell unboundCell = cell as UnboundCell;

					if ( null != unboundCell )
						unboundCell.ReleaseBinding( );
				}
			}

			this.VerifyHookedINPC( );

			this.RaisePropertyChangedEvent( "DataItem" );
			this.RaisePropertyChangedEvent( "IsDynamicDataPending" );
		}

		#endregion //SetDataItemHelper

		#region Update

		// Commits the pending changes: raises RecordUpdating, ends the edit of the data item (IEditableObject.EndEdit,
		// or CommitNew/CommitEdit of an editable collection view) and, for the add record, makes it a regular record.
		// Returns false with errorInfo set if the commit failed; the changes then stay pending.
		internal bool Update( out DataErrorInfo errorInfo )
		{
			errorInfo = null;

			if ( this._isUpdating )
				return false;

			if ( !this._isDataChanged && !( this._isAddRecord && null != this._dataItem ) )
				return true;

			if ( this.IsAddRecordTemplate )
				return true;

			DataPresenterBase dp = this.DataPresenter;
			RecordManager rm = this.RecordManager;

			if ( null == rm )
				return false;

			this._isUpdating = true;

			bool wasAddRecord = this._isAddRecord;
			RecordUpdatingEventArgs updatingArgs = null;

			try
			{
				if ( null != dp )
				{
					updatingArgs = new RecordUpdatingEventArgs( this );
					updatingArgs.Action = RecordUpdatingAction.Begin;
					dp.RaiseRecordUpdating( updatingArgs );
				}

				rm.CommitRecord( this );
			}
			catch ( Exception ex )
			{
				errorInfo = new DataErrorInfo( this, null, ex, wasAddRecord ? DataErrorOperation.RecordAdd : DataErrorOperation.RecordUpdate,
					DataPresenterBase.GetString( "DataErrorUpdateRecordUnableToUpdate", ex.Message ) );

				return false;
			}
			finally
			{
				this._isUpdating = false;

				if ( null != updatingArgs )
				{
					updatingArgs.Action = RecordUpdatingAction.End;
					dp.RaiseRecordUpdating( updatingArgs );
				}
			}

			this._wasBeginEditCalled = false;
			this.InternalSetDataChanged( false, true );

			if ( wasAddRecord )
			{
				// the committed add record becomes a regular record (no longer fixed with the add row) and a new add record
				// takes its place
				this._isAddRecord = false;
				this.FixedRecordLocationOverride = FixedRecordLocationInternal.Default;

				if ( rm.CurrentAddRecordInternal == this )
					rm.PrepareForNewCurrentAddRecord( );

				// it now takes a scroll position of its own, which the root records' listeners hear of also from a child band
				this.DirtyScrollCount( );

				this.RaisePropertyChangedEvent( "IsAddRecord" );
			}

			if ( null != dp )
				dp.RaiseRecordUpdated( new RecordUpdatedEventArgs( this ) );

			rm.OnDataChanged( DataChangeType.RecordDataChange, this, null );

			return true;
		}

		#endregion //Update

		#region VerifyHookedINPC

		// Listens to the property change notifications of the data item when the data source does not report cell
		// value changes itself.
		internal void VerifyHookedINPC( )
		{
			RecordManager rm = this.RecordManager;

			INotifyPropertyChanged notifier = this._isDeleted || null == rm || rm.DataSourceRaisesCellValueChangeEvents
				? null
				: this._dataItem as INotifyPropertyChanged;

			if ( notifier == this._hookedNotifier )
				return;

			this.UnhookNotifier( );

			if ( null != notifier )
			{
				this._hookedNotifier = notifier;
				PropertyChangedEventManager.AddHandler( notifier, this.OnDataItemPropertyChanged, string.Empty );
			}
		}

		#endregion //VerifyHookedINPC

		#endregion //Internal Methods

		#region Private Methods

		#region BeginEditIfNeeded

		private void BeginEditIfNeeded( )
		{
			if ( this._wasBeginEditCalled || null == this._dataItem )
				return;

			RecordManager rm = this.RecordManager;
			EditableCollectionViewProxy ecvProxy = null != rm ? rm.EditableCollectionView : null;
			IEditableCollectionView ecv = null != ecvProxy ? ecvProxy.View as IEditableCollectionView : null;

			if ( null != ecv )
			{
				if ( !( ecv.IsAddingNew && GridUtilities.AreEqual( ecv.CurrentAddItem, this._dataItem ) ) &&
					!( ecv.IsEditingItem && GridUtilities.AreEqual( ecv.CurrentEditItem, this._dataItem ) ) )
					ecv.EditItem( this._dataItem );

				this._wasBeginEditCalled = true;
				return;
			}

			IEditableObject editable = this._dataItem as IEditableObject;

			if ( null != editable )
			{
				editable.BeginEdit( );
				this._wasBeginEditCalled = true;
			}
		}

		#endregion //BeginEditIfNeeded

		#region ConvertBack

		// Converts a value produced by the field's converter back to the value the data item holds.
		private object ConvertBack( Field field, object value )
		{
			IValueConverter converter = field.Converter;

			if ( null == converter )
				return value;

			Type targetType = null;
			PropertyDescriptor pd = this.GetPropertyDescriptor( field );

			if ( null != pd )
				targetType = pd.PropertyType;
			else
				targetType = field.DataType;

			return converter.ConvertBack( value, null != targetType ? targetType : typeof( object ),
				field.GetConverterParameterResolved( this ), field.ConverterCultureResolved );
		}

		#endregion //ConvertBack

		#region GetCellValueRaw

		private object GetCellValueRaw( Field field )
		{
			if ( this.IsAddRecordTemplate )
			{
				RecordManager rm = this.RecordManager;
				return null != rm ? rm.GetAddRecordCellData( field ) : null;
			}

			if ( IsFieldUnbound( field ) )
			{
				CellCollection cells = this.Cells;
				UnboundCell cell = null != cells ? cells[field] as UnboundCell : null;

				return null != cell ? cell.GetUnboundValue( ) : null;
			}

			object dataItem = this._dataItem;

			if ( null == dataItem )
				return null;

			// a field bound to the item itself
			if ( field.IsBoundToRootProperty )
				return dataItem;

			PropertyDescriptor pd = this.GetPropertyDescriptor( field );

			if ( null == pd )
				return null;

			return pd.GetValue( dataItem );
		}

		#endregion //GetCellValueRaw

		#region GetChildRecordManagers

		// The record managers of the child records of the expandable field records created so far.
		private IEnumerable<RecordManager> GetChildRecordManagers( )
		{
			if ( null == this._childRecords )
				yield break;

			foreach ( Record child in this._childRecords.SparseArray.NonNullItems )
			{
				ExpandableFieldRecord expandableFieldRecord = child as ExpandableFieldRecord;
				RecordManager childRm = null != expandableFieldRecord ? expandableFieldRecord.ChildRecordManagerIfNeeded : null;

				if ( null != childRm )
					yield return childRm;
			}
		}

		#endregion //GetChildRecordManagers

		#region GetContainingList

		private IEnumerable GetContainingList( )
		{
			RecordManager rm = this.RecordManager;

			return null != rm ? rm.DataSource : null;
		}

		#endregion //GetContainingList

		#region GetDisplayedCell

		// The cell of the first (or last) field displayed, or null.
		private Cell GetDisplayedCell( bool first )
		{
			Field field = this.GetDisplayedField( first );

			return null != field && null != this.Cells ? this.Cells[field] : null;
		}

		#endregion //GetDisplayedCell

		#region GetDisplayedField

		// The first (or last) field displayed in the cell area, in navigation order.
		private Field GetDisplayedField( bool first )
		{
			FieldLayout fl = this.FieldLayout;

			if ( null == fl )
				return null;

			Field result = null;

			foreach ( Field field in fl.Fields )
			{
				if ( field.VisibilityResolved != Visibility.Visible || field.NavigationIndex < 0 )
					continue;

				if ( null == result ||
					( first && field.NavigationIndex < result.NavigationIndex ) ||
					( !first && field.NavigationIndex > result.NavigationIndex ) )
					result = field;
			}

			return result;
		}

		#endregion //GetDisplayedField

		#region OnDataItemPropertyChanged

		private void OnDataItemPropertyChanged( object sender, PropertyChangedEventArgs e )
		{
			if ( sender != this._dataItem || this._isDeleted )
				return;

			RecordManager rm = this.RecordManager;

			if ( null != rm )
				rm.OnCellValueChangeNotification( this, e );
		}

		#endregion //OnDataItemPropertyChanged

		#region RaiseDataValueChanged

		private void RaiseDataValueChanged( Field field, CellValuePresenter cvp )
		{
			if ( !field.DataValueChangedNotificationsActiveResolved )
				return;

			// by default only the records in view report their value changes
			if ( DataValueChangedScope.AllRecords != field.DataValueChangedScopeResolved && null == this.AssociatedRecordPresenter )
				return;

			DataPresenterBase dp = this.DataPresenter;

			if ( null == dp )
				return;

			CellCollection cells = this.Cells;

			if ( null == cells )
				return;

			IList<DataValueInfo> history = cells[field].AddDataValueChangedHistoryEntry( this.GetCellValue( field, true ) );

			dp.RaiseDataValueChanged( new DataValueChangedEventArgs( this, field, cvp, new List<DataValueInfo>( history ) ) );
		}

		#endregion //RaiseDataValueChanged

		#region RefreshCellValueHelper

		private void RefreshCellValueHelper( Field field, bool raiseDataValueChanged, bool refreshPresenter )
		{
			Cell cell = this.GetCellIfAllocated( field );

			if ( null != cell )
				cell.OnDataChanged( true );

			CellValuePresenter cvp = null;

			if ( refreshPresenter && null != this.AssociatedRecordPresenter )
			{
				cvp = null != cell ? cell.AssociatedCellValuePresenterInternal : null;

				if ( null == cvp )
					cvp = CellValuePresenter.FromRecordAndField( this, field );

				// the value being edited is not replaced
				if ( null != cvp && !cvp.IsInEditMode )
					cvp.SetValueInternal( this.GetCellValue( field, true ), false );
			}

			if ( raiseDataValueChanged )
				this.RaiseDataValueChanged( field, cvp );
		}

		#endregion //RefreshCellValueHelper

		#region RememberOriginalValue

		private void RememberOriginalValue( Field field )
		{
			if ( null == this._originalValues )
				this._originalValues = new Dictionary<Field, object>( );

			if ( !this._originalValues.ContainsKey( field ) )
				this._originalValues[field] = this.GetCellValueRaw( field );
		}

		#endregion //RememberOriginalValue

		#region RestoreOriginalValues

		private void RestoreOriginalValues( )
		{
			if ( null == this._originalValues )
				return;

			foreach ( KeyValuePair<Field, object> entry in new List<KeyValuePair<Field, object>>( this._originalValues ) )
			{
				if ( entry.Key.Owner == this.FieldLayout )
					this.SetCellValueRaw( entry.Key, entry.Value );
			}
		}

		#endregion //RestoreOriginalValues

		#region SetCellValueRaw

		private void SetCellValueRaw( Field field, object value )
		{
			if ( IsFieldUnbound( field ) )
			{
				CellCollection cells = this.Cells;
				UnboundCell cell = null != cells ? cells[field] as UnboundCell : null;

				if ( null != cell )
					cell.SetUnboundValue( value );

				return;
			}

			object dataItem = this._dataItem;

			if ( null == dataItem )
				return;

			PropertyDescriptor pd = this.GetPropertyDescriptor( field );

			if ( null == pd )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_NoPropertyDescriptor", field.Name ) );

			if ( pd.IsReadOnly )
				throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_ReadOnlyProperty", field.Name ) );

			// a data column stores null as DBNull
			if ( null == value )
			{
				FieldLayout.FieldDescriptor descriptor = this.PropertyDescriptorProvider.GetFieldDescriptor( field );

				if ( null != descriptor && null != descriptor.DataColumn )
					value = DBNull.Value;
			}
			// a value of the type the cell is edited as is stored as the property's type
			else if ( !pd.PropertyType.IsInstanceOfType( value ) )
				value = Utilities.ConvertDataValue( value, pd.PropertyType, field.ConverterCultureResolved, null ) ?? value;

			pd.SetValue( dataItem, value );
		}

		#endregion //SetCellValueRaw

		#region UnhookNotifier

		private void UnhookNotifier( )
		{
			if ( null != this._hookedNotifier )
			{
				PropertyChangedEventManager.RemoveHandler( this._hookedNotifier, this.OnDataItemPropertyChanged, string.Empty );
				this._hookedNotifier = null;
			}
		}

		#endregion //UnhookNotifier

		#region ValidateField

		private void ValidateField( Field field )
		{
			GridUtilities.ValidateNotNull( field, "field" );

			if ( field.Owner != this.FieldLayout )
				throw new ArgumentException( DataPresenterBase.GetString( "LE_ArgumentException_FieldNotInRecordFieldLayout" ), "field" );
		}

		#endregion //ValidateField

		#endregion //Private Methods

		#endregion //Methods
	}

	#endregion //DataRecord Class
}
