using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Groups, regroups (moves a grouped field to another level) and ungroups the records of a field layout by a field,
	/// in two steps: the Try step works out the new group-by descriptions and raises the cancelable
	/// <see cref="DataPresenterBase.Grouping"/> event; the Apply step changes the field layout's
	/// <see cref="FieldLayout.SortedFields"/>. <see cref="RaiseGroupedEventHelper"/> then raises
	/// <see cref="DataPresenterBase.Grouped"/> if the grouping changed.
	/// </summary>
	internal class GroupingHelper
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private List<FieldSortDescription> _groups;
		private FieldSortDescription[] _pendingGroups;
		private bool _groupingChanged;

		#endregion //Member Variables

		#region Constructor

		internal GroupingHelper(FieldLayout fieldLayout)
		{
			GridUtilities.ValidateNotNull(fieldLayout, "fieldLayout");

			this._fieldLayout = fieldLayout;
			this._groups = GetGroups(fieldLayout);
		}

		#endregion //Constructor

		#region Properties

		#region Groups

		/// <summary>
		/// Returns the group-by descriptions of the field layout, from the outermost level to the innermost, as they are
		/// after the last applied step.
		/// </summary>
		internal IList<FieldSortDescription> Groups
		{
			get { return this._groups.AsReadOnly(); }
		}

		#endregion //Groups

		#endregion //Properties

		#region Methods

		#region ProcessTryGrouping

		/// <summary>
		/// Works out the grouping with the field inserted at the specified level and raises the Grouping event.
		/// </summary>
		/// <returns>False if the field can't be grouped by or the event was canceled.</returns>
		internal bool ProcessTryGrouping(Field field, int index)
		{
			if (!this.CanGroupBy(field) || this.IndexOf(field) >= 0)
				return false;

			List<FieldSortDescription> groups = new List<FieldSortDescription>(this._groups);

			FieldSortDescription sortDescription;
			this._fieldLayout.SortedFields.TryGetValue(field, false, out sortDescription);

			FieldSortDescription groupBy = new FieldSortDescription();
			groupBy.Field = field;
			groupBy.Direction = null != sortDescription ? sortDescription.Direction : ListSortDirection.Ascending;
			groupBy.IsGroupBy = true;
			groupBy.Seal();

			groups.Insert(Math.Max(0, Math.Min(index, groups.Count)), groupBy);

			return this.TryGroups(groups);
		}

		#endregion //ProcessTryGrouping

		#region ProcessTryReGroup

		/// <summary>
		/// Works out the grouping with the grouped field moved to the specified level and raises the Grouping event.
		/// </summary>
		/// <returns>False if the field isn't grouped by, is already at that level or the event was canceled.</returns>
		internal bool ProcessTryReGroup(Field field, int index)
		{
			int oldIndex = this.IndexOf(field);

			if (oldIndex < 0)
				return false;

			List<FieldSortDescription> groups = new List<FieldSortDescription>(this._groups);
			FieldSortDescription groupBy = groups[oldIndex];

			groups.RemoveAt(oldIndex);
			index = Math.Max(0, Math.Min(index, groups.Count));

			if (index == oldIndex)
				return false;

			groups.Insert(index, groupBy);

			return this.TryGroups(groups);
		}

		#endregion //ProcessTryReGroup

		#region ProcessTryUnGroup

		/// <summary>
		/// Works out the grouping without the field and raises the Grouping event.
		/// </summary>
		/// <returns>False if the field isn't grouped by or the event was canceled.</returns>
		internal bool ProcessTryUnGroup(Field field)
		{
			int oldIndex = this.IndexOf(field);

			if (oldIndex < 0)
				return false;

			List<FieldSortDescription> groups = new List<FieldSortDescription>(this._groups);
			groups.RemoveAt(oldIndex);

			return this.TryGroups(groups);
		}

		#endregion //ProcessTryUnGroup

		#region ProcessApplyGrouping / ProcessApplyReGroup / ProcessApplyUnGroup

		/// <summary>
		/// Groups by the field at the specified level (the grouping accepted by <see cref="ProcessTryGrouping"/>).
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="index">The level.</param>
		/// <param name="addUndoAction">True to add an action that undoes the change to the data presenter's history.</param>
		internal void ProcessApplyGrouping(Field field, int index, bool addUndoAction)
		{
			if (null == this._pendingGroups && !this.ProcessTryGrouping(field, index))
				return;

			this.ApplyGroups(field, addUndoAction);
		}

		/// <summary>
		/// Moves the grouped field to the specified level (the grouping accepted by <see cref="ProcessTryReGroup"/>).
		/// </summary>
		internal void ProcessApplyReGroup(Field field, int index, bool addUndoAction)
		{
			if (null == this._pendingGroups && !this.ProcessTryReGroup(field, index))
				return;

			this.ApplyGroups(field, addUndoAction);
		}

		/// <summary>
		/// Stops grouping by the field (the grouping accepted by <see cref="ProcessTryUnGroup"/>).
		/// </summary>
		internal void ProcessApplyUnGroup(Field field, bool addUndoAction)
		{
			if (null == this._pendingGroups && !this.ProcessTryUnGroup(field))
				return;

			this.ApplyGroups(field, addUndoAction);
		}

		#endregion //ProcessApplyGrouping / ProcessApplyReGroup / ProcessApplyUnGroup

		#region RaiseGroupedEventHelper

		/// <summary>
		/// Raises the Grouped event if an applied step changed the grouping.
		/// </summary>
		internal void RaiseGroupedEventHelper()
		{
			if (!this._groupingChanged)
				return;

			this._groupingChanged = false;

			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			if (null != dp)
				dp.RaiseGrouped(new GroupedEventArgs(this._fieldLayout, this._groups.ToArray()));
		}

		#endregion //RaiseGroupedEventHelper

		#region Private Methods

		#region ApplyGroups

		// Makes the pending group-by descriptions the field layout's.
		private void ApplyGroups(Field field, bool addUndoAction)
		{
			FieldSortDescription[] groups = this._pendingGroups;
			this._pendingGroups = null;

			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			// the action restores the field's current grouping
			GroupByAction undo = addUndoAction && null != dp && dp.IsUndoEnabled ? new GroupByAction(field) : null;

			FieldSortDescriptionCollection sortedFields = this._fieldLayout.SortedFields;

			sortedFields.BeginUpdate();
			try
			{
				for (int i = sortedFields.Count - 1; i >= 0; i--)
				{
					FieldSortDescription fsd = sortedFields[i];

					if (fsd.IsGroupBy && Array.IndexOf(groups, fsd) < 0)
						sortedFields.RemoveAt(i);
				}

				// inserting a description takes out the previous one of the same field and kind
				for (int i = 0; i < groups.Length; i++)
				{
					if (i >= sortedFields.Count || sortedFields[i] != groups[i])
						sortedFields.Insert(i, groups[i]);
				}
			}
			finally
			{
				sortedFields.EndUpdate();
			}

			this._groups = GetGroups(this._fieldLayout);
			this._groupingChanged = true;

			if (null != undo)
				dp.History.AddUndoActionInternal(undo);
		}

		#endregion //ApplyGroups

		#region CanGroupBy

		private bool CanGroupBy(Field field)
		{
			return null != field && field.Owner == this._fieldLayout && field.AllowGroupByResolved;
		}

		#endregion //CanGroupBy

		#region GetGroups

		private static List<FieldSortDescription> GetGroups(FieldLayout fieldLayout)
		{
			List<FieldSortDescription> groups = new List<FieldSortDescription>();

			foreach (FieldSortDescription fsd in fieldLayout.SortedFields)
			{
				if (fsd.IsGroupBy)
					groups.Add(fsd);
			}

			return groups;
		}

		#endregion //GetGroups

		#region IndexOf

		private int IndexOf(Field field)
		{
			return this._groups.FindIndex(fsd => fsd.Field == field);
		}

		#endregion //IndexOf

		#region TryGroups

		// Raises the Grouping event with the new descriptions; they are applied by the next Apply step unless canceled.
		private bool TryGroups(List<FieldSortDescription> groups)
		{
			this._pendingGroups = null;

			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			if (null != dp)
			{
				GroupingEventArgs args = new GroupingEventArgs(this._fieldLayout, groups.ToArray());
				dp.RaiseGrouping(args);

				if (args.Cancel)
					return false;
			}

			this._pendingGroups = groups.ToArray();
			return true;
		}

		#endregion //TryGroups

		#endregion //Private Methods

		#endregion //Methods
	}
}
