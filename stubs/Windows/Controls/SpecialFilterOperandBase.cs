// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region SpecialFilterOperandBase

	/// <summary>
	/// Base for operands that stand for a rule rather than a literal compare value (e.g. "blanks", "today").
	/// A <see cref="ComparisonCondition"/> whose value is such an operand lets the operand decide.
	/// </summary>
	public abstract class SpecialFilterOperandBase
	{
		#region Name

		/// <summary>
		/// Returns the name of the operand.
		/// </summary>
		public abstract string Name { get; }

		#endregion //Name

		#region IsMatch

		/// <summary>
		/// Returns whether <paramref name="value"/> matches the operand under <paramref name="comparisonOperator"/>.
		/// </summary>
		/// <param name="comparisonOperator">The operator of the condition.</param>
		/// <param name="value">The value to evaluate.</param>
		public abstract bool IsMatch(ComparisonOperator comparisonOperator, object value);

		#endregion //IsMatch

		#region ToString

		/// <summary>
		/// Returns the <see cref="Name"/>.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}

		#endregion //ToString
	}

	#endregion //SpecialFilterOperandBase
}
