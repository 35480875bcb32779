// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Declares how a property is treated when its owner is cloned.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
	public sealed class CloneBehaviorAttribute : Attribute
	{
		#region Member Variables

		private CloneBehavior _behavior;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CloneBehaviorAttribute"/>.
		/// </summary>
		/// <param name="behavior">How the property is cloned.</param>
		public CloneBehaviorAttribute(CloneBehavior behavior)
		{
			this._behavior = behavior;
		}

		#endregion //Constructor

		#region Behavior

		/// <summary>
		/// Returns how the property is cloned.
		/// </summary>
		public CloneBehavior Behavior
		{
			get { return this._behavior; }
		}

		#endregion //Behavior
	}
}
