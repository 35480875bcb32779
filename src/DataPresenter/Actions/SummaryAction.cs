/*
 * Makes a change to a field layout's summary definitions undoable. Create turns the description of
 * a change into an action, recording the former index of each removed definition in the old list.
 * It returns null when undo is off or nothing changed. Perform reverses the change: it removes
 * definitions that had been added, reinserts removed ones at their recorded positions, and flips
 * the visibility of shown and hidden ones. It passes what it did back to Create with the roles
 * swapped, so the returned action reapplies the original change.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Shared;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	internal class SummaryAction : DataPresenterAction
	{
		private Field _field;
		/// <summary>
		/// Holders are ordered by ascending Index, so reinsertion starts at the lowest position.
		/// </summary>
		private SummaryDefinitionHolder[] _removed;	// must be an arrary, so we can sort it.
		private SummaryDefinition[] _added;
		private SummaryDefinition[] _summariesShown;
		private SummaryDefinition[] _summariesHidden;

		#region Constructor
		/// <summary>
		/// Private, so instances come only from Create.
		/// </summary>
		private SummaryAction( Field field, IList<SummaryDefinition> added, IList<SummaryDefinitionHolder> removed, IList<SummaryDefinition> summariesShown, IList<SummaryDefinition> summariesHidden)
			:base( field.DataPresenter )
		{
			_field = field;
			_added = GridUtilities.ToArray(added);
			_removed = GridUtilities.ToArray(removed);
			_summariesShown = GridUtilities.ToArray(summariesShown);
			_summariesHidden = GridUtilities.ToArray(summariesHidden);

			// Example: B and D removed from [A,B,C,D] at indexes 1 and 3 leave [A,C]. Inserting B
			// at 1 gives [A,B,C], then D at min(3,3) gives [A,B,C,D]. Any other order could land
			// definitions in the wrong place.
			Array.Sort( _removed );
		}
		#endregion //Constructor

		#region Base class overrides

        #region CanPerform

        /// <summary>
        /// Only the field is checked. Stored definitions are matched later by presence in the
        /// collection.
        /// </summary>
        protected internal override bool CanPerform(object context)
		{
			if ( false == DataPresenterAction.IsValid( _field ) )
				return false;
			
			return true;
		} 
        #endregion //CanPerform

		// Ignore customizations done to the summaries of the same field layout that we are in.
		// 
		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
			// Only the Summaries bit is tested. Other layouts or flags go to the base class.
			if ( fieldLayout == _field.Owner 
				&& 0 != ( customizationType & CustomizationType.Summaries ) )
				return null;

			return base.OnCustomizationsChanged( fieldLayout, customizationType );
		}
		#region Perform

		protected internal override ActionBase Perform(object context)
		{
			if ( false == this.CanPerform( context ) )
				return null;

			FieldLayout fieldLayout = _field.Owner;

			SummaryDefinitionCollection definitions = fieldLayout.SummaryDefinitions;
			// This snapshot is taken before any edit, so Create can record each reinserted
			// definition's earlier index.
			List<SummaryDefinition> oldDefinitionList = new List<SummaryDefinition>(definitions);
			List<SummaryDefinition> definitionsRemoved = new List<SummaryDefinition>();
			List<SummaryDefinition> definitionsAdded = new List<SummaryDefinition>();

			// remove any new ones if they already exist.
			// this shouldn't happen, but do it anyway.
			foreach (SummaryDefinition sd in _added)
			{
				int index = definitions.IndexOf(sd);
				if (index >= 0)
				{
					// The local names describe this action's own edits. Definitions removed here
					// are passed to Create as the ones it must add back.
					definitionsAdded.Add(sd);
					definitions.RemoveAt( index );
				}
			}

			// add back any that were removed.
			foreach ( SummaryDefinitionHolder holder in _removed )
			{
				SummaryDefinition sd = holder.Definition;
				int index = definitions.IndexOf( sd );

				// if it's not in the collection, put it back.
				if ( index < 0 )
				{
					// insert it at the same position it was removed from. we'll need to watch for an out of
					// range exception.
					index = Math.Max( 0, Math.Min( holder.Index, definitions.Count ) );
					// A holder Index of -1, which Create records for a definition missing from the
					// old list, is clamped to 0 by the line above.
					definitions.Insert( index, sd );
					definitionsRemoved.Add(sd);
				}
			}

			List<SummaryDefinition> summaryHidden = new List<SummaryDefinition>();
			List<SummaryDefinition> summaryShown = new List<SummaryDefinition>();

			foreach(SummaryDefinition sd in _summariesShown)
			{
				if (definitions.Contains(sd))
				{
					// These were shown by the original change, so hiding them undoes it. Only
					// definitions still in the collection are touched.
					sd.IsVisible = false;
					summaryShown.Add(sd);
				}
			}

			foreach(SummaryDefinition sd in _summariesHidden)
			{
				if (definitions.Contains(sd))
				{
					sd.IsVisible = true;
					summaryHidden.Add(sd);
				}
			}

			// return an action that will restore it all.
			return Create(_field, oldDefinitionList, definitionsAdded, definitionsRemoved, summaryHidden, summaryShown);
		}	
		#endregion //Perform

		#region Create
		internal static SummaryAction Create( Field field, 
			IList<SummaryDefinition> oldDefinitionList,
			List<SummaryDefinition> definitionsRemoved,
			List<SummaryDefinition> definitionsAdded,
			List<SummaryDefinition> definitionsShown,
			List<SummaryDefinition> definitionsHidden)
		{
			DataPresenterBase dataPresenter = field.DataPresenter;
			// Returns null when there is no presenter, undo is disabled, or all four lists are
			// empty.
			if ( null == dataPresenter || false == dataPresenter.IsUndoEnabled )
				return null;

			if( definitionsAdded.Count == 0 &&
				definitionsRemoved.Count == 0 &&
				definitionsShown.Count == 0 &&
				definitionsHidden.Count == 0 )
				return null;

			List<SummaryDefinitionHolder> removed = new List<SummaryDefinitionHolder>();
			List<SummaryDefinition> added = new List<SummaryDefinition>();

			foreach(SummaryDefinition sd in definitionsRemoved)
			{
				// The position is looked up in the old list and is -1 if the definition is absent.
				int index = oldDefinitionList.IndexOf(sd);
				removed.Add(new SummaryDefinitionHolder(sd, index));
			}

			foreach(SummaryDefinition sd in definitionsAdded)
			{
				added.Add(sd);
			}


			return new SummaryAction( field, added, removed, definitionsShown, definitionsHidden );
		}
		#endregion // Create
		#region SummaryDefinitionHolder
		private class SummaryDefinitionHolder : IComparable<SummaryDefinitionHolder>
		{
			internal SummaryDefinition Definition;
			internal int Index;

			internal SummaryDefinitionHolder( SummaryDefinition definition, int index )
			{
				this.Definition = definition;
				this.Index = index;
			}

			#region IComparable<SummaryDefinitionHolder> Members

			int IComparable<SummaryDefinitionHolder>.CompareTo(SummaryDefinitionHolder other)
			{
				// A null holder sorts before any other, and otherwise holders sort by Index.
				if ( other == null )
					return 1;

				return Index.CompareTo(other.Index);
			}

			#endregion
		}
		#endregion SummaryDefinitionHolder

		#endregion //Base class overrides

	}
}
