// Stand-in for the maker's InfragisticsWPF library (selection): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Windows.Selection
{
	/// <summary>
	/// Describes where a mouse drag selection may scroll: the area whose edges trigger scrolling and the directions that can still scroll.
	/// </summary>
	public class AutoScrollInfo
	{
		#region Member Variables

		private FrameworkElement _scrollArea;
		private bool _canScrollDown;
		private bool _canScrollLeft;
		private bool _canScrollRight;
		private bool _canScrollUp;
		private AdjustScrollInfoCallback _adjustScrollInfoCallback;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a new instance.
		/// </summary>
		/// <param name="scrollArea">The element whose bounds trigger scrolling when the mouse leaves them.</param>
		/// <param name="canScrollDown">True if the area can scroll down.</param>
		/// <param name="canScrollLeft">True if the area can scroll left.</param>
		/// <param name="canScrollRight">True if the area can scroll right.</param>
		/// <param name="canScrollUp">True if the area can scroll up.</param>
		public AutoScrollInfo(FrameworkElement scrollArea, bool canScrollDown, bool canScrollLeft, bool canScrollRight, bool canScrollUp)
		{
			this._scrollArea = scrollArea;
			this._canScrollDown = canScrollDown;
			this._canScrollLeft = canScrollLeft;
			this._canScrollRight = canScrollRight;
			this._canScrollUp = canScrollUp;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the element whose bounds trigger scrolling.
		/// </summary>
		public FrameworkElement ScrollArea
		{
			get { return this._scrollArea; }
		}

		/// <summary>
		/// Returns true if the area can scroll down.
		/// </summary>
		public bool CanScrollDown
		{
			get { return this._canScrollDown; }
		}

		/// <summary>
		/// Returns true if the area can scroll left.
		/// </summary>
		public bool CanScrollLeft
		{
			get { return this._canScrollLeft; }
		}

		/// <summary>
		/// Returns true if the area can scroll right.
		/// </summary>
		public bool CanScrollRight
		{
			get { return this._canScrollRight; }
		}

		/// <summary>
		/// Returns true if the area can scroll up.
		/// </summary>
		public bool CanScrollUp
		{
			get { return this._canScrollUp; }
		}

		/// <summary>
		/// Gets/sets a callback that may adjust the scroll direction decided from the mouse position.
		/// </summary>
		public AdjustScrollInfoCallback AdjustScrollInfoCallback
		{
			get { return this._adjustScrollInfoCallback; }
			set { this._adjustScrollInfoCallback = value; }
		}

		#endregion //Properties
	}
}
