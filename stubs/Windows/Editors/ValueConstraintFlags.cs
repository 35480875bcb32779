// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
namespace Infragistics.Windows.Editors
{
	#region ValueConstraintFlags

	/// <summary>
	/// Selects the checks of a <see cref="ValueConstraint"/> that <see cref="ValueConstraint.Validate"/> performs.
	/// </summary>
	public enum ValueConstraintFlags
	{
		/// <summary>
		/// Every check: the conversion to the target type.
		/// </summary>
		All
	}

	#endregion //ValueConstraintFlags
}
