using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Menus.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldMenuItem

	/// <summary>
	/// A menu item that shows a <see cref="FieldMenuDataItem"/> (its DataContext): its header, check state, command and
	/// sub items (e.g. the entries of the Excel-style filter menu).
	/// </summary>
	/// <seealso cref="FieldMenuDataItem"/>
	/// <seealso cref="ExcelStyleFilterButton"/>
	public class FieldMenuItem : CustomMenuItemBase
	{
		#region Member Variables

		// KeyboardNavigation's internal ShowKeyboardCues property (null if it can't be found): set on the menu so that
		// the access keys of its items are underlined when it is opened with the mouse.
		internal static readonly DependencyProperty _showKeyboardCuesProperty;

		#endregion //Member Variables

		#region Constructors

		static FieldMenuItem( )
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata( typeof( FieldMenuItem ), new FrameworkPropertyMetadata( typeof( FieldMenuItem ) ) );

			FieldInfo field = typeof( KeyboardNavigation ).GetField( "ShowKeyboardCuesProperty", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public );

			_showKeyboardCuesProperty = null != field ? field.GetValue( null ) as DependencyProperty : null;
		}

		/// <summary>
		/// Initializes a new <see cref="FieldMenuItem"/>.
		/// </summary>
		public FieldMenuItem( )
		{
		}

		#endregion //Constructors

		#region CreateContainer

		/// <summary>
		/// Creates the <see cref="FieldMenuItem"/> that shows a sub item.
		/// </summary>
		protected override CustomMenuItemBase CreateContainer( )
		{
			return new FieldMenuItem( );
		}

		#endregion //CreateContainer
	}

	#endregion //FieldMenuItem
}
