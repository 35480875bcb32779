using System.Windows;

namespace Infragistics.Windows.DataPresenter.Calculations
{
	/// <summary>
	/// The calculation settings of a <see cref="SummaryDefinition"/>, read by the data presenter's
	/// <see cref="DataPresenterBase.CalculationAdapter"/>. The object is saved with the customizations of the data
	/// presenter and cleared when the calculation customizations are cleared.
	/// </summary>
	/// <seealso cref="SummaryDefinition.CalculationSettings"/>
	/// <seealso cref="FieldCalculationSettings"/>
	public class SummaryCalculationSettings : DependencyObject
	{
	}
}
