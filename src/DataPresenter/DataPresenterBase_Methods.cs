using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	public partial class DataPresenterBase
	{
		#region Methods

		#region BumpRenderVersion

		// Raises the RenderVersion so that elements bound to it (e.g. the ExpandedCellPresenter) re-evaluate
		// their styles after the control was rendered at a new size.
		internal void BumpRenderVersion()
		{
			this._renderVersion++;

			this.SetValue(RenderVersionPropertyKey, this._renderVersion);
		}

		#endregion //BumpRenderVersion

		#region GetCrossLevelRecordsInRange

		// Returns the records, on any nesting level and whether their parents are expanded or not, that follow
		// the startingRecord in the given direction up to and including endRecord (to the last record when
		// endRecord is null). Records that are not visible (e.g. filtered out and hidden), and their descendants,
		// are skipped.
		internal IEnumerable<Record> GetCrossLevelRecordsInRange(Record endRecord, Record startingRecord, bool forward)
		{
			return GetRecordsInTreeOrder(endRecord, startingRecord, forward, false);
		}

		#endregion //GetCrossLevelRecordsInRange

		#region GetCrossLevelVisibleRecordsInRange

		// Returns the records, on any nesting level, that are displayed between the pivotRecord and the endRecord:
		// descends only into expanded records and skips records that are not visible. The pivotRecord itself is
		// not returned; the endRecord is the last one returned.
		internal IEnumerable<Record> GetCrossLevelVisibleRecordsInRange(Record endRecord, Record pivotRecord)
		{
			if (null == endRecord || null == pivotRecord || endRecord == pivotRecord)
				return new Record[0];

			bool forward = endRecord.OverallSelectionPosition > pivotRecord.OverallSelectionPosition;

			return GetRecordsInTreeOrder(endRecord, pivotRecord, forward, true);
		}

		#endregion //GetCrossLevelVisibleRecordsInRange

		#region GetRecordsInTreeOrder

		private static IEnumerable<Record> GetRecordsInTreeOrder(Record endRecord, Record startingRecord, bool forward, bool expandedOnly)
		{
			if (null == startingRecord)
				yield break;

			Record record = startingRecord;

			while (record != endRecord)
			{
				record = forward
					? GetNextRecordInTreeOrder(record, expandedOnly)
					: GetPreviousRecordInTreeOrder(record, expandedOnly);

				if (null == record)
					yield break;

				yield return record;
			}
		}

		#endregion //GetRecordsInTreeOrder

		#region GetNextRecordInTreeOrder

		// The record that follows the record in a depth first walk: its first child, else its next sibling, else
		// the next sibling of the nearest ancestor that has one.
		private static Record GetNextRecordInTreeOrder(Record record, bool expandedOnly)
		{
			if (CanDescendInto(record, expandedOnly))
			{
				RecordCollectionBase children = record.ChildRecordsInternal;

				for (int i = 0, count = children.Count; i < count; i++)
				{
					Record child = children[i];

					if (IsIncludedInTreeWalk(child))
						return child;
				}
			}

			for (Record current = record; null != current; current = current.ParentRecord)
			{
				RecordCollectionBase siblings = current.ParentCollection;

				if (null == siblings)
					return null;

				for (int i = current.Index + 1, count = siblings.Count; i < count; i++)
				{
					Record sibling = siblings[i];

					if (IsIncludedInTreeWalk(sibling))
						return sibling;
				}
			}

			return null;
		}

		#endregion //GetNextRecordInTreeOrder

		#region GetPreviousRecordInTreeOrder

		// The record that precedes the record in a depth first walk: the last descendant of its previous sibling,
		// else its parent.
		private static Record GetPreviousRecordInTreeOrder(Record record, bool expandedOnly)
		{
			RecordCollectionBase siblings = record.ParentCollection;

			if (null != siblings)
			{
				for (int i = record.Index - 1; i >= 0; i--)
				{
					Record sibling = siblings[i];

					if (IsIncludedInTreeWalk(sibling))
						return GetLastDescendantInTreeOrder(sibling, expandedOnly);
				}
			}

			return record.ParentRecord;
		}

		#endregion //GetPreviousRecordInTreeOrder

		#region GetLastDescendantInTreeOrder

		private static Record GetLastDescendantInTreeOrder(Record record, bool expandedOnly)
		{
			bool descended = true;

			while (descended && CanDescendInto(record, expandedOnly))
			{
				RecordCollectionBase children = record.ChildRecordsInternal;

				descended = false;

				for (int i = children.Count - 1; i >= 0; i--)
				{
					Record child = children[i];

					if (IsIncludedInTreeWalk(child))
					{
						record = child;
						descended = true;
						break;
					}
				}
			}

			return record;
		}

		#endregion //GetLastDescendantInTreeOrder

		#region CanDescendInto

		private static bool CanDescendInto(Record record, bool expandedOnly)
		{
			if (!record.HasChildren)
				return false;

			if (expandedOnly && !record.IsExpanded)
				return false;

			return null != record.ChildRecordsInternal;
		}

		#endregion //CanDescendInto

		#region IsIncludedInTreeWalk

		private static bool IsIncludedInTreeWalk(Record record)
		{
			return null != record && record.VisibilityResolved == Visibility.Visible;
		}

		#endregion //IsIncludedInTreeWalk

		#endregion //Methods

		#region AsyncDataPendingWatcher class

		private partial class AsyncDataPendingWatcher
		{
			// Stops listening to the records with pending data (the presenter calls this when it lets go of
			// the watcher).
			internal void Dispose()
			{
				((IDisposable)this).Dispose();
			}
		}

		#endregion //AsyncDataPendingWatcher class
	}
}
