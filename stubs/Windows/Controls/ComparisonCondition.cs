// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Infragistics.Windows.Controls
{
	#region ComparisonCondition

	/// <summary>
	/// A condition that compares a value with a compare <see cref="Value"/> using a <see cref="ComparisonOperator"/>.
	/// </summary>
	public class ComparisonCondition : ICondition, ICloneable
	{
		#region Member Variables

		private static readonly ComparisonOperator[] _allOperators = (ComparisonOperator[])Enum.GetValues(typeof(ComparisonOperator));

		private const ComparisonOperatorFlags EqualityOperators = ComparisonOperatorFlags.Equals | ComparisonOperatorFlags.NotEquals;

		private const ComparisonOperatorFlags QuantitativeOperators = ComparisonOperatorFlags.LessThan | ComparisonOperatorFlags.LessThanOrEqualTo
			| ComparisonOperatorFlags.GreaterThan | ComparisonOperatorFlags.GreaterThanOrEqualTo;

		private const ComparisonOperatorFlags TextOperators = ComparisonOperatorFlags.StartsWith | ComparisonOperatorFlags.DoesNotStartWith
			| ComparisonOperatorFlags.EndsWith | ComparisonOperatorFlags.DoesNotEndWith | ComparisonOperatorFlags.Contains
			| ComparisonOperatorFlags.DoesNotContain | ComparisonOperatorFlags.Like | ComparisonOperatorFlags.NotLike
			| ComparisonOperatorFlags.Match | ComparisonOperatorFlags.DoesNotMatch;

		private ComparisonOperator _operator;
		private object _value;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="ComparisonCondition"/> with the <see cref="ComparisonOperator.Equals"/> operator and a null value.
		/// </summary>
		public ComparisonCondition()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="ComparisonCondition"/>.
		/// </summary>
		/// <param name="comparisonOperator">The operator.</param>
		/// <param name="value">The compare value.</param>
		public ComparisonCondition(ComparisonOperator comparisonOperator, object value)
		{
			this._operator = comparisonOperator;
			this._value = value;
		}

		#endregion //Constructors

		#region Properties

		#region Operator

		/// <summary>
		/// Gets or sets the comparison operator.
		/// </summary>
		public ComparisonOperator Operator
		{
			get { return this._operator; }
			set { this._operator = value; }
		}

		#endregion //Operator

		#region Value

		/// <summary>
		/// Gets or sets the compare value (a literal value or a <see cref="SpecialFilterOperandBase"/>).
		/// </summary>
		public object Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		#endregion //Value

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region IsMet

		/// <summary>
		/// Returns whether <paramref name="value"/> compares with <see cref="Value"/> as <see cref="Operator"/> requires.
		/// </summary>
		/// <param name="value">The value to evaluate.</param>
		public bool IsMet(object value)
		{
			SpecialFilterOperandBase specialOperand = this._value as SpecialFilterOperandBase;

			if (null != specialOperand)
				return specialOperand.IsMatch(this._operator, value);

			switch (this._operator)
			{
				case ComparisonOperator.Equals:
					return Compare(value, this._value) == 0;
				case ComparisonOperator.NotEquals:
					return Compare(value, this._value) != 0;
				case ComparisonOperator.LessThan:
					return !IsNull(value) && !IsNull(this._value) && Compare(value, this._value) < 0;
				case ComparisonOperator.LessThanOrEqualTo:
					return !IsNull(value) && !IsNull(this._value) && Compare(value, this._value) <= 0;
				case ComparisonOperator.GreaterThan:
					return !IsNull(value) && !IsNull(this._value) && Compare(value, this._value) > 0;
				case ComparisonOperator.GreaterThanOrEqualTo:
					return !IsNull(value) && !IsNull(this._value) && Compare(value, this._value) >= 0;
			}

			string text = ToText(value);
			string compareText = ToText(this._value);

			switch (this._operator)
			{
				case ComparisonOperator.StartsWith:
					return text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case ComparisonOperator.DoesNotStartWith:
					return !text.StartsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case ComparisonOperator.EndsWith:
					return text.EndsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case ComparisonOperator.DoesNotEndWith:
					return !text.EndsWith(compareText, StringComparison.CurrentCultureIgnoreCase);
				case ComparisonOperator.Contains:
					return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) >= 0;
				case ComparisonOperator.DoesNotContain:
					return text.IndexOf(compareText, StringComparison.CurrentCultureIgnoreCase) < 0;
				case ComparisonOperator.Like:
					return CreateLikeRegex(compareText).IsMatch(text);
				case ComparisonOperator.NotLike:
					return !CreateLikeRegex(compareText).IsMatch(text);
				case ComparisonOperator.Match:
					return Regex.IsMatch(text, compareText, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
				case ComparisonOperator.DoesNotMatch:
					return !Regex.IsMatch(text, compareText, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}

			throw new InvalidOperationException("Unknown comparison operator: " + this._operator);
		}

		#endregion //IsMet

		#region ToString

		/// <summary>
		/// Returns a description of the condition, e.g. "&gt;= 5" or "Starts with 'ab'".
		/// </summary>
		public override string ToString()
		{
			object value = this._value;
			string valueText = IsNull(value) ? "(null)" : value is string ? "'" + (string)value + "'" : Convert.ToString(value, CultureInfo.CurrentCulture);

			return GetOperatorDescription(this._operator) + " " + valueText;
		}

		#endregion //ToString

		#endregion //Public Methods

		#region Static Methods

		#region GetComparisonOperatorFlag

		/// <summary>
		/// Returns the <see cref="ComparisonOperatorFlags"/> value of an operator.
		/// </summary>
		/// <param name="comparisonOperator">The operator.</param>
		public static ComparisonOperatorFlags GetComparisonOperatorFlag(ComparisonOperator comparisonOperator)
		{
			// the flags share the operator names
			ComparisonOperatorFlags flag;

			if (!Enum.TryParse(comparisonOperator.ToString(), out flag))
				throw new ArgumentOutOfRangeException("comparisonOperator");

			return flag;
		}

		#endregion //GetComparisonOperatorFlag

		#region GetComparisonOperators

		/// <summary>
		/// Returns the operators whose flags are in <paramref name="flags"/>, in <see cref="ComparisonOperator"/> order.
		/// </summary>
		/// <param name="flags">The operator flags.</param>
		public static ComparisonOperator[] GetComparisonOperators(ComparisonOperatorFlags flags)
		{
			List<ComparisonOperator> operators = new List<ComparisonOperator>();

			foreach (ComparisonOperator op in _allOperators)
			{
				if ((GetComparisonOperatorFlag(op) & flags) != 0)
					operators.Add(op);
			}

			return operators.ToArray();
		}

		#endregion //GetComparisonOperators

		#region GetCompatibleComparisonOperator

		/// <summary>
		/// Returns the operator to use by default for values of <paramref name="type"/> when only the operators in
		/// <paramref name="flags"/> are allowed: the type's own default if allowed, else the first allowed operator
		/// that suits the type, else the first allowed operator.
		/// </summary>
		/// <param name="type">The data type of the values.</param>
		/// <param name="flags">The allowed operators.</param>
		public static ComparisonOperator GetCompatibleComparisonOperator(Type type, ComparisonOperatorFlags flags)
		{
			ComparisonOperator defaultOperator = ComparisonOperator.Equals;
			ComparisonOperatorFlags compatible = GetCompatibleComparisonOperators(type, ref defaultOperator);

			if ((GetComparisonOperatorFlag(defaultOperator) & flags) != 0)
				return defaultOperator;

			ComparisonOperator[] allowed = GetComparisonOperators(flags & compatible);

			if (allowed.Length > 0)
				return allowed[0];

			allowed = GetComparisonOperators(flags);

			return allowed.Length > 0 ? allowed[0] : defaultOperator;
		}

		#endregion //GetCompatibleComparisonOperator

		#region GetCompatibleComparisonOperators

		/// <summary>
		/// Returns the operators that suit values of <paramref name="type"/> and sets <paramref name="defaultOperator"/>
		/// to the one to use by default.
		/// </summary>
		/// <param name="type">The data type of the values (nullable types count as their underlying type).</param>
		/// <param name="defaultOperator">Receives the default operator for the type.</param>
		public static ComparisonOperatorFlags GetCompatibleComparisonOperators(Type type, ref ComparisonOperator defaultOperator)
		{
			Type underlyingType = null != type ? Nullable.GetUnderlyingType(type) ?? type : typeof(object);

			if (typeof(string) == underlyingType || typeof(char) == underlyingType)
			{
				defaultOperator = ComparisonOperator.StartsWith;
				return EqualityOperators | QuantitativeOperators | TextOperators;
			}

			defaultOperator = ComparisonOperator.Equals;

			if (typeof(bool) == underlyingType || underlyingType.IsEnum)
				return EqualityOperators;

			if (Utilities.IsNumericType(underlyingType) || typeof(DateTime) == underlyingType || typeof(TimeSpan) == underlyingType
				|| typeof(DateTimeOffset) == underlyingType)
				return EqualityOperators | QuantitativeOperators;

			if (typeof(IComparable).IsAssignableFrom(underlyingType) && typeof(object) != underlyingType)
				return EqualityOperators | QuantitativeOperators | TextOperators;

			// values of other types are compared by their text
			return EqualityOperators | QuantitativeOperators | TextOperators;
		}

		#endregion //GetCompatibleComparisonOperators

		#region IsCompareValueValid

		/// <summary>
		/// Returns whether <paramref name="value"/> can be used as the compare value of <paramref name="comparisonOperator"/>;
		/// when it cannot, <paramref name="error"/> receives the reason.
		/// </summary>
		/// <param name="comparisonOperator">The operator.</param>
		/// <param name="value">The compare value.</param>
		/// <param name="culture">The culture used to read the value as text.</param>
		/// <param name="format">The format used to read the value as text (may be null).</param>
		/// <param name="error">Receives the error when the value is not valid.</param>
		public static bool IsCompareValueValid(ComparisonOperator comparisonOperator, object value, CultureInfo culture, string format, ref Exception error)
		{
			if (IsNull(value) || value is SpecialFilterOperandBase)
				return true;

			switch (comparisonOperator)
			{
				case ComparisonOperator.Match:
				case ComparisonOperator.DoesNotMatch:
					try
					{
						new Regex(ToText(value, culture, format));
					}
					catch (ArgumentException ex)
					{
						error = ex;
						return false;
					}
					break;
				case ComparisonOperator.LessThan:
				case ComparisonOperator.LessThanOrEqualTo:
				case ComparisonOperator.GreaterThan:
				case ComparisonOperator.GreaterThanOrEqualTo:
					if (!(value is IComparable))
					{
						error = new ArgumentException(string.Format(CultureInfo.CurrentCulture,
							"The value '{0}' cannot be compared with the '{1}' operator.", value, comparisonOperator));
						return false;
					}
					break;
			}

			return true;
		}

		#endregion //IsCompareValueValid

		#region IsQuantitativeComparison

		/// <summary>
		/// Returns whether the operator compares magnitudes (less than, greater than and their "or equal to" forms).
		/// </summary>
		/// <param name="comparisonOperator">The operator.</param>
		public static bool IsQuantitativeComparison(ComparisonOperator comparisonOperator)
		{
			return (GetComparisonOperatorFlag(comparisonOperator) & QuantitativeOperators) != 0;
		}

		#endregion //IsQuantitativeComparison

		#endregion //Static Methods

		#region Private Methods

		#region Compare

		// compares two values, converting the second to the type of the first where needed; falls back to their text
		private static int Compare(object x, object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);

			if (xNull || yNull)
			{
				if (xNull && yNull)
					return 0;

				// an empty string counts as null
				if (xNull && y is string && ((string)y).Length == 0 || yNull && x is string && ((string)x).Length == 0)
					return 0;

				return xNull ? -1 : 1;
			}

			if (x.GetType() != y.GetType())
			{
				object converted = CoreUtilities.ConvertDataValue(y, x.GetType(), CultureInfo.CurrentCulture, null);

				if (null != converted)
					y = converted;
				else if (null != (converted = CoreUtilities.ConvertDataValue(x, y.GetType(), CultureInfo.CurrentCulture, null)))
					x = converted;
			}

			if (x.GetType() == y.GetType())
			{
				if (x is string)
					return string.Compare((string)x, (string)y, StringComparison.CurrentCultureIgnoreCase);

				IComparable comparable = x as IComparable;

				if (null != comparable)
					return comparable.CompareTo(y);

				if (x.Equals(y))
					return 0;
			}

			return string.Compare(ToText(x), ToText(y), StringComparison.CurrentCultureIgnoreCase);
		}

		#endregion //Compare

		#region CreateLikeRegex

		// * any text, ? any character, # any digit; everything else literal
		private static Regex CreateLikeRegex(string pattern)
		{
			StringBuilder sb = new StringBuilder("^");

			foreach (char c in pattern)
			{
				switch (c)
				{
					case '*':
						sb.Append(".*");
						break;
					case '?':
						sb.Append('.');
						break;
					case '#':
						sb.Append("[0-9]");
						break;
					default:
						sb.Append(Regex.Escape(c.ToString()));
						break;
				}
			}

			sb.Append('$');

			return new Regex(sb.ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
		}

		#endregion //CreateLikeRegex

		#region GetOperatorDescription

		private static string GetOperatorDescription(ComparisonOperator comparisonOperator)
		{
			switch (comparisonOperator)
			{
				case ComparisonOperator.Equals: return "=";
				case ComparisonOperator.NotEquals: return "<>";
				case ComparisonOperator.LessThan: return "<";
				case ComparisonOperator.LessThanOrEqualTo: return "<=";
				case ComparisonOperator.GreaterThan: return ">";
				case ComparisonOperator.GreaterThanOrEqualTo: return ">=";
				case ComparisonOperator.StartsWith: return "Starts with";
				case ComparisonOperator.DoesNotStartWith: return "Does not start with";
				case ComparisonOperator.EndsWith: return "Ends with";
				case ComparisonOperator.DoesNotEndWith: return "Does not end with";
				case ComparisonOperator.Contains: return "Contains";
				case ComparisonOperator.DoesNotContain: return "Does not contain";
				case ComparisonOperator.Like: return "Like";
				case ComparisonOperator.NotLike: return "Not like";
				case ComparisonOperator.Match: return "Matches";
				case ComparisonOperator.DoesNotMatch: return "Does not match";
			}

			return comparisonOperator.ToString();
		}

		#endregion //GetOperatorDescription

		#region IsNull

		private static bool IsNull(object value)
		{
			return null == value || DBNull.Value == value;
		}

		#endregion //IsNull

		#region ToText

		private static string ToText(object value)
		{
			return ToText(value, CultureInfo.CurrentCulture, null);
		}

		private static string ToText(object value, CultureInfo culture, string format)
		{
			if (IsNull(value))
				return string.Empty;

			IFormattable formattable = value as IFormattable;

			if (null != formattable && !string.IsNullOrEmpty(format))
				return formattable.ToString(format, culture);

			return Convert.ToString(value, culture ?? CultureInfo.CurrentCulture);
		}

		#endregion //ToText

		#endregion //Private Methods

		#endregion //Methods

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return new ComparisonCondition(this._operator, this._value);
		}

		#endregion //ICloneable Members
	}

	#endregion //ComparisonCondition
}
