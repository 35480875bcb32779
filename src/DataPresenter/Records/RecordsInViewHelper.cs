using System;
using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Gets the records in view of a <see cref="DataPresenterBase"/> once and answers questions about them, for
	/// operations (like the auto-sizing of fields) that look at the records in view of several field layouts in a row.
	/// </summary>
	internal class RecordsInViewHelper
	{
		#region Member Variables

		private DataPresenterBase _dataPresenter;
		private Record[] _recordsInView;

		#endregion //Member Variables

		#region Constructor

		internal RecordsInViewHelper( DataPresenterBase dataPresenter )
		{
			if ( null == dataPresenter )
				throw new ArgumentNullException( "dataPresenter" );

			this._dataPresenter = dataPresenter;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the records in view, nested records included (obtained on first use).
		/// </summary>
		internal Record[] RecordsInView
		{
			get
			{
				if ( null == this._recordsInView )
					this._recordsInView = this._dataPresenter.GetRecordsInView( true ) ?? new Record[0];

				return this._recordsInView;
			}
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the records in view that belong to the field layout.
		/// </summary>
		internal List<Record> GetRecordsInView( FieldLayout fieldLayout )
		{
			List<Record> records = new List<Record>( );

			foreach ( Record record in this.RecordsInView )
			{
				if ( null != record && record.FieldLayout == fieldLayout )
					records.Add( record );
			}

			return records;
		}

		#endregion //Methods
	}
}
