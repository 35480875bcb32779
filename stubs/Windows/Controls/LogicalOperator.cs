// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region LogicalOperator

	/// <summary>
	/// How the conditions of a group combine.
	/// </summary>
	public enum LogicalOperator
	{
		/// <summary>Every condition must be met.</summary>
		And,

		/// <summary>At least one condition must be met.</summary>
		Or,
	}

	#endregion //LogicalOperator
}
