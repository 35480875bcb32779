// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// The base of layout managers: holds the <see cref="LayoutItems"/> and discards its cached layout when they change.
	/// </summary>
	public abstract class LayoutManagerBase
	{
		#region Member Variables

		private LayoutItemsCollection _layoutItems;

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

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Discards the cached layout information so the next pass recalculates it.
		/// </summary>
		public abstract void InvalidateLayout();

		#endregion //Methods
	}
}
