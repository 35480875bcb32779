// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Controls
{
	#region ComparisonOperatorFlags

	/// <summary>
	/// Flags twin of <see cref="ComparisonOperator"/>, used to list a set of operators (e.g. the operators offered in a filter drop down).
	/// </summary>
	/// <remarks>
	/// <para class="body">StartsWith and Contains, the operators that work on partly typed text, take the bits 0x100000 and 0x200000.</para>
	/// </remarks>
	/// <seealso cref="ComparisonCondition.GetComparisonOperatorFlag"/>
	/// <seealso cref="ComparisonCondition.GetComparisonOperators"/>
	[Flags]
	public enum ComparisonOperatorFlags
	{
		/// <summary><see cref="ComparisonOperator.Equals"/></summary>
		Equals = 0x1,

		/// <summary><see cref="ComparisonOperator.NotEquals"/></summary>
		NotEquals = 0x2,

		/// <summary><see cref="ComparisonOperator.LessThan"/></summary>
		LessThan = 0x4,

		/// <summary><see cref="ComparisonOperator.LessThanOrEqualTo"/></summary>
		LessThanOrEqualTo = 0x8,

		/// <summary><see cref="ComparisonOperator.GreaterThan"/></summary>
		GreaterThan = 0x10,

		/// <summary><see cref="ComparisonOperator.GreaterThanOrEqualTo"/></summary>
		GreaterThanOrEqualTo = 0x20,

		/// <summary><see cref="ComparisonOperator.DoesNotStartWith"/></summary>
		DoesNotStartWith = 0x40,

		/// <summary><see cref="ComparisonOperator.EndsWith"/></summary>
		EndsWith = 0x80,

		/// <summary><see cref="ComparisonOperator.DoesNotEndWith"/></summary>
		DoesNotEndWith = 0x100,

		/// <summary><see cref="ComparisonOperator.DoesNotContain"/></summary>
		DoesNotContain = 0x200,

		/// <summary><see cref="ComparisonOperator.Like"/></summary>
		Like = 0x400,

		/// <summary><see cref="ComparisonOperator.NotLike"/></summary>
		NotLike = 0x800,

		/// <summary><see cref="ComparisonOperator.Match"/></summary>
		Match = 0x1000,

		/// <summary><see cref="ComparisonOperator.DoesNotMatch"/></summary>
		DoesNotMatch = 0x2000,

		/// <summary><see cref="ComparisonOperator.StartsWith"/></summary>
		StartsWith = 0x100000,

		/// <summary><see cref="ComparisonOperator.Contains"/></summary>
		Contains = 0x200000,
	}

	#endregion //ComparisonOperatorFlags
}
