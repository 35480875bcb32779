// Stand-in for the maker's InfragisticsWPF library (controls): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// How an items panel creates the containers of its items.
	/// </summary>
	public enum ItemContainerGenerationMode
	{
		/// <summary>Containers are created for the items in view and reused for other items when they leave the view.</summary>
		Recycle,
	}
}
