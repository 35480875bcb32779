// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region ICondition

	/// <summary>
	/// A condition that a value meets or not (a <see cref="ComparisonCondition"/> or a <see cref="ConditionGroup"/>).
	/// </summary>
	public interface ICondition
	{
		/// <summary>
		/// Returns whether <paramref name="value"/> meets the condition.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
		bool IsMet(object value);
	}

	#endregion //ICondition
}
