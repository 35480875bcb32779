// Stand-in for the maker's Infragistics.Windows helpers library: a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Windows.Helpers
{
	/// <summary>
	/// Converts a nullable <typeparamref name="T"/> from and to text: an empty string (or "null" / "{x:Null}") means
	/// null, anything else is converted by the converter of <typeparamref name="T"/>.
	/// </summary>
	/// <typeparam name="T">The underlying value type.</typeparam>
	public class NullableConverter<T> : TypeConverter where T : struct
	{
		#region Member Variables

		private TypeConverter _underlyingConverter = TypeDescriptor.GetConverter(typeof(T));

		#endregion //Member Variables

		#region Base class overrides

		/// <summary>
		/// Returns true for string, <typeparamref name="T"/> and whatever the converter of <typeparamref name="T"/> converts from.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || sourceType == typeof(T) || this._underlyingConverter.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Returns true for string, <typeparamref name="T"/> and whatever the converter of <typeparamref name="T"/> converts to.
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || destinationType == typeof(T) || this._underlyingConverter.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the value to a nullable <typeparamref name="T"/> (boxed, or null).
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (null == value)
				return null;

			if (value is T)
				return value;

			string text = value as string;

			if (null != text)
			{
				text = text.Trim();

				if (text.Length == 0 ||
					string.Equals(text, "null", StringComparison.OrdinalIgnoreCase) ||
					string.Equals(text, "{x:Null}", StringComparison.OrdinalIgnoreCase))
					return null;
			}

			return (T)this._underlyingConverter.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts a nullable <typeparamref name="T"/> to the type; null becomes an empty string.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (null == value)
			{
				if (destinationType == typeof(string))
					return string.Empty;

				return null;
			}

			if (destinationType == typeof(T) && value is T)
				return value;

			return this._underlyingConverter.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Returns the standard values of <typeparamref name="T"/> (e.g. the enum values).
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return this._underlyingConverter.GetStandardValuesSupported(context);
		}

		/// <summary>
		/// Returns the standard values of <typeparamref name="T"/>.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return this._underlyingConverter.GetStandardValues(context);
		}

		#endregion //Base class overrides
	}
}
