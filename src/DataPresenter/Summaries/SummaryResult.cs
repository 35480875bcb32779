using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The result of a <see cref="SummaryDefinition"/> for the records of one record collection: its
	/// <see cref="Value"/>, calculated by the definition's <see cref="SummaryDefinition.Calculator"/>, and the
	/// <see cref="DisplayText"/> that shows it.
	/// </summary>
	/// <remarks>
	/// <para class="body">The records covered are the data records of the collection's field layout within the
	/// collection, through its group-by records; with <see cref="CalculationScope.FilteredSortedList"/> the records that
	/// the record filters filter out are left out. With <see cref="SummaryEvaluationMode.Manual"/> the value is
	/// not calculated but asked for in the <see cref="DataPresenterBase.QuerySummaryResult"/> event.</para>
	/// </remarks>
	/// <seealso cref="SummaryResultCollection"/>
	/// <seealso cref="SummaryDefinition"/>
	public class SummaryResult : PropertyChangeNotifier
	{
		#region Member Variables

		private SummaryResultCollection _parentCollection;
		private SummaryDefinition _definition;
		private object _value;
		private bool _isValueValid;
		private int _dataVersion;
		private bool _wasCalculated;

		#endregion //Member Variables

		#region Constructor

		internal SummaryResult(SummaryResultCollection parentCollection, SummaryDefinition definition)
		{
			this._parentCollection = parentCollection;
			this._definition = definition;
		}

		#endregion //Constructor

		#region Properties

		#region DisplayText

		/// <summary>
		/// Returns the text that shows the value: formatted with the source field's
		/// <see cref="Field.SummaryStringFormats"/> entry for the calculator, or else the calculator's
		/// <see cref="SummaryCalculator.DefaultStringFormat"/>.
		/// </summary>
		public string DisplayText
		{
			get
			{
				SummaryCalculator calculator = this._definition.Calculator;

				if (null == calculator)
					return null;

				object value = this.Value;
				Field field = this.SourceField;
				string format = null != field ? field.GetSummaryStringFormat(calculator.Name) : null;
				CultureInfo culture = null != field ? field.ConverterCultureResolved : CultureInfo.CurrentCulture;

				try
				{
					return string.Format(culture, format ?? calculator.DefaultStringFormat, value);
				}
				catch (FormatException)
				{
					return Convert.ToString(value, culture);
				}
			}
		}

		#endregion //DisplayText

		#region IsDirty

		// True if the value needs to be calculated again.
		internal bool IsDirty
		{
			get
			{
				SummaryDefinitionCollection definitions = this._definition.Owner;

				return !this._isValueValid || (null != definitions && definitions.DataVersion != this._dataVersion);
			}
		}

		#endregion //IsDirty

		#region PositionFieldResolved

		/// <summary>
		/// Returns the field under which the result is displayed: the definition's
		/// <see cref="SummaryDefinition.PositionFieldName"/> field if set, else the <see cref="SourceField"/>.
		/// </summary>
		public Field PositionFieldResolved
		{
			get
			{
				string name = this._definition.PositionFieldName;

				if (!string.IsNullOrEmpty(name))
				{
					Field field = GridUtilities.GetField(this._parentCollection.Records.FieldLayout, name, false);

					if (null != field)
						return field;
				}

				return this.SourceField;
			}
		}

		#endregion //PositionFieldResolved

		#region SourceField

		/// <summary>
		/// Returns the field whose cell values are summarized (the definition's <see cref="SummaryDefinition.SourceFieldName"/>),
		/// or null if the field layout has no such field.
		/// </summary>
		public Field SourceField
		{
			get
			{
				FieldLayout fieldLayout = this._parentCollection.Records.FieldLayout;
				string name = this._definition.SourceFieldName;

				return null != fieldLayout && !string.IsNullOrEmpty(name) ? GridUtilities.GetField(fieldLayout, name, false) : null;
			}
		}

		#endregion //SourceField

		#region SummaryDefinition

		/// <summary>
		/// Returns the definition of the summary.
		/// </summary>
		public SummaryDefinition SummaryDefinition
		{
			get { return this._definition; }
		}

		#endregion //SummaryDefinition

		#region Value

		/// <summary>
		/// Returns the value of the summary, calculated over the records that the summary covers.
		/// </summary>
		public object Value
		{
			get
			{
				if (this.IsDirty)
				{
					SummaryDefinitionCollection definitions = this._definition.Owner;

					this._value = this.CalculateValue();
					this._isValueValid = true;
					this._wasCalculated = true;
					this._dataVersion = null != definitions ? definitions.DataVersion : 0;
				}

				return this._value;
			}
		}

		#endregion //Value

		#endregion //Properties

		#region Methods

		#region CalculateValue

		private object CalculateValue()
		{
			RecordCollectionBase records = this._parentCollection.Records;
			FieldLayout fieldLayout = records.FieldLayout;
			SummaryCalculator calculator = this._definition.Calculator;
			Field field = this.SourceField;

			if (null == fieldLayout || null == calculator || null == field)
				return null;

			if (SummaryEvaluationMode.Manual == fieldLayout.SummaryEvaluationModeResolved)
			{
				// the application supplies the value
				DataPresenterBase dp = records.DataPresenter;

				if (null == dp)
					return null;

				QuerySummaryResultEventArgs args = new QuerySummaryResultEventArgs(this);
				dp.RaiseQuerySummaryResult(args);

				return args.Value;
			}

			return calculator.Calculate(this.GetValues(records, fieldLayout, field));
		}

		#endregion //CalculateValue

		#region Dirty

		// The value is calculated again when next read.
		internal void Dirty()
		{
			this._isValueValid = false;
		}

		#endregion //Dirty

		#region GetValues

		// The values of the source field's cells of the data records that the summary covers.
		private IEnumerable<object> GetValues(RecordCollectionBase records, FieldLayout fieldLayout, Field field)
		{
			bool filteredOnly = CalculationScope.FilteredSortedList == fieldLayout.CalculationScopeResolved;

			foreach (Record record in new RecursiveRecordsEnumerator.Enumerable(records, fieldLayout, false))
			{
				DataRecord dataRecord = record as DataRecord;

				if (null == dataRecord || dataRecord.FieldLayout != fieldLayout || dataRecord.IsSpecialRecord || dataRecord.IsAddRecord)
					continue;

				if (filteredOnly && dataRecord.InternalIsFilteredOut_Verify)
					continue;

				yield return dataRecord.GetCellValue(field, CellValueType.EditAsType);
			}
		}

		#endregion //GetValues

		#region Refresh

		// Calculates the value again if needed (and if it was read before); if it changed the displays are notified and SummaryResultChanged is raised.
		internal void Refresh()
		{
			// a value that was never read is calculated when it is first read
			if (!this._wasCalculated || !this.IsDirty)
				return;

			object oldValue = this._value;

			if (object.Equals(oldValue, this.Value))
				return;

			this.RaisePropertyChangedEvent("Value");
			this.RaisePropertyChangedEvent("DisplayText");

			RecordCollectionBase records = this._parentCollection.Records;
			GroupByRecord parentGroup = records.ParentRecord as GroupByRecord;

			if (null != parentGroup)
				parentGroup.DirtyDescriptionWithSummaries();

			DataPresenterBase dp = records.DataPresenter;

			if (null != dp)
				dp.RaiseSummaryResultChanged(new SummaryResultChangedEventArgs(this));
		}

		#endregion //Refresh

		#region ToString

		/// <summary>
		/// Returns the <see cref="DisplayText"/>.
		/// </summary>
		public override string ToString()
		{
			return this.DisplayText ?? string.Empty;
		}

		#endregion //ToString

		#endregion //Methods
	}
}
