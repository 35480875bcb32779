/*
 * Groups several history actions into one entry that is validated, performed and updated as a
 * unit. Each call is forwarded to every child action. Perform gathers the undo actions the
 * children return into a new composite. OnCustomizationsChanged builds a new composite only when
 * some child is replaced or dropped. The _mirrorUndoOrder flag decides whether the undo composite
 * holds its children in reverse order, and it is copied into that composite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Collections;

namespace Infragistics.Windows.DataPresenter
{
	internal class DataPresenterCompositeAction : DataPresenterAction
	{
		#region Member Variables

		private DataPresenterAction[] _actions;

		internal bool _mirrorUndoOrder = false;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// The first action supplies the DataPresenter, so at least one action must be passed; an
		/// empty array throws.
		/// </summary>
		internal DataPresenterCompositeAction( params DataPresenterAction[] actions ) : base( actions[0].DataPresenter )
		{
			this._actions = actions;
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region AddUndeleteDescendantInfo

		protected internal override void AddUndeleteDescendantInfo( DescendantRecordInfo descendantInfo )
		{
			foreach ( DataPresenterAction action in _actions )
				action.AddUndeleteDescendantInfo( descendantInfo );
		} 

		#endregion //AddUndeleteDescendantInfo

		#region CanPerform

		protected internal override bool CanPerform( object context )
		{
			// The composite is performable if any single child is, not only when all of them are.
			foreach ( DataPresenterAction da in this._actions )
				if ( da.CanPerformInternal( context ) )
					return true;

			return false;
		}

		#endregion // CanPerform

		#region OnCustomizationsChanged

		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
			List<DataPresenterAction> updatedActions = null;

			for ( int i = 0; i < this._actions.Length; i++ )
			{
				DataPresenterAction da = this._actions[i];

				DataPresenterAction updatedAction = da.OnCustomizationsChanged( fieldLayout, customizationType );

				// The list starts at the first child that changes. From then on every later child,
				// changed or not, is appended unless it returned null. Example: for A, B, C where
				// B returns B2, the list becomes A, B2, C.
				if ( ! object.ReferenceEquals( updatedAction, da ) ||
					null != updatedActions
					)
				{
					// allocate the new actions collection here
					if ( null == updatedActions )
					{
						updatedActions = new List<DataPresenterAction>();

						for ( int j = 0; j < i; j++ )
							updatedActions.Add( this._actions[j] );
					}

					if ( null != updatedAction )
						updatedActions.Add( updatedAction );
				}
			}

			// if all of the actions need to be removed then return null
			if ( null != updatedActions )
			{
				// Every child returned null, so the whole composite is dropped.
				if ( updatedActions.Count == 0 )
					return null;

				return new DataPresenterCompositeAction( updatedActions.ToArray() );
			}

			// No child changed, so the same instance is kept.
			return this;
		} 

		#endregion //OnCustomizationsChanged

		#region OnRecordsUndeleted

		protected internal override void OnRecordsUndeleted( Dictionary<object, DataRecord> oldDataItemToRecords )
		{
			foreach ( DataPresenterAction action in _actions )
				action.OnRecordsUndeleted(oldDataItemToRecords );
		} 

		#endregion //OnRecordsUndeleted

		#region Perform

		protected internal override ActionBase Perform( object context )
		{
			List<DataPresenterAction> performedActions = new List<DataPresenterAction>();
			bool noUndoActionEncountered = false;

			foreach ( DataPresenterAction da in this._actions )
			{
				ActionBase ua = da.PerformInternal( context );

				// Every child is still performed, but one child without undo makes the whole
				// composite non-undoable.
				if ( NoUndoAction == ua )
					noUndoActionEncountered = true;
				else if ( null != ua )
				{
					DataPresenterAction dpa = ua as DataPresenterAction;

					// Undo results that are not DataPresenterAction are discarded.
					if ( null != dpa )
						performedActions.Add( dpa );
				}
			}

			if ( noUndoActionEncountered )
				return NoUndoAction;

			if ( performedActions.Count > 0 )
			{
				// Performing A then B yields an undo composite that runs B's undo before A's.
				if ( this._mirrorUndoOrder )
					performedActions.Reverse();

				DataPresenterCompositeAction composite = new DataPresenterCompositeAction( performedActions.ToArray() );

				composite._mirrorUndoOrder = this._mirrorUndoOrder;

				return composite;
			}

			// No child produced anything to undo.
			return null;
		} 

		#endregion // Perform

		#region ToString

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("CompositeAction:");
			foreach (DataPresenterAction da in this._actions)
				sb.AppendLine("\t" + da.ToString());

			return sb.ToString();
		}

		#endregion //ToString

		#endregion //Base Class Overrides
	}
}
