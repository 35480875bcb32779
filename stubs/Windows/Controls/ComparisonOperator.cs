// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Controls
{
	#region ComparisonOperator

	/// <summary>
	/// The operator a <see cref="ComparisonCondition"/> uses to compare a value with its compare value.
	/// </summary>
	/// <seealso cref="ComparisonOperatorFlags"/>
	public enum ComparisonOperator
	{
		/// <summary>The value equals the compare value.</summary>
		Equals,

		/// <summary>The value does not equal the compare value.</summary>
		NotEquals,

		/// <summary>The value is less than the compare value.</summary>
		LessThan,

		/// <summary>The value is less than or equal to the compare value.</summary>
		LessThanOrEqualTo,

		/// <summary>The value is greater than the compare value.</summary>
		GreaterThan,

		/// <summary>The value is greater than or equal to the compare value.</summary>
		GreaterThanOrEqualTo,

		/// <summary>The text of the value starts with the compare text.</summary>
		StartsWith,

		/// <summary>The text of the value does not start with the compare text.</summary>
		DoesNotStartWith,

		/// <summary>The text of the value ends with the compare text.</summary>
		EndsWith,

		/// <summary>The text of the value does not end with the compare text.</summary>
		DoesNotEndWith,

		/// <summary>The text of the value contains the compare text.</summary>
		Contains,

		/// <summary>The text of the value does not contain the compare text.</summary>
		DoesNotContain,

		/// <summary>The text of the value matches the wildcard pattern (* any text, ? one character, # one digit).</summary>
		Like,

		/// <summary>The text of the value does not match the wildcard pattern.</summary>
		NotLike,

		/// <summary>The text of the value matches the regular expression.</summary>
		Match,

		/// <summary>The text of the value does not match the regular expression.</summary>
		DoesNotMatch,
	}

	#endregion //ComparisonOperator
}
