using System.Windows;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args of the <see cref="DataPresenterBase.RecordFilterDropDownItemInitializing"/> event, raised for each value
	/// entry added to a filter drop down. Setting <see cref="CancelableRoutedEventArgs.Cancel"/> leaves the entry out.
	/// </summary>
	public class RecordFilterDropDownItemInitializingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		private FilterDropDownItem _dropDownItem;
		private FieldMenuDataItem _menuItem;
		private Field _field;
		private RecordManager _recordManager;

		#endregion Private Members

		#region Constructor

		internal RecordFilterDropDownItemInitializingEventArgs( Field field, RecordManager recordManager, FilterDropDownItem dropDownItem, FieldMenuDataItem menuItem )
		{
			this._field = field;
			this._recordManager = recordManager;
			this._dropDownItem = dropDownItem;
			this._menuItem = menuItem;
		}

		#endregion Constructor

		#region Public Properties

		/// <summary>
		/// Returns the drop down item being added, when <see cref="ItemsType"/> is DropDownItems.
		/// </summary>
		public FilterDropDownItem DropDownItem
		{
			get { return this._dropDownItem; }
		}

		/// <summary>
		/// Returns the field whose filter drop down is populated.
		/// </summary>
		public Field Field
		{
			get { return this._field; }
		}

		/// <summary>
		/// Returns what kind of item is being added.
		/// </summary>
		public FilterDropDownItemsType ItemsType
		{
			get { return null != this._menuItem ? FilterDropDownItemsType.MenuItems : FilterDropDownItemsType.DropDownItems; }
		}

		/// <summary>
		/// Returns the menu item being added, when <see cref="ItemsType"/> is MenuItems.
		/// </summary>
		public FieldMenuDataItem MenuItem
		{
			get { return this._menuItem; }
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
