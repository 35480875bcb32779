using System;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A report view that prints the records as a grid: rows (or columns) of cells under the labels, each nesting
	/// level indented by <see cref="LevelIndentation"/>.
	/// </summary>
	public class TabularReportView : ReportViewBase
	{
		#region Constructor

		/// <summary>
		/// Creates an instance.
		/// </summary>
		public TabularReportView()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		#region LevelIndentationResolved

		internal override double LevelIndentationResolved
		{
			get { return this.LevelIndentation; }
		}

		#endregion //LevelIndentationResolved

		#region LogicalOrientation

		/// <summary>
		/// Returns the <see cref="Orientation"/> of the report.
		/// </summary>
		internal protected override Orientation LogicalOrientation
		{
			get { return this.Orientation; }
		}

		#endregion //LogicalOrientation

		#endregion //Base Class Overrides

		#region Properties

		#region LevelIndentation

		/// <summary>
		/// Identifies the <see cref="LevelIndentation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LevelIndentationProperty = DependencyProperty.Register("LevelIndentation",
			typeof(double), typeof(TabularReportView), new FrameworkPropertyMetadata(10d), new ValidateValueCallback(TabularReportView.IsValidIndentation));

		private static bool IsValidIndentation(object value)
		{
			double d = (double)value;

			return d >= 0 && !double.IsInfinity(d);
		}

		/// <summary>
		/// Returns or sets the distance each nesting level of records is indented by.
		/// </summary>
		public double LevelIndentation
		{
			get { return (double)this.GetValue(TabularReportView.LevelIndentationProperty); }
			set { this.SetValue(TabularReportView.LevelIndentationProperty, value); }
		}

		#endregion //LevelIndentation

		#region Orientation

		/// <summary>
		/// Identifies the <see cref="Orientation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
			typeof(Orientation), typeof(TabularReportView), new FrameworkPropertyMetadata(KnownBoxes.FromValue(Orientation.Vertical)));

		/// <summary>
		/// Returns or sets whether the records are printed top to bottom (fields as columns) or left to right.
		/// </summary>
		public Orientation Orientation
		{
			get { return (Orientation)this.GetValue(TabularReportView.OrientationProperty); }
			set { this.SetValue(TabularReportView.OrientationProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //Orientation

		#endregion //Properties
	}
}
