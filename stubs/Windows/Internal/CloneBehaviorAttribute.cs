// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Declares how a property is treated when its owner is cloned (nothing in this project clones by attribute, so it is a marker).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class CloneBehaviorAttribute : Attribute
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CloneBehaviorAttribute"/>.
		/// </summary>
		/// <param name="behavior">How the property is cloned.</param>
		public CloneBehaviorAttribute(CloneBehavior behavior)
		{
		}

		#endregion //Constructor
	}
}
