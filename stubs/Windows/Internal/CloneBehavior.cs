// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// How a property is treated when its owner is cloned (see <see cref="CloneBehaviorAttribute"/>).
	/// </summary>
	public enum CloneBehavior
	{
		/// <summary>The clone gets the same instance as the original.</summary>
		Reference,

		/// <summary>The property is not copied to the clone.</summary>
		IgnoreProperty
	}
}
