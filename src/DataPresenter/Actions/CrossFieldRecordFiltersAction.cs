/*
 * Restores a saved cross-field filter group on a record manager for one field layout. Perform
 * returns a new action holding a clone of the group it replaced, so undo and redo alternate. For a
 * child record manager, the action caches its parent record's data item. After an undelete, the
 * action uses that data item to rebind to the recreated expandable record's child manager.
 */
using System.Windows;
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region CrossFieldRecordFiltersAction

	internal class CrossFieldRecordFiltersAction : DataPresenterAction
	{
		private CrossFieldRecordFilterGroup _filters;
		private FieldLayout _fieldLayout;
		private RecordManager _recordManager;

		private object _recordManagerDataItem;

		internal CrossFieldRecordFiltersAction(CrossFieldRecordFilterGroup filters, FieldLayout fieldLayout, RecordManager recordManager, DataPresenterBase dp)
			: base(dp)
		{
			this._filters = filters;
			this._fieldLayout = fieldLayout;
			this._recordManager = recordManager;

			// The data item is captured now so OnRecordsUndeleted can later locate the recreated
			// parent record.
			this._recordManagerDataItem = GetRecordDataItem(this._recordManager);
		}

		protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
		{
			// Use shared internal property
			if (!this.RestoreWithUndelete)
				return;

			if (this._recordManager != null)
				descendantInfo.AddRecord(this._recordManager.ParentRecord);
		}

		protected internal override bool CanPerform(object context)
		{
			// A missing manager, or one with no parent record, leaves nothing to validate; Perform
			// still refuses a null manager.
			if (null == this._recordManager || null == this._recordManager.ParentRecord)
				return true;

			return this._recordManager.ParentRecord.IsStillValid;
		}

		internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
		{
			// With no manager, any later cross-field filter change on the same layout supersedes
			// this action, so it is dropped by returning null.
			if (null == this._recordManager && object.ReferenceEquals(fieldLayout, this._fieldLayout) && (customizationType & CustomizationType.CrossFieldRecordFilters) != 0)
				return null;

			return base.OnCustomizationsChanged(fieldLayout, customizationType);
		}

		protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords)
		{
			// Use shared internal property
			if (!this.RestoreWithUndelete)
				return;

			if (this._recordManager != null)
			{
				Record record = this._recordManager.ParentRecord;

				// When the parent record has been recreated, the cast assumes it is an
				// ExpandableFieldRecord, and the action switches to that record's new child
				// manager.
				if (ProcessRecordUndeleted(oldDataItemToRecords, ref this._recordManagerDataItem, ref record))
				{
					ExpandableFieldRecord exRecord = (ExpandableFieldRecord)record;
					this._recordManager = exRecord.ChildRecordManager;
				}
			}
		}

		protected internal override Helpers.ActionHistory.ActionBase Perform(object context)
		{
			if (!this.CanPerform(context) || null == this._recordManager)
				return null;

			CrossFieldRecordFilterGroup existing = this._recordManager.GetCrossFieldRecordFilters(this._fieldLayout);
			this._recordManager.SetCrossFieldRecordFilters(this._fieldLayout, this._filters, false);

			// The replaced group is deep-cloned so later edits to the live group cannot alter the
			// undo state; null stands for no filters having been set.
			return new CrossFieldRecordFiltersAction((existing != null ? existing.Clone(true) as CrossFieldRecordFilterGroup : null)				
				, this._fieldLayout
				, this._recordManager
				, this.DataPresenter);
		}

		// Use shared internal property
		private bool RestoreWithUndelete
		{
			// Only non-root managers, which have a parent record, take part in undelete
			// restoration.
			get { return null != this._recordManager && !this._recordManager.IsRootManager; }
		}
	}
	#endregion //CrossFieldRecordFiltersAction 
}
