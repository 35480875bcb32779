namespace Infragistics.Windows.DataPresenter
{
	using System.Windows;
	using Infragistics.Controls.Layouts.Primitives;

	/// <summary>
	/// A layout container used only to calculate sizes: its bounds are the context passed in (a <see cref="Rect"/> or a
	/// <see cref="Size"/>), and the item rectangles of a layout pass are not applied to any element, so a layout manager
	/// can compute sizes and resolve its layout without moving anything on screen.
	/// </summary>
	internal sealed class CalcSizeLayoutContainer : ILayoutContainer
	{
		#region Member Variables

		private static readonly CalcSizeLayoutContainer _instance = new CalcSizeLayoutContainer();

		#endregion //Member Variables

		#region Constructor

		private CalcSizeLayoutContainer()
		{
		}

		#endregion //Constructor

		#region Instance

		/// <summary>
		/// Returns the shared instance.
		/// </summary>
		internal static CalcSizeLayoutContainer Instance
		{
			get { return _instance; }
		}

		#endregion //Instance

		#region ILayoutContainer Members

		Rect ILayoutContainer.GetBounds(object containerContext)
		{
			if (containerContext is Rect)
				return (Rect)containerContext;

			if (containerContext is Size)
				return new Rect((Size)containerContext);

			return new Rect(0, 0, double.PositiveInfinity, double.PositiveInfinity);
		}

		void ILayoutContainer.PositionItem(ILayoutItem item, Rect rect, object containerContext)
		{
			// calculating only: the positions are not applied to anything
		}

		#endregion //ILayoutContainer Members
	}
}
