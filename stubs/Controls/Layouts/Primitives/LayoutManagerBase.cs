// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// The base of layout managers: holds the <see cref="LayoutItems"/>, computes the size they need and lays them out in an
	/// <see cref="ILayoutContainer"/>.
	/// </summary>
	public abstract class LayoutManagerBase
	{
		#region Member Variables

		private LayoutItemsCollection _layoutItems;
		private int _layoutVersion;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes the layout manager with an empty item collection.
		/// </summary>
		protected LayoutManagerBase()
		{
			this._layoutItems = new LayoutItemsCollection(this);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the items that are laid out, each with its constraint.
		/// </summary>
		public LayoutItemsCollection LayoutItems
		{
			get { return this._layoutItems; }
		}

		/// <summary>
		/// Returns a number that changes each time the layout is invalidated.
		/// </summary>
		public int LayoutVersion
		{
			get { return this._layoutVersion; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the size the items need, given the container's bounds for the context.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		public abstract Size CalculatePreferredSize(ILayoutContainer container, object containerContext);

		/// <summary>
		/// Discards the cached layout information so the next pass recalculates it.
		/// </summary>
		public virtual void InvalidateLayout()
		{
			this._layoutVersion++;
		}

		/// <summary>
		/// Lays out the items within the container's bounds, passing each item's rectangle to the container.
		/// </summary>
		/// <param name="container">The container.</param>
		/// <param name="containerContext">The context passed to the container.</param>
		public abstract void LayoutContainer(ILayoutContainer container, object containerContext);

		#endregion //Methods
	}
}
