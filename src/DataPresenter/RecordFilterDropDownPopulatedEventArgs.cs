using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Collections;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the <see cref="XamDataGrid.RecordFilterDropDownPopulated"/>.
	/// </summary>
	public class RecordFilterDropDownPopulatedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private ObservableCollectionExtended<FilterDropDownItem> _dropDownItems;
		private bool _raisedForCustomFilterSelectionControl;
		private bool _includeUniqueValues;
		private Field _field;
		/// <summary>
		/// Set only by the two constructors below. It always matches whichever of DropDownItems or
		/// MenuItems is non-null.
		/// </summary>
		private FilterDropDownItemsType _itemsType;
		private IList<FieldMenuDataItem> _menuItems;
        private RecordManager _recordManager;

		#endregion Private Members

		#region Constructor

        /// <summary>
        /// Holds the state common to both item kinds. It leaves the item collections and ItemsType
        /// to the calling constructor.
        /// </summary>
        private RecordFilterDropDownPopulatedEventArgs( Field field, RecordManager recordManager, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl )
		{
			_field = field;
            _recordManager = recordManager;
			_includeUniqueValues = includeUniqueValues;
			_raisedForCustomFilterSelectionControl = raisedForCustomFilterSelectionControl;
		}
        

        /// <summary>
        /// Drop-down item path. MenuItems stays null.
        /// </summary>
        internal RecordFilterDropDownPopulatedEventArgs(Field field, RecordManager recordManager, ObservableCollectionExtended<FilterDropDownItem> dropDownItems, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl)
            : this(field, recordManager, includeUniqueValues, raisedForCustomFilterSelectionControl)
		{
			_dropDownItems = dropDownItems;
			_itemsType = FilterDropDownItemsType.DropDownItems;
		}

		/// <summary>
		/// Menu item path. DropDownItems stays null, so handlers must branch on ItemsType.
		/// </summary>
		internal RecordFilterDropDownPopulatedEventArgs(Field field, RecordManager recordManager, IList<FieldMenuDataItem> menuItems, bool includeUniqueValues, bool raisedForCustomFilterSelectionControl)
            : this(field, recordManager, includeUniqueValues, raisedForCustomFilterSelectionControl)
		{
			_menuItems = menuItems;
			_itemsType = FilterDropDownItemsType.MenuItems;
		}

		#endregion Constructor

        #region Public Properties

        #region DropDownItems
        /// <summary>
        /// Returns the collection of <see cref="FilterDropDownItem"/> objects that were used to populate the filter drop-down.
        /// </summary>
        public ObservableCollectionExtended<FilterDropDownItem> DropDownItems
        {
            get { return _dropDownItems; }
        } 
        #endregion DropDownItems

            #region ItemsType

        /// <summary>
        /// Returns a value indicating what type of item collection was used to populate the drop-down
        /// </summary>
        public FilterDropDownItemsType ItemsType
        {
            get { return _itemsType; }
        } 

            #endregion ItemsType

		#region Field
		/// <summary>
        /// Returns the <see cref="Field"/> for the filter drop-down that was just populated.
        /// </summary>
		public Field Field
		{
			get { return _field; }
		} 
		#endregion Field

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
        /// Returns the <see cref="RecordManager"/> in which the records were found that contributed to the creation of the <see cref="FilterDropDownItem"/> objects.
        /// </summary>
		public RecordManager RecordManager
		{
			get { return _recordManager; }
		} 
		#endregion RecordManager

		#region RaisedForCustomFilterSelectionControl

		/// <summary>
		/// Returns whether this event was raised because the <see cref="CustomValueFilterDropDown"/> was populated.
		/// </summary>
		public bool RaisedForCustomFilterSelectionControl
		{
			get { return _raisedForCustomFilterSelectionControl; }
		}

		#endregion RaisedForCustomFilterSelectionControl
        #endregion Public Properties

    }
}
