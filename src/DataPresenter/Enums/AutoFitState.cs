using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// In which dimensions a field layout is currently auto fitted.
	/// </summary>
	[Flags]
	public enum AutoFitState
	{
		/// <summary>
		/// Not auto fitted.
		/// </summary>
		None = 0,

		/// <summary>
		/// The width is auto fitted.
		/// </summary>
		Width = 0x1,

		/// <summary>
		/// The height is auto fitted.
		/// </summary>
		Height = 0x2,

		/// <summary>
		/// Both the width and the height are auto fitted.
		/// </summary>
		WidthAndHeight = Width | Height
	}
}
