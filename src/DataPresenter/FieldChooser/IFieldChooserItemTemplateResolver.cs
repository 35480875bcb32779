namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Marks a field item whose entry in the <see cref="FieldChooser"/> gets its own item template: such a field is listed
	/// among the field chooser's items even when it is also one of the grouped fields listed first.
	/// </summary>
	/// <seealso cref="FieldLayout"/>
	public interface IFieldChooserItemTemplateResolver
	{
	}
}
