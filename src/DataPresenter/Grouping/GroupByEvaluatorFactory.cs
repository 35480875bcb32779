using System;
using System.Collections;
using System.Globalization;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Creates the <see cref="IGroupByEvaluator"/> of a field for its <see cref="Field.GroupByModeResolved"/>: by value,
	/// by displayed text, or by ranges of dates as in Outlook (today, yesterday, last week...).
	/// </summary>
	/// <seealso cref="IGroupByEvaluator"/>
	/// <seealso cref="FieldGroupByMode"/>
	public static class GroupByEvaluatorFactory
	{
		#region CreateEvaluator

		/// <summary>
		/// Returns a new evaluator that groups the records by the field according to its <see cref="Field.GroupByModeResolved"/>.
		/// </summary>
		/// <param name="field">The field the records are grouped by.</param>
		public static IGroupByEvaluator CreateEvaluator(Field field)
		{
			GridUtilities.ValidateNotNull(field, "field");

			switch (field.GroupByModeResolved)
			{
				case FieldGroupByMode.Text:
					return new CellTextEvaluator(field);
				case FieldGroupByMode.OutlookDate:
					return new OutlookDateEvaluator(field);
				default:
					return new ValueEvaluator(field);
			}
		}

		#endregion //CreateEvaluator

		#region GetCommonValue

		// The common value of a new group whose first record has the specified value: for a range of dates, the value
		// wrapped with the range's caption; else the value itself.
		internal static object GetCommonValue(IGroupByEvaluator evaluator, object value)
		{
			OutlookDateEvaluator outlookDateEvaluator = evaluator as OutlookDateEvaluator;

			return null != outlookDateEvaluator ? outlookDateEvaluator.GetCommonValue(value) : value;
		}

		#endregion //GetCommonValue

		#region EvaluatorBase

		// The base of the evaluators: compares the records by a key of their cell value, and the cells by that key.
		internal abstract class EvaluatorBase : IGroupByEvaluator, IComparer
		{
			protected readonly Field _field;

			protected EvaluatorBase(Field field)
			{
				this._field = field;
			}

			public IComparer SortComparer
			{
				get { return this; }
			}

			protected bool IgnoreCase
			{
				get { return FieldSortComparisonType.CaseInsensitive == this._field.SortComparisonTypeResolved; }
			}

			// the key the records of a group share
			protected abstract object GetKey(object value);

			public bool DoesGroupContainRecord(GroupByRecord groupByRecord, DataRecord record)
			{
				// the value of the group-by record is that of the group's first record
				return 0 == this.CompareKeys(this.GetKey(groupByRecord.Value), this.GetKey(record.GetCellValue(this._field, CellValueType.EditAsType)));
			}

			protected virtual int CompareKeys(object x, object y)
			{
				return RecordManager.RecordsSortComparer.DefaultCompare(x, y, true, this.IgnoreCase);
			}

			int IComparer.Compare(object x, object y)
			{
				Cell cellX = x as Cell;
				Cell cellY = y as Cell;
				object keyX = null != cellX ? this.GetKey(cellX.Record.GetCellValue(this._field, CellValueType.EditAsType)) : this.GetKey(x);
				object keyY = null != cellY ? this.GetKey(cellY.Record.GetCellValue(this._field, CellValueType.EditAsType)) : this.GetKey(y);

				return this.CompareKeys(keyX, keyY);
			}
		}

		#endregion //EvaluatorBase

		#region ValueEvaluator

		// Groups the records whose values are equal (by the field's sort comparer if it has one).
		internal sealed class ValueEvaluator : EvaluatorBase
		{
			internal ValueEvaluator(Field field)
				: base(field)
			{
			}

			protected override object GetKey(object value)
			{
				return value;
			}

			protected override int CompareKeys(object x, object y)
			{
				IComparer comparer = this._field.SortComparerResolved;

				return null != comparer ? comparer.Compare(x, y) : base.CompareKeys(x, y);
			}
		}

		#endregion //ValueEvaluator

		#region CellTextEvaluator

		// Groups the records whose cells display the same text.
		internal sealed class CellTextEvaluator : EvaluatorBase
		{
			internal CellTextEvaluator(Field field)
				: base(field)
			{
			}

			protected override object GetKey(object value)
			{
				return CellTextConverterInfo.ConvertCellValue(value, this._field) ?? string.Empty;
			}
		}

		#endregion //CellTextEvaluator

		#region OutlookDateEvaluator

		// Groups the records by ranges of dates relative to today, as Outlook does; the ranges sort chronologically
		// (records without a date first).
		internal sealed class OutlookDateEvaluator : EvaluatorBase
		{
			// the names of the ranges, in the order of their numbers
			private static readonly string[] RangeNames = { "Older", "LastMonth", "EarlierThisMonth", "LastWeek", "EarlierThisWeek",
				"Yesterday", "Today", "Tomorrow", "LaterThisWeek", "NextWeek", "LaterThisMonth", "NextMonth", "BeyondNextMonth" };

			internal OutlookDateEvaluator(Field field)
				: base(field)
			{
			}

			// the value, wrapped with the caption of its range (a value without a date stays as it is)
			internal object GetCommonValue(object value)
			{
				int range = (int)this.GetKey(value);

				return range < 0 ? value : new GroupCommonValueWrapper(value, DataPresenterBase.GetString("GroupByOutlookDate_" + RangeNames[range]));
			}

			protected override object GetKey(object value)
			{
				if (!(value is DateTime))
					return -1;

				DateTime date = ((DateTime)value).Date;
				DateTime today = DateTime.Today;
				DayOfWeek firstDay = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
				DateTime weekStart = today.AddDays(-(((int)today.DayOfWeek - (int)firstDay + 7) % 7));
				DateTime monthStart = new DateTime(today.Year, today.Month, 1);
				int days = (date - today).Days;

				// the most specific range first; the ranges are numbered in chronological order
				if (days == 0)
					return 6;			// today
				if (days == -1)
					return 5;			// yesterday
				if (days == 1)
					return 7;			// tomorrow
				if (date >= weekStart && date < weekStart.AddDays(7))
					return date < today ? 4 : 8;	// earlier / later this week
				if (date >= weekStart.AddDays(-7) && date < weekStart)
					return 3;			// last week
				if (date >= weekStart.AddDays(7) && date < weekStart.AddDays(14))
					return 9;			// next week
				if (date >= monthStart && date < monthStart.AddMonths(1))
					return date < today ? 2 : 10;	// earlier / later this month
				if (date >= monthStart.AddMonths(-1) && date < monthStart)
					return 1;			// last month
				if (date >= monthStart.AddMonths(1) && date < monthStart.AddMonths(2))
					return 11;			// next month

				return date < today ? 0 : 12;	// older / beyond next month
			}
		}

		#endregion //OutlookDateEvaluator
	}
}
