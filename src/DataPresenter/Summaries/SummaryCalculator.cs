using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Calculates the value of a summary from the values of the cells of the records that the summary covers.
	/// </summary>
	/// <remarks>
	/// <para class="body">The built-in calculators are the sum, average, count, minimum and maximum;
	/// <see cref="RegisteredCalculators"/> lists them, in the order the
	/// <see cref="SummaryCalculatorSelectionControl"/> offers them. A calculator is shared by every
	/// <see cref="SummaryDefinition"/> that uses it.</para>
	/// </remarks>
	/// <seealso cref="SummaryDefinition.Calculator"/>
	/// <seealso cref="SummaryResult"/>
	public abstract class SummaryCalculator
	{
		#region Member Variables

		private static readonly SummaryCalculator _sum = new BuiltInCalculator(CalculatorKind.Sum, "Sum", "Sum", "Sum = {0}");
		private static readonly SummaryCalculator _average = new BuiltInCalculator(CalculatorKind.Average, "Average", "Average", "Avg = {0:#,##0.##}");
		private static readonly SummaryCalculator _count = new BuiltInCalculator(CalculatorKind.Count, "Count", "Count", "Count = {0}");
		private static readonly SummaryCalculator _minimum = new BuiltInCalculator(CalculatorKind.Minimum, "Minimum", "Minimum", "Min = {0}");
		private static readonly SummaryCalculator _maximum = new BuiltInCalculator(CalculatorKind.Maximum, "Maximum", "Maximum", "Max = {0}");

		private static readonly ReadOnlyCollection<SummaryCalculator> _registered = new ReadOnlyCollection<SummaryCalculator>(
			new SummaryCalculator[] { _sum, _average, _count, _minimum, _maximum });

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="SummaryCalculator"/>.
		/// </summary>
		protected SummaryCalculator()
		{
		}

		#endregion //Constructor

		#region Static Properties

		/// <summary>
		/// Returns the built-in calculators, in the order they are offered to the user.
		/// </summary>
		public static ReadOnlyCollection<SummaryCalculator> RegisteredCalculators
		{
			get { return _registered; }
		}

		/// <summary>
		/// Returns the calculator of the sum of the numeric values.
		/// </summary>
		public static SummaryCalculator Sum
		{
			get { return _sum; }
		}

		#endregion //Static Properties

		#region Properties

		/// <summary>
		/// Returns the text that names the calculator to the user.
		/// </summary>
		public abstract string DisplayName { get; }

		/// <summary>
		/// Returns the format of the text of a result when the field's <see cref="Field.SummaryStringFormats"/> has none
		/// for the calculator; {0} stands for the value.
		/// </summary>
		public virtual string DefaultStringFormat
		{
			get { return this.DisplayName + " = {0}"; }
		}

		/// <summary>
		/// Returns true if the value depends on the order of the records, so that it is calculated again after a sort.
		/// </summary>
		public virtual bool IsCalculationAffectedBySort
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the name that identifies the calculator, e.g. in <see cref="Field.SummaryStringFormats"/> and when the
		/// summaries are saved.
		/// </summary>
		public abstract string Name { get; }

		#endregion //Properties

		#region Methods

		#region Calculate

		/// <summary>
		/// Returns the value of the summary of the specified cell values, one per record covered.
		/// </summary>
		/// <param name="values">The values of the cells of the summary's source field (null for an empty cell).</param>
		public abstract object Calculate(IEnumerable<object> values);

		#endregion //Calculate

		#region CanProcessDataType

		/// <summary>
		/// Returns true if the calculator can summarize values of the specified type.
		/// </summary>
		/// <param name="dataType">The type of the values (the edit-as type of the field).</param>
		public abstract bool CanProcessDataType(Type dataType);

		#endregion //CanProcessDataType

		#region FromName

		// Returns the calculator of the specified name (the names are compared ignoring the case) among the registered
		// ones and those of the specified summaries (an application's own calculators), or null.
		internal static SummaryCalculator FromName(string name, IEnumerable<SummaryDefinition> definitions)
		{
			foreach (SummaryCalculator calculator in _registered)
			{
				if (string.Equals(calculator.Name, name, StringComparison.OrdinalIgnoreCase))
					return calculator;
			}

			if (null != definitions)
			{
				foreach (SummaryDefinition definition in definitions)
				{
					if (null != definition.Calculator && string.Equals(definition.Calculator.Name, name, StringComparison.OrdinalIgnoreCase))
						return definition.Calculator;
				}
			}

			return null;
		}

		#endregion //FromName

		#region ToString

		/// <summary>
		/// Returns the <see cref="DisplayName"/>.
		/// </summary>
		public override string ToString()
		{
			return this.DisplayName;
		}

		#endregion //ToString

		#endregion //Methods

		#region CalculatorKind

		private enum CalculatorKind
		{
			Sum,
			Average,
			Count,
			Minimum,
			Maximum
		}

		#endregion //CalculatorKind

		#region BuiltInCalculator

		private sealed class BuiltInCalculator : SummaryCalculator
		{
			private CalculatorKind _kind;
			private string _name;
			private string _displayName;
			private string _defaultStringFormat;

			internal BuiltInCalculator(CalculatorKind kind, string name, string displayName, string defaultStringFormat)
			{
				this._kind = kind;
				this._name = name;
				this._displayName = displayName;
				this._defaultStringFormat = defaultStringFormat;
			}

			public override string DefaultStringFormat
			{
				get { return this._defaultStringFormat; }
			}

			public override string DisplayName
			{
				get { return this._displayName; }
			}

			public override string Name
			{
				get { return this._name; }
			}

			public override bool CanProcessDataType(Type dataType)
			{
				Type type = null != dataType ? CoreUtilities.GetUnderlyingType(dataType) : null;

				switch (this._kind)
				{
					case CalculatorKind.Count:
						return true;
					case CalculatorKind.Minimum:
					case CalculatorKind.Maximum:
						// any comparable values, e.g. numbers, dates and texts
						return null == type || typeof(IComparable).IsAssignableFrom(type);
					default:
						return null != type && Utilities.IsNumericType(type);
				}
			}

			public override object Calculate(IEnumerable<object> values)
			{
				int count = 0;
				int numericCount = 0;
				decimal decimalSum = 0;
				double doubleSum = 0;
				bool useDouble = false;
				object extreme = null;

				foreach (object value in values)
				{
					count++;

					if (null == value || value is DBNull)
						continue;

					if (this._kind == CalculatorKind.Minimum || this._kind == CalculatorKind.Maximum)
					{
						if (null == extreme)
							extreme = value;
						else
						{
							int result = RecordManager.RecordsSortComparer.DefaultCompare(value, extreme, true, false);

							if (this._kind == CalculatorKind.Minimum ? result < 0 : result > 0)
								extreme = value;
						}

						continue;
					}

					if (this._kind == CalculatorKind.Count)
						continue;

					// sum and average: the numeric values, added as decimals unless a value is a floating point number
					if (value is double || value is float)
					{
						if (!useDouble)
						{
							useDouble = true;
							doubleSum = (double)decimalSum;
						}

						doubleSum += Convert.ToDouble(value);
						numericCount++;
					}
					else if (Utilities.IsNumericType(value.GetType()))
					{
						decimal d = Convert.ToDecimal(value);

						if (useDouble)
							doubleSum += (double)d;
						else
							decimalSum += d;

						numericCount++;
					}
				}

				switch (this._kind)
				{
					case CalculatorKind.Count:
						return count;
					case CalculatorKind.Minimum:
					case CalculatorKind.Maximum:
						return extreme;
					case CalculatorKind.Sum:
						return useDouble ? (object)doubleSum : decimalSum;
					default:
						if (0 == numericCount)
							return null;

						return useDouble ? (object)(doubleSum / numericCount) : decimalSum / numericCount;
				}
			}
		}

		#endregion //BuiltInCalculator
	}
}
