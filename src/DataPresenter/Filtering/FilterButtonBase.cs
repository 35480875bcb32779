using System.Windows;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	#region FilterButtonBase

	/// <summary>
	/// Base of the toggle buttons that drop down the record filter UI of a <see cref="Field"/> (e.g. the
	/// <see cref="ExcelStyleFilterButton"/> of a label): it knows the field and the record filter it edits.
	/// </summary>
	public abstract class FilterButtonBase : ToggleButton
	{
		#region Member Variables

		private ResolvedRecordFilterCollection.FieldFilterInfo _filterInfo;

		#endregion //Member Variables

		#region Constructor

		internal FilterButtonBase( )
		{
		}

		#endregion //Constructor

		#region Properties

		#region Field

		/// <summary>
		/// Identifies the <see cref="Field"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldProperty = DependencyProperty.Register( "Field",
			typeof( Field ), typeof( FilterButtonBase ), new FrameworkPropertyMetadata( null, new PropertyChangedCallback( OnFieldChanged ) ) );

		private static void OnFieldChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
		{
			FilterButtonBase button = (FilterButtonBase)d;

			button.ReleaseFilterInfo( );
			button.VerifyDropDownType( );
		}

		/// <summary>
		/// Returns or sets the field whose record filter the button drops down.
		/// </summary>
		/// <seealso cref="FieldProperty"/>
		public Field Field
		{
			get { return (Field)this.GetValue( FilterButtonBase.FieldProperty ); }
			set { this.SetValue( FilterButtonBase.FieldProperty, value ); }
		}

		#endregion //Field

		#region FilterInfo

		// The field, the record manager whose records the filter applies to (from the DataContext: a record or a record
		// manager; else the record presenter the button is in; else the data presenter's root) and its record filter.
		internal ResolvedRecordFilterCollection.FieldFilterInfo FilterInfo
		{
			get
			{
				if ( null == this._filterInfo )
				{
					Field field = this.Field;
					RecordManager rm = this.DataContext as RecordManager;
					Record record = this.DataContext as Record;

					if ( null == rm && null == record )
					{
						RecordPresenter rp = Utilities.GetAncestorFromType( this, typeof( RecordPresenter ), true ) as RecordPresenter;

						record = null != rp ? rp.Record : null;
					}

					if ( null == rm && null != record )
						rm = record.RecordManager;

					if ( null == rm && null != field && null != field.DataPresenter )
						rm = field.DataPresenter.RecordManager;

					if ( null != field && null != rm )
						this._filterInfo = new ResolvedRecordFilterCollection.FieldFilterInfo( rm.RecordFiltersResolved, field );
				}

				return this._filterInfo;
			}
		}

		#endregion //FilterInfo

		#endregion //Properties

		#region Methods

		#region ReleaseFilterInfo

		// Lets go of the filter info, which is worked out again from the field and the DataContext when next needed.
		internal void ReleaseFilterInfo( )
		{
			this._filterInfo = null;
		}

		#endregion //ReleaseFilterInfo

		#region VerifyDropDownType

		// Shows or hides the button for the field's filter UI settings.
		internal abstract void VerifyDropDownType( );

		#endregion //VerifyDropDownType

		#endregion //Methods
	}

	#endregion //FilterButtonBase
}
