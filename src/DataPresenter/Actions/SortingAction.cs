using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Shared;
using System.Windows;
using System.ComponentModel;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Helpers.ActionHistory;

namespace Infragistics.Windows.DataPresenter
{
	internal class SortingAction : DataPresenterAction
	{
		Field _field;
		bool _isGroupBy;
		ModifierKeys _modifierKeys;
		FieldSortDescription[] _sortDescriptionsRemoved;
		ListSortDirection? _oldFieldSortDirection;

		#region Constructor
		internal SortingAction( Field field, bool isGroupBy, ModifierKeys modifierKeys )
			: base( field.DataPresenter )
		{
			_field = field;
			_modifierKeys = modifierKeys;
			_isGroupBy = isGroupBy;
		}
		#endregion //Constructor

		#region Private Constructor

		private SortingAction( Field field, bool isGroupBy, ModifierKeys modifierKeys, FieldSortDescription[] sortDescriptionsRemoved, ListSortDirection? oldFieldSortDirection)
			:this( field, isGroupBy, modifierKeys )
		{	
			_sortDescriptionsRemoved = sortDescriptionsRemoved;
			_oldFieldSortDirection = oldFieldSortDirection;
		} 
		#endregion //Private Constructor

		#region Base class overrides

        #region CanPerform

        protected internal override bool CanPerform(object context)
		{
			if (false == DataPresenterAction.IsValid(_field))
				return false;

			if ( null != _sortDescriptionsRemoved && _sortDescriptionsRemoved.Length > 0 )
			{
				foreach ( FieldSortDescription fsd in _sortDescriptionsRemoved )
				{
					if ( DataPresenterAction.IsValid( fsd.Field ) )
						return true;
				}

				return false;
			}

			return true;
		} 
        #endregion //CanPerform

		// Ignore customizations done to the sorting of the same field layout that we are in.
		// 
		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
			if ( fieldLayout == _field.Owner 
				&& 0 != ( customizationType & CustomizationType.GroupingAndSorting ) )
				return null;

			return base.OnCustomizationsChanged( fieldLayout, customizationType );
		}

        #region Perform

        protected internal override ActionBase Perform(object context)
		{
			if (!this.CanPerform(context))
				return null;

			FieldLayout fieldLayout = _field.Owner;

			if (null == fieldLayout)
				return null;

			DataPresenterBase dp = fieldLayout.DataPresenter;

			if (null == dp)
				return null;

            IViewPanelInfo panelInfo = dp;

			if ( null != panelInfo && !panelInfo.IsOkToScroll() )
				return null;

			FieldSortDescriptionCollection sortedFields = fieldLayout.SortedFields;

			// If the undo or redo action is removing the sorted fields, then we are
			// undoing the sorting or redoing the sorting respectively.
			//
			if ( null != _sortDescriptionsRemoved )
			{
				ActionBase undoSortClickAction = this.ProcessUndoSortClickAction( fieldLayout, dp, sortedFields );
				
				// If any action was peroformed, sort needs to be verified.
				//
				if ( null != undoSortClickAction )
					dp.RecordManager.VerifySort( );

				return undoSortClickAction;
			}


			return this.ProcessSortClickAction( fieldLayout, dp, sortedFields );
		}

		#endregion // Perform

		#endregion //Base class overrides

		#region ProcessSortClickAction

		private ActionBase ProcessSortClickAction( FieldLayout fl, DataPresenterBase dp, FieldSortDescriptionCollection sortedFields )
		{
			// Get the current sort status of the field.
			//
			SortStatus sortStatus = _isGroupBy ? _field.SortStatusGroupBy : _field.SortStatus;

			// Based on the LabelClickAction setting, set the new direction if needed.
			//
			ListSortDirection newDirection;

			switch ( _field.LabelClickActionResolved )
			{
				#region SortByOneFieldOnly, SortByMultipleFields

				// Toggle between ascending and descending. In tri-state mode the sorting
				// may be cleared instead.
				//
				case LabelClickAction.SortByOneFieldOnly:
				case LabelClickAction.SortByMultipleFields:
				case LabelClickAction.SortByOneFieldOnlyTriState:
				case LabelClickAction.SortByMultipleFieldsTriState:
					{
						newDirection = SortStatus.Ascending == sortStatus ? ListSortDirection.Descending : ListSortDirection.Ascending;
						break;
					}
				
				#endregion // SortByOneFieldOnly, SortByMultipleFields
				
				#region SelectField

				// Return null instead of falling into default case.
				//
				case LabelClickAction.SelectField:
					return null;
				
				#endregion // SelectField
				
				#region Default

				// We don't handle any other cases.
				//
				default:					
					return null;
				
				#endregion // Default
			}

			FieldSortDescription existingSortDescription;
			ListSortDirection? oldFieldSortDirection = null;
			int index = sortedFields.TryGetValue( _field, _isGroupBy, out existingSortDescription );
			bool isGroupBy = false;
			bool addNewSortDescription = true;

			// If there is already a sort description, toggle it.
			if ( index >= 0 )
			{
				oldFieldSortDirection = existingSortDescription.Direction;
				isGroupBy = existingSortDescription.IsGroupBy;
				newDirection = existingSortDescription.GetToggleDirection( );

				// Tri-state grouping and sorting.
				//
				if ( ! isGroupBy && SortStatus.Descending == sortStatus )
					addNewSortDescription = LabelClickAction.SortByOneFieldOnlyTriState != _field.LabelClickActionResolved 
						&& LabelClickAction.SortByMultipleFieldsTriState != _field.LabelClickActionResolved;
			}

			// Tri-state grouping and sorting.
			// 
			bool addSortField = ( _field.LabelClickActionResolved == LabelClickAction.SortByMultipleFields
				|| LabelClickAction.SortByMultipleFieldsTriState == _field.LabelClickActionResolved )
				&& _modifierKeys == ModifierKeys.Control;

			// Create the new sort description.
			//
			FieldSortDescription newFieldSortDescription = null;

			if ( addNewSortDescription )
			{
				newFieldSortDescription = new FieldSortDescription( );
				newFieldSortDescription.Field = _field;
				newFieldSortDescription.IsGroupBy = isGroupBy;
				newFieldSortDescription.Direction = newDirection;
				newFieldSortDescription.Seal( );
			}

			// Raise the Sorting event.
			//
			SortingEventArgs sortingEventArgs;
			if ( addNewSortDescription )
				sortingEventArgs = new SortingEventArgs( fl, newFieldSortDescription, !addSortField );			
			else
				sortingEventArgs = new SortingEventArgs( fl, _field );

			dp.RaiseSorting( sortingEventArgs );

			// If the event was cancelled, then return null.
			//
			if ( sortingEventArgs.Cancel )
				return null;


			SortingAction undoSortingAction = null;

			// Capture mouse so the user doesn't interrupt the sorting by selecting
			// any text or whatnot during lengthy sorts.
			//
			using ( new CaptureMouseHelper( fl, dp ) )
			{
				addSortField = ! sortingEventArgs.ReplaceExistingSortCriteria;

				// Depending on whether a new sort description should be applied, do the
				// necessary sorted fields manipulation.
				//
				if (! addNewSortDescription)
				{
					// Create the undo action object before modifying the sortDescriptions.
					//
					undoSortingAction = new SortingAction( _field, _isGroupBy, _modifierKeys, sortedFields.CloneNonGroupBy( ), oldFieldSortDirection );

                    if (addSortField 
						&& oldFieldSortDirection == ListSortDirection.Descending)
					{
						FieldSortDescription fsd;
						sortedFields.TryGetValue(_field, false, out fsd);
						sortedFields.Remove(fsd);
					}
					else
						sortedFields.ClearNonGroupByFields();
				}
				else if ( addSortField )
				{
					// Create the undo action object before modifying the sortDescriptions.
					//
					undoSortingAction = new SortingAction( _field, _isGroupBy, _modifierKeys, new FieldSortDescription[0], oldFieldSortDirection );

					if ( index >= 0 )
					{
						sortedFields[index].ToggleDirection();
						fl.BumpSortVersion();
					}
					else
						sortedFields.Add( newFieldSortDescription );
				}
				else if ( isGroupBy && index >= 0 )
				{
					undoSortingAction = new SortingAction( _field, _isGroupBy, _modifierKeys, new FieldSortDescription[0], oldFieldSortDirection );

					sortedFields[index].ToggleDirection();
					fl.BumpSortVersion();					
				}
				else
				{
					// Create the undo action object before modifying the sortDescriptions.
					//
					undoSortingAction = new SortingAction( _field, _isGroupBy, _modifierKeys, sortedFields.CloneNonGroupBy( ), oldFieldSortDirection );

					sortedFields.BeginUpdate();
					try
					{
						sortedFields.ClearNonGroupByFields();
						sortedFields.Add(newFieldSortDescription);
					}
					finally
					{
						sortedFields.EndUpdate();
					}
				}

				// Sort needs to be verified whenever we peform any action that may change the
				// sort.
				//
				dp.RecordManager.VerifySort( );
			}

			// Raise the Sorted event.
			//
			SortedEventArgs sortedEventArgs;

			if ( ! addNewSortDescription )
				sortedEventArgs = new SortedEventArgs( fl, _field );
			else
				sortedEventArgs = new SortedEventArgs( fl, newFieldSortDescription );

			dp.RaiseSorted( sortedEventArgs );			

			// Return the undo action object that was created.
			//
			return undoSortingAction;
		}

		#endregion // ProcessSortClickAction

		#region ProcessUndoSortClickAction

		private ActionBase ProcessUndoSortClickAction( FieldLayout fl, DataPresenterBase dp, FieldSortDescriptionCollection sortedFields )
		{
			CaptureMouseHelper captureMouseHelper = null;

			try
			{
				SortingAction undoSortClickAction = new SortingAction( _field, _isGroupBy, _modifierKeys );

				bool hasSortedFields = _sortDescriptionsRemoved.Length > 0;

				// Restore the short definition.
				//
				if ( hasSortedFields )
				{
					for ( int i = 0; i < _sortDescriptionsRemoved.Length; i++ )
					{
						FieldSortDescription fsd = _sortDescriptionsRemoved[i].Clone( );
						fsd.Seal( );

						SortingEventArgs sortingEventArgs = new SortingEventArgs( fl, fsd, 0 == i );
						dp.RaiseSorting( sortingEventArgs );

						if ( sortingEventArgs.Cancel )
						{
							// If it's the first sort field in the list that was cancelled, then simply return null
							// since none of the sorting was performed.
							//
							if ( 0 == i )
								return null;
							
							// It it's not the fist one, then return the undo sort click action.
							//
							return undoSortClickAction;
						}

						// Capture mouse so the user doesn't interrupt the sorting by selecting
						// any text or whatnot during lengthy sorts.
						//
						if ( null == captureMouseHelper )
							captureMouseHelper = new CaptureMouseHelper( fl, dp );

						// If ReplaceExistingSortCriteria is set to true, then clear out any
						// existing sorting criteria before adding the undone sort field back.
						//
						if ( sortingEventArgs.ReplaceExistingSortCriteria )
						{
							sortedFields.BeginUpdate( );
							sortedFields.ClearNonGroupByFields( );
							sortedFields.Add( fsd );
							sortedFields.EndUpdate( );
						}
						else
						{
							sortedFields.Add( fsd );
						}

						dp.RaiseSorted( new SortedEventArgs( fl, fsd ) );
					}
				}

				// Restore the original state of the field.
				//
				FieldSortDescription existingSortDescription;
				int index = sortedFields.TryGetValue( _field, _isGroupBy, out existingSortDescription );

				// If the current direction of the field sort description is different, then
				// toggle the direction.
				//
				if ( null == _oldFieldSortDirection )
				{
					if ( index >= 0 )
					{
						SortingEventArgs sortingEventArgs = new SortingEventArgs( fl, _field );
						dp.RaiseSorting( sortingEventArgs );

						if ( sortingEventArgs.Cancel )
						{
							// If none of the sorting could be performed because of cancellation, just return
							// null so that the undo/redo action can be cancelled.
							//
							if ( ! hasSortedFields )
								return null;
						}
						else
						{
							// Capture mouse so the user doesn't interrupt the sorting by selecting
							// any text or whatnot during lengthy sorts.
							//
							if ( null == captureMouseHelper )
								captureMouseHelper = new CaptureMouseHelper( fl, dp );

							sortedFields.RemoveAt( index );

							dp.RaiseSorted( new SortedEventArgs( fl, _field ) );
						}
					}
				}
				else
				{
					if ( null != existingSortDescription
						&& existingSortDescription.Direction != ( (ListSortDirection)_oldFieldSortDirection ) )
					{
						FieldSortDescription newSortDesc = new FieldSortDescription();
						newSortDesc.Field = _field;
						newSortDesc.Direction = existingSortDescription.GetToggleDirection();
						newSortDesc.IsGroupBy = existingSortDescription.IsGroupBy;

						SortingEventArgs sortingEventArgs = new SortingEventArgs( fl, newSortDesc, false );
						dp.RaiseSorting( sortingEventArgs );

						if ( sortingEventArgs.Cancel )
						{
							// If none of the sorting could be performed because of cancellation, just return
							// null so that the undo/redo action can be cancelled.
							//
							if ( ! hasSortedFields )
								return null;
						}
						else
						{
							// Capture mouse so the user doesn't interrupt the sorting by selecting
							// any text or whatnot during lengthy sorts.
							//
							if ( null == captureMouseHelper )
								captureMouseHelper = new CaptureMouseHelper( fl, dp );

							existingSortDescription.ToggleDirection( );
							fl.BumpSortVersion();

							dp.RaiseSorted( new SortedEventArgs( fl, existingSortDescription ) );
						}
					}
				}

				return undoSortClickAction;
			}
			finally
			{
				if ( null != captureMouseHelper )
					captureMouseHelper.Dispose( );
			}
		}

		#endregion // ProcessUndoSortClickAction

		#region CaptureMouseHelper Class

		private class CaptureMouseHelper : IDisposable
		{
			private bool _captureMouse;
			private FrameworkElement _elementWithCapture;

			internal CaptureMouseHelper( FieldLayout fieldLayout, DataPresenterBase dp )
			{
				// Don't captue mouse if the mouse is already captured.
				//
                IInputElement element = Mouse.Captured;
				_captureMouse = false;

				// Capture mouse if any is not already captured.
				//
				if ( null == element )
					_captureMouse = true;
                

				// Additionally, also capture the mouse if the sorting is being initiated via a label
				// of the same field layout that currently has the capture. What we do is set the
				// mouse capture to the dp.
				//
				if ( null != dp )
				{
					FrameworkElement fe = element as FrameworkElement;

					if ( null != fe )
					{
						LabelPresenter lp = fe as LabelPresenter 
							?? Utilities.GetAncestorFromType( fe, typeof( LabelPresenter ), true, dp ) as LabelPresenter;

						_captureMouse = null != lp && lp.Field.Owner == fieldLayout;

						if ( null == lp )
						{
							FieldGroupLabelPresenter glp = fe as FieldGroupLabelPresenter
								?? Utilities.GetAncestorFromType( fe, typeof( FieldGroupLabelPresenter ), true, dp ) as FieldGroupLabelPresenter;

							if ( null != glp )
								_captureMouse = glp.FieldGroup.Owner == fieldLayout;
						}
					}
				}

				if ( _captureMouse )
				{
					_elementWithCapture = dp;

					if ( null == _elementWithCapture )
						_captureMouse = false;

					if ( _captureMouse )
						Mouse.Capture( _elementWithCapture, CaptureMode.Element );
				}
			}

			public void Dispose( )
			{
				if ( _captureMouse )
				{
					_captureMouse = false;

					if ( Mouse.Captured == _elementWithCapture )
						_elementWithCapture.ReleaseMouseCapture( );
				}
			}
		}

		#endregion // CaptureMouseHelper Class
	}
}
