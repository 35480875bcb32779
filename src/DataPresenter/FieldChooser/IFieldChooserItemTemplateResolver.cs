namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Marks a field that the <see cref="FieldChooser"/> lists: the field layout gives the field chooser a <see cref="Field"/>
	/// only when it implements this interface, which every <see cref="Field"/> does.
	/// </summary>
	/// <seealso cref="FieldLayout"/>
	public interface IFieldChooserItemTemplateResolver
	{
	}
}
