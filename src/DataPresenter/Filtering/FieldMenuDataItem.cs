using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
	#region FieldMenuDataItem

	/// <summary>
	/// The data of an entry of a field's menu (e.g. the Excel-style filter menu), shown by a <see cref="FieldMenuItem"/>:
	/// its header, whether it is checkable and checked, the command it executes and its sub items.
	/// </summary>
	/// <seealso cref="FieldMenuItem"/>
	public class FieldMenuDataItem : PropertyChangeNotifier
	{
		#region Member Variables

		private object _header;
		private bool _isCheckable;
		private bool? _isChecked = false;
		private ICommand _command;
		private object _commandParameter;
		private object _value;
		private ObservableCollection<FieldMenuDataItem> _items = new ObservableCollection<FieldMenuDataItem>( );

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="FieldMenuDataItem"/>.
		/// </summary>
		public FieldMenuDataItem( )
		{
		}

		#endregion //Constructor

		#region Properties

		#region Command

		/// <summary>
		/// Returns or sets the command executed when the entry is clicked.
		/// </summary>
		public ICommand Command
		{
			get { return this._command; }
			set
			{
				if ( value != this._command )
				{
					this._command = value;
					this.RaisePropertyChangedEvent( "Command" );
				}
			}
		}

		#endregion //Command

		#region CommandParameter

		/// <summary>
		/// Returns or sets the parameter of the <see cref="Command"/>.
		/// </summary>
		public object CommandParameter
		{
			get { return this._commandParameter; }
			set
			{
				if ( value != this._commandParameter )
				{
					this._commandParameter = value;
					this.RaisePropertyChangedEvent( "CommandParameter" );
				}
			}
		}

		#endregion //CommandParameter

		#region Header

		/// <summary>
		/// Returns or sets what the entry shows.
		/// </summary>
		public object Header
		{
			get { return this._header; }
			set
			{
				if ( value != this._header )
				{
					this._header = value;
					this.RaisePropertyChangedEvent( "Header" );
				}
			}
		}

		#endregion //Header

		#region IsCheckable

		/// <summary>
		/// Returns or sets whether the entry can be checked.
		/// </summary>
		public bool IsCheckable
		{
			get { return this._isCheckable; }
			set
			{
				if ( value != this._isCheckable )
				{
					this._isCheckable = value;
					this.RaisePropertyChangedEvent( "IsCheckable" );
				}
			}
		}

		#endregion //IsCheckable

		#region IsChecked

		/// <summary>
		/// Returns or sets whether the entry is checked; null when some of its checkable sub items are checked and some are not.
		/// </summary>
		public bool? IsChecked
		{
			get { return this._isChecked; }
			set
			{
				if ( value != this._isChecked )
				{
					this._isChecked = value;
					this.RaisePropertyChangedEvent( "IsChecked" );
				}
			}
		}

		#endregion //IsChecked

		#region Items

		/// <summary>
		/// Returns the sub items of the entry.
		/// </summary>
		public IList<FieldMenuDataItem> Items
		{
			get { return this._items; }
		}

		#endregion //Items

		#region Value

		/// <summary>
		/// Returns or sets the value the entry stands for (e.g. a value of the field's records in a filter menu).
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
		/// Returns the text of the <see cref="Header"/>.
		/// </summary>
		public override string ToString( )
		{
			return null != this._header ? this._header.ToString( ) : string.Empty;
		}

		#endregion //ToString
	}

	#endregion //FieldMenuDataItem
}
