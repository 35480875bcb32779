using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Options of an auto size calculation of field extents.
	/// </summary>
	[Flags]
	public enum AutoSizeCalculationFlags
	{
		/// <summary>
		/// The extents of the records are measured again instead of using cached values.
		/// </summary>
		RecalculateRecords = 0x1,

		/// <summary>
		/// The template record is measured when no record is available.
		/// </summary>
		UseTemplateRecordAsFallback = 0x2
	}
}
