// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;

namespace Infragistics.Windows.Editors
{
	#region ValueConstraintFlags

	/// <summary>
	/// Selects the checks of a <see cref="ValueConstraint"/> that <see cref="ValueConstraint.Validate"/> performs.
	/// </summary>
	[Flags]
	public enum ValueConstraintFlags
	{
		/// <summary>
		/// No constraint is checked; only the conversion to the target type.
		/// </summary>
		None = 0,

		/// <summary>
		/// The value must be greater than or equal to <see cref="ValueConstraint.MinInclusive"/>.
		/// </summary>
		MinInclusive = 0x1,

		/// <summary>
		/// The value must be less than or equal to <see cref="ValueConstraint.MaxInclusive"/>.
		/// </summary>
		MaxInclusive = 0x2,

		/// <summary>
		/// The value must be greater than <see cref="ValueConstraint.MinExclusive"/>.
		/// </summary>
		MinExclusive = 0x4,

		/// <summary>
		/// The value must be less than <see cref="ValueConstraint.MaxExclusive"/>.
		/// </summary>
		MaxExclusive = 0x8,

		/// <summary>
		/// The text of the value must have at least <see cref="ValueConstraint.MinLength"/> characters.
		/// </summary>
		MinLength = 0x10,

		/// <summary>
		/// The text of the value must have at most <see cref="ValueConstraint.MaxLength"/> characters.
		/// </summary>
		MaxLength = 0x20,

		/// <summary>
		/// A null or empty value is allowed only if <see cref="ValueConstraint.Nullable"/> is not false.
		/// </summary>
		Nullable = 0x40,

		/// <summary>
		/// The text of the value must match <see cref="ValueConstraint.RegexPattern"/>.
		/// </summary>
		RegexPattern = 0x80,

		/// <summary>
		/// The value must be one of the <see cref="ValueConstraint.Enumeration"/>.
		/// </summary>
		Enumeration = 0x100,

		/// <summary>
		/// Every check.
		/// </summary>
		All = MinInclusive | MaxInclusive | MinExclusive | MaxExclusive | MinLength | MaxLength | Nullable | RegexPattern | Enumeration
	}

	#endregion //ValueConstraintFlags
}
