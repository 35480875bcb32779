using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.ClipboardPasting"/> and <see cref="XamDataGrid.ClipboardCopying"/> events.
	/// </summary>
	public abstract class ClipboardOperationEventArgs : CancelableRoutedEventArgs
	{
        /// <summary>
        /// Shared by the copy and paste arguments. The constructor is internal, so only this
        /// assembly can derive from it.
        /// </summary>
        private CellValueHolderCollection _values;

		#region Constructors

        internal ClipboardOperationEventArgs(CellValueHolderCollection values)
		{
            _values = values;
		}

		#endregion Constructors

		#region Public properties

        /// <summary>
        /// Returns the number of fields of data in the <see cref="Values"/> collection.
        /// </summary>
        public int FieldCount
        {
            // Read through Values on every call rather than captured, so it reflects the
            // collection's current contents.
            get
            {
                return this.Values.FieldCount;
            }
        }

        /// <summary>
        /// Returns the number of records of data in the <see cref="Values"/> collection.
        /// </summary>
        public int RecordCount
        {
            get
            {
                // Same pass-through as FieldCount, but for the row dimension.
                return this.Values.RecordCount;
            }
        }

        /// <summary>
        /// Returns a <see cref="CellValueHolderCollection"/> with the cell values of the clipboard operation.
        /// </summary>
        public CellValueHolderCollection Values
        {
            get { return _values; }
        }
		#endregion Public properties
	}
}
