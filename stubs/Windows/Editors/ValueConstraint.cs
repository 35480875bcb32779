// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Globalization;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Editors
{
	#region ValueConstraint

	/// <summary>
	/// What a value must meet to be valid in a <see cref="ValueEditor"/> (see <see cref="ValueEditor.ValueConstraint"/>): it must
	/// convert to the editor's value type.
	/// </summary>
	public class ValueConstraint
	{
		#region Validate

		/// <summary>
		/// Returns whether the value is empty or converts to the target type.
		/// </summary>
		/// <param name="value">The value (or text) to check.</param>
		/// <param name="targetType">The type the value must convert to (null or object for any).</param>
		/// <param name="flagsToValidate">The checks to perform.</param>
		/// <param name="formatProvider">Used to parse text.</param>
		/// <param name="format">Used to parse text (e.g. a date format).</param>
		/// <param name="errorMessage">Set to the reason when the value is not valid.</param>
		public bool Validate(object value, Type targetType, ValueConstraintFlags flagsToValidate, IFormatProvider formatProvider, string format, ref string errorMessage)
		{
			if (ValueConversionHelper.IsNullOrEmpty(value))
				return true;

			object converted;
			Exception error;
			if (!ValueConversionHelper.TryConvert(value, targetType, formatProvider ?? CultureInfo.CurrentCulture, format, out converted, out error))
			{
				errorMessage = error != null ? error.Message : string.Format("The value can't be converted to {0}.", targetType.Name);
				return false;
			}

			return true;
		}

		#endregion //Validate
	}

	#endregion //ValueConstraint
}
