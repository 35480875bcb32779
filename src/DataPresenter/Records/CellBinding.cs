using System;
using System.Windows;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	#region CellBinding Class

	/// <summary>
	/// A binding that is applied to a property of the <see cref="CellValuePresenter"/> (or of its editor) of every
	/// cell of a field.
	/// </summary>
	/// <seealso cref="Field.CellBindings"/>
	/// <seealso cref="CellBindingCollection"/>
	public class CellBinding
	{
		#region Member Variables

		private BindingBase _binding;
		private DependencyProperty _property;
		private CellBindingTarget _target;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CellBinding"/> targeting the <see cref="CellValuePresenter"/>.
		/// </summary>
		public CellBinding( )
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CellBinding"/>.
		/// </summary>
		/// <param name="property">The property of the target that is bound.</param>
		/// <param name="binding">The binding applied to the property.</param>
		/// <param name="target">The element of the cell that is bound.</param>
		public CellBinding( DependencyProperty property, BindingBase binding, CellBindingTarget target )
		{
			this._property = property;
			this._binding = binding;
			this._target = target;
		}

		#endregion //Constructor

		#region Properties

		#region Binding

		/// <summary>
		/// Returns or sets the binding applied to the <see cref="Property"/>.
		/// </summary>
		public BindingBase Binding
		{
			get { return this._binding; }
			set { this._binding = value; }
		}

		#endregion //Binding

		#region Property

		/// <summary>
		/// Returns or sets the property of the target that is bound.
		/// </summary>
		public DependencyProperty Property
		{
			get { return this._property; }
			set { this._property = value; }
		}

		#endregion //Property

		#region Target

		/// <summary>
		/// Returns or sets the element of the cell that is bound.
		/// </summary>
		public CellBindingTarget Target
		{
			get { return this._target; }
			set { this._target = value; }
		}

		#endregion //Target

		#endregion //Properties

		#region Methods

		#region Clone

		internal CellBinding Clone( )
		{
			return new CellBinding( this._property, this._binding, this._target );
		}

		#endregion //Clone

		#endregion //Methods
	}

	#endregion //CellBinding Class
}
