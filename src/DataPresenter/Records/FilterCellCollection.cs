namespace Infragistics.Windows.DataPresenter
{
	#region FilterCellCollection Class

	/// <summary>
	/// The cells of a <see cref="FilterRecord"/>: one <see cref="FilterCell"/> for each field.
	/// </summary>
	/// <seealso cref="FilterRecord.Cells"/>
	public class FilterCellCollection : CellCollection
	{
		#region Constructor

		internal FilterCellCollection( FilterRecord record )
			: base( record )
		{
		}

		#endregion //Constructor

		#region Indexers

		/// <summary>
		/// Returns the filter cell of the specified field.
		/// </summary>
		/// <param name="field">A field of the record's field layout.</param>
		public new FilterCell this[Field field]
		{
			get { return (FilterCell)base[field]; }
		}

		#endregion //Indexers

		#region Methods

		#region CreateCell

		internal override Cell CreateCell( Field field )
		{
			return new FilterCell( (FilterRecord)this.Record, field );
		}

		#endregion //CreateCell

		#endregion //Methods
	}

	#endregion //FilterCellCollection Class
}
