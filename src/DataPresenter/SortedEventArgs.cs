namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the XamDataPresenter.Sorted event.
	/// </summary>
	public class SortedEventArgs : System.Windows.RoutedEventArgs
	{
		#region Private Members

		private FieldLayout _layout;
		private FieldSortDescription _sortDescription;
		private Field _field;

		#endregion //Private Members
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="SortedEventArgs"/> class.
		/// </summary>
		/// <param name="layout"><see cref="FieldLayout"/> in which the sort operation is taking place.</param>
		/// <param name="sortDescription"><see cref="FieldSortDescription"/> that was added to the layout's <see cref="FieldLayout.SortedFields"/> collection.</param>
		public SortedEventArgs( FieldLayout layout, FieldSortDescription sortDescription  )
		{
			_layout = layout;
			_sortDescription = sortDescription;

			// Field is taken from the sort description. A null sortDescription therefore throws
			// NullReferenceException here.
			_field = sortDescription.Field;
		}     

		/// <summary>
		/// This constructor leaves SortDescription null. Handlers must allow for a Field with no
		/// sort description.
		/// </summary>
		internal SortedEventArgs( FieldLayout layout, Field field  )
		{
			_layout = layout;
			_field = field;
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
		/// Returns the <see cref="Field"/> that was sorted.
		/// </summary>
		public Field Field
		{
			get{ return _field; }
		}
		/// <summary>
		/// Returns the <see cref="FieldSortDescription"/> that was added to the layout's <see cref="FieldLayout.SortedFields"/> collection.
		/// </summary>
		public FieldSortDescription SortDescription
		{
			get{ return _sortDescription; }
		}
		#endregion //Properties

	}
}
