using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Infragistics.Shared;
using System.Windows;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.AssigningFieldLayoutToItem"/>.
	/// </summary>
	public class AssigningFieldLayoutToItemEventArgs : RoutedEventArgs
	{
		#region Member Variables

		/// <summary>
		/// Set only by the internal constructor; with the public constructor these context fields
		/// stay at their defaults, so the FieldLayout getter returns only what was passed in or
		/// assigned.
		/// </summary>
		object					_item;
		IEnumerable				_containingList;
		FieldLayout				_fieldLayout;
		bool					_isAddRecord;
		int						_listIndex;
		DataPresenterBase		_dataPresenter;
		RecordCollectionBase	_parentCollection;
		Infragistics.Windows.Internal.PropertyDescriptorProvider _propertyDescProvider;
		bool					_isFieldLayoutExplicitlySet;
		#endregion //Member Variables	

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="AssigningFieldLayoutToItemEventArgs"/> class.
		/// </summary>
		/// <param name="item">The item</param>
		/// <param name="containingList">The list into which the item was added</param>
		/// <param name="fieldLayout">The currently assigned <see cref="FieldLayout"/></param>
		/// <param name="isAddRecord">Indicates whether the object is within the add record</param>
		public AssigningFieldLayoutToItemEventArgs(object item, IEnumerable containingList, FieldLayout fieldLayout, bool isAddRecord) 
		{
			_containingList = containingList;
			_item = item;
			_fieldLayout = fieldLayout;
			_isAddRecord = isAddRecord;
		}

		/// <summary>
		/// Used by the control itself. It adds the presenter, parent collection, descriptor
		/// provider and list index that the FieldLayout getter needs to resolve a layout lazily.
		/// </summary>
		internal AssigningFieldLayoutToItemEventArgs(object item, IEnumerable containingList, FieldLayout fieldLayout, bool isAddRecord,
			DataPresenterBase dataPresenter, RecordCollectionBase parentCollection, Infragistics.Windows.Internal.PropertyDescriptorProvider propertyDescProvider,
			int listIndex) : this(item, containingList, fieldLayout, isAddRecord)
		{
			_dataPresenter = dataPresenter;
			_parentCollection = parentCollection;
			_propertyDescProvider = propertyDescProvider;
			_listIndex = listIndex;
		} 
		#endregion //Constructor

		#region Properties

		#region Public

		#region ContainingList

		/// <summary>
		/// Gets the list in which the <see cref="Item"/> is added.
		/// </summary>
		/// <seealso cref="Item"/>
		/// <seealso cref="FieldLayout"/>
		public IEnumerable ContainingList
		{
			get { return _containingList; }
		} 
		#endregion //ContainingList

		#region Item

		/// <summary>
		/// Gets the item that is being added.
		/// </summary>
		/// <seealso cref="ContainingList"/>
		/// <seealso cref="FieldLayout"/>
		public object Item
		{
			get { return _item; }
		} 
		#endregion //Item

		#region FieldLayout

		/// <summary>
		/// Gets/sets the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> that will be used with the item.
		/// </summary>
		/// <remarks>
		/// <p class="body">The <see cref="XamDataGrid"/> will evaluate this property after the event has fired and
		/// will apply the instance of the <see cref="FieldLayout"/> to the corresponding data record. Setting this
		/// property during the <see cref="XamDataGrid.AssigningFieldLayoutToItem"/> event is useful if you wish to 
		/// perform some form of post processing for the fieldlayout associated with the item or a particular case
		/// and the assignment logic in the <see cref="XamDataGrid"/> cannot express the intended logic.</p>
		/// </remarks>
		/// <seealso cref="ContainingList"/>
		/// <seealso cref="Item"/>
		public FieldLayout FieldLayout
		{
			// Resolution runs only while no layout is held and a presenter is known, and the
			// result is cached in _fieldLayout. The first read decides the value, and a layout
			// found here does not count as explicitly set.
			get
			{
				// if we don't have an explicit FieldLayout specified, try and find one within
				// our cloned collections first
				if (_fieldLayout == null && _dataPresenter != null)
				{
                    // A negative list index skips the cloned-layout lookup and goes straight to
                    // the default layout search.
                    if (_listIndex >= 0)
                    {
                        // Only an export control keeps cloned field layouts. For any other
                        // presenter the cast yields null and this lookup is skipped.
                        DataPresenterExportControlBase cloneManager = _dataPresenter as DataPresenterExportControlBase;
                        if (cloneManager != null && 
							_parentCollection != null)
                        {
                            RecordManager rm = _parentCollection.ParentRecordManager.AssociatedRecordManager;
                            // The index must fall inside the unsorted records, because the list
                            // index addresses that collection and not the sorted view.
                            if (rm != null &&
                                _listIndex < rm.Unsorted.Count)
                            {
                                DataRecord record = rm.Unsorted[_listIndex];
                                if (record != null)
                                {
                                    // The item is compared with the record at the same index using
                                    // the record manager's comparer. Only a match reuses that
                                    // record's layout, in cloned form.
                                    object dataItem = DataRecord.GetObjectForRecordComparision(_item);
                                    bool isEqual = rm.DataItemComparer.Equals(dataItem, record.DataItemForComparison);
                                    if (isEqual)
                                        _fieldLayout = cloneManager.GetClonedFieldLayout(record.FieldLayout);
                                }
                            }
                        }
                    }

					// Fallback when no cloned layout was found, or the lookup did not apply.
					if (_fieldLayout == null)
						_fieldLayout = _dataPresenter.FieldLayouts.GetDefaultLayoutForItem(_item, _containingList, _parentCollection, _propertyDescProvider);

					// if we couldn't find one, then if this is the add record and we have a parent collection, then try and use it's
					// fieldlayout
					if (_fieldLayout == null && _isAddRecord && _parentCollection != null)
						_fieldLayout = _parentCollection.FieldLayout;
				}

				return _fieldLayout;
			}

			set
			{
				// Only a real change updates the flag. Assigning the value the getter already
				// resolved leaves it false, and assigning null clears it, so a later read may
				// resolve lazily again.
				if (value != _fieldLayout)
				{
					_fieldLayout = value;
					this._isFieldLayoutExplicitlySet = _fieldLayout != null;
				}
			}
		} 
		#endregion //FieldLayout

		#region IsAddRecord

		/// <summary>
		/// Indicates whether the <see cref="Item"/> represents the data associated with
		/// the add record.
		/// </summary>
		public bool IsAddRecord
		{
			get { return _isAddRecord; }
		} 
		#endregion //IsAddRecord

		#region ParentExpandableFieldRecord

		/// <summary>
		/// Returns the closest <see cref="ExpandableFieldRecord"/> associated with the containing list.
		/// </summary>
		public ExpandableFieldRecord ParentExpandableFieldRecord
		{
			get
			{
				// get the parent record
				Record parentRecord = _parentCollection != null ? _parentCollection.ParentRecord : null;

				// Walks up the ancestors to the nearest ExpandableFieldRecord. Returns null when
				// there is no parent collection or no such ancestor exists.
				while (parentRecord != null)
				{
					// return the record if it is an ExpandableFieldRecord
					if (parentRecord is ExpandableFieldRecord)
						return parentRecord as ExpandableFieldRecord;

					// otherwise go up to the next level
					parentRecord = parentRecord.ParentRecord;
				}

				return null;
			}
		} 
		#endregion //ParentExpandableFieldRecord

		#endregion //Public	

		#region Internal

		/// <summary>
		/// True only after a handler assigned a non-null layout that differed from the one held at
		/// the time.
		/// </summary>
		internal bool IsFieldLayoutExplicitlySet
		{
			get { return _isFieldLayoutExplicitlySet; }
		}

		#endregion //Internal 

		#endregion //Properties  
	}
}
