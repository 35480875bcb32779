namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the XamDataPresenter.Sorting event.
	/// </summary>
	public class SortingEventArgs : Controls.Events.CancelableRoutedEventArgs
	{
		#region Private Members

		private FieldLayout _layout;
		private FieldSortDescription _sortDescription;
		private bool _replaceExistingSortCriteria;
		private Field _field;
        #endregion //Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SortingEventArgs"/> class.
		/// </summary>
		/// <param name="layout"><see cref="FieldLayout"/> associated with the field that is being added to the sorted fields collection.</param>
		/// <param name="sortDescription"><see cref="FieldSortDescription"/> item that will be added to the layout's <see cref="FieldLayout.SortedFields"/> collection.</param>
		/// <param name="replaceExistingSortCriteria">Indicates whether the existing sort criteria in the <see cref="FieldLayout.SortedFields"/> collection should be replaced or whether the new sort criteria should be added on to the existing sort criteria.</param>
		public SortingEventArgs( FieldLayout layout, FieldSortDescription sortDescription, bool replaceExistingSortCriteria  )
		{
			_layout = layout;
			_sortDescription = sortDescription;
			_replaceExistingSortCriteria = replaceExistingSortCriteria;


			// Field is derived from the description, so a null sortDescription throws here.
			_field = sortDescription.Field;
		}     

		/// <summary>
		/// Used when there is only a field. SortDescription stays null, and new criteria are added
		/// rather than replacing the existing ones.
		/// </summary>
		internal SortingEventArgs( FieldLayout layout, Field field  )
		{
			_layout = layout;
			_field = field;

			// Matches the field default, so this path always starts with append behaviour until a
			// handler changes it.
			_replaceExistingSortCriteria = false;
		}
        #endregion //Constructor

		#region Public Properties
		/// <summary>
		/// Returns the <see cref="FieldLayout"/> in which the sort operation took place.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get{ return _layout; }
		}

		/// <summary>
		/// Returns the <see cref="Field"/> that was or will be sorted.
		/// </summary>
		public Field Field
		{
			get{ return _field; }
		}
		/// <summary>
		/// Returns the <see cref="FieldSortDescription"/> that will be added to the layout's <see cref="FieldLayout.SortedFields"/> collection.
		/// </summary>
		public FieldSortDescription SortDescription
		{
			get{ return _sortDescription; }
		}
		/// <summary>
		/// Gets/sets a value that indicates whether the existing sort criteria should be replaced or whether the new sort criteria should be added to the existing sort criteria.
		/// </summary>
		/// <remarks>
		/// <para class="body">If the value is set to <b>true</b>, all existing sort criteria will be cleared from the layout's 
		/// <see cref="FieldLayout.SortedFields"/> collection before the new sort criteria is added.
		/// </para>
		/// <para class="note"><b>Note:</b> if the new sort criteria is based on a field that is not visible, the existing sort criteria will not be cleared as the result of the sort will
		/// not be visible. This would more frequently apply to when using the built-in swipe gesture in touch operating systems.
		/// </para>
		/// </remarks>
		/// <seealso cref="FieldLayout.SortedFields"/>
		public bool ReplaceExistingSortCriteria
		{
			get { return _replaceExistingSortCriteria; }
			// A handler may change this before the sort is applied.
			set { _replaceExistingSortCriteria = value; }
		}
		#endregion //Properties
	}
}
