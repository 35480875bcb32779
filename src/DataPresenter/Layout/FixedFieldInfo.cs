using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The scroll state of the fixed fields of the records shown by a panel: how far the scrollable cells are scrolled
	/// (<see cref="Offset"/>), the extent of the records' cells (<see cref="Extent"/>) and the extent of the viewport
	/// (<see cref="ViewportExtent"/>). The record areas bind to these to keep the fixed fields in place.
	/// </summary>
	public class FixedFieldInfo : DependencyObject
	{
		#region Extent

		/// <summary>
		/// Identifies the <see cref="Extent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExtentProperty = DependencyProperty.Register("Extent",
			typeof(double), typeof(FixedFieldInfo), new FrameworkPropertyMetadata(0d));

		/// <summary>
		/// Returns or sets the extent of the records' cells in the scrolling orientation.
		/// </summary>
		public double Extent
		{
			get { return (double)this.GetValue(FixedFieldInfo.ExtentProperty); }
			set { this.SetValue(FixedFieldInfo.ExtentProperty, value); }
		}

		#endregion //Extent

		#region Offset

		/// <summary>
		/// Identifies the <see cref="Offset"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OffsetProperty = DependencyProperty.Register("Offset",
			typeof(double), typeof(FixedFieldInfo), new FrameworkPropertyMetadata(0d));

		/// <summary>
		/// Returns or sets how far the scrollable cells are scrolled.
		/// </summary>
		public double Offset
		{
			get { return (double)this.GetValue(FixedFieldInfo.OffsetProperty); }
			set { this.SetValue(FixedFieldInfo.OffsetProperty, value); }
		}

		#endregion //Offset

		#region ViewportExtent

		/// <summary>
		/// Identifies the <see cref="ViewportExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ViewportExtentProperty = DependencyProperty.Register("ViewportExtent",
			typeof(double), typeof(FixedFieldInfo), new FrameworkPropertyMetadata(0d));

		/// <summary>
		/// Returns or sets the extent of the viewport that shows the records.
		/// </summary>
		public double ViewportExtent
		{
			get { return (double)this.GetValue(FixedFieldInfo.ViewportExtentProperty); }
			set { this.SetValue(FixedFieldInfo.ViewportExtentProperty, value); }
		}

		#endregion //ViewportExtent
	}
}
