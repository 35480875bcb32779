// Stand-in for the maker's InfragisticsWPF library (reporting): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Reporting
{
	/// <summary>
	/// A position in the pages of an <see cref="IEmbeddedVisualPaginator"/>. The static <see cref="FirstPage"/>,
	/// <see cref="LastPage"/> and <see cref="InvalidPage"/> markers name positions every paginator knows; paginators derive
	/// their own positions from this class.
	/// </summary>
	public class PagePosition
	{
		#region Member Variables

		private static readonly PagePosition _firstPage = new PagePosition("FirstPage");
		private static readonly PagePosition _lastPage = new PagePosition("LastPage");
		private static readonly PagePosition _invalidPage = new PagePosition("InvalidPage");

		private string _name;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a paginator specific position.
		/// </summary>
		protected PagePosition()
		{
		}

		private PagePosition(string name)
		{
			this._name = name;
		}

		#endregion //Constructors

		#region Properties

		/// <summary>
		/// Returns the marker for the first page.
		/// </summary>
		public static PagePosition FirstPage
		{
			get { return _firstPage; }
		}

		/// <summary>
		/// Returns the marker for the last page (the end of the content).
		/// </summary>
		public static PagePosition LastPage
		{
			get { return _lastPage; }
		}

		/// <summary>
		/// Returns the marker for no valid page (pagination not started or ended).
		/// </summary>
		public static PagePosition InvalidPage
		{
			get { return _invalidPage; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the marker's name, or the type name for a paginator specific position.
		/// </summary>
		public override string ToString()
		{
			return this._name ?? this.GetType().Name;
		}

		#endregion //Methods
	}
}
