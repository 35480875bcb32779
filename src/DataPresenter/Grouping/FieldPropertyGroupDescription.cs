using System.ComponentModel;
using System.Reflection;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A <see cref="PropertyGroupDescription"/> of a field, used when a collection view groups the data items
	/// (<see cref="GroupByEvaluationMode.UseCollectionView"/>).
	/// </summary>
	/// <remarks>
	/// <para class="body">Grouping through a collection view needs the CustomSort property of the group descriptions,
	/// which not every framework version has: <see cref="CustomSortPropertyInfo"/> is null where it is missing, and a
	/// bound field can't be grouped by then.</para>
	/// </remarks>
	internal class FieldPropertyGroupDescription : PropertyGroupDescription
	{
		#region CustomSortPropertyInfo

		/// <summary>
		/// The CustomSort property of <see cref="GroupDescription"/>, or null if the framework lacks it.
		/// </summary>
		internal static readonly PropertyInfo CustomSortPropertyInfo = typeof(GroupDescription).GetProperty("CustomSort");

		#endregion //CustomSortPropertyInfo
	}
}
