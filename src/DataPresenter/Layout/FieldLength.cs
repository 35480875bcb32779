using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A width or height of a <see cref="Field"/>: an absolute size in device independent units, an auto size
	/// (sized to the content, either continuously or only initially) or a star (relative, weighted) size.
	/// </summary>
	/// <remarks>
	/// <para class="body">In XAML the value is written as a number ("120"), "Auto", "InitialAuto", "*" or a weighted star ("2*").</para>
	/// </remarks>
	[TypeConverter(typeof(FieldLength.FieldLengthConverter))]
	public struct FieldLength : IEquatable<FieldLength>
	{
		#region Private Members

		private readonly double _value;
		private readonly LengthKind _kind;

		#endregion //Private Members

		#region Constructors

		/// <summary>
		/// Initializes a new absolute <see cref="FieldLength"/> of the specified size.
		/// </summary>
		/// <param name="pixels">The size in device independent units. Must be a finite number that is not negative.</param>
		public FieldLength(double pixels)
			: this(pixels, LengthKind.Absolute)
		{
		}

		private FieldLength(double value, LengthKind kind)
		{
			if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
				throw new ArgumentOutOfRangeException("value");

			this._value = value;
			this._kind = kind;
		}

		#endregion //Constructors

		#region Static Properties/Methods

		#region Empty

		/// <summary>
		/// Returns a length that has not been set: neither absolute, auto nor star, so the default size applies.
		/// </summary>
		public static FieldLength Empty
		{
			get { return new FieldLength(); }
		}

		#endregion //Empty

		#region Auto

		/// <summary>
		/// Returns a length that sizes to the content whenever the content changes.
		/// </summary>
		public static FieldLength Auto
		{
			get { return new FieldLength(1d, LengthKind.Auto); }
		}

		#endregion //Auto

		#region InitialAuto

		/// <summary>
		/// Returns a length that sizes to the content once, when the field is first displayed.
		/// </summary>
		public static FieldLength InitialAuto
		{
			get { return new FieldLength(1d, LengthKind.InitialAuto); }
		}

		#endregion //InitialAuto

		#region Star

		/// <summary>
		/// Returns a relative length that shares the remaining space by the specified weight.
		/// </summary>
		/// <param name="weight">The weight of the field relative to the other star sized fields.</param>
		public static FieldLength Star(double weight)
		{
			return new FieldLength(weight, LengthKind.Star);
		}

		#endregion //Star

		#endregion //Static Properties/Methods

		#region Properties

		#region IsAbsolute

		/// <summary>
		/// Returns true if the length is an absolute size held by <see cref="Value"/>.
		/// </summary>
		public bool IsAbsolute
		{
			get { return this._kind == LengthKind.Absolute; }
		}

		#endregion //IsAbsolute

		#region IsAnyAuto

		/// <summary>
		/// Returns true if the length is either <see cref="Auto"/> or <see cref="InitialAuto"/>.
		/// </summary>
		public bool IsAnyAuto
		{
			get { return this._kind == LengthKind.Auto || this._kind == LengthKind.InitialAuto; }
		}

		#endregion //IsAnyAuto

		#region IsInitialAuto

		/// <summary>
		/// Returns true if the length sizes to the content only when the field is first displayed.
		/// </summary>
		public bool IsInitialAuto
		{
			get { return this._kind == LengthKind.InitialAuto; }
		}

		#endregion //IsInitialAuto

		#region IsStar

		/// <summary>
		/// Returns true if the length is relative: <see cref="Value"/> is then the weight.
		/// </summary>
		public bool IsStar
		{
			get { return this._kind == LengthKind.Star; }
		}

		#endregion //IsStar

		#region Value

		/// <summary>
		/// Returns the size for an absolute length, or the weight for a star length (1 for auto lengths, 0 when empty).
		/// </summary>
		public double Value
		{
			get { return this._value; }
		}

		#endregion //Value

		#endregion //Properties

		#region Base Class Overrides

		/// <summary>
		/// Returns true if the object is a <see cref="FieldLength"/> of the same kind and value.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is FieldLength && this.Equals((FieldLength)obj);
		}

		/// <summary>
		/// Returns a hash code made of the kind and the value.
		/// </summary>
		public override int GetHashCode()
		{
			return this._value.GetHashCode() ^ ((int)this._kind << 24);
		}

		/// <summary>
		/// Returns the length as written in XAML.
		/// </summary>
		public override string ToString()
		{
			return this.ToString(CultureInfo.InvariantCulture);
		}

		// the length as written in XAML, its number in the given culture
		internal string ToString(CultureInfo culture)
		{
			switch (this._kind)
			{
				case LengthKind.Auto:
					return "Auto";
				case LengthKind.InitialAuto:
					return "InitialAuto";
				case LengthKind.Star:
					return this._value == 1d ? "*" : this._value.ToString(culture) + "*";
				case LengthKind.Absolute:
					return this._value.ToString(culture);
				default:
					return string.Empty;
			}
		}

		#endregion //Base Class Overrides

		#region IEquatable<FieldLength> Members

		/// <summary>
		/// Returns true if the other length is of the same kind and value.
		/// </summary>
		public bool Equals(FieldLength other)
		{
			return this._kind == other._kind && this._value == other._value;
		}

		#endregion //IEquatable<FieldLength> Members

		#region Parse

		/// <summary>
		/// Parses a length as written in XAML: a number, "Auto", "InitialAuto", "*" or "n*".
		/// </summary>
		public static FieldLength Parse(string text, IFormatProvider provider)
		{
			string s = (text ?? string.Empty).Trim();

			if (s.Length == 0)
				return FieldLength.Empty;

			if (string.Equals(s, "Auto", StringComparison.OrdinalIgnoreCase))
				return FieldLength.Auto;

			if (string.Equals(s, "InitialAuto", StringComparison.OrdinalIgnoreCase))
				return FieldLength.InitialAuto;

			if (s.EndsWith("*", StringComparison.Ordinal))
			{
				string weight = s.Substring(0, s.Length - 1).Trim();
				return FieldLength.Star(weight.Length == 0 ? 1d : double.Parse(weight, NumberStyles.Float, provider));
			}

			return new FieldLength(double.Parse(s, NumberStyles.Float, provider));
		}

		#endregion //Parse

		#region LengthKind

		private enum LengthKind
		{
			Empty,
			Absolute,
			Auto,
			InitialAuto,
			Star
		}

		#endregion //LengthKind

		#region FieldLengthConverter

		/// <summary>
		/// Converts a <see cref="FieldLength"/> from and to its XAML string form.
		/// </summary>
		public sealed class FieldLengthConverter : TypeConverter
		{
			/// <summary>
			/// Returns true for strings and numbers.
			/// </summary>
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || sourceType == typeof(double) || sourceType == typeof(int)
					|| base.CanConvertFrom(context, sourceType);
			}

			/// <summary>
			/// Returns true for strings.
			/// </summary>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
			}

			/// <summary>
			/// Converts a string or a number to a <see cref="FieldLength"/>.
			/// </summary>
			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string text = value as string;
				if (text != null)
					return FieldLength.Parse(text, culture ?? CultureInfo.InvariantCulture);

				if (value is double)
					return new FieldLength((double)value);

				if (value is int)
					return new FieldLength((int)value);

				return base.ConvertFrom(context, culture, value);
			}

			/// <summary>
			/// Converts a <see cref="FieldLength"/> to its string form.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string) && value is FieldLength)
					return ((FieldLength)value).ToString(culture ?? CultureInfo.InvariantCulture);

				return base.ConvertTo(context, culture, value, destinationType);
			}
		}

		#endregion //FieldLengthConverter
	}
}
