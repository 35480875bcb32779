namespace Infragistics.Windows.DataPresenter
{
	#region FilterDropDownItem

	/// <summary>
	/// An entry of a filter drop down (the operand drop down of a filter cell or of the custom filter selection control):
	/// a value of the field's records, a special operand or a command, with the text shown for it.
	/// </summary>
	/// <seealso cref="Events.RecordFilterDropDownPopulatedEventArgs"/>
	public class FilterDropDownItem : PropertyChangeNotifier
	{
		#region Member Variables

		private object _value;
		private string _displayText;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="FilterDropDownItem"/>.
		/// </summary>
		/// <param name="value">The operand the item stands for (a value, a special operand or a command).</param>
		/// <param name="displayText">The text shown for the item.</param>
		public FilterDropDownItem( object value, string displayText )
		{
			this._value = value;
			this._displayText = displayText;
		}

		#endregion //Constructor

		#region Properties

		#region DisplayText

		/// <summary>
		/// Returns or sets the text shown for the item.
		/// </summary>
		public string DisplayText
		{
			get { return this._displayText; }
			set
			{
				if ( value != this._displayText )
				{
					this._displayText = value;
					this.RaisePropertyChangedEvent( "DisplayText" );
				}
			}
		}

		#endregion //DisplayText

		#region Value

		/// <summary>
		/// Returns or sets the operand the item stands for.
		/// </summary>
		public object Value
		{
			get { return this._value; }
			set
			{
				if ( value != this._value )
				{
					this._value = value;
					this.RaisePropertyChangedEvent( "Value" );
				}
			}
		}

		#endregion //Value

		#endregion //Properties

		#region ToString

		/// <summary>
		/// Returns the <see cref="DisplayText"/>.
		/// </summary>
		public override string ToString( )
		{
			return this._displayText;
		}

		#endregion //ToString
	}

	#endregion //FilterDropDownItem
}
