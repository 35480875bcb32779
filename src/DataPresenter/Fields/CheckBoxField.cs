using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors;
using System.Windows.Controls.Primitives;

using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	#region CheckBoxField Class

	/// <summary>
	/// A <see cref="Field"/> that is displayed using a check box and whose value must be of type <b>Boolean</b> or <b>Boolean?</b>.
	/// </summary>
	/// <remarks>
	/// <para class="body">By default, this field will use a nullable <see cref="XamCheckEditor"/> as its <see cref="Field.Editor"/>.</para>
	/// <para class="note">You can use the CheckBoxField to bind to a property that can be True, False or Null or it can be representing
	/// a nullable or non-nullable value. If the field <see cref="Field.DataType"/> is <b>Boolean?</b> which can represent True, False or Null 
	/// then the checkbox will allow all three states. You can also bind to non-nullable <b>Boolean</b> if you set the <see cref="IsThreeState"/> 
	/// property to <b>False</b> which means that the XamCheckEditor used to display the cell UI created for this field will only
	/// allow the values True or False.
	/// </para>
	/// </remarks>
	public class CheckBoxField : Field
	{
		#region Private Members

		#region IsThreeStateProperty

		/// <summary>
		/// Key for the <see cref="IsThreeState"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register("IsThreeState",
			typeof(bool?), typeof(CheckBoxField),
			new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnIsThreeStateChanged)));

		/// <summary>
		/// Forwards an IsThreeState change to the editors this field configures. WPF runs this
		/// callback only when the effective value changes, so the null default is never sent
		/// through here. A later reset back to null is forwarded like any other value.
		/// </summary>
		private static void OnIsThreeStateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			// EditorPropId.IsThreeState decides which editor setting receives the value. Passing a
			// different id would route it to another editor property.
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.IsThreeState, e.NewValue);
		}

		#endregion //IsThreeStateProperty

		#endregion //Private Members

		#region Base Class Overrides

		#region DefaultEditorType

		/// <summary>
		/// Returns <see cref="XamCheckEditor"/>.
		/// </summary>
		protected override Type DefaultEditorType
		{
			// Cells of this field get a XamCheckEditor unless another editor type is chosen for
			// the field.
			get { return typeof(XamCheckEditor); }
		} 

		#endregion //DefaultEditorType

		#region ExpandEnumerablesByDefault

		/// <summary>
		/// Returns a boolean indicating whether to expand the columns of 
		/// records created for cells containing enumerable objects for this field.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Overriding this property will have no effect on columns
		/// that have been explicitly added since once added to the FieldCollection for the FieldLayout, 
		/// the expansion column generator ignores the columns.</para></remarks>
		protected override bool ExpandEnumerablesByDefault
		{
			// Returning false keeps enumerable cell values of this field from being expanded into
			// child records. Per the remarks, fields already added to the FieldCollection are not
			// affected by this.
			get { return false; }
		}

		#endregion //ExpandEnumerablesByDefault

		#endregion //Base Class Overrides

		#region Public Properties

		#region IsThreeState

		/// <summary>
		/// Gets/sets whether the check state of the <see cref="XamCheckEditor"/> used by this Field for
		/// editing values can be <b>True</b>, <b>False</b> or <b>None</b>.
		/// </summary>
		/// <remarks>
		/// <para class="body">By default, fields use a <see cref="XamCheckEditor"/>, which 
		/// is a so-called ‘tri-state’ editor. When displaying Boolean values in this state, 
		/// the user can pick from three possible values. The value corresponding to False is represented by an unchecked box 
		/// without hashed marks. The value corresponding to True is represented by a checked box as it normally 
		/// would appear on a control that supports the tri-state model. The value corresponding to the third state is 
		/// represented by a checked box with hashed marks inside it. This value can be interpreted as 
		/// <b>Null</b> in the data.</para>
		/// <para class="body">However, you may set the <see cref="Field.DataType"/> to a nullable or non-nullable value.
		/// When the DataType is nullable (e.g. <b>Boolean?</b>) the check box will either be able to represent three
		/// values through three states: True, False and Null. When the DataType is non-nullable (e.g. <b>Boolean</b>)
		/// the check box will represent only two values (True or False) through two states (checked and unchecked).</para>
		/// <para class="body">If the data type is not specified and the field is bound to a non-nullable property (like <b>Boolean</b>)
		/// then this will default to being a two-state checkbox. If the field is bound to a nullable property in the data (like <b>Boolean?</b>)
		/// the it will be represented as a three-state checkbox.</para>
		/// <para class="body">If IsThreeState is not set, or is set to Null, then the three state check box is used if the
		/// <b>Field.DataType</b> is nullable or the field is bound to a nullable value (like <b>Boolean?</b>). If IsThreeState is another
		/// value then that overrides the DataType and the value of the IsNullable property.</para>
		/// </remarks>
		/// <seealso cref="XamCheckEditor.IsThreeStateProperty"/>
		/// <seealso cref="XamCheckEditor.IsNullableProperty"/>
		[TypeConverter(typeof(NullableBoolConverter))]
		public bool? IsThreeState
		{
			get
			{
				// Null means not set. The three-state choice then follows the DataType or the
				// nullability of the bound property, as the remarks describe.
				return (bool?)this.GetValue(IsThreeStateProperty);
			}
			set
			{
				this.SetValue(IsThreeStateProperty, value);
			}
		}

		#endregion //IsThreeState	
    
		#endregion //Public Properties

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CheckBoxField"/>
		/// </summary>
		public CheckBoxField() : base() { }

		#endregion //Constructor
	}

	#endregion //CheckBoxField Class
}
