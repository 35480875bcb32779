using System.Windows;

namespace Infragistics.Windows.DataPresenter.Calculations
{
	/// <summary>
	/// The calculation settings of a <see cref="Field"/>: the formula whose result the field shows, evaluated by the
	/// data presenter's <see cref="DataPresenterBase.CalculationAdapter"/>.
	/// </summary>
	/// <seealso cref="Field.CalculationSettings"/>
	public class FieldCalculationSettings : DependencyObject
	{
		#region Formula

		/// <summary>
		/// Identifies the <see cref="Formula"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FormulaProperty = DependencyProperty.Register("Formula",
			typeof(string), typeof(FieldCalculationSettings), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Returns or sets the formula that calculates the values of the field's cells.
		/// </summary>
		/// <seealso cref="FormulaProperty"/>
		/// <seealso cref="HasFormula"/>
		public string Formula
		{
			get { return (string)this.GetValue(FieldCalculationSettings.FormulaProperty); }
			set { this.SetValue(FieldCalculationSettings.FormulaProperty, value); }
		}

		#endregion //Formula

		#region HasFormula

		/// <summary>
		/// Returns true if a non-empty <see cref="Formula"/> is set.
		/// </summary>
		public bool HasFormula
		{
			get { return !string.IsNullOrEmpty(this.Formula); }
		}

		#endregion //HasFormula
	}
}
