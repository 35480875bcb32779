using Infragistics;

namespace Infragistics.Windows.DataPresenter.Calculations
{
	/// <summary>
	/// The part of a calculation adapter that the data presenter uses: the data presenter it serves, and the
	/// notifications of the changes of the data (a cell value, a record, records added or removed, a reset, the
	/// current record of a record manager).
	/// </summary>
	/// <remarks>
	/// <para class="body">When the adapter is assigned to <see cref="DataPresenterBase.CalculationAdapter"/> the data
	/// presenter sets <see cref="DataPresenter"/> to itself, and back to null when the adapter is replaced. An adapter
	/// serves one data presenter at a time.</para>
	/// <para class="body">The data presenter calls <see cref="ITypedPropertyChangeListener{TItem, TProperty}.OnPropertyValueChanged"/>
	/// with the changed object and the name of the change ("CellValue" with the field as extra information, "Record",
	/// "Add", "Remove", "ItemMoved", "Reset", "Current").</para>
	/// </remarks>
	/// <seealso cref="IDataPresenterCalculationAdapter"/>
	public interface IDataPresenterCalculationAdapterInternal : IDataPresenterCalculationAdapter, ITypedPropertyChangeListener<object, string>
	{
		/// <summary>
		/// Returns or sets the data presenter whose calculations the adapter performs.
		/// </summary>
		DataPresenterBase DataPresenter { get; set; }
	}
}
