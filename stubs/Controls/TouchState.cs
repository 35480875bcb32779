// Stand-in for the maker's InfragisticsWPF library (touch scrolling): a small working replacement written from this project's callers.
namespace Infragistics.Controls
{
	/// <summary>
	/// The state of a touch scroll interaction.
	/// </summary>
	public enum TouchState
	{
		/// <summary>No touch is in progress.</summary>
		NotDown,

		/// <summary>A touch is down but has not moved far enough to scroll.</summary>
		Pending,

		/// <summary>The touch is panning the content.</summary>
		Scrolling,

		/// <summary>The touch was released and the content keeps moving with inertia.</summary>
		Inertia,
	}
}
