using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region IFilterEvaluator

	/// <summary>
	/// Evaluates the filter conditions of a field in place of the conditions' own comparison
	/// (see <see cref="FieldSettings.FilterEvaluator"/>).
	/// </summary>
	/// <seealso cref="FieldSettings.FilterEvaluator"/>
	/// <seealso cref="FilterConditionEvaluationContextBase"/>
	public interface IFilterEvaluator
	{
		/// <summary>
		/// Returns whether the value described by <paramref name="context"/> meets <paramref name="condition"/>.
		/// </summary>
		/// <param name="condition">A condition of the field's record filter.</param>
		/// <param name="context">The field, the record and the value being evaluated.</param>
		bool IsMet( ICondition condition, FilterConditionEvaluationContextBase context );

		/// <summary>
		/// Returns whether the evaluation of <paramref name="condition"/> depends on the values of all the records
		/// (e.g. "above average"): a change of one record's value then makes every record be evaluated again.
		/// </summary>
		/// <param name="condition">A condition of the field's record filter.</param>
		bool UsesAllValues( ICondition condition );
	}

	#endregion //IFilterEvaluator
}
