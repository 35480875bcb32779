/*
 * Restores a field's grouping and sorting state as captured when the action was built. The
 * constructor records the field's index in SortedFields and a clone of its sort description.
 * Perform builds a fresh capture as its undo, then groups, moves or ungroups the field through
 * GroupingHelper. It then re-adds a plain sort if one was captured, and finally repairs the group
 * expansion history.
 */
using System;
using System.Windows;
using System.Linq;
using Infragistics.Collections;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	#region GroupByAction

	internal class GroupByAction : DataPresenterAction
	{
		private FieldSortDescription	_sortDescription;
		private int						_index;
		// Use Field so we can determine if its options allow grouping
		private Field					_field;

		internal GroupByAction( Field field )
			: base( field.DataPresenter )
		{
			FieldLayout fieldLayout = field.Owner;
			FieldSortDescription fsd = null;

			this._field = field;
			// Only a non-negative index means a description was found; otherwise _sortDescription
			// stays null, and Perform will ungroup.
			this._index = fieldLayout.SortedFields.TryGetValue( field, null, out fsd );

			if ( this._index >= 0 )
			{
				// clone the existing sort description
				this._sortDescription = fsd.Clone();
			}
		}

		protected internal override bool CanPerform(object context)
		{
			return IsValid(this._field);
		}

		internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
		{
			if ( object.ReferenceEquals( fieldLayout, this._field.Owner ) && (customizationType & CustomizationType.GroupingAndSorting) != 0 )
				return null;

			return base.OnCustomizationsChanged(fieldLayout, customizationType);
		}

		protected internal override Helpers.ActionHistory.ActionBase Perform(object context)
		{
			// The undo is captured before any change, so it holds the current state.
			GroupByAction undo = new GroupByAction(this._field);

			FieldLayout fl = this._field.Owner;

			if (null == fl)
				return null;

			DataPresenterBase dp = fl.DataPresenter;

			if (null == dp)
				return null;

			GroupingHelper groupingHelper = new GroupingHelper(fl);

			FieldSortDescription fsd;
			int index = fl.SortedFields.TryGetValue( this._field, true, out fsd );

			if ( null != this._sortDescription && this._sortDescription.IsGroupBy)
			{
				int index2 = this._index;

				if ( null == fsd || ! fsd.IsGroupBy)
				{
					// The stored index is clamped to 0..Groups.Count because the grouping may have
					// changed; index 5 with 2 groups inserts at 2.
					index2 = Math.Max(0, Math.Min(groupingHelper.Groups.Count, index2));

					if (!groupingHelper.ProcessTryGrouping(this._field, index2))
						return null;

					groupingHelper.ProcessApplyGrouping(this._field, index2, false);
				}
				else
				{
					// doublecheck that we are not already grouped on this field
					// and that the target grouping is valid
					index2 = Math.Max(0, Math.Min(groupingHelper.Groups.Count - 1, index2));

					if ( groupingHelper.Groups[index2].Field == this._field )
						return null;
					
					if (!groupingHelper.ProcessTryReGroup(this._field, index2))
						return null;

					groupingHelper.ProcessApplyReGroup(this._field, index2, false);
				}
			}
			else
			{
				// No grouping was captured, so the action ungroups, but only if the field is
				// grouped now.
				if ( null == fsd || ! fsd.IsGroupBy )
					return null;
			
				if (!groupingHelper.ProcessTryUnGroup(this._field))
					return null;

				groupingHelper.ProcessApplyUnGroup(this._field, false);
			}

			groupingHelper.RaiseGroupedEventHelper();

			if (null != this._sortDescription && !this._sortDescription.IsGroupBy)
			{
				// A captured plain sort is re-added only if the field is not sorted now. Sorting
				// is raised first so a handler can cancel, and Contains is checked again after the
				// event.
				bool isAlreadySorted = fl.SortedFields.Contains(this._field, false);

				if ( false == isAlreadySorted )
				{
					FieldSortDescription capturedSortDescription = this._sortDescription.Clone();
					capturedSortDescription.Seal();

					SortingEventArgs sortingArgs = new SortingEventArgs(fl, capturedSortDescription, false);

					dp.RaiseSorting(sortingArgs);

					if (!sortingArgs.Cancel && false == fl.SortedFields.Contains( this._field, false ) )
					{
						// The insert index is clamped: an original index of 3 with 1 sorted field
						// inserts at 1.
						int insertIndex = Math.Max(0, Math.Min(this._index, fl.SortedFields.Count));
						fl.SortedFields.Insert(insertIndex, capturedSortDescription);
						dp.RaiseSorted(new SortedEventArgs(fl, capturedSortDescription));
					}
				}
			}

			// After raising the events again, make sure the expansion
			// history is updated.
			//
			dp.History.FixGroupExpansionHistory( context );

			return undo;
		}
	}

	#endregion //GroupByAction
}
