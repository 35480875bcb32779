namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Identifies what a <see cref="FieldGridBagLayoutManager"/> of a field layout arranges.
	/// </summary>
	internal enum LayoutManagerType
	{
		/// <summary>The cells (and, when labels are shown in the cells, the labels) of a record.</summary>
		Record,

		/// <summary>The labels of the header.</summary>
		Header,
	}
}
