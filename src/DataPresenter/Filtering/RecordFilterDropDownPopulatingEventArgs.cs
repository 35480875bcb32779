using System.Collections.Generic;
using System.Windows;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args of the <see cref="DataPresenterBase.RecordFilterDropDownPopulating"/> event, raised before a filter drop
	/// down is populated with the values of the field's records.
	/// </summary>
	public class RecordFilterDropDownPopulatingEventArgs : RoutedEventArgs
	{
		#region Private Members

		private ObservableCollectionExtended<FilterDropDownItem> _dropDownItems;
		private IList<FieldMenuDataItem> _menuItems;
		private FilterDropDownItemsType _itemsType;
		private Field _field;
		private RecordManager _recordManager;
		private bool _includeUniqueValues;
		private bool _raisedForCustomFilterSelectionControl;

		#endregion Private Members

		#region Constructor

		private RecordFilterDropDownPopulatingEventArgs( Field field, RecordManager recordManager, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl )
		{
			this._field = field;
			this._recordManager = recordManager;
			this._includeUniqueValues = includeUniqueValues;
			this._raisedForCustomFilterSelectionControl = raisedForCustomFilterSelectionControl;
		}

		internal RecordFilterDropDownPopulatingEventArgs( Field field, RecordManager recordManager, ObservableCollectionExtended<FilterDropDownItem> dropDownItems, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl )
			: this( field, recordManager, includeUniqueValues, raisedForCustomFilterSelectionControl )
		{
			this._dropDownItems = dropDownItems;
			this._itemsType = FilterDropDownItemsType.DropDownItems;
		}

		internal RecordFilterDropDownPopulatingEventArgs( Field field, RecordManager recordManager, IList<FieldMenuDataItem> menuItems, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl )
			: this( field, recordManager, includeUniqueValues, raisedForCustomFilterSelectionControl )
		{
			this._menuItems = menuItems;
			this._itemsType = FilterDropDownItemsType.MenuItems;
		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Returns the drop down items populated so far (the special operands and commands), when <see cref="ItemsType"/> is DropDownItems.
		/// </summary>
		public ObservableCollectionExtended<FilterDropDownItem> DropDownItems
		{
			get { return this._dropDownItems; }
		}

		/// <summary>
		/// Returns the field whose filter drop down is populated.
		/// </summary>
		public Field Field
		{
			get { return this._field; }
		}

		/// <summary>
		/// Returns or sets whether the values of the field's records are added to the drop down; set it to false to
		/// supply the entries yourself.
		/// </summary>
		public bool IncludeUniqueValues
		{
			get { return this._includeUniqueValues; }
			set { this._includeUniqueValues = value; }
		}

		/// <summary>
		/// Returns what kind of items populate the drop down.
		/// </summary>
		public FilterDropDownItemsType ItemsType
		{
			get { return this._itemsType; }
		}

		/// <summary>
		/// Returns the menu items populated so far, when <see cref="ItemsType"/> is MenuItems.
		/// </summary>
		public IList<FieldMenuDataItem> MenuItems
		{
			get { return this._menuItems; }
		}

		/// <summary>
		/// Returns whether the drop down belongs to the custom filter selection control.
		/// </summary>
		public bool RaisedForCustomFilterSelectionControl
		{
			get { return this._raisedForCustomFilterSelectionControl; }
		}

		/// <summary>
		/// Returns the record manager whose records supply the values.
		/// </summary>
		public RecordManager RecordManager
		{
			get { return this._recordManager; }
		}

		#endregion Public Properties
	}
}
