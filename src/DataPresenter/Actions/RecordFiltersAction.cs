/*
 * Restores a stored set of record filters on either a record manager or a field layout, and
 * optionally reactivates the filter cell they came from. Perform copies each stored filter into
 * the live filter for its field, creating one when none exists. It returns a new action that holds
 * clones of the previous filters as its undo. The data items of the manager's parent record and of
 * the cell's record are cached at construction. After an undelete, OnRecordsUndeleted uses them to
 * rebind to the recreated manager and cell.
 */
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region RecordFiltersAction

	internal class RecordFiltersAction : DataPresenterAction
	{
		private RecordFilter[] _filters;

		private object _recordManagerDataItem;

		private RecordManager _recordManager;

		private FilterCell _cell;
		private object	_cellDataItem;

		internal RecordFiltersAction(RecordFilter[] filters, object filtersOwner, FilterCell cell, DataPresenterBase dp)
			: base(dp)
		{
			this._filters = filters;
			// An owner that is not a RecordManager leaves this null, and the filters' field layout
			// is used instead.
			this._recordManager = filtersOwner as RecordManager;

			this._cell = cell;

			// initialize _recordManagerDataItem and _cellDataItem
			this.CacheParentDataItem();
		}

		protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
		{
			if (!this.RestoreWithUndelete)
				return;

			if (this._recordManager != null)
				descendantInfo.AddRecord(this._recordManager.ParentRecord);

			// so we can restore the FilterRecord cell
			if (this._cell != null)
				descendantInfo.AddRecord(this._cell.Record);
		}

		protected internal override bool CanPerform(object context)
		{
			// An empty filter set has nothing to restore.
			if (this._filters.Length == 0)
				return false;

			if (null == this._recordManager || null == this._recordManager.ParentRecord)
				return true;

			return this._recordManager.ParentRecord.IsStillValid;
		}

		internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
		{
			// Only layout-level actions are dropped when that layout's record filters change.
			if (null == this._recordManager && object.ReferenceEquals(fieldLayout, this.GetFieldLayout()) && (customizationType & CustomizationType.RecordFilters) != 0)
				return null;

			return base.OnCustomizationsChanged(fieldLayout, customizationType);
		}

		protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords)
		{
			if (!this.RestoreWithUndelete)
				return;

			if (this._recordManager != null)
			{
				Record record = this._recordManager.ParentRecord;

				if (ProcessRecordUndeleted(oldDataItemToRecords, ref this._recordManagerDataItem, ref record))
				{
					ExpandableFieldRecord exRecord = (ExpandableFieldRecord)record;
					this._recordManager = exRecord.ChildRecordManager;
				}
			}
			
			// update our _cell
			if (null != this._cellDataItem && IsValid(this._cell.Field))
			{
				Record record = this._cell.Record;

				if (ProcessRecordUndeleted(oldDataItemToRecords, ref this._cellDataItem, ref record))
				{
					FilterRecord fr = (FilterRecord)record;
					this._cell = fr.Cells[this._cell.Field];
				}
			}
		}

		protected internal override Helpers.ActionHistory.ActionBase Perform(object context)
		{
			if ( false == this.CanPerform(context) )
				return null;

			RecordFilterCollection filters = null;

			if (null != this._recordManager)
				filters = this._recordManager.RecordFilters;
			else
			{
				FieldLayout fl = this.GetFieldLayout();
				
				if (null != fl)
					filters = fl.RecordFilters;
			}

			// leave now if no record filter collection is found
			if (null == filters)
				return null;

			List<RecordFilter> undoFilters = new List<RecordFilter>();

			// Keyed by the stored clone, so each clone maps to the live filter it will populate.
			Dictionary<RecordFilter, RecordFilter> redoFilters = new Dictionary<RecordFilter, RecordFilter>();

			// get or create the target filter for each of our filters
			foreach ( RecordFilter clone in this._filters )
			{
				// get the field
				Field field = clone.Field;

				if ( null != field )
				{
					// get or create the target filter
					RecordFilter target = filters[field];

					// With no live filter for the field, a new one is made and its clone still
					// goes into the undo list, so undo has an entry for that field too.
					if (null == target)
						target = new RecordFilter(field);
	
					// clone the target for our undo list
					undoFilters.Add( target.Clone( true, target.ParentCollection, true ) );

					// add an entry in the redo list
					redoFilters[clone] = target;
				}
			}

			int replaceCount = 0;
			foreach ( KeyValuePair<RecordFilter, RecordFilter> kvp in redoFilters )
			{
				//populate the target with the clone
				if ( kvp.Value.InitializeFrom( kvp.Key, true, true ) )
					replaceCount++;
			}

			// activate the filter cell if it is still there
			if (null != this._cell && !ClipboardOperationInfo.IsDeleted(this._cell))
				this._cell.IsActive = true;

			// filters.Owner points the undo at the same owner, either the manager or the layout.
			return new RecordFiltersAction(undoFilters.ToArray(), filters.Owner, this._cell, this.DataPresenter);
		}

		// Use shared internal property
		private bool RestoreWithUndelete
		{
			// Restoration is attempted only if a data item was cached for the manager's parent
			// record or for the cell's record.
			get { return null != this._recordManagerDataItem || null != this._cellDataItem; }
		}

		private void CacheParentDataItem()
		{
			this._recordManagerDataItem = GetRecordDataItem(this._recordManager);
			this._cellDataItem = this._cell != null ? GetRecordDataItem(this._cell.Record) : null;
		}

		private FieldLayout GetFieldLayout()
		{
			if (null != this._recordManager)
				return this._recordManager.FieldLayout;

			// Without a manager, the layout comes from the first filter whose field has an owner.
			foreach ( RecordFilter rf in this._filters )
			{
				Field field = rf.Field;

				if ( null != field )
				{
					FieldLayout fl = field.Owner;
					if ( null != fl )
						return fl;
				}
			}

			return null;
		}
	}
	#endregion //RecordFiltersAction 
}
