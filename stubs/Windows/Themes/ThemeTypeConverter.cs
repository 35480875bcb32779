// Stand-in for the maker's Infragistics.Windows themes library: a small working replacement written from this project's callers.
using System.ComponentModel;

namespace Infragistics.Windows.Themes
{
	/// <summary>
	/// A type converter for theme names that offers the themes registered for one grouping as the standard values.
	/// </summary>
	public class ThemeTypeConverter : StringConverter
	{
		#region Member Variables

		private string _grouping;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ThemeTypeConverter"/> for the grouping.
		/// </summary>
		/// <param name="grouping">The grouping whose themes are offered.</param>
		public ThemeTypeConverter(string grouping)
		{
			this._grouping = grouping;
		}

		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Returns true: the registered themes are offered.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// Returns false: other names may be typed too.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}

		/// <summary>
		/// Returns the names of the themes registered for the grouping.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new StandardValuesCollection(ThemeManager.GetThemes(this._grouping));
		}

		#endregion //Base class overrides
	}
}
