/*
 * Implements two undoable actions: FieldPositionAction applies a stored layout snapshot and a
 * fixed location to a group of fields in one field layout, and RecordFixedStateAction sets the
 * fixed location of a group of records. Both Perform methods follow the same order. They re-run
 * CanPerform, raise one cancelable changing event per item, and require every item to share the
 * first item's current fixed location. They then build the inverse action from the current state,
 * apply the change, and raise the changed events. The inverse action is returned so the history
 * can undo it, and performing that inverse returns a redo in turn.
 */
using System.Collections.Generic;
using Infragistics.Windows.DataPresenter.Events;
using System.Collections;
using Infragistics.Shared;
using Infragistics.Windows.Helpers.ActionHistory;
using Infragistics.Windows.Helpers;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldPositionAction class
	/// <summary>
	/// This action is used to hide/display/move/fix/unfix fields.
	/// </summary>
	internal class FieldPositionAction : DataPresenterAction
	{
		#region Private variables
		/// <summary>
		/// Every field is assumed to belong to _fl, which the constructor takes from the first
		/// field only.
		/// </summary>
		private FieldItem[] _fields;
		private LayoutInfo _layoutInfo;
		private FieldPositionChangeReason _reason;
        private FieldLayout _fl;
		private FixedFieldLocation _location;

		#endregion //Private variables

		#region Constructor
        /// <summary>
        /// Reads fields[0], so the list must hold at least one field.
        /// </summary>
        internal FieldPositionAction( IList<FieldItem> fields, LayoutInfo layoutInfo, FieldPositionChangeReason reason, FixedFieldLocation location ): base( fields[0].DataPresenter )
		{
			_fl = fields[0].Owner;
			_fields = GridUtilities.ToArray( fields );
			// Keeps its own clone of the snapshot instead of the caller's instance. A null
			// snapshot stays null and is passed as is to SetFieldLayoutInfo.
			_layoutInfo = layoutInfo != null ? layoutInfo.Clone() : null;
			_reason = reason;
		    _location = location;
		}
		#endregion //Constructor

		#region Base class overrides

		#region CanPerform
		/// <summary>
		/// Every field must still be valid. Fixed and Unfixed also need each field to allow
		/// _location, and Displayed and Hidden fail if any field's AllowHidingResolved is Never.
		/// Moved only needs validity.
		/// </summary>
		protected internal override bool CanPerform( object context )
		{
			foreach ( FieldItem field in _fields )
			{
				if ( false == DataPresenterAction.IsValid( field ) )
					return false;

				if ( _reason == FieldPositionChangeReason.Fixed || _reason == FieldPositionChangeReason.Unfixed )
				{
					if ( false == field.IsFixedLocationAllowed( _location ) )
						return false;
				}

				if ( FieldPositionChangeReason.Displayed == _reason || FieldPositionChangeReason.Hidden == _reason )
				{
					if ( AllowFieldHiding.Never == field.AllowHidingResolved )
						return false;
				}
			}

			return true;
		}
		#endregion //CanPerform

		// Ignore customizations done to the field positions of the same field layout that we are in.
		// 
		internal override DataPresenterAction OnCustomizationsChanged( FieldLayout fieldLayout, CustomizationType customizationType )
		{
            // Only the FieldPosition bit is tested, so a change that carries other flags together
            // with FieldPosition also takes this path. Other layouts and other flags go to the
            // base class.
            if (fieldLayout == _fl
				&& 0 != ( customizationType & CustomizationType.FieldPosition ) )
				return null;

			return base.OnCustomizationsChanged( fieldLayout, customizationType );
		}
		#region Perform
		protected internal override ActionBase Perform(object context)
		{
			
			if ( false == this.CanPerform( context ) )
				return null;

			// raise the field position changing event
			DataPresenterBase dp = this.DataPresenter;

			// Every changing event is raised before anything changes, so a single cancel returns
			// null and leaves all fields as they were.
			for (int i = 0; i < _fields.Length; i++)
			{
                FieldItem field = _fields[i];
				FieldPositionChangingEventArgs fieldPositionChangingEventArgs = new FieldPositionChangingEventArgs( field, _reason);
				dp.RaiseFieldPositionChanging( fieldPositionChangingEventArgs );

				if ( fieldPositionChangingEventArgs.Cancel )
					return null;
			}

			// The undo action restores one location for all fields, so a mix of current locations
			// returns null. In that case nothing is applied, although the changing events have
			// already been raised.
			FixedFieldLocation undoLocation = _fields[0].FixedLocation;

			foreach ( FieldItem field in _fields )
			{
				FixedFieldLocation fixedLocation = field.FixedLocation;

				if ( fixedLocation != undoLocation )
					return null;
			}

            FieldPositionChangeReason undoReason;

			// Mirrors GetUndoReason, except that an unknown reason aborts with null instead of
			// being returned unchanged.
			switch ( _reason )
			{
				#region Unfixed
				case FieldPositionChangeReason.Unfixed:
					undoReason = FieldPositionChangeReason.Fixed;
					break;
				#endregion //Unfixed
				#region Fixed
				case FieldPositionChangeReason.Fixed:
					undoReason = FieldPositionChangeReason.Unfixed;
					break;
				#endregion //Fixed
				#region Moved
				case FieldPositionChangeReason.Moved:
					undoReason = FieldPositionChangeReason.Moved;
					break;
				#endregion //Moved
				#region Displayed
				case FieldPositionChangeReason.Displayed:
					undoReason = FieldPositionChangeReason.Hidden;
					break;
				#endregion //Displayed
				#region Hidden
				case FieldPositionChangeReason.Hidden:
					undoReason = FieldPositionChangeReason.Displayed;
					break;
				#endregion //Hidden
				default:
					return null;
			}

			// Built before any change so that it captures the current layout info and the old
			// location.
			FieldPositionAction undoFieldPositionAction = new FieldPositionAction(_fields, _fl.GetFieldLayoutInfo(true, true), undoReason, undoLocation); 

			// Restores the snapshot first and then the fixed locations. Generated styles are
			// invalidated once, after every field has been updated.
			_fl.SetFieldLayoutInfo( _layoutInfo, false, true, null, null );

			foreach ( FieldItem field in _fields )
				field.SetFixedLocation( _location );

			_fl.InvalidateGeneratedStyles( false, false );

			// Changed events are raised only after all fields have been updated.
			foreach ( FieldItem field in _fields )
				dp.RaiseFieldPositionChanged(new FieldPositionChangedEventArgs(field, _reason));

			return undoFieldPositionAction;
		}
		#endregion //Perform
		#endregion //Base class overrides
	
		#region Utility methods

		#region GetUndoReason
		/// <summary>
		/// Fixed and Unfixed swap, Displayed and Hidden swap, and Moved is its own inverse. Any
		/// other value comes back unchanged.
		/// </summary>
		internal static FieldPositionChangeReason GetUndoReason( FieldPositionChangeReason reason )
		{
			switch ( reason )
			{
				#region Unfixed
				case FieldPositionChangeReason.Unfixed:
					return FieldPositionChangeReason.Fixed;				
				#endregion //Unfixed
				#region Fixed
				case FieldPositionChangeReason.Fixed:
					return FieldPositionChangeReason.Unfixed;				
				#endregion //Fixed
				#region Moved
				case FieldPositionChangeReason.Moved:
					return FieldPositionChangeReason.Moved;				
				#endregion //Moved
				#region Displayed
				case FieldPositionChangeReason.Displayed:
					return FieldPositionChangeReason.Hidden;				
				#endregion //Displayed
				#region Hidden
				case FieldPositionChangeReason.Hidden:
					return FieldPositionChangeReason.Displayed;				
				#endregion //Hidden
				default:
					return reason;
			}
		}
		#endregion //GetUndoReason

		#endregion //Utility methods
	}
	#endregion //FieldPositionAction class

	#region RecordFixedStateAction class
	/// <summary>
	/// This action is used to fix/unfix individual row.
	/// </summary>
	internal class RecordFixedStateAction : DataPresenterAction
	{
		#region Private variables

		private Record[] _records;
		private FieldLayout _fl;
        private FixedRecordLocation _location;

		#endregion //Private variables

		#region Constructor
		/// <summary>
		/// Reads records[0] for the presenter and the layout, so the list must be non-empty.
		/// </summary>
		internal RecordFixedStateAction( IList<Record> records, FixedRecordLocation location ) : base( records[0].DataPresenter )
		{
			_fl = records[0].FieldLayout;
			_records = GridUtilities.ToArray( records );
			_location = location;
		}
		#endregion //Constructor

		#region Base class overrides

		#region CanPerform
		protected internal override bool CanPerform( object context )
		{
			// Every record must still be valid and must allow _location.
			foreach ( Record row in _records )
			{
				if ( false == row.IsStillValid )
					return false;

				if ( false == row.IsFixedLocationAllowed( _location ) )
					return false;
			}
			
			return true;
		}
		#endregion //CanPerform

		#region Perform
		protected internal override ActionBase Perform(object context)
		{
			if ( false == this.CanPerform( context ) )
				return null;

			DataPresenterBase dp = this.DataPresenter;

			foreach ( Record record in _records )
			{
				// One cancel aborts before any record has changed.
				RecordFixedLocationChangingEventArgs e = new RecordFixedLocationChangingEventArgs( record, _location );
				dp.RaiseRecordFixedLocationChanging( e );

				if ( e.Cancel )
					return null;
			}

			// As in FieldPositionAction, the records must share one current location. Otherwise
			// the action returns null after the changing events have been raised.
			FixedRecordLocation undoLocation = _records[0].FixedLocation;

			foreach ( Record record in _records )
			{
				FixedRecordLocation fixedLocation = record.FixedLocation;

				if ( fixedLocation != undoLocation )
					return null;
			}

			// The inverse uses the same records with their common prior location.
			RecordFixedStateAction undoAction = new RecordFixedStateAction( _records, undoLocation );

			// All records are set before any changed event is raised.
			foreach ( Record record in _records )
				record.FixedLocation = _location;

			foreach ( Record record in _records )
				dp.RaiseRecordFixedLocationChanged( new RecordFixedLocationChangedEventArgs( record ) );

			return undoAction;
		}
		#endregion //Perform

		#endregion //Base class overrides

	}
	#endregion //RecordFixedStateAction class
}
