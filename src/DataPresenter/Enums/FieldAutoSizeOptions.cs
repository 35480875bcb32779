using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which parts of a field are measured when it is auto sized.
	/// </summary>
	[Flags]
	public enum FieldAutoSizeOptions
	{
		/// <summary>
		/// The field is not auto sized.
		/// </summary>
		None = 0,

		/// <summary>
		/// The label is measured.
		/// </summary>
		Label = 0x1,

		/// <summary>
		/// The data cells are measured.
		/// </summary>
		DataCells = 0x2,

		/// <summary>
		/// The label and the data cells are measured.
		/// </summary>
		All = Label | DataCells
	}
}
