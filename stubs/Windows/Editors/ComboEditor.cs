// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Windows.Editors
{
	#region ComboEditor

	/// <summary>
	/// The properties shared by the editors that drop down a list (<see cref="XamComboEditor"/> adds them as owner):
	/// the style of the combo box and of the drop down button, and templates shown above and below the list.
	/// </summary>
	public static class ComboEditor
	{
		#region ComboBoxStyle

		/// <summary>
		/// Identifies the ComboBoxStyle attached dependency property
		/// </summary>
		public static readonly DependencyProperty ComboBoxStyleProperty = DependencyProperty.RegisterAttached("ComboBoxStyle",
			typeof(Style), typeof(ComboEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The style of the combo box an editor edits with.
		/// </summary>
		public static Style GetComboBoxStyle(DependencyObject d)
		{
			return (Style)d.GetValue(ComboEditor.ComboBoxStyleProperty);
		}

		/// <summary>
		/// Sets the style of the combo box an editor edits with.
		/// </summary>
		public static void SetComboBoxStyle(DependencyObject d, Style value)
		{
			d.SetValue(ComboEditor.ComboBoxStyleProperty, value);
		}

		#endregion //ComboBoxStyle

		#region DropDownButtonStyle

		/// <summary>
		/// Identifies the DropDownButtonStyle attached dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownButtonStyleProperty = DependencyProperty.RegisterAttached("DropDownButtonStyle",
			typeof(Style), typeof(ComboEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The style of the button (a toggle button) that opens the drop down.
		/// </summary>
		public static Style GetDropDownButtonStyle(DependencyObject d)
		{
			return (Style)d.GetValue(ComboEditor.DropDownButtonStyleProperty);
		}

		/// <summary>
		/// Sets the style of the button that opens the drop down.
		/// </summary>
		public static void SetDropDownButtonStyle(DependencyObject d, Style value)
		{
			d.SetValue(ComboEditor.DropDownButtonStyleProperty, value);
		}

		#endregion //DropDownButtonStyle

		#region PreDropDownAreaTemplate

		/// <summary>
		/// Identifies the PreDropDownAreaTemplate attached dependency property
		/// </summary>
		public static readonly DependencyProperty PreDropDownAreaTemplateProperty = DependencyProperty.RegisterAttached("PreDropDownAreaTemplate",
			typeof(DataTemplate), typeof(ComboEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The template of an area shown above the list in the drop down.
		/// </summary>
		public static DataTemplate GetPreDropDownAreaTemplate(DependencyObject d)
		{
			return (DataTemplate)d.GetValue(ComboEditor.PreDropDownAreaTemplateProperty);
		}

		/// <summary>
		/// Sets the template of an area shown above the list in the drop down.
		/// </summary>
		public static void SetPreDropDownAreaTemplate(DependencyObject d, DataTemplate value)
		{
			d.SetValue(ComboEditor.PreDropDownAreaTemplateProperty, value);
		}

		#endregion //PreDropDownAreaTemplate

		#region PostDropDownAreaTemplate

		/// <summary>
		/// Identifies the PostDropDownAreaTemplate attached dependency property
		/// </summary>
		public static readonly DependencyProperty PostDropDownAreaTemplateProperty = DependencyProperty.RegisterAttached("PostDropDownAreaTemplate",
			typeof(DataTemplate), typeof(ComboEditor), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// The template of an area shown below the list in the drop down.
		/// </summary>
		public static DataTemplate GetPostDropDownAreaTemplate(DependencyObject d)
		{
			return (DataTemplate)d.GetValue(ComboEditor.PostDropDownAreaTemplateProperty);
		}

		/// <summary>
		/// Sets the template of an area shown below the list in the drop down.
		/// </summary>
		public static void SetPostDropDownAreaTemplate(DependencyObject d, DataTemplate value)
		{
			d.SetValue(ComboEditor.PostDropDownAreaTemplateProperty, value);
		}

		#endregion //PostDropDownAreaTemplate
	}

	#endregion //ComboEditor
}
