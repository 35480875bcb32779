using System.CodeDom;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.FieldPositionChanging"/> and <see cref="XamDataGrid.FieldPositionChanged"/> events.
	/// </summary>
	public class FieldPositionChangingEventArgs: CancelableRoutedEventArgs
	{
		#region Member Variables

		/// <summary>
		/// Either a Field or a FieldGroup; the typed getters use 'as', so the non-matching one
		/// returns null.
		/// </summary>
		private FieldItem _field;		
		private FieldPositionChangeReason _changeReason;

		#endregion // Member Variables

		#region Constructor
		internal FieldPositionChangingEventArgs(FieldItem field)
		{
			this._field				= field;
		}

		// an overload that sets the reason for the position change
		internal FieldPositionChangingEventArgs(FieldItem field, FieldPositionChangeReason changeReason) : this(field)
		{
			// Without this overload the reason stays at the enum's default value.
			_changeReason = changeReason;
		}
		#endregion //Constructor	

		#region Properties

		#region Public Properties

		#region Field

		/// <summary>
        /// Gets the <see cref="Field"/> whose position is changing.
		/// </summary>
		public Field Field
		{
			// Null when the item being moved is a FieldGroup.
			get { return this._field as Field; }
		}
		#endregion // Field	
	
        #region FieldGroup

		/// <summary>
        /// Gets the <see cref="FieldGroup"/> whose position is changing.
		/// </summary>
		/// <seealso cref="FieldGroup"/>
		public FieldGroup FieldGroup
		{
			// Null when the item being moved is a Field. Cancelable, so a handler can block the
			// move.
			get { return this._field as FieldGroup; }
		} 
		#endregion //FieldGroup

		#region ChangeReason

		/// <summary>
		/// Indicates the cause of the position change.
		/// </summary>
		public FieldPositionChangeReason ChangeReason
		{
			get { return _changeReason; }
		}
		#endregion //ChangeReason
		#endregion // Public Properties

		#endregion //Properties			
	}
}
