// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Editors
{
	#region ValueConstraint

	/// <summary>
	/// The limits a value must meet to be valid in a <see cref="ValueEditor"/> (see <see cref="ValueEditor.ValueConstraint"/>):
	/// a range, a text length, a pattern, a list of allowed values and whether no value is allowed.
	/// </summary>
	public class ValueConstraint
	{
		#region Member Variables

		private object _minInclusive;
		private object _maxInclusive;
		private object _minExclusive;
		private object _maxExclusive;
		private int _minLength;
		private int _maxLength;
		private bool? _nullable;
		private string _regexPattern;
		private IEnumerable _enumeration;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates a constraint that limits nothing: only the conversion to the target type is checked.
		/// </summary>
		public ValueConstraint()
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The smallest valid value (inclusive), or null.
		/// </summary>
		public object MinInclusive
		{
			get { return this._minInclusive; }
			set { this._minInclusive = value; }
		}

		/// <summary>
		/// The largest valid value (inclusive), or null.
		/// </summary>
		public object MaxInclusive
		{
			get { return this._maxInclusive; }
			set { this._maxInclusive = value; }
		}

		/// <summary>
		/// A value that every valid value must be greater than, or null.
		/// </summary>
		public object MinExclusive
		{
			get { return this._minExclusive; }
			set { this._minExclusive = value; }
		}

		/// <summary>
		/// A value that every valid value must be less than, or null.
		/// </summary>
		public object MaxExclusive
		{
			get { return this._maxExclusive; }
			set { this._maxExclusive = value; }
		}

		/// <summary>
		/// The fewest characters the text of a valid value has (0 for no limit).
		/// </summary>
		public int MinLength
		{
			get { return this._minLength; }
			set { this._minLength = Math.Max(0, value); }
		}

		/// <summary>
		/// The most characters the text of a valid value has (0 for no limit).
		/// </summary>
		public int MaxLength
		{
			get { return this._maxLength; }
			set { this._maxLength = Math.Max(0, value); }
		}

		/// <summary>
		/// Whether no value (null, DBNull, empty text) is valid; null leaves it to the target type (allowed).
		/// </summary>
		public bool? Nullable
		{
			get { return this._nullable; }
			set { this._nullable = value; }
		}

		/// <summary>
		/// A regular expression the whole text of a valid value matches, or null.
		/// </summary>
		public string RegexPattern
		{
			get { return this._regexPattern; }
			set { this._regexPattern = value; }
		}

		/// <summary>
		/// The values that are valid, or null for any.
		/// </summary>
		public IEnumerable Enumeration
		{
			get { return this._enumeration; }
			set { this._enumeration = value; }
		}

		#endregion //Properties

		#region Validate

		/// <summary>
		/// Returns whether the value converts to the target type and meets the checks of this constraint that the flags select.
		/// </summary>
		/// <param name="value">The value (or text) to check.</param>
		/// <param name="targetType">The type the value must convert to (null or object for any).</param>
		/// <param name="flagsToValidate">The checks to perform.</param>
		/// <param name="formatProvider">Used to parse text and to compare.</param>
		/// <param name="format">Used to parse text (e.g. a date format).</param>
		/// <param name="errorMessage">Set to the reason when the value is not valid.</param>
		public bool Validate(object value, Type targetType, ValueConstraintFlags flagsToValidate, IFormatProvider formatProvider, string format, ref string errorMessage)
		{
			if (formatProvider == null)
				formatProvider = CultureInfo.CurrentCulture;

			if (ValueConversionHelper.IsNullOrEmpty(value))
			{
				if ((flagsToValidate & ValueConstraintFlags.Nullable) != 0 && this._nullable == false)
				{
					errorMessage = "A value is required.";
					return false;
				}

				return true;
			}

			object converted;
			Exception error;
			if (!ValueConversionHelper.TryConvert(value, targetType, formatProvider, format, out converted, out error))
			{
				errorMessage = error != null ? error.Message : string.Format("The value can't be converted to {0}.", targetType.Name);
				return false;
			}

			if (ValueConversionHelper.IsNullOrEmpty(converted))
				return true;

			if ((flagsToValidate & ValueConstraintFlags.MinInclusive) != 0 && this._minInclusive != null
				&& ValueConversionHelper.Compare(converted, this._minInclusive, formatProvider) < 0)
			{
				errorMessage = string.Format("The value must be at least {0}.", this._minInclusive);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.MaxInclusive) != 0 && this._maxInclusive != null
				&& ValueConversionHelper.Compare(converted, this._maxInclusive, formatProvider) > 0)
			{
				errorMessage = string.Format("The value must be at most {0}.", this._maxInclusive);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.MinExclusive) != 0 && this._minExclusive != null
				&& ValueConversionHelper.Compare(converted, this._minExclusive, formatProvider) <= 0)
			{
				errorMessage = string.Format("The value must be greater than {0}.", this._minExclusive);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.MaxExclusive) != 0 && this._maxExclusive != null
				&& ValueConversionHelper.Compare(converted, this._maxExclusive, formatProvider) >= 0)
			{
				errorMessage = string.Format("The value must be less than {0}.", this._maxExclusive);
				return false;
			}

			string text = ValueConversionHelper.ToText(converted, format, formatProvider);

			if ((flagsToValidate & ValueConstraintFlags.MinLength) != 0 && this._minLength > 0 && text.Length < this._minLength)
			{
				errorMessage = string.Format("The value must have at least {0} characters.", this._minLength);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.MaxLength) != 0 && this._maxLength > 0 && text.Length > this._maxLength)
			{
				errorMessage = string.Format("The value must have at most {0} characters.", this._maxLength);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.RegexPattern) != 0 && !string.IsNullOrEmpty(this._regexPattern)
				&& !Regex.IsMatch(text, "^(?:" + this._regexPattern + ")$"))
			{
				errorMessage = string.Format("The value does not match the pattern {0}.", this._regexPattern);
				return false;
			}

			if ((flagsToValidate & ValueConstraintFlags.Enumeration) != 0 && this._enumeration != null)
			{
				bool found = false;

				foreach (object item in this._enumeration)
				{
					if (ValueConversionHelper.Compare(converted, item, formatProvider) == 0)
					{
						found = true;
						break;
					}
				}

				if (!found)
				{
					errorMessage = "The value is not one of the allowed values.";
					return false;
				}
			}

			return true;
		}

		#endregion //Validate
	}

	#endregion //ValueConstraint
}
