namespace Infragistics.Windows.DataPresenter.Calculations
{
	/// <summary>
	/// An object that performs the calculations (formulas of fields, summaries) of a data presenter. An application
	/// assigns it to <see cref="DataPresenterBase.CalculationAdapter"/>.
	/// </summary>
	/// <remarks>
	/// <para class="body">The adapter must also implement <see cref="IDataPresenterCalculationAdapterInternal"/>: the
	/// data presenter attaches itself to the adapter through it and tells it about the changes of its data.</para>
	/// </remarks>
	/// <seealso cref="DataPresenterBase.CalculationAdapter"/>
	/// <seealso cref="IDataPresenterCalculationAdapterInternal"/>
	public interface IDataPresenterCalculationAdapter
	{
	}
}
