// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Globalization;
using System.Windows;

namespace Infragistics.Windows.Editors
{
	#region XamCurrencyEditor

	/// <summary>
	/// Edits an amount of money: a decimal by default, formatted as currency ("C") unless <see cref="ValueEditor.Format"/> says
	/// otherwise; text with the currency symbol, group separators or parentheses parses back.
	/// </summary>
	public class XamCurrencyEditor : XamNumericEditor
	{
		#region Constructor

		static XamCurrencyEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamCurrencyEditor), new FrameworkPropertyMetadata(typeof(XamCurrencyEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamCurrencyEditor), new FrameworkPropertyMetadata(typeof(decimal)));
			ValueEditor.FormatProperty.OverrideMetadata(typeof(XamCurrencyEditor), new FrameworkPropertyMetadata("C"));
		}

		/// <summary>
		/// Creates a currency editor.
		/// </summary>
		public XamCurrencyEditor()
		{
		}

		#endregion //Constructor

		#region Methods

		internal override NumberStyles NumberStyles
		{
			get { return NumberStyles.Currency; }
		}

		#endregion //Methods
	}

	#endregion //XamCurrencyEditor
}
