using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	#region UnboundCell Class

	/// <summary>
	/// The cell of a field that is not bound by name to a property of the data item: its value comes from the field's
	/// alternate binding (or the obsolete binding path of an <see cref="UnboundField"/>) or is held by the cell itself.
	/// </summary>
	/// <seealso cref="Field.BindingType"/>
	/// <seealso cref="Field.AlternateBinding"/>
	public class UnboundCell : Cell
	{
		#region Member Variables

		private object _value;
		private bool _hasValue;
		private ResolvedRecordFilterCollection.AlternatBindingValueHolder _evaluator;

		#endregion //Member Variables

		#region Constructor

		internal UnboundCell( DataRecord record, Field field )
			: base( record, field )
		{
		}

		#endregion //Constructor

		#region Properties

		#region HasValue

		// True when a value was stored on the cell itself (as opposed to obtained through a binding).
		internal bool HasValue
		{
			get { return this._hasValue; }
		}

		#endregion //HasValue

		#endregion //Properties

		#region Methods

		#region GetUnboundValue

		// Returns the value of the cell: through the property descriptor that the binding path maps to, through the
		// alternate binding against the data item, or the value stored on the cell.
		internal object GetUnboundValue( )
		{
			DataRecord record = this.Record;
			object dataItem = record.DataItem;

			if ( null != dataItem )
			{
				PropertyDescriptor pd = this.GetBindingPathPropertyDescriptor( );

				if ( null != pd )
					return pd.GetValue( dataItem );

				ResolvedRecordFilterCollection.AlternatBindingValueHolder evaluator = this.GetEvaluator( dataItem );

				if ( null != evaluator && !this._hasValue )
					return evaluator.Value;
			}

			return this._value;
		}

		#endregion //GetUnboundValue

		#region SetUnboundValue

		// Stores the value: into the data item when the cell is bound (binding path or alternate binding), otherwise
		// on the cell itself.
		internal void SetUnboundValue( object value )
		{
			DataRecord record = this.Record;
			object dataItem = record.DataItem;

			if ( null != dataItem )
			{
				PropertyDescriptor pd = this.GetBindingPathPropertyDescriptor( );

				if ( null != pd )
				{
					pd.SetValue( dataItem, value );
					return;
				}

				ResolvedRecordFilterCollection.AlternatBindingValueHolder evaluator = this.GetEvaluator( dataItem );

				if ( null != evaluator )
				{
					BindingBase binding = evaluator.Binding;

					evaluator.Value = value;

					// a one way binding can't take the value so keep it here
					BindingExpressionBase expression = BindingOperations.GetBindingExpressionBase( evaluator, ResolvedRecordFilterCollection.AlternatBindingValueHolder.ValueProperty );

					if ( null != expression && ( null == ( binding as Binding ) || ( (Binding)binding ).Mode == BindingMode.TwoWay || ( (Binding)binding ).Mode == BindingMode.OneWayToSource ) )
					{
						expression.UpdateSource( );
						this._hasValue = false;
						return;
					}
				}
			}

			this._value = value;
			this._hasValue = true;
		}

		#endregion //SetUnboundValue

		#region ReleaseBinding

		// Releases the binding used to get the value from the data item (e.g. when the data item changes).
		internal void ReleaseBinding( )
		{
			if ( null != this._evaluator )
			{
				BindingOperations.ClearBinding( this._evaluator, ResolvedRecordFilterCollection.AlternatBindingValueHolder.ValueProperty );
				this._evaluator = null;
			}
		}

		#endregion //ReleaseBinding

		#region GetBindingPathPropertyDescriptor

		private PropertyDescriptor GetBindingPathPropertyDescriptor( )
		{
			if ( !FieldLayout.LayoutPropertyDescriptorProvider.HasPropertyDescriptorFor( this ) )
				return null;

			PropertyPath path = this.Field.GetValue( UnboundField.BindingPathProperty ) as PropertyPath;

			if ( null == path )
				return null;

			FieldLayout.LayoutPropertyDescriptorProvider provider = this.Record.PropertyDescriptorProvider;
			PropertyDescriptorCollection properties = provider.Provider.GetProperties( );

			return null != properties ? properties.Find( path.Path, false ) : null;
		}

		#endregion //GetBindingPathPropertyDescriptor

		#region GetEvaluator

		// Returns the holder evaluating the field's alternate binding or binding path against the data item, or null.
		private ResolvedRecordFilterCollection.AlternatBindingValueHolder GetEvaluator( object dataItem )
		{
			BindingBase binding = this.Field.AlternateBinding;

			if ( null == this._evaluator || ( null != binding && this._evaluator.Binding != binding ) || this._evaluator.DataContext != dataItem )
			{
				this.ReleaseBinding( );

				this._evaluator = ResolvedRecordFilterCollection.AlternatBindingValueHolder.Create( this.Field, dataItem );
			}

			return this._evaluator;
		}

		#endregion //GetEvaluator

		#endregion //Methods
	}

	#endregion //UnboundCell Class
}
