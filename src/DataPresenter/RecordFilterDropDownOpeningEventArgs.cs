using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Collections;
using System.Collections.ObjectModel;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the <see cref="XamDataGrid.RecordFilterDropDownOpening"/> event
	/// </summary>
	public class RecordFilterDropDownOpeningEventArgs : RoutedEventArgs
	{
		#region Private Members

		private ObservableCollection<FilterDropDownItem> _dropDownItems;
		private bool _raisedForCustomFilterSelectionControl;
		private Field _field;
		private RecordManager _recordManager;
		/// <summary>
		/// Tells which collection is filled. Only one of DropDownItems and MenuItems is set and the
		/// other stays null, so check this before reading either.
		/// </summary>
		private FilterDropDownItemsType _itemsType;

		private IList<FieldMenuDataItem> _menuItems;
		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Shared by both constructors for the common state. Each public-facing path then sets
		/// exactly one item collection and the matching ItemsType.
		/// </summary>
		private RecordFilterDropDownOpeningEventArgs(Field field, RecordManager recordManager, bool raisedForCustomFilterSelectionControl)
		{
			_field = field;
			_recordManager = recordManager;
			_raisedForCustomFilterSelectionControl = raisedForCustomFilterSelectionControl;
		}

		/// <summary>
		/// Drop-down item path. MenuItems stays null.
		/// </summary>
		internal RecordFilterDropDownOpeningEventArgs( Field field, RecordManager recordManager, ObservableCollection<FilterDropDownItem> dropDownItems, bool raisedForCustomFilterSelectionControl )
			: this(field, recordManager, raisedForCustomFilterSelectionControl)
		{
			_dropDownItems = dropDownItems;
			_itemsType = FilterDropDownItemsType.DropDownItems;
		}

		/// <summary>
		/// Menu item path. DropDownItems stays null, so handlers that only read DropDownItems see
		/// nothing to change.
		/// </summary>
		internal RecordFilterDropDownOpeningEventArgs(Field field, RecordManager recordManager, IList<FieldMenuDataItem> menuItems, bool raisedForCustomFilterSelectionControl)
			: this(field, recordManager, raisedForCustomFilterSelectionControl)
		{
			_menuItems = menuItems;
			_itemsType = FilterDropDownItemsType.MenuItems;
		}

		#endregion Constructor

		#region Public Properties

			#region DropDownItems
		/// <summary>
		/// Returns the collection of <see cref="FilterDropDownItem"/> objects that will be used to populate the filter drop-down.
		/// </summary>
		public ObservableCollection<FilterDropDownItem> DropDownItems
		{
			get { return _dropDownItems; }
		}

			#endregion DropDownItems

			#region Field

		/// <summary>
		/// Returns the <see cref="Field"/> for which the <see cref="FilterDropDownItem"/> collection is being populated.
		/// </summary>
		public Field Field
		{
			get { return _field; }
		}

			#endregion Field

            #region ItemsType

        /// <summary>
        /// Returns a value indicating what type of item collection is being used to populate the drop-down
        /// </summary>
        public FilterDropDownItemsType ItemsType
        {
            get { return _itemsType; }
        } 

            #endregion ItemsType
            
            #region MenuItems

        /// <summary>
        /// Returns the IList<FieldMenuDataItem> used to populate the drop-down
        /// </summary>
        public IList<FieldMenuDataItem> MenuItems
        {
            get { return _menuItems; }
        } 

            #endregion MenuItems

            #region RecordManager

		/// <summary>
		/// Returns the <see cref="RecordManager"/> in which the records that are currently being examined for <see cref="FilterDropDownItem"/> objects are located.
		/// </summary>
		public RecordManager RecordManager
		{
			get { return _recordManager; }
		}

			#endregion RecordManager

            #region RaisedForCustomFilterSelectionControl

		/// <summary>
		/// Returns whether this event was raised because we are populating the <see cref="CustomValueFilterDropDown"/>.
		/// </summary>
		public bool RaisedForCustomFilterSelectionControl
		{
			get { return _raisedForCustomFilterSelectionControl; }
		}

            #endregion RaisedForCustomFilterSelectionControl

        #endregion Public Properties


    }
}
