// Stand-in for the maker's InfragisticsWPF (Infragistics.Windows.Internal): a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// Provides the columns of a <see cref="DataView"/> as the properties of its <see cref="DataRowView"/> items, and
	/// raises <see cref="PropertyDescriptorProvider.PropertyDescriptorsChanged"/> when columns are added, removed or changed.
	/// </summary>
	public class DataViewPropertyDescriptorProvider : PropertyDescriptorProvider
	{
		#region Member Variables

		private DataView _view;
		private PropertyDescriptorCollection _lastProperties;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataViewPropertyDescriptorProvider"/>.
		/// </summary>
		public DataViewPropertyDescriptorProvider( DataView view )
		{
			if ( null == view )
				throw new ArgumentNullException( "view" );

			this._view = view;
			this._view.ListChanged += this.OnViewListChanged;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the table name (or the view when the table has no name).
		/// </summary>
		public override object Key
		{
			get
			{
				DataTable table = this._view.Table;

				if ( null != table && !string.IsNullOrEmpty( table.TableName ) )
					return table.TableName;

				return this._view;
			}
		}

		/// <summary>
		/// Returns the name of the table, or null.
		/// </summary>
		public override string Name
		{
			get { return null != this._view.Table ? this._view.Table.TableName : null; }
		}

		/// <summary>
		/// Returns the <see cref="DataView"/>.
		/// </summary>
		public override object Source
		{
			get { return this._view; }
		}

		/// <summary>
		/// Returns the <see cref="DataView"/> whose columns are provided.
		/// </summary>
		public DataView View
		{
			get { return this._view; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns the columns of the view (and its relations) as property descriptors.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties( )
		{
			this._lastProperties = ( (ITypedList)this._view ).GetItemProperties( null ) ?? new PropertyDescriptorCollection( null );

			return this._lastProperties;
		}

		/// <summary>
		/// Returns true if the other provider is for the same view, or for a view of the same table.
		/// </summary>
		public override bool IsCompatibleProvider( PropertyDescriptorProvider provider )
		{
			DataViewPropertyDescriptorProvider other = provider as DataViewPropertyDescriptorProvider;

			if ( null == other )
				return false;

			return other._view == this._view || ( null != this._view.Table && other._view.Table == this._view.Table );
		}

		private void OnViewListChanged( object sender, ListChangedEventArgs e )
		{
			switch ( e.ListChangedType )
			{
				case ListChangedType.PropertyDescriptorAdded:
				case ListChangedType.PropertyDescriptorDeleted:
				case ListChangedType.PropertyDescriptorChanged:
					PropertyDescriptorCollection oldProperties = this._lastProperties;
					this.OnPropertyDescriptorsChanged( oldProperties, this.GetProperties( ) );
					break;
			}
		}

		#endregion //Methods
	}
}
