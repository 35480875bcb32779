using System;
using System.Collections.Generic;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Helpers.ActionHistory;

namespace Infragistics.Windows.DataPresenter
{
	#region DataPresenterHistory Class

	/// <summary>
	/// The undo and redo history of a <see cref="DataPresenterBase"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">Actions are performed through <see cref="PerformAction"/>; the action each one returns to reverse it
	/// is kept (while <see cref="DataPresenterBase.IsUndoEnabled"/> is true) in an <see cref="UndoManager"/>, up to
	/// <see cref="DataPresenterBase.UndoLimit"/> actions (0 for no limit).</para>
	/// </remarks>
	internal class DataPresenterHistory
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private UndoManager _manager = new UndoManager();
		private int _undoLimit;

		#endregion //Member Variables

		#region Constructor

		internal DataPresenterHistory(DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
			this.UndoLimit = dataPresenter.UndoLimit;
		}

		#endregion //Constructor

		#region Properties

		#region UndoLimit

		/// <summary>
		/// The maximum number of actions kept in each of the undo and redo histories (0 for no limit).
		/// </summary>
		internal int UndoLimit
		{
			get { return this._undoLimit; }
			set
			{
				this._undoLimit = Math.Max(0, value);
				this._manager.UndoLimit = this._undoLimit > 0 ? this._undoLimit : int.MaxValue;
			}
		}

		#endregion //UndoLimit

		#endregion //Properties

		#region Methods

		#region AddUndoActionInternal

		/// <summary>
		/// Records the action that reverses something that was just done (the redo history is cleared).
		/// </summary>
		internal void AddUndoActionInternal(ActionBase undoAction)
		{
			// changes made while an undo or redo runs are part of it
			if (null == undoAction || object.ReferenceEquals(undoAction, CompletedAction.Instance) || this._manager.IsPerformingUndoRedo)
				return;

			if (this._dataPresenter.IsUndoEnabled)
				this._manager.AddAction(undoAction);
		}

		#endregion //AddUndoActionInternal

		#region CanRedo/CanUndo

		internal bool CanRedo()
		{
			return this._manager.CanRedo;
		}

		internal bool CanUndo()
		{
			return this._manager.CanUndo;
		}

		#endregion //CanRedo/CanUndo

		#region Clear

		internal void Clear()
		{
			this._manager.Clear();
		}

		#endregion //Clear

		#region CreateUndeleteDescendantInfo

		/// <summary>
		/// Asks every action in the history which of the records (and of their descendants) it involves.
		/// </summary>
		internal DescendantRecordInfo CreateUndeleteDescendantInfo(IEnumerable<DataRecord> deletedRecords)
		{
			DescendantRecordInfo info = new DescendantRecordInfo(deletedRecords);

			this.ForEachAction(delegate(DataPresenterAction action)
			{
				action.AddUndeleteDescendantInfo(info);
			});

			return info;
		}

		#endregion //CreateUndeleteDescendantInfo

		#region FixGroupExpansionHistory

		/// <summary>
		/// Points the expansion actions of the history at the group-by records that replaced the ones they refer to
		/// (after the records were regrouped), restoring the expanded state of the new records once.
		/// </summary>
		internal void FixGroupExpansionHistory(object context)
		{
			HashSet fixedRecords = new HashSet();

			this.ForEachAction(delegate(DataPresenterAction action)
			{
				RecordExpansionAction expansionAction = action as RecordExpansionAction;

				if (null != expansionAction)
					expansionAction.FixGroupByRecords(fixedRecords);
			});
		}

		#endregion //FixGroupExpansionHistory

		#region FixHistoryAfterUndelete

		/// <summary>
		/// Points the actions of the history at the records that were created for the undeleted data items.
		/// </summary>
		/// <param name="oldDataItemToNewRecord">The new records by the data items of the deleted records.</param>
		internal void FixHistoryAfterUndelete(Dictionary<object, DataRecord> oldDataItemToNewRecord)
		{
			if (null == oldDataItemToNewRecord || oldDataItemToNewRecord.Count == 0)
				return;

			this.ForEachAction(delegate(DataPresenterAction action)
			{
				action.OnRecordsUndeleted(oldDataItemToNewRecord);
			});
		}

		#endregion //FixHistoryAfterUndelete

		#region OnCustomizationsChanged

		/// <summary>
		/// Lets each action of the history update itself, or drop out (when it returns null), after customizations of
		/// the field layout were changed (e.g. cleared).
		/// </summary>
		internal void OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizations)
		{
			this._manager.ReplaceActions(delegate(ActionBase action)
			{
				DataPresenterAction dpAction = action as DataPresenterAction;

				return null != dpAction ? dpAction.OnCustomizationsChanged(fieldLayout, customizations) : action;
			});
		}

		#endregion //OnCustomizationsChanged

		#region PerformAction

		/// <summary>
		/// Performs the action and records the action that reverses it.
		/// </summary>
		/// <param name="action">The action to perform.</param>
		/// <param name="context">The context passed to the action (e.g. the clipboard operation).</param>
		/// <returns>True if the action was performed.</returns>
		internal bool PerformAction(DataPresenterAction action, object context)
		{
			if (null == action || !action.CanPerformInternal(context))
				return false;

			ActionBase undoAction = action.PerformInternal(context);

			if (null == undoAction)
				return false;

			this.AddUndoActionInternal(undoAction);

			return true;
		}

		#endregion //PerformAction

		#region PerformUndoRedo

		/// <summary>
		/// Undoes the last action (or redoes the last undone one).
		/// </summary>
		/// <returns>True if an action was performed.</returns>
		internal bool PerformUndoRedo(bool undo)
		{
			return undo ? this._manager.Undo() : this._manager.Redo();
		}

		#endregion //PerformUndoRedo

		#region ForEachAction

		private void ForEachAction(Action<DataPresenterAction> callback)
		{
			this._manager.ReplaceActions(delegate(ActionBase action)
			{
				DataPresenterAction dpAction = action as DataPresenterAction;

				if (null != dpAction)
					callback(dpAction);

				return action;
			});
		}

		#endregion //ForEachAction

		#endregion //Methods
	}

	#endregion //DataPresenterHistory Class
}
