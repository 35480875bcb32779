using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Collections;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	public partial class ResolvedRecordFilterCollection
	{
		#region FilterDropDownItemLoader

		/// <summary>
		/// Populates a field's filter drop down in two phases: first the fixed entries (clear filter, custom filter,
		/// select all), then the distinct values of the field's records (at once, or in slices through the dispatcher).
		/// Fills a collection of <see cref="FilterDropDownItem"/>s, or else builds the menu items of the Excel-style
		/// filter menu (<see cref="RootMenuItem"/>), whose checked values become the field's filter conditions.
		/// </summary>
		internal sealed class FilterDropDownItemLoader
		{
			#region Member Variables

			private const int RecordsPerSlice = 500;

			// stands for null (and DBNull) values among the distinct values
			private static readonly object BlankValue = new object( );

			private ObservableCollectionExtended<FilterDropDownItem> _dropDownItems;
			private FieldFilterInfo _info;
			private IEnumerable<DataRecord> _records;
			private bool _raisedForCustomFilterSelectionControl;
			private bool _asynchronous;
			private Hashtable _distinctValues;
			private List<object> _values = new List<object>( );
			private IEnumerator<DataRecord> _enumerator;
			private bool _listAllRecordValues;
			private bool _includeUniqueValues = true;
			private bool _endReached;
			private bool _isAborted;
			private FieldMenuDataItem _rootMenuItem;
			private FieldMenuDataItem _selectAllItem;
			private List<FieldMenuDataItem> _valueItems = new List<FieldMenuDataItem>( );

			#endregion //Member Variables

			#region Constructor

			/// <param name="dropDownItems">The collection to populate; null to build the filter menu (<see cref="RootMenuItem"/>).</param>
			/// <param name="info">The field, its record manager and filter.</param>
			/// <param name="records">The records whose values are listed; null for the records of the record manager.</param>
			/// <param name="raisedForCustomFilterSelectionControl">True if the drop down belongs to the custom filter selection control.</param>
			/// <param name="comparer">Decides which values are the same (null for the values' own equality).</param>
			/// <param name="asynchronous">True to load the values in slices through the dispatcher.</param>
			internal FilterDropDownItemLoader( ObservableCollectionExtended<FilterDropDownItem> dropDownItems, FieldFilterInfo info,
				IEnumerable<DataRecord> records, bool raisedForCustomFilterSelectionControl, IEqualityComparer comparer, bool asynchronous )
			{
				this._dropDownItems = dropDownItems;
				this._info = info;
				this._records = records;
				this._raisedForCustomFilterSelectionControl = raisedForCustomFilterSelectionControl;
				this._asynchronous = asynchronous;
				this._distinctValues = new Hashtable( comparer );
			}

			#endregion //Constructor

			#region Properties

			// True once all the values have been loaded (or the load was aborted).
			internal bool EndReached
			{
				get { return this._endReached; }
			}

			// The root of the filter menu (null when drop down items are populated).
			internal FieldMenuDataItem RootMenuItem
			{
				get { return this._rootMenuItem; }
			}

			private DataPresenterBase DataPresenter
			{
				get { return this._info.RecordManager.DataPresenter; }
			}

			#endregion //Properties

			#region Events

			// Raised when the values have all been loaded.
			internal event EventHandler Phase2Completed;

			#endregion //Events

			#region Methods

			#region Abort

			// Stops loading the values.
			internal void Abort( )
			{
				this._isAborted = true;
				this._enumerator = null;
				this._endReached = true;
			}

			#endregion //Abort

			#region PopulatePhase1

			// Adds the fixed entries and raises the RecordFilterDropDownPopulating event.
			internal void PopulatePhase1( )
			{
				Field field = this._info.Field;
				RecordFilterDropDownPopulatingEventArgs args;

				if ( null == this._dropDownItems )
				{
					FieldMenuDataItem root = new FieldMenuDataItem( );
					root.Header = field.Label ?? field.Name;

					FieldMenuDataItem clear = new FieldMenuDataItem( );
					clear.Header = DataPresenterBase.GetString( "ExcelStyleFilter_ClearFilter", root.Header );
					clear.Command = new ClearFilterAction( this._info );
					root.Items.Add( clear );

					FieldMenuDataItem custom = new FieldMenuDataItem( );
					custom.Header = DataPresenterBase.GetString( "ExcelStyleFilter_CustomFilter" );
					custom.Command = new CustomFilterAction( this._info );
					root.Items.Add( custom );

					this._selectAllItem = new FieldMenuDataItem( );
					this._selectAllItem.Header = DataPresenterBase.GetString( "ExcelStyleFilter_SelectAll" );
					this._selectAllItem.IsCheckable = true;
					this._selectAllItem.Command = new MenuCommand( this, true );
					root.Items.Add( this._selectAllItem );

					this._rootMenuItem = root;

					args = new RecordFilterDropDownPopulatingEventArgs( field, this._info.RecordManager, root.Items, true, this._raisedForCustomFilterSelectionControl );
				}
				else
				{
					this._dropDownItems.Clear( );

					args = new RecordFilterDropDownPopulatingEventArgs( field, this._info.RecordManager, this._dropDownItems, true, this._raisedForCustomFilterSelectionControl );
				}

				DataPresenterBase dp = this.DataPresenter;

				if ( null != dp )
					dp.RaiseRecordFilterDropDownPopulating( args );

				this._includeUniqueValues = args.IncludeUniqueValues;
			}

			#endregion //PopulatePhase1

			#region PopulatePhase2

			// Loads the distinct values of the field: of all the records when listAllRecordValues, else of those that the
			// filters of the other fields keep.
			internal void PopulatePhase2( bool listAllRecordValues )
			{
				if ( this._isAborted )
					return;

				this._listAllRecordValues = listAllRecordValues;

				if ( !this._includeUniqueValues )
				{
					this.OnValuesLoaded( );
					return;
				}

				this._enumerator = ( this._records ?? this._info.RecordManager.Unsorted ).GetEnumerator( );

				if ( this._asynchronous )
					this.LoadSlice( );
				else
					this.LoadValues( -1 );
			}

			#endregion //PopulatePhase2

			#region ApplyCheckedValues

			// Makes the checked values the filter conditions of the field (no conditions when all are checked).
			private void ApplyCheckedValues( )
			{
				ConditionGroup conditions = new ConditionGroup( );
				bool allChecked = true;

				conditions.LogicalOperator = LogicalOperator.Or;

				foreach ( FieldMenuDataItem item in this._valueItems )
				{
					if ( item.IsChecked == true )
						conditions.Add( new ComparisonCondition( ComparisonOperator.Equals, item.Value ) );
					else
						allChecked = false;
				}

				if ( allChecked )
					conditions.Clear( );
				else if ( conditions.Count == 0 )
					return; // nothing checked: there is nothing to filter in, keep the current filter

				this._info.RecordFilter.ApplyUserChange( conditions );
			}

			#endregion //ApplyCheckedValues

			#region GetDisplayText

			private string GetDisplayText( object value )
			{
				if ( BlankValue == value )
					return DataPresenterBase.GetString( "FilterDropDown_Blanks" );

				return CellTextConverterInfo.ConvertCellValue( value, this._info.Field ) ?? value.ToString( );
			}

			#endregion //GetDisplayText

			#region LoadSlice

			private void LoadSlice( )
			{
				if ( this._isAborted )
					return;

				this.LoadValues( RecordsPerSlice );

				if ( !this._endReached )
				{
					DataPresenterBase dp = this.DataPresenter;
					Dispatcher dispatcher = null != dp ? dp.Dispatcher : Dispatcher.CurrentDispatcher;

					dispatcher.BeginInvoke( DispatcherPriority.Background, new GridUtilities.MethodDelegate( this.LoadSlice ) );
				}
			}

			#endregion //LoadSlice

			#region LoadValues

			// Adds the distinct values of up to maxRecords records (all when negative); once the records are exhausted,
			// creates the items.
			private void LoadValues( int maxRecords )
			{
				Field field = this._info.Field;
				FieldLayout fl = field.Owner;

				while ( maxRecords-- != 0 )
				{
					if ( null == this._enumerator || !this._enumerator.MoveNext( ) )
					{
						this._enumerator = null;
						this.OnValuesLoaded( );
						return;
					}

					DataRecord record = this._enumerator.Current;

					if ( null == record || record.FieldLayout != fl ||
						( !this._listAllRecordValues && !ViewableRecordCollection.DoesRecordMeetFilters( this._info.RecordManager, record, field ) ) )
						continue;

					object value = record.GetCellValue( field, CellValueType.EditAsType );

					if ( null == value || value is DBNull || ( value is string && 0 == ( (string)value ).Length ) )
						value = BlankValue;

					if ( !this._distinctValues.ContainsKey( value ) )
					{
						this._distinctValues.Add( value, null );
						this._values.Add( value );
					}
				}
			}

			#endregion //LoadValues

			#region OnValuesLoaded

			// Sorts the values, adds an item for each (raising RecordFilterDropDownItemInitializing) and raises
			// RecordFilterDropDownPopulated and Phase2Completed.
			private void OnValuesLoaded( )
			{
				Field field = this._info.Field;
				RecordManager rm = this._info.RecordManager;
				DataPresenterBase dp = this.DataPresenter;
				IComparer comparer = field.FilterComparerResolved ?? Comparer.Default;
				RecordFilter filter = this._info.RecordFilter;

				this._values.Sort( delegate( object x, object y )
				{
					if ( x == y )
						return 0;

					if ( BlankValue == x || BlankValue == y )
						return BlankValue == x ? 1 : -1;

					try
					{
						return comparer.Compare( x, y );
					}
					catch ( ArgumentException )
					{
						return string.Compare( x.ToString( ), y.ToString( ), StringComparison.CurrentCulture );
					}
				} );

				List<FilterDropDownItem> dropDownItems = new List<FilterDropDownItem>( );

				foreach ( object value in this._values )
				{
					object cellValue = BlankValue == value ? null : value;
					string text = this.GetDisplayText( value );
					FieldMenuDataItem menuItem = null;
					FilterDropDownItem dropDownItem = null;

					if ( null != this._rootMenuItem )
					{
						menuItem = new FieldMenuDataItem( );
						menuItem.Header = text;
						menuItem.Value = cellValue;
						menuItem.IsCheckable = true;
						menuItem.IsChecked = !filter.HasConditions || filter.Conditions.IsMet( cellValue );
						menuItem.Command = new MenuCommand( this, false );
					}
					else
						dropDownItem = new FilterDropDownItem( BlankValue == value ? SpecialFilterOperands.Blanks : value, text );

					if ( null != dp )
					{
						RecordFilterDropDownItemInitializingEventArgs args = new RecordFilterDropDownItemInitializingEventArgs( field, rm, dropDownItem, menuItem );

						dp.RaiseRecordFilterDropDownItemInitializing( args );

						if ( args.Cancel )
							continue;
					}

					if ( null != menuItem )
					{
						this._valueItems.Add( menuItem );
						this._rootMenuItem.Items.Add( menuItem );
					}
					else
						dropDownItems.Add( dropDownItem );
				}

				if ( null != this._dropDownItems )
					this._dropDownItems.AddRange( dropDownItems );

				if ( null != this._selectAllItem )
					this.VerifySelectAllState( );

				this._endReached = true;

				if ( null != dp )
				{
					dp.RaiseRecordFilterDropDownPopulated( null != this._rootMenuItem
						? new RecordFilterDropDownPopulatedEventArgs( field, rm, this._rootMenuItem.Items, this._includeUniqueValues, this._raisedForCustomFilterSelectionControl )
						: new RecordFilterDropDownPopulatedEventArgs( field, rm, this._dropDownItems, this._includeUniqueValues, this._raisedForCustomFilterSelectionControl ) );
				}

				if ( null != this.Phase2Completed )
					this.Phase2Completed( this, EventArgs.Empty );
			}

			#endregion //OnValuesLoaded

			#region VerifySelectAllState

			// (Select All) is checked when all the values are, unchecked when none is and indeterminate otherwise.
			private void VerifySelectAllState( )
			{
				bool anyChecked = false, anyUnchecked = false;

				foreach ( FieldMenuDataItem item in this._valueItems )
				{
					if ( item.IsChecked == true )
						anyChecked = true;
					else
						anyUnchecked = true;
				}

				this._selectAllItem.IsChecked = anyChecked && anyUnchecked ? (bool?)null : !anyUnchecked;
			}

			#endregion //VerifySelectAllState

			#endregion //Methods

			#region MenuCommand

			// Executed when a value (or select all) of the filter menu has been checked or unchecked.
			private sealed class MenuCommand : ICommand
			{
				private FilterDropDownItemLoader _loader;
				private bool _isSelectAll;

				internal MenuCommand( FilterDropDownItemLoader loader, bool isSelectAll )
				{
					this._loader = loader;
					this._isSelectAll = isSelectAll;
				}

				public event EventHandler CanExecuteChanged { add { } remove { } }

				public bool CanExecute( object parameter )
				{
					return true;
				}

				public void Execute( object parameter )
				{
					FilterDropDownItemLoader loader = this._loader;

					if ( this._isSelectAll )
					{
						bool isChecked = loader._selectAllItem.IsChecked != false;

						foreach ( FieldMenuDataItem item in loader._valueItems )
							item.IsChecked = isChecked;
					}

					loader.VerifySelectAllState( );
					loader.ApplyCheckedValues( );
				}
			}

			#endregion //MenuCommand
		}

		#endregion //FilterDropDownItemLoader
	}
}
