namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The cell values of a copy (or cut) operation, with the labels of their fields.
	/// </summary>
	/// <seealso cref="Events.ClipboardCopyingEventArgs"/>
	public class ClipboardCellValueHolderCollection : CellValueHolderCollection
	{
		#region Member Variables

		private CellValueHolder[] _labels;

		#endregion //Member Variables

		#region Constructor

		internal ClipboardCellValueHolderCollection(DataRecord[] records, Field[] fields)
			: base(records, fields)
		{
			this._labels = new CellValueHolder[fields.Length];

			for (int i = 0; i < fields.Length; i++)
			{
				object label = null != fields[i] ? fields[i].Label : null;

				this._labels[i] = new CellValueHolder(null != label ? label.ToString() : null);
			}
		}

		#endregion //Constructor

		#region GetLabel

		/// <summary>
		/// Returns the holder of the label of the field's column (null if the field has no column).
		/// </summary>
		/// <param name="field">The field of the column.</param>
		public CellValueHolder GetLabel(Field field)
		{
			int index = this.IndexOf(field);

			return index >= 0 ? this._labels[index] : null;
		}

		#endregion //GetLabel
	}
}
