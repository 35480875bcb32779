namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Marks an object that provides the records of the data presenter (a <see cref="FieldLayout"/> provides those
	/// created from it).
	/// </summary>
	public interface IRecordsProvider
	{
	}
}
