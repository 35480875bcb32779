using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Describes the group a <see cref="GroupByRecord"/> stands for when the group comes from somewhere else than the
	/// records' cell values (e.g. a group of a collection view): its value, an optional description and the number of
	/// items in it.
	/// </summary>
	internal abstract class GroupInfo
	{
		#region Properties

		/// <summary>
		/// Returns the number of items in the group.
		/// </summary>
		internal abstract int ChildCount { get; }

		/// <summary>
		/// Returns the description of the group, or null to let the group-by record describe itself.
		/// </summary>
		internal abstract string Description { get; }

		/// <summary>
		/// Returns the value shared by the items of the group.
		/// </summary>
		internal abstract object Value { get; }

		#endregion //Properties
	}
}
