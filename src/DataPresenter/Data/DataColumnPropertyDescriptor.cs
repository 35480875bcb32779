using System;
using System.ComponentModel;
using System.Data;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// The property descriptor of a column of a <see cref="DataView"/>, as provided by
	/// <see cref="DataViewPropertyDescriptorProvider"/>: it reads and writes through the view's own descriptor and tells
	/// which <see cref="DataColumn"/> it stands for.
	/// </summary>
	public class DataColumnPropertyDescriptor : PropertyDescriptor
	{
		#region Member Variables

		private PropertyDescriptor _inner;
		private DataColumn _column;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DataColumnPropertyDescriptor"/>.
		/// </summary>
		/// <param name="inner">The descriptor the data view provides for the column.</param>
		/// <param name="column">The column.</param>
		public DataColumnPropertyDescriptor( PropertyDescriptor inner, DataColumn column )
			: base( inner )
		{
			if ( null == column )
				throw new ArgumentNullException( "column" );

			this._inner = inner;
			this._column = column;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the column the descriptor stands for.
		/// </summary>
		public DataColumn Column
		{
			get { return this._column; }
		}

		/// <summary>
		/// Returns the descriptor the data view provides for the column.
		/// </summary>
		internal PropertyDescriptor InnerDescriptor
		{
			get { return this._inner; }
		}

		/// <summary>
		/// Returns the type of the components (<see cref="DataRowView"/>).
		/// </summary>
		public override Type ComponentType
		{
			get { return this._inner.ComponentType; }
		}

		/// <summary>
		/// Returns true if the column is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			get { return this._inner.IsReadOnly; }
		}

		/// <summary>
		/// Returns the data type of the column.
		/// </summary>
		public override Type PropertyType
		{
			get { return this._inner.PropertyType; }
		}

		/// <summary>
		/// Returns whether the column raises value change notifications.
		/// </summary>
		public override bool SupportsChangeEvents
		{
			get { return this._inner.SupportsChangeEvents; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Adds a handler called when the column's value of the component changes.
		/// </summary>
		public override void AddValueChanged( object component, EventHandler handler )
		{
			this._inner.AddValueChanged( component, handler );
		}

		/// <summary>
		/// Returns true if the value can be reset to the column's default.
		/// </summary>
		public override bool CanResetValue( object component )
		{
			return this._inner.CanResetValue( component );
		}

		/// <summary>
		/// Returns the column's value of the row.
		/// </summary>
		public override object GetValue( object component )
		{
			return this._inner.GetValue( component );
		}

		/// <summary>
		/// Removes a handler added with <see cref="AddValueChanged"/>.
		/// </summary>
		public override void RemoveValueChanged( object component, EventHandler handler )
		{
			this._inner.RemoveValueChanged( component, handler );
		}

		/// <summary>
		/// Resets the column's value of the row to its default.
		/// </summary>
		public override void ResetValue( object component )
		{
			this._inner.ResetValue( component );
		}

		/// <summary>
		/// Sets the column's value of the row.
		/// </summary>
		public override void SetValue( object component, object value )
		{
			this._inner.SetValue( component, value );
		}

		/// <summary>
		/// Returns true if the value differs from the column's default.
		/// </summary>
		public override bool ShouldSerializeValue( object component )
		{
			return this._inner.ShouldSerializeValue( component );
		}

		#endregion //Methods
	}
}
