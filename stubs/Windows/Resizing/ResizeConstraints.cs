// Stand-in for the maker's InfragisticsWPF library (resizing): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Windows.Resizing
{
	/// <summary>
	/// The limits of one resize operation: the extent range, the axis and whether the element follows the mouse.
	/// </summary>
	public class ResizeConstraints
	{
		#region Member Variables

		private FrameworkElement _resizeArea;
		private bool _resizeInXAxis;
		private double _minExtent;
		private double _maxExtent = double.PositiveInfinity;
		private bool _resizeWhileDragging;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the constraints of a resize in the area.
		/// </summary>
		/// <param name="controller">The controller doing the resize, or null when only asking for the limits.</param>
		/// <param name="resizeArea">The element that bounds the resize.</param>
		/// <param name="resizeInXAxis">True to resize the width, false the height.</param>
		public ResizeConstraints(ResizeController controller, FrameworkElement resizeArea, bool resizeInXAxis)
		{
			this._resizeArea = resizeArea;
			this._resizeInXAxis = resizeInXAxis;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the element that bounds the resize.
		/// </summary>
		public FrameworkElement ResizeArea
		{
			get { return this._resizeArea; }
		}

		/// <summary>
		/// Returns true if the width is resized, false for the height.
		/// </summary>
		public bool ResizeInXAxis
		{
			get { return this._resizeInXAxis; }
		}

		/// <summary>
		/// Gets/sets the smallest extent the element may be given.
		/// </summary>
		public double MinExtent
		{
			get { return this._minExtent; }
			set { this._minExtent = value; }
		}

		/// <summary>
		/// Gets/sets the largest extent the element may be given.
		/// </summary>
		public double MaxExtent
		{
			get { return this._maxExtent; }
			set { this._maxExtent = value; }
		}

		/// <summary>
		/// Gets/sets whether the element is resized while the mouse moves (true) or only when it is released (false).
		/// </summary>
		public bool ResizeWhileDragging
		{
			get { return this._resizeWhileDragging; }
			set { this._resizeWhileDragging = value; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the extent limited to the range from <see cref="MinExtent"/> to <see cref="MaxExtent"/>.
		/// </summary>
		/// <param name="extent">The extent asked for.</param>
		public double Constrain(double extent)
		{
			double max = double.IsNaN(this._maxExtent) ? double.PositiveInfinity : this._maxExtent;
			double min = double.IsNaN(this._minExtent) ? 0 : this._minExtent;

			if (extent > max)
				extent = max;

			if (extent < min)
				extent = min;

			return extent;
		}

		#endregion //Methods
	}
}
