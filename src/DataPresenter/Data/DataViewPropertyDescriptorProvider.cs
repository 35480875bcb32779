using System;
using System.Collections.Generic;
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

		// the descriptors handed out for the columns, reused as long as the view describes the column the same way
		private Dictionary<DataColumn, DataColumnPropertyDescriptor> _columnDescriptors = new Dictionary<DataColumn, DataColumnPropertyDescriptor>( );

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
			PropertyDescriptorCollection viewProperties = ( (ITypedList)this._view ).GetItemProperties( null ) ?? new PropertyDescriptorCollection( null );
			DataTable table = this._view.Table;

			PropertyDescriptor[] properties = new PropertyDescriptor[viewProperties.Count];
			Dictionary<DataColumn, DataColumnPropertyDescriptor> columnDescriptors = new Dictionary<DataColumn, DataColumnPropertyDescriptor>( );

			for ( int i = 0; i < viewProperties.Count; i++ )
			{
				PropertyDescriptor pd = viewProperties[i];
				int columnIndex = null != table ? table.Columns.IndexOf( pd.Name ) : -1;

				// relations (child views) keep the view's descriptor
				if ( columnIndex < 0 )
				{
					properties[i] = pd;
					continue;
				}

				DataColumn column = table.Columns[columnIndex];
				DataColumnPropertyDescriptor columnDescriptor;

				if ( !this._columnDescriptors.TryGetValue( column, out columnDescriptor ) ||
					columnDescriptor.InnerDescriptor != pd && columnDescriptor.PropertyType != pd.PropertyType )
					columnDescriptor = new DataColumnPropertyDescriptor( pd, column );

				columnDescriptors[column] = columnDescriptor;
				properties[i] = columnDescriptor;
			}

			this._columnDescriptors = columnDescriptors;
			this._lastProperties = new PropertyDescriptorCollection( properties, true );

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
			this.OnListMetadataChanged( e, this._lastProperties );
		}

		#endregion //Methods
	}
}
