using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region FilterConditionEvaluationContextBase

	/// <summary>
	/// Describes the value that an <see cref="IFilterEvaluator"/> evaluates: the field, the record, the record's value
	/// and, for conditions that need them, the values of all the records the filter applies to.
	/// </summary>
	/// <seealso cref="IFilterEvaluator"/>
	public abstract class FilterConditionEvaluationContextBase
	{
		#region Constructor

		internal FilterConditionEvaluationContextBase( )
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the field whose record filter is evaluated.
		/// </summary>
		public abstract Field Field { get; }

		/// <summary>
		/// Returns the record being evaluated.
		/// </summary>
		public abstract DataRecord Record { get; }

		/// <summary>
		/// Returns the record's value of the field.
		/// </summary>
		public abstract FilterValueEntryBase CurrentValue { get; }

		/// <summary>
		/// Returns the values of the field in all the records that the filter applies to.
		/// </summary>
		public abstract IEnumerable<FilterValueEntryBase> AllValues { get; }

		#endregion //Properties

		#region Methods

		#region GetValueTypeForQuantitativeFilterComparison

		// The type the values are converted to for a quantitative comparison (less than, greater than...): the type
		// the field edits its values as, or the field's data type when it edits them as text.
		internal static Type GetValueTypeForQuantitativeFilterComparison( Field field )
		{
			Type type = CoreUtilities.GetUnderlyingType( field.EditAsTypeResolved );

			if ( null == type || typeof( object ) == type || typeof( string ) == type )
			{
				Type dataType = CoreUtilities.GetUnderlyingType( field.DataType );

				if ( null != dataType && typeof( object ) != dataType )
					type = dataType;
			}

			return type ?? typeof( object );
		}

		#endregion //GetValueTypeForQuantitativeFilterComparison

		#endregion //Methods

		#region FilterValueEntryBase

		/// <summary>
		/// A value being filtered, with the culture and format used to convert it.
		/// </summary>
		public abstract class FilterValueEntryBase
		{
			internal FilterValueEntryBase( )
			{
			}

			/// <summary>
			/// Returns the value.
			/// </summary>
			public abstract object Value { get; }

			/// <summary>
			/// Returns the culture the value is converted with.
			/// </summary>
			public abstract CultureInfo Culture { get; }

			/// <summary>
			/// Returns the format the value is converted with (may be null).
			/// </summary>
			public abstract string Format { get; }

			// The culture of the field's cell text conversion, else the field's converter culture.
			internal static CultureInfo GetCulture( Field field )
			{
				CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter( field );
				CultureInfo culture = null != info ? info.FormatProvider as CultureInfo : null;

				return culture ?? field.ConverterCultureResolved ?? CultureInfo.CurrentCulture;
			}

			// The format of the field's cell text conversion (the editor's format).
			internal static string GetFormat( Field field )
			{
				CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter( field );

				return null != info ? info.Format : null;
			}
		}

		#endregion //FilterValueEntryBase

		#region RecordContext

		// The context of one record's value of a field, for the record filter of the field.
		internal sealed class RecordContext : FilterConditionEvaluationContextBase
		{
			private Field _field;
			private DataRecord _record;
			private ValueEntry _currentValue;
			private IEnumerable<DataRecord> _allRecords;

			internal RecordContext( Field field, DataRecord record, object value, IEnumerable<DataRecord> allRecords )
			{
				this._field = field;
				this._record = record;
				this._currentValue = new ValueEntry( field, value );
				this._allRecords = allRecords;
			}

			public override Field Field { get { return this._field; } }

			public override DataRecord Record { get { return this._record; } }

			public override FilterValueEntryBase CurrentValue { get { return this._currentValue; } }

			public override IEnumerable<FilterValueEntryBase> AllValues
			{
				get
				{
					if ( null == this._allRecords )
						yield break;

					foreach ( DataRecord record in this._allRecords )
						yield return new ValueEntry( this._field, record.GetCellValue( this._field, CellValueType.EditAsType ) );
				}
			}
		}

		#endregion //RecordContext

		#region ValueEntry

		private sealed class ValueEntry : FilterValueEntryBase
		{
			private Field _field;
			private object _value;

			internal ValueEntry( Field field, object value )
			{
				this._field = field;
				this._value = value;
			}

			public override object Value { get { return this._value; } }

			public override CultureInfo Culture { get { return GetCulture( this._field ); } }

			public override string Format { get { return GetFormat( this._field ); } }
		}

		#endregion //ValueEntry
	}

	#endregion //FilterConditionEvaluationContextBase
}
