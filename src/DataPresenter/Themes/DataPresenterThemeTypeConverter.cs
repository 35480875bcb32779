using System.ComponentModel;

namespace Infragistics.Windows.Themes.Internal
{
	/// <summary>
	/// A custom <see cref="TypeConverter"/> intended to limit values for a particular grouping.
	/// </summary>
	public class DataPresenterThemeTypeConverter : ThemeTypeConverter
	{
		/// <summary>
		/// Initializes a new <see cref="DataPresenterThemeTypeConverter"/>
		/// </summary>
		public DataPresenterThemeTypeConverter() : base( DataPresenterResourceSet<DataPresenterGeneric.Locator>.Location.Grouping ) { }
	}
}
