using System;
using System.Collections.Generic;
using Infragistics.Windows.Helpers.ActionHistory;

namespace Infragistics.Windows.DataPresenter
{
	#region EditModeHelper Class

	/// <summary>
	/// Keeps track of the <see cref="CellValuePresenter"/> of a <see cref="DataPresenterBase"/> whose cell is in edit mode and
	/// ends its edit mode on behalf of the data presenter and its cells.
	/// </summary>
	internal class EditModeHelper
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private WeakReference _cellValuePresenter;
		private Cell _cell;

		#endregion //Member Variables

		#region Constructor

		internal EditModeHelper(DataPresenterBase dataPresenter)
		{
			GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Properties

		#region CellValuePresenter

		// The presenter whose cell is in edit mode, or null.
		internal CellValuePresenter CellValuePresenter
		{
			get
			{
				CellValuePresenter cvp = CoreUtilities.GetWeakReferenceTargetSafe(this._cellValuePresenter) as CellValuePresenter;

				// the presenter may have left edit mode or been recycled for another cell
				if (null != cvp && (!cvp.IsInEditMode || cvp.Cell != this._cell))
				{
					this.ClearCellValuePresenter();
					return null;
				}

				return cvp;
			}
		}

		#endregion //CellValuePresenter

		#endregion //Properties

		#region Methods

		#region ClearCellValuePresenter

		// Forgets the presenter in edit mode (e.g. when the data presenter shuts down).
		internal void ClearCellValuePresenter()
		{
			this._cellValuePresenter = null;
			this._cell = null;
		}

		#endregion //ClearCellValuePresenter

		#region CreateCommitEditUndoAction

		// Wraps the undo action of a value committed from edit mode so that undoing (and redoing) it makes the edited
		// cell active again.
		internal DataPresenterAction CreateCommitEditUndoAction(DataPresenterAction undoAction)
		{
			if (null == undoAction)
				return null;

			Cell cell = this._cell;

			if (null == cell)
			{
				CellValuePresenter cvp = CoreUtilities.GetWeakReferenceTargetSafe(this._cellValuePresenter) as CellValuePresenter;
				cell = null != cvp ? cvp.Cell : null;
			}

			if (null == cell)
				return undoAction;

			return new CommitEditAction(undoAction, cell.Record, cell.Field);
		}

		#endregion //CreateCommitEditUndoAction

		#region EndEditMode

		// Ends edit mode on the presenter being edited; returns true if no cell is in edit mode afterwards.
		internal bool EndEditMode(bool acceptChanges, bool force)
		{
			CellValuePresenter cvp = this.CellValuePresenter;

			if (null == cvp)
			{
				// the active cell may be edited by a presenter that was not registered yet
				Cell activeCell = this._dataPresenter.ActiveCell;

				cvp = null != activeCell ? activeCell.AssociatedCellValuePresenterInternal : null;

				if (null == cvp || !cvp.IsInEditMode)
					return true;
			}

			return cvp.EndEditMode(acceptChanges, force);
		}

		#endregion //EndEditMode

		#region OnEditModeStarted

		// Called by a presenter whose editor entered edit mode.
		internal void OnEditModeStarted(CellValuePresenter cvp)
		{
			this._cellValuePresenter = new WeakReference(cvp);
			this._cell = cvp.Cell;
		}

		#endregion //OnEditModeStarted

		#region OnEditModeEnded

		// Called by a presenter whose editor left edit mode.
		internal void OnEditModeEnded(CellValuePresenter cvp)
		{
			if (CoreUtilities.GetWeakReferenceTargetSafe(this._cellValuePresenter) == cvp)
				this.ClearCellValuePresenter();
		}

		#endregion //OnEditModeEnded

		#endregion //Methods

		#region CommitEditAction Class

		// The undo (and redo) of a committed edit: performs the value action and activates the edited cell.
		private class CommitEditAction : DataPresenterAction
		{
			private DataPresenterAction _action;
			private DataRecord _record;
			private Field _field;

			internal CommitEditAction(DataPresenterAction action, DataRecord record, Field field)
				: base(action.DataPresenter)
			{
				this._action = action;
				this._record = record;
				this._field = field;
			}

			protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
			{
				this._action.AddUndeleteDescendantInfo(descendantInfo);
			}

			protected internal override bool CanPerform(object context)
			{
				return this._action.CanPerformInternal(context);
			}

			internal override DataPresenterAction OnCustomizationsChanged(FieldLayout fieldLayout, CustomizationType customizationType)
			{
				DataPresenterAction action = this._action.OnCustomizationsChanged(fieldLayout, customizationType);

				if (action == this._action)
					return this;

				return null != action ? new CommitEditAction(action, this._record, this._field) : null;
			}

			protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataItemToRecords)
			{
				this._action.OnRecordsUndeleted(oldDataItemToRecords);

				SingleCellAction cellAction = this._action as SingleCellAction;

				if (null != cellAction)
					this._record = cellAction.Record;
			}

			protected internal override ActionBase Perform(object context)
			{
				ActionBase result = this._action.PerformInternal(context);

				DataPresenterBase dp = this.DataPresenter;

				if (null != result && null != dp && null != this._record && IsValid(this._field) &&
					this._field.Owner == this._record.FieldLayout && this._record.IsStillValid)
				{
					Cell cell = this._record.Cells[this._field];

					cell.IsActive = true;

					if (cell.IsActive)
						dp.BringCellIntoView(cell);
				}

				DataPresenterAction dpa = result as DataPresenterAction;

				if (null != dpa)
					return new CommitEditAction(dpa, this._record, this._field);

				return result;
			}

			public override string ToString()
			{
				return "CommitEdit: " + this._action.ToString();
			}
		}

		#endregion //CommitEditAction Class
	}

	#endregion //EditModeHelper Class
}
