// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Editors
{
	#region XamCheckEditor

	/// <summary>
	/// Edits a bool (see <see cref="ValueEditor.ValueType"/>) with a check box: <see cref="IsChecked"/> follows the value
	/// (no value is the indeterminate state when <see cref="IsThreeState"/>, else unchecked) and the value follows it.
	/// </summary>
	public class XamCheckEditor : ValueEditor
	{
		#region Member Variables

		private bool _isSyncingChecked;

		#endregion //Member Variables

		#region Constructor

		static XamCheckEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamCheckEditor), new FrameworkPropertyMetadata(typeof(XamCheckEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamCheckEditor), new FrameworkPropertyMetadata(typeof(bool)));
			HorizontalContentAlignmentProperty.OverrideMetadata(typeof(XamCheckEditor), new FrameworkPropertyMetadata(HorizontalAlignment.Center));
		}

		/// <summary>
		/// Creates a check editor.
		/// </summary>
		public XamCheckEditor()
		{
		}

		#endregion //Constructor

		#region Properties

		#region IsChecked

		/// <summary>
		/// Identifies the <see cref="IsChecked"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked",
			typeof(bool?), typeof(XamCheckEditor), new FrameworkPropertyMetadata(false,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(XamCheckEditor.OnIsCheckedChanged)));

		private static void OnIsCheckedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			XamCheckEditor editor = (XamCheckEditor)target;

			if (editor._isSyncingChecked)
				return;

			bool? isChecked = (bool?)e.NewValue;
			object value;
			Exception error;

			if (!ValueConversionHelper.TryConvert(isChecked, editor.ValueType, editor.Culture, editor.Format, out value, out error))
				return;

			editor.SetCurrentValue(ValueEditor.ValueProperty, value);
		}

		/// <summary>
		/// The state of the check box: true, false, or null (indeterminate).
		/// </summary>
		public bool? IsChecked
		{
			get { return (bool?)this.GetValue(XamCheckEditor.IsCheckedProperty); }
			set { this.SetValue(XamCheckEditor.IsCheckedProperty, value); }
		}

		#endregion //IsChecked

		#region IsThreeState

		/// <summary>
		/// Identifies the <see cref="IsThreeState"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsThreeStateProperty = DependencyProperty.Register("IsThreeState",
			typeof(bool), typeof(XamCheckEditor), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(XamCheckEditor.OnIsThreeStateChanged)));

		private static void OnIsThreeStateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			((XamCheckEditor)target).SyncCheckedWithValue();
		}

		/// <summary>
		/// Whether the check box cycles through the indeterminate state (no value) too.
		/// </summary>
		public bool IsThreeState
		{
			get { return (bool)this.GetValue(XamCheckEditor.IsThreeStateProperty); }
			set { this.SetValue(XamCheckEditor.IsThreeStateProperty, value); }
		}

		#endregion //IsThreeState

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Keeps <see cref="IsChecked"/> in step with the value.
		/// </summary>
		protected override void OnValueChanged(object oldValue, object newValue)
		{
			base.OnValueChanged(oldValue, newValue);

			this.SyncCheckedWithValue();
		}

		private void SyncCheckedWithValue()
		{
			object value = this.Value;
			bool? isChecked;
			object converted;
			Exception error;

			if (ValueConversionHelper.IsNullOrEmpty(value))
				isChecked = this.IsThreeState ? (bool?)null : false;
			else if (ValueConversionHelper.TryConvert(value, typeof(bool), this.Culture, null, out converted, out error) && converted is bool)
				isChecked = (bool)converted;
			else
				isChecked = this.IsThreeState ? (bool?)null : false;

			this._isSyncingChecked = true;
			try
			{
				this.SetCurrentValue(XamCheckEditor.IsCheckedProperty, isChecked);
			}
			finally
			{
				this._isSyncingChecked = false;
			}
		}

		/// <summary>
		/// The next state after a click: unchecked, checked, then indeterminate when three-state.
		/// </summary>
		internal bool? GetNextState()
		{
			bool? current = this.IsChecked;

			if (current == true)
				return this.IsThreeState ? (bool?)null : false;

			return current == false;
		}

		/// <summary>
		/// A click in edit mode (which the cell presenter starts on the same click) toggles the check box (a click on the edit
		/// mode's check box toggles it itself).
		/// </summary>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (e.Handled || this.IsReadOnly || !this.IsInEditMode
				|| null != Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(CheckBox), true, this))
				return;

			this.SetCurrentValue(XamCheckEditor.IsCheckedProperty, this.GetNextState());
			e.Handled = true;
		}

		/// <summary>
		/// Space toggles the check box in edit mode.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!e.Handled && e.Key == Key.Space && this.IsInEditMode && !this.IsReadOnly && !(e.OriginalSource is CheckBox))
			{
				this.SetCurrentValue(XamCheckEditor.IsCheckedProperty, this.GetNextState());
				e.Handled = true;
				return;
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// A check box has the same size whatever its value.
		/// </summary>
		public override bool IsExtentBasedOnValue(Orientation orientation)
		{
			return false;
		}

		#endregion //Methods
	}

	#endregion //XamCheckEditor
}
